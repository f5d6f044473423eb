using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>
    /// EventArgs for event EntityModified
    /// </summary>
    public class CostModifyEventArgs : EventArgs
    {
        /// <summary>
        /// The key pairs an item with a cost type, so one item can carry several changed costs, one
        /// per type.
        /// </summary>
        private IDictionary<KeyValuePair<ITakeoffItem, Data.CostType>, ICost> mTakeoffEntities;

        /// <summary>
        /// Initialize a new instance of CostModifyEventArgs
        /// </summary>
        /// <param name="takeoffEntities">The entities that have been modified</param>
        public CostModifyEventArgs(IDictionary<KeyValuePair<ITakeoffItem, Data.CostType>, ICost> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        /// <summary>
        /// The Cost entity that has been modified
        /// </summary>
        public IDictionary<KeyValuePair<ITakeoffItem, Data.CostType>, ICost> TakeoffEntities
        {
            get
            {
                return this.mTakeoffEntities;
            }
        }
    }
}
