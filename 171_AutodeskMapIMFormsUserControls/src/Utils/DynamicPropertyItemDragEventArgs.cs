using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// Glorified <c>DragEventArgs</c> for <c>DynamicPropertyItems</c>.
    /// </summary>
    public class DynamicPropertyItemDragEventArgs: DragEventArgs
    {
        /// <summary>
        /// This is the wrapped event data. Effect reads and writes through to it, so the original
        /// DragEventArgs passed in sees the chosen effect.
        /// </summary>
        private readonly DragEventArgs _dragEventArgs;
        /// <summary>
        /// Created empty in the constructor and never reassigned, so TargetFeatures is never null.
        /// Targets are added to this list.
        /// </summary>
        private readonly List<DynamicPropertyItem> _targetFeaturePropertyItems;

        /// <summary>
        /// The features on which <i>DragFeatures</i> should be dropped or null.
        /// </summary>
        public List<DynamicPropertyItem> TargetFeatures => _targetFeaturePropertyItems;

        /// <summary>
        /// The features that should be dropped on <i>TargetFeatures</i> or null.
        /// </summary>
        public List<DynamicPropertyItem> DragFeatures =>
            (List<DynamicPropertyItem>) Data.GetData(typeof (List<DynamicPropertyItem>));

        /// <summary>
        /// The effect of the drop operation.
        /// </summary>
        public new DragDropEffects Effect
        {
            // Because this member uses new, it hides the base Effect. The base copy taken at
            // construction is never updated, so reading Effect through a DragEventArgs reference
            // returns the value from construction time.
            get { return _dragEventArgs.Effect; }
            set { _dragEventArgs.Effect = value; }
        }

        /// <param name="args">The inner <c>DragEventArgs</c> object.</param>
        /// <param name="count">
        /// Initial count of dynamic linework resolutions for which a dynamic feature
        /// collection is available as target.
        /// </param>
        public DynamicPropertyItemDragEventArgs(DragEventArgs args, int count):
            base(args.Data,args.KeyState,args.X,args.Y,args.AllowedEffect,args.Effect)
        {
            // The count only sets the initial capacity; the list starts empty.
            _targetFeaturePropertyItems = new List<DynamicPropertyItem>(count);
            _dragEventArgs = args;
        }

        /// <summary>
        /// Uses a default target capacity of 5.
        /// </summary>
        public DynamicPropertyItemDragEventArgs(DragEventArgs args) : this(args, 5)
        {
            
        }
    }
}
