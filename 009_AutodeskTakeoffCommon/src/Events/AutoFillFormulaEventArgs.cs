/*
 * Event data naming the takeoff entities and the quantity type for a formula auto-fill; both are
 * stored as passed and exposed read-only.
 */
#region

using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Common.Events
{
    public class AutoFillFormulaEventArgs : EventArgs
    {
        /// <summary>
        /// Stored by reference, so changes the sender later makes to the collection are visible to
        /// handlers.
        /// </summary>
        private ICollection<ITakeoffEntity> mEntities;
        private TakeoffQuantityType mType;

        public AutoFillFormulaEventArgs(ICollection<ITakeoffEntity> entities, TakeoffQuantityType type)
        {
            this.mEntities = entities;
            this.mType = type;
        }

        public TakeoffQuantityType Type { get { return mType; } }
        public ICollection<ITakeoffEntity> Entities { get { return mEntities; } }
    }
}
