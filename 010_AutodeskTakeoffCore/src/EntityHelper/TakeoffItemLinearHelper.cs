/*
 * A helper for Linear items. It names the kind and the Length default dimension, and it adds the
 * item's thickness, height and line width to the record that the shared item code builds and
 * stores.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// Stores Linear items in the project database, with their thickness, height and line width.
    /// </summary>
    [Serializable]
    class TakeoffItemLinearHelper : TakeoffItemRecordHelper<ILinearTakeoffItem, InteropTakeoffObjectLinear>
    {
        public TakeoffItemLinearHelper(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        protected TakeoffItemLinearHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override TakeoffEntityType ItemType
        {
            get { return TakeoffEntityType.Linear; }
        }

        protected override string DefaultMappingDimension
        {
            // This parses to `TakeoffValueType.Length`, so a redefined object takes the old
            // object's `MapLength`.
            get { return "Length"; }
        }

        public override string GetNameOfEntityType()
        {
            return Properties.Resources.STR_TYPENAME_LINEAR;
        }

        protected override void FillRecord(ILinearTakeoffItem item, InteropTakeoffObjectLinear record)
        {
            // Thickness and height are each copied only when the item has that value. Otherwise
            // the record keeps its defaults.
            IOverridableValue thickness = item.GetBaseDimensionValue(TakeoffValueType.Thickness);
            if (thickness != null)
            {
                record.Thickness = thickness.Value;
                record.ThicknessUOM = thickness.UOM;
            }
            IOverridableValue height = item.GetBaseDimensionValue(TakeoffValueType.Height);
            if (height != null)
            {
                record.Height = height.Value;
                record.HeightUOM = height.UOM;
            }
            // Unlike the dimensions, the line width is always copied.
            record.LineWidth = item.LineWidth;
        }
    }
}
