/*
 * Helpers for takeoff objects share this code. `_updateInteropInstanceProperty` fills the object
 * part of a record after the entity part. `_storeMarkup` must follow a successful store, because
 * it files the markups under the object's `DatabaseID`. It then writes the new markup IDs back
 * onto the object's markup list by position. `DoDimensionMapping` looks up a named property in a
 * given list, parses its value, sets the dimension's original value, and records the property name
 * in the matching map field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// What the object helpers share: the object's identity, mappings and quantities copied into
    /// its record, its markups stored beside it, and a dimension mapped from an object property.
    /// </summary>
    [Serializable]
    public class TakeoffObjectHelper : TakeoffEntityHelper
    {
        public TakeoffObjectHelper(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        protected TakeoffObjectHelper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected void _updateInteropInstanceProperty(ITakeoffObject takeoffObject, InteropTakeoffInstance interopInstance)
        {
            interopInstance.GUID = takeoffObject.Guid;
            interopInstance.Complexity = takeoffObject.Complexity;
            interopInstance.MapLength = takeoffObject.MapLength;
            interopInstance.MapArea = takeoffObject.MapArea;
            interopInstance.MapVolume = takeoffObject.MapVolume;
            interopInstance.MapHeight = takeoffObject.MapHeight;
            interopInstance.MapThickness = takeoffObject.MapThickness;
            interopInstance.MapPerimeter = takeoffObject.MapPerimeter;
            // An object with no assignment history stores null.
            interopInstance.AssignHistory = takeoffObject.AssignmentHistory == null ? null : takeoffObject.AssignmentHistory.GetHistory();
            // Each quantity is copied only when present, with both its default and overridden
            // formulas and whether the override is active.
            IQuantity quantity = takeoffObject.Quantity1;
            if (quantity != null)
            {
                interopInstance.SetQuantity1(quantity.UOM, quantity.UnitType, quantity.DefaultFormula, quantity.OveriddenFormula, quantity.IsOverridden);
            }
            quantity = takeoffObject.Quantity2;
            if (quantity != null)
            {
                interopInstance.SetQuantity2(quantity.UOM, quantity.UnitType, quantity.DefaultFormula, quantity.OveriddenFormula, quantity.IsOverridden);
            }
        }

        /// <summary>
        /// Stores the object's markups under its record, each with where it stands and its label.
        /// </summary>
        protected void _storeMarkup(ITakeoffObject takeoffObject)
        {
            // Nothing is stored when there is no object or no markup list.
            if (takeoffObject == null || takeoffObject.MarkupInstanceBrokerList == null)
            {
                return;
            }
            // Records are built in list order, and the ID write-back below relies on that order.
            List<InteropInstanceMarkup> records = new List<InteropInstanceMarkup>();
            foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
            {
                InteropInstanceMarkup record = new InteropInstanceMarkup();
                record.SectionHREF = markup.URI;
                record.NodeID = markup.NodeID;
                record.DWFObjectID = markup.ObjectNodeID;
                if (markup.Property != null)
                {
                    // The invariant culture keeps the stored text independent of the user's
                    // locale. For example, 1.5 is written as "1.5", never "1,5".
                    record.LineWeight = markup.Property.LineWidth.ToString(CultureInfo.InvariantCulture);
                }
                if (markup.LabelData != null)
                {
                    record.TextColor = markup.LabelData.Color.ToString(CultureInfo.InvariantCulture);
                    record.FontSize = markup.LabelData.FontSize.ToString(CultureInfo.InvariantCulture);
                    // Label position and style are stored as the numeric value of their enum, in
                    // text.
                    record.LabelPosition = ((int)markup.LabelData.Position).ToString(CultureInfo.InvariantCulture);
                    record.LabelStyle = ((int)markup.LabelData.Style).ToString(CultureInfo.InvariantCulture);
                }
                records.Add(record);
            }
            // The markups are filed under the object's `DatabaseID`, so the object must already be
            // stored.
            if (NativeEntityInterface.StoreMarkups(mTakeoffInstance.ActiveProject.ActiveDbConnection, takeoffObject.DatabaseID, records))
            {
                // New IDs are copied back by index: record i belongs to markup i. When the store
                // fails, the markups keep their previous IDs.
                for (int i = 0; i < records.Count; i++)
                {
                    takeoffObject.MarkupInstanceBrokerList[i].DataBaseId = records[i].DatabaseID;
                }
            }
        }

        /// <summary>
        /// Maps the named dimension to the object property named by the mapping value: the
        /// dimension takes the property's number and the object remembers the property's name.
        /// False when the dimension is unknown or the property is missing or not a number.
        /// </summary>
        protected bool DoDimensionMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
        {
            TakeoffValueType valueType;
            // The dimension name is matched ignoring case, so "area" maps the Area value. An empty
            // mapping value gives false before any lookup.
            if (takeoffObject == null || string.IsNullOrEmpty(mappingValue) || !Enum.TryParse(dimensionName, true, out valueType))
            {
                return false;
            }
            InstanceDwfProperty mapped = null;
            if (objProperties != null)
            {
                foreach (InstanceDwfProperty property in objProperties)
                {
                    // The first property whose name equals the mapping value exactly
                    // (case-sensitive) is used.
                    if (property.Name == mappingValue)
                    {
                        mapped = property;
                        break;
                    }
                }
            }
            double number;
            // The value is parsed with invariant culture and without thousands separators. For
            // example, "12.5" gives 12.5, but "1,200" fails and the method returns false with
            // nothing changed.
            if (mapped == null || !double.TryParse(mapped.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            // An object that has no value for this dimension gives false, and nothing is changed.
            IOverridableValue value = takeoffObject.GetValue(valueType);
            if (value == null)
            {
                return false;
            }
            // Only the original value is set; any override on the value stays as it was.
            value.OriginalValue = number;
            // Value types outside these six take the number but record no property name.
            switch (valueType)
            {
                case TakeoffValueType.Length: takeoffObject.MapLength = mappingValue; break;
                case TakeoffValueType.Area: takeoffObject.MapArea = mappingValue; break;
                case TakeoffValueType.Volume: takeoffObject.MapVolume = mappingValue; break;
                case TakeoffValueType.Height: takeoffObject.MapHeight = mappingValue; break;
                case TakeoffValueType.Thickness: takeoffObject.MapThickness = mappingValue; break;
                case TakeoffValueType.Perimeter: takeoffObject.MapPerimeter = mappingValue; break;
            }
            return true;
        }
    }
}
