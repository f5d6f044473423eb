/*
 * Top node of the takeoff entity tree, named with a single backslash. It refuses null and takeoff
 * objects as direct children and never accepts a parent. It clones into a fresh root through
 * CloneData, and its Children come from GetChilrenWithoutAssignedItem instead of the base list.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [System.Serializable]
    class TakeoffRoot : TakeoffEntity, ITakeoffRoot
    {
        public TakeoffRoot()
        {
            mName = "\\";
        }

        public override bool CanAddChild(ITakeoffEntity child)
        {
            // Null and ITakeoffObject children are rejected here, before the base rules are
            // consulted.
            if(child == null || child is ITakeoffObject)
                return false;
            
            return base.CanAddChild(child);
        }

        public override bool SetParent(ITakeoffEntity parent)
        {
            // Returning false for every parent keeps the root at the top of the tree.
            return false;
        }

        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            TakeoffRoot cloneRoot = new TakeoffRoot();
            CloneData(cloneRoot, bCloneObjects);

            return cloneRoot;
        }

        public override IEnumerable<ITakeoffEntity> Children
        {
            get
            {
                return this.GetChilrenWithoutAssignedItem();
            }
        }
    }
}
