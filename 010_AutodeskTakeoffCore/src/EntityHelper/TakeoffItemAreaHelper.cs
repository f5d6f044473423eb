/*
 * A helper for Area items. It names the kind and the Area default dimension, and it adds the
 * item's thickness and hatch to the record that the shared item code builds and stores.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores Area items in the project database, with their thickness and hatch.
    /// </summary>
    [Serializable]
    class TakeoffItemAreaHelper : TakeoffItemRecordHelper<IAreaTakeoffItem, InteropTakeoffObjectArea>
    {
        public TakeoffItemAreaHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemAreaHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override TakeoffEntityType ItemType
        {
            get { return TakeoffEntityType.Area; }
        }

        protected override string DefaultMappingDimension
        {
            // This must match a `TakeoffValueType` name exactly, because `RedefineObject` parses
            // it case-sensitively to read the old object's `MapArea`.
            get { return "Area"; }
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_AREA;
        }

        protected override void FillRecord(IAreaTakeoffItem item, InteropTakeoffObjectArea record)
        {
            // Without a thickness value the record's thickness fields keep their defaults.
            IOverridableValue thickness = item.GetBaseDimensionValue(TakeoffValueType.Thickness);
            if (thickness != null)
            {
                record.Thickness = thickness.Value;
                record.ThicknessUOM = thickness.UOM;
            }
            // Hatch fields are set only when the item has a hatch. The hatch name is null when the
            // hatch has no data.
            if (item.Hatch != null)
            {
                record.HatchAngle = item.Hatch.Angle;
                record.HatchScale = item.Hatch.Scale;
                record.HatchName = item.Hatch.Data == null ? null : item.Hatch.Data.Name;
            }
        }
    }
}
