/*
 * Command context that carries a map from each pair of takeoff item and cost type to its cost.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffItemCostModifyContext : CmdContext
    {
        private IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> mTakeoffEntities;

        public TakeoffItemCostModifyContext(IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> takeoffEntities)
        {
            // The caller's dictionary is kept by reference, not copied.
            mTakeoffEntities = takeoffEntities;
        }

        public IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }
    }
}
