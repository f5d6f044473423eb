/*
 * Builds OverridableValue instances for linear, area, count, volume and time quantities. Each
 * string overload converts its unit text with UOMStringConverter and delegates to the
 * UnitOfMeasurement overload, which fixes the unit type. CreateValue maps a TakeoffValueType to
 * one of these builders, with a zero value and an Undefined unit for every listed type except
 * counts.
 */
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.DataModel.Values
{
    public static class ValueFactory
    {
        public static IOverridableValue CreateLinearValue(double value, string strUOM)
        {
            // Whatever unit ConvertStringToUOM returns for the text is used as is; the unit type
            // is still fixed to Linear by the overload below.
            return CreateLinearValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateLinearValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.Linear);
        }

        public static IOverridableValue CreateAreaValue(double value, string strUOM)
        {

            return CreateAreaValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateAreaValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.Area);
        }

        public static IOverridableValue CreateCountValue(double value, string strUOM)
        {
            return CreateCountValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }

        public static IOverridableValue CreateCountValue(UnitOfMeasurement uom)
        {
            // A count built without a value starts at 1 in the given unit.
            return new OverridableValue(1, uom, UnitType.Each);
        }

        public static IOverridableValue CreateCountValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.Each);
        }

        public static IOverridableValue CreateVolumeValue(double value, string strUOM)
        {
            return CreateVolumeValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateVolumeValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.Volume);
        }

        public static IOverridableValue CreateTimeValue(double value, string strUOM)
        {
            return CreateTimeValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }

        public static IOverridableValue CreateTimeValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.Time);
        }

        /// <summary>
        /// The result is null for any value type not listed in the switch, since the variable
        /// starts as null and no case assigns it.
        /// </summary>
        public static IOverridableValue CreateValue(Common.Data.TakeoffValueType valueType)
        {
            IOverridableValue value = null;
            switch (valueType)
            {
                // Length, Vector, Weight and Thickness all become Linear values of 0 with an
                // Undefined unit, so Weight carries a linear unit type here.
                case Common.Data.TakeoffValueType.Length:
                case Common.Data.TakeoffValueType.Vector:
                case Common.Data.TakeoffValueType.Weight:
                case Common.Data.TakeoffValueType.Thickness:
                    value = CreateLinearValue(0, UnitOfMeasurement.Undefined);
                    break;

                case Common.Data.TakeoffValueType.Volume:
                    value = CreateVolumeValue(0, UnitOfMeasurement.Undefined);
                    break;


                case Common.Data.TakeoffValueType.Area:
                    value = CreateAreaValue(0, UnitOfMeasurement.Undefined);
                    break;


                // Counts differ from the other cases: they start at 1 with the Each unit rather
                // than 0 and Undefined.
                case Common.Data.TakeoffValueType.Count:
                    value = CreateCountValue(UnitOfMeasurement.Each);
                    break;
            }
            return value;
        }
    }
}
