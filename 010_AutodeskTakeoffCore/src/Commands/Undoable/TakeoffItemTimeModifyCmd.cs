using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Command to modify TakeoffItem
    /// </summary>
    [DataOperation]
    public class TakeoffItemTimeModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Key-value pair to store the changed times
        /// </summary>
        private IDictionary<ITakeoffItem, KeyValuePair<ITime, ITime>> mTakeoffItems
            = new Dictionary<ITakeoffItem, KeyValuePair<ITime, ITime>>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        /// <param name="takeoffItem">Takeoff title to change time unit</param>
        /// <param name="newTime">New Time to be modified</param>
        public TakeoffItemTimeModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem, ITime newTime)
            : base(takeoffInstance, false, true,false)
        {
            // add null check for provided parameters to avoid unexpected exception
            if (takeoffItem != null)
            {
                // Store the old Time
                ITime oldTime = takeoffItem.Time.Clone() as ITime;
                // A clone is stored, so later edits to the item's live Time do not change the undo
                // state.
                if (oldTime != null)
                {
                    mTakeoffItems.Add(takeoffItem, new KeyValuePair<ITime, ITime>(oldTime, newTime));
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        /// <param name="takeoffItems">Takeoff items to be modified, with respect to their corresponding tiime</param>
        public TakeoffItemTimeModifyCmd(ITakeoffInstance takeoffInstance, IDictionary<ITakeoffItem, ITime> takeoffItems)
            : base(takeoffInstance, false, true,false)
        {
            foreach (KeyValuePair<ITakeoffItem, ITime> item in takeoffItems)
            {
                ITakeoffItem takeoffItem = item.Key;
                ITime newTime = item.Value;
                // Unchanged items are left out, so they are neither written nor notified. The
                // single-item constructor does not make this check.
                if (true == IsChanged(takeoffItem.Time, newTime))
                {
                    // Store the old Time
                    ITime oldTime = takeoffItem.Time.Clone() as ITime;
                    if (oldTime != null)
                    {
                        // Add throws if the same item appears twice; that cannot happen here
                        // because the source is a dictionary keyed by item.
                        mTakeoffItems.Add(takeoffItem, new KeyValuePair<ITime, ITime>(oldTime, newTime));
                    }
                }
            }
        }

        /// <summary>
        /// Override the Undo function
        /// </summary>
        public override void Undo()
        {
            if (mTakeoffItems == null) return;
            IList<ITakeoffEntity> notifiedEntityList = new List<ITakeoffEntity>();

            foreach (KeyValuePair<ITakeoffItem, KeyValuePair<ITime, ITime>> item in mTakeoffItems)
            {
                ITakeoffItem takeoffItem = item.Key;
                ITime currentTime = item.Key.Time;
                ITime oldTime = item.Value.Key;

                // restore all the value info of the old time
                oldTime.AssignTo(currentTime);

                ITakeoffComponent component = takeoffItem as ITakeoffComponent;
                if (component != null && component.Reference != null)
                {
                    // A component's reference gets unit time, UOM and quantity type only. Original
                    // and override values stay on the component.
                    component.Reference.Time.UnitTime = currentTime.UnitTime;
                    component.Reference.Time.UOM = currentTime.UOM;
                    component.Reference.Time.QuantityType = currentTime.QuantityType;
                    component.Reference.ModifyInDatabase();
                }
                // Written after the reference so both records hold the same time settings.
                takeoffItem.ModifyInDatabase();

                if (!notifiedEntityList.Contains(takeoffItem))
                {
                    notifiedEntityList.Add(takeoffItem);
                }
            }

            // notify UI
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<TimeModifyEventArgs>(
                "TimeModify", new TimeModifyEventArgs(notifiedEntityList));
            UpdateLastModifiedTime(notifiedEntityList, System.DateTime.Now);
        }

        /// <summary>
        /// Override the DoExecute function
        /// </summary>
        public override void DoExecute()
        {
            if (mTakeoffItems == null) return;
            IList<ITakeoffEntity> notifiedEntityList = new List<ITakeoffEntity>();

            foreach (KeyValuePair<ITakeoffItem, KeyValuePair<ITime, ITime>> item in mTakeoffItems)
            {
                ITakeoffItem takeoffItem = item.Key;
                ITime currentTime = item.Key.Time;
                ITime newTime = item.Value.Value; // new time from the modifying operation 

                // apply all the value info of the new time
                newTime.AssignTo(currentTime);

                ITakeoffComponent component = takeoffItem as ITakeoffComponent;
                if (component != null && component.Reference != null)
                {
                    component.Reference.Time.UnitTime = currentTime.UnitTime;
                    component.Reference.Time.UOM = currentTime.UOM;
                    component.Reference.Time.QuantityType = currentTime.QuantityType;
                    component.Reference.ModifyInDatabase();
                }
                takeoffItem.ModifyInDatabase();

                if (!notifiedEntityList.Contains(takeoffItem))
                {
                    notifiedEntityList.Add(takeoffItem);
                }
            }

            // notify UI
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<TimeModifyEventArgs>(
                "TimeModify", new TimeModifyEventArgs(notifiedEntityList));
            UpdateLastModifiedTime(notifiedEntityList, System.DateTime.Now);
        }

        /// <summary>
        /// Check whether the new time property changed.
        /// </summary>
        /// <param name="srcTime">time instance.</param>
        /// <param name="newTime">new time instance.</param>
        /// <returns>true if changed. Otherwise return false;</returns>
        private bool IsChanged(ITime srcTime, ITime newTime)
        {
            // Doubles are compared within the source precision, so a difference smaller than that
            // precision counts as no change.
            if (MathUtilities.CompareDoubleWithPrecision(srcTime.UnitTime, newTime.UnitTime, srcTime.Precision) != 0 ||
                MathUtilities.CompareDoubleWithPrecision(srcTime.OriginalValue,
                newTime.OriginalValue, srcTime.Precision) != 0 ||
                MathUtilities.CompareDoubleWithPrecision(srcTime.OverrideValue,
                newTime.OverrideValue, srcTime.Precision) != 0 ||
                srcTime.IsOverridden != newTime.IsOverridden ||
                srcTime.UOM != newTime.UOM ||
                srcTime.QuantityType != newTime.QuantityType)
            {
                return true;
            }
            return false;
        }
    }
}
