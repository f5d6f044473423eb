/*
 * Each constructor fills the object list differently. The entity-list form filters at
 * construction, the parent form walks the subtree at construction, and the section form only
 * records the href. DoExecute then walks the whole project tree and keeps just markups on that
 * section. Every form is enabled from the start.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands.UI
{
    /// <summary>
    /// Has the viewer measure again the markups of takeoff objects whose item or measurement
    /// changed: the objects given, or every object with a markup on the given section. Entities
    /// that are not takeoff objects carry no markup and are passed over. Without a viewer nothing
    /// is done.
    /// </summary>
    public class UpdateCanvasMeasurementCommand : ACommand
    {
        /// <summary>
        /// Filled in the constructor for the entity and parent forms, and in DoExecute for the
        /// section form.
        /// </summary>
        private readonly List<ITakeoffObject> mObjects = new List<ITakeoffObject>();
        /// <summary>
        /// Non-null only through the section constructor. It both triggers the tree walk in
        /// DoExecute and filters markups by URI.
        /// </summary>
        private readonly string mSectionHref;

        public UpdateCanvasMeasurementCommand(ITakeoffInstance takeoffInstance, IEnumerable<ITakeoffEntity> entities)
            : base(takeoffInstance)
        {
            Enabled = true;
            if (entities != null)
            {
                foreach (ITakeoffEntity entity in entities)
                {
                    ITakeoffObject takeoffObject = entity as ITakeoffObject;
                    if (takeoffObject != null)
                    {
                        mObjects.Add(takeoffObject);
                    }
                }
            }
        }

        /// <summary>
        /// The objects under the item (or group) given.
        /// </summary>
        public UpdateCanvasMeasurementCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity parent)
            : base(takeoffInstance)
        {
            Enabled = true;
            // The subtree is walked now, so objects added under the parent later are not included.
            CollectObjects(parent);
        }

        public UpdateCanvasMeasurementCommand(ITakeoffInstance takeoffInstance, string sectionHref)
            : base(takeoffInstance)
        {
            Enabled = true;
            mSectionHref = sectionHref;
        }

        public override void DoExecute()
        {
            // The viewer must be a CompositeViewer; any other viewer, or no core, ends the command
            // with nothing done.
            CompositeViewer viewer = TakeoffInstance.TakeoffCore == null ? null : TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewer == null)
            {
                return;
            }

            if (mSectionHref != null && TakeoffInstance.ActiveProject != null)
            {
                CollectObjects(TakeoffInstance.ActiveProject.EntityProcessor.RootEntity);
            }

            foreach (ITakeoffObject takeoffObject in mObjects)
            {
                if (takeoffObject.MarkupInstanceBrokerList == null)
                {
                    continue;
                }
                foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                {
                    // Without a section, every markup of the object is measured again; with one,
                    // only markups whose URI equals it.
                    if (mSectionHref == null || markup.URI == mSectionHref)
                    {
                        viewer.UpdateMarkupMeasurement(markup.URI, markup.NodeID);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first walk that also recurses into objects, so objects nested under other objects
        /// are collected too.
        /// </summary>
        private void CollectObjects(ITakeoffEntity parent)
        {
            if (parent == null)
            {
                return;
            }
            foreach (ITakeoffEntity child in parent.Children)
            {
                ITakeoffObject takeoffObject = child as ITakeoffObject;
                if (takeoffObject != null)
                {
                    mObjects.Add(takeoffObject);
                }
                CollectObjects(child);
            }
        }
    }
}
