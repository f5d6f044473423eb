/*
 * A helper for Volume items. It names the kind and the Volume default dimension, and it stores no
 * fields beyond the ones the shared item code fills.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores Volume items in the project database.
    /// </summary>
    [Serializable]
    class TakeoffItemVolumnHelper : TakeoffItemRecordHelper<IVolumeTakeoffItem, InteropTakeoffObjectVolume>
    {
        public TakeoffItemVolumnHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemVolumnHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override TakeoffEntityType ItemType
        {
            get { return TakeoffEntityType.Volume; }
        }

        protected override string DefaultMappingDimension
        {
            // This parses to `TakeoffValueType.Volume`, so a redefined object takes the old
            // object's `MapVolume`.
            get { return "Volume"; }
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_VOLUME;
        }
    }
}
