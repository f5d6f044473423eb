/*
 * Applies a new hatch pattern, angle and scale to an area takeoff item and to the markups of each
 * of its child objects, and can put the earlier values back. The constructor records the item's
 * current hatch next to the requested one, so no state is read again later. DoExecute and Undo run
 * the same sequence with opposite values: write and store the item's hatch, rewrite each child
 * markup's hatch, send the changed markups to the geometry processor in one batch, stamp the
 * modified time and raise a "HatchPattern" event. With a null item every field stays unset and
 * both methods return at once.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using System.Collections.Generic;

    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Attributes;
    using Autodesk.Takeoff.Utilities.Diagnostics;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Core.Tools.Hatch;
    using Autodesk.Takeoff.Core.Commands.Undoable;

    /// <summary>
    /// modify the item measurement hatch command
    /// </summary>
    [DataOperation]
    class ModifyAreaItemHatchCommand : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Item being changed; it stays null when the constructor got a null item, and DoExecute
        /// and Undo test it before doing anything.
        /// </summary>
        IAreaTakeoffItem mHatchItem;
        /// <summary>
        /// The saved values are read in the constructor, not when the command runs, so Undo
        /// restores the hatch as it was when the command was built.
        /// </summary>
        ITakeoffHatchData mSavedHatchData;
        double mSavedScale;
        double mSavedAngle;
        ITakeoffHatchData mNewHatchData;
        double mNewScale;
        double mNewAngle;

        public ModifyAreaItemHatchCommand(ITakeoffInstance takeoffInstance,
            IAreaTakeoffItem hatchItem,
            ITakeoffHatchData newHatch,
            double scale,
            double angle) : base(takeoffInstance, false, true, false)
        {
            // No state is captured for a null item, so the command is inert instead of failing
            // here.
            if (null == hatchItem)
            {
                return;
            }

            mHatchItem = hatchItem;

            mSavedHatchData = hatchItem.Hatch.Data;
            mSavedAngle = hatchItem.Hatch.Angle;
            mSavedScale = hatchItem.Hatch.Scale;

            mNewHatchData = newHatch;
            mNewAngle = angle;
            mNewScale = scale;
        }

        public override void DoExecute()
        {
            if (null == mHatchItem)
            {
                return;
            }

            // time monitor.
            MetricMonitor.Instance.Push(new MonitorItemTimer("Change Hatch Of Item: "));

            // The item's own hatch is written and persisted before its children are touched.
            mHatchItem.Hatch.Data = mNewHatchData;
            mHatchItem.Hatch.Angle = mNewAngle;
            mHatchItem.Hatch.Scale = mNewScale;
            mHatchItem.StoreInDatabase();

            // change its children objects
            List<IMarkup> lMarkups = new List<IMarkup>();
            foreach (ITakeoffObject lObject in mHatchItem.Children)
            {
                // The loop variable's type casts each broker entry to the concrete Markup class,
                // whose Property exposes the hatch.
                foreach (Markup lMarkup in lObject.MarkupInstanceBrokerList)
                {
                    // A markup may have no hatch yet; one is created so the assignments below have
                    // a target, and Undo later relies on every visited markup having one.
                    if (lMarkup.Property.Hatch == null)
                    {
                        lMarkup.Property.Hatch = new TakeoffHatch();
                    }

                    lMarkup.Property.Hatch.Data = mNewHatchData;
                    lMarkup.Property.Hatch.Angle = mNewAngle;
                    lMarkup.Property.Hatch.Scale = mNewScale;
                    // Only DoExecute raises this flag; Undo writes the values back without
                    // touching it.
                    lMarkup.Property.IsHatchChanged = true;
                    lMarkups.Add(lMarkup);
                }
            }

            // The geometry processor gets every changed markup in one call, and is not called at
            // all when no child has markups.
            if (lMarkups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(lMarkups);
            }

            // Stamped with local time from DateTime.Now after all writes are done.
            UpdateLastModifiedTime(mHatchItem, System.DateTime.Now);

            // The event fires last, after storage and geometry updates, so listeners see the new
            // hatch.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
            "HatchPattern",
            new EntityEventArgs(mHatchItem));

            // time monitor.
            MetricMonitor.Instance.Pop();
        }

        public override void Undo()
        {
            if (null == mHatchItem)
            {
                return;
            }

            // time monitor.
            MetricMonitor.Instance.Push(new MonitorItemTimer("Change Hatch Of Item: "));

            // Same sequence as DoExecute, using the values captured in the constructor.
            mHatchItem.Hatch.Data = mSavedHatchData;
            mHatchItem.Hatch.Angle = mSavedAngle;
            mHatchItem.Hatch.Scale = mSavedScale;

            mHatchItem.StoreInDatabase();

            // change its children objects
            List<IMarkup> lMarkups = new List<IMarkup>();
            foreach (ITakeoffObject lObject in mHatchItem.Children)
            {
                foreach (Markup lMarkup in lObject.MarkupInstanceBrokerList)
                {
                    // No null check here: Undo depends on DoExecute having already created a hatch
                    // on each of these markups.
                    lMarkup.Property.Hatch.Data = mSavedHatchData;
                    lMarkup.Property.Hatch.Angle = mSavedAngle;
                    lMarkup.Property.Hatch.Scale = mSavedScale;
                    lMarkups.Add(lMarkup);
                }
            }

            if (lMarkups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(lMarkups);
            }

            UpdateLastModifiedTime(mHatchItem, System.DateTime.Now);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
            "HatchPattern",
            new EntityEventArgs(mHatchItem));

            // time monitor.
            MetricMonitor.Instance.Pop();
        }

        public override void Redo()
        {
            // Goes through the base class's Execute entry point rather than calling DoExecute
            // directly.
            Execute();
        }
    }
}
