/*
 * Saves again each entity in a list whose dimension unit changed, then raises a "ResetValue" event
 * with that list and stamps the entities' last-modified time. Execution and undo both call the
 * same routine, ResetEntityValue, so undoing saves and notifies again rather than restoring
 * earlier values.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    internal class DimensionUnitChangedCommand : AChangeModifiedTimeCmd
    {
        private IList<ITakeoffEntity> mDimensionUnitChangedEntities;

        /// <summary>
        /// Keeps the caller's list reference as given.
        /// </summary>
        public DimensionUnitChangedCommand(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> dimensionUnitChangedEntities)
            : base(takeoffInstance,false,true,false)
        {
            mDimensionUnitChangedEntities = dimensionUnitChangedEntities;
        }

        /// <summary>
        /// Undo repeats the execute steps exactly.
        /// </summary>
        public override void Undo()
        {
            ResetEntityValue();
        }

        public override void DoExecute()
        {
            ResetEntityValue();
        }

        /// <summary>
        /// Reset Entity Value
        /// </summary>
        public void ResetEntityValue()
        {
            // A null or empty list returns at once, so no event is raised and no timestamp is
            // written.
            if (null == mDimensionUnitChangedEntities || mDimensionUnitChangedEntities.Count == 0)
            {
                return;
            }

            foreach (ITakeoffEntity te in mDimensionUnitChangedEntities)
            {
                te.ModifyInDatabase();
            }

            ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify(
                                        "ResetValue",
                                        new ResetValueEventArgs(mDimensionUnitChangedEntities));

            // The timestamp is local time, taken after the saves and the event.
            UpdateLastModifiedTime(mDimensionUnitChangedEntities, DateTime.Now);
        }
    }
}
