/*
 * Event data pairing each takeoff entity with the quantity type that was modified.
 */
#region

using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class QuantityModifyEventArgs : EventArgs
    {
        /// <summary>
        /// A collection of pairs rather than a keyed map, so the same entity can appear with
        /// several quantity types.
        /// </summary>
        private ICollection<KeyValuePair<ITakeoffEntity,TakeoffQuantityType>> mTakeoffEntities;

        public QuantityModifyEventArgs(ICollection<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        public ICollection<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }
    }
}
