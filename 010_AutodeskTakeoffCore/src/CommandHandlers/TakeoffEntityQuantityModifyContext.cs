/*
 * Carries a set of quantity edits to a command handler. Each key pairs an entity with a quantity
 * type and maps that pair to an IQuantity, so one entity can appear once for each quantity type.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class TakeoffEntityQuantityModifyContext : CmdContext
    {
        #region Constructors

        public TakeoffEntityQuantityModifyContext(IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        #endregion

        public IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> TakeoffEntities
        {
            get
            {
                return mTakeoffEntities;
            }
        }

        private IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> mTakeoffEntities;
    }
}
