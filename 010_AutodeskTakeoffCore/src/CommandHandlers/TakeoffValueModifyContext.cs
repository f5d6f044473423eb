using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Takeoff Value Modify Context
    /// </summary>
    public class TakeoffValueModifyContext : CmdContext
    {
        /// <summary>
        /// Creates a new instance of TakeoffValueModifyContext.
        /// </summary>
        public TakeoffValueModifyContext(IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> takeoffEntities)
        {
            mTakeoffEntities = takeoffEntities;
        }

        /// <summary>
        /// Keyed by entity plus value type, so one entity can carry a separate overridable value
        /// for each takeoff value type.
        /// </summary>
        private IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> mTakeoffEntities;

        /// <summary>
        /// Takeoff Entities:Takeoff value type
        /// </summary>
        public IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> TakeoffEntities
        {
            get { return mTakeoffEntities; }
        }
    }
}
