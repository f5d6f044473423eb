using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.Utils;
using Resources=Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;
using Autodesk.Map.IM.Modules.Electric.Common.Utils;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Class that contains some methods for the drag and drop of the container
    /// </summary>
    public abstract class ContainerDragAndDropHelper
    {
        /// <summary>
        /// Set once in the constructor; every handler reaches the grid and the document through
        /// this container.
        /// </summary>
        private readonly FeatureContainer container;

        /// <summary>
        /// Set this property to suspend the operation of the drag and drop
        /// </summary>
        public bool Suspend { get; set; }

        /// <summary>
        /// Returns the container of the feature
        /// </summary>
        public FeatureContainer Container
        {
            get { return container; }
        }

        #region Grid

        /// <summary>
        /// Static, so one drag image is shared by every helper instance; whoever starts a drag
        /// assigns it, and Container_DragFinished disposes it and sets it back to null.
        /// </summary>
        private static ImageListDrag _imageListDrag;

        /// <summary>
        /// Imagelist drag instance that control the image draw on the grid
        /// </summary>
        public static ImageListDrag ImageListDrag
        {
            get { return _imageListDrag; }
            set { _imageListDrag = value; }
        }

        #endregion

        /// <summary>
        /// Static flag shared by all containers, so Dragging reports a drag started in any
        /// container, not only this one.
        /// </summary>
        private static bool dragging;

        /// <summary>
        /// Returns true if the drag operation is active
        /// </summary>
        public static bool Dragging
        {
            get { return dragging; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        protected ContainerDragAndDropHelper(FeatureContainer container)
        {
            this.container = container;
            // Handlers are attached here and never detached, so the container keeps this helper
            // alive for as long as the container lives.
            registerHandlers();
        }

        private void registerHandlers()
        {
            Container.ItemDragDrop += Container_DragDrop;
            Container.ItemDragOver += Container_DragOver;
            Container.ItemDragStarting += Container_DragStarting;
            Container.ItemDragStarted += Container_DragStarted;
            Container.ItemDragFinished += Container_DragFinished;
            ((TBGridView)Container.TBGridView).MouseMove += Container_MouseMove;
            Container.ItemGiveFeedback += Container_GiveFeedback;
            ((Control) Container).Invalidated +=
                Container_Invalidated;
        }

        #region Virtual methods

        /// <summary>
        /// Raise the drag over event
        /// </summary>
        /// <param name="e">Information about the drag operation</param>
        protected virtual void OnDragOver(FeatureDragEventArgs e)
        {
        }

        /// <summary>
        /// Raise the drag drop event
        /// </summary>
        /// <param name="e">Information about the drag operation</param>
        protected virtual void OnDragDrop(FeatureDragEventArgs e)
        {
        }

        /// <summary>
        /// Raise the drag enter event
        /// </summary>
        /// <param name="e">information about the drag operation</param>
        protected virtual void OnDragEnter(FeatureDragEventArgs e)
        { }

        /// <summary>
        /// Raise the drag starting event
        /// </summary>
        /// <param name="e">Information about the drag operation</param>
        protected virtual void OnDragStarting(DynamicPropertyItemDragCancelEventArgs e)
        {
        }

        /// <summary>
        /// Raise the drag started event
        /// </summary>
        protected virtual void OnDragStarted()
        {
        }

        /// <summary>
        /// Raise the drag finished event
        /// </summary>
        protected virtual void OnDragFinished()
        {
        }

        /// <summary>
        /// Raise the give feedback event
        /// </summary>
        /// <param name="e">information about the drag operation</param>
        protected virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
        }

        #endregion Virtual methods

        #region Grid

        /// <summary>
        /// Suspend skips the subclass hook, so the grid goes on with its default drag-start
        /// behaviour.
        /// </summary>
        private void Container_DragStarting(object sender, DynamicPropertyItemDragCancelEventArgs e)
        {
            if (Suspend)
                return;
            
            OnDragStarting(e);
        }

        private void Container_DragOver(object sender, DynamicPropertyItemDragEventArgs e)
        {
            if (Suspend)
                return;
            
            OnDragOver(new FeatureDragEventArgs(e));
        }

        private void Container_DragEnter(object sender, DynamicPropertyItemDragEventArgs e)
        {
            if (Suspend)
                return;
            
            OnDragEnter(new FeatureDragEventArgs(e));
        }

        private void Container_DragDrop(object sender, DynamicPropertyItemDragEventArgs e)
        {
            if (Suspend)
                return;
            
            OnDragDrop(new FeatureDragEventArgs(e));
        }

        private void Container_DragStarted(object sender, EventArgs e)
        {
            // Dragging and the drag image cleanup below ignore Suspend, so the static state is
            // always reset at the end of a drag.
            dragging = true;
            OnDragStarted();
        }

        private void Container_DragFinished(object sender, EventArgs e)
        {
            dragging = false;
            
            // CompleteDrag must run before Dispose, and the static is cleared so that later
            // MouseMove and GiveFeedback calls find no image.
            if (ImageListDrag != null)
            {
                ImageListDrag.CompleteDrag();
                ImageListDrag.Dispose();
                ImageListDrag = null;
            }
            
            OnDragFinished();
        }

        private void Container_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Default cursors stay on; the drag image is drawn as well as the cursor, not instead
            // of it.
            e.UseDefaultCursors = true;
            
            if (ImageListDrag != null) 
                ImageListDrag.DragDrop();
            
            OnGiveFeedback(e);
        }

        /// <summary>
        /// The image is hidden while the grid repaints, so the image is not painted into the
        /// refreshed rows and left behind as a trail.
        /// </summary>
        private void Container_MouseMove(object sender, MouseEventArgs e)
        {
            if (ImageListDrag != null)
            {
                ImageListDrag.HideDragImage(true);
                ((TBGridView)Container.TBGridView).Invalidate();
                ((TBGridView)Container.TBGridView).Refresh();
                ImageListDrag.HideDragImage(false);
            }
        }

        /// <summary>
        /// Static because it only touches the static drag image. Hiding and showing again redraws
        /// the image over whatever area was invalidated.
        /// </summary>
        private static void Container_Invalidated(object sender, InvalidateEventArgs e)
        {
            if (ImageListDrag != null)
            {
                ImageListDrag.HideDragImage(true);
                ImageListDrag.HideDragImage(false);
            }
        }

        #endregion Grid

    }

    /// <summary>
    /// Class that contains information about the drag operation
    /// </summary>
    public class FeatureDragEventArgs
    {
        /// <summary>
        /// Wrapped grid arguments; Effect writes through to them, so the value chosen in a
        /// drag-over reaches the grid.
        /// </summary>
        private readonly DynamicPropertyItemDragEventArgs args;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Data about the drag operation</param>
        /// <exception cref="ArgumentNullException"></exception>
        public FeatureDragEventArgs(DynamicPropertyItemDragEventArgs args)
        {
            if (args == null) throw new ArgumentNullException("args");
            this.args = args;
        }

        /// <summary>
        /// Returns the draged features
        /// </summary>
        public IList<Feature> DragFeatures
        {
            // Built again on every access. Items that are not FeaturePropertyItem, or that carry
            // no feature, are dropped, so the count can be below the number of dragged rows.
            get
                {
                    return args.DragFeatures
                        .OfType<FeaturePropertyItem>()
                        .Where(fpi => fpi != null && fpi.Feature != null)
                        .Select(fpi => fpi.Feature)
                        .ToList();
        }
        }

        /// <summary>
        /// Returns the target features under the cursor
        /// </summary>
        public IList<Feature> TargetFeatures
        {
            // Same filtering as DragFeatures; an empty list means no feature row lies under the
            // cursor.
            get
                {
                    return args.TargetFeatures
                        .OfType<FeaturePropertyItem>()
                        .Where(fpi => fpi != null && fpi.Feature != null)
                        .Select(fpi => fpi.Feature)
                        .ToList();
        }
        }

        /// <summary>
        /// Gets or sets if the drag operation is allowed
        /// </summary>
        public DragDropEffects Effect
        {
            get { return args.Effect; }
            set { args.Effect = value; }
        }

        /// <summary>
        /// Gets if the drag operation is allowed
        /// </summary>
        public DragDropEffects AllowedEffect { get { return args.AllowedEffect; } }

        /// <summary>
        /// Gets the drag & drop data
        /// </summary>
        public IDataObject Data { get { return args.Data; } }

        /// <summary>
        /// Gets the keyboard state
        /// </summary>
        public int KeyState { get { return args.KeyState; } }

        /// <summary>
        /// Gets the x coordinate of the mouse
        /// </summary>
        public int X { get { return args.X; } }

        /// <summary>
        /// Gets the y coordinate of the mouse
        /// </summary>
        public int Y { get { return args.Y; } }
    }
}
