using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.DataModel.Values
{
    /// <summary>
    /// Builds overridable values of a given unit type; string units go through UOMStringConverter
    /// first.
    /// </summary>
    public static class ValueFactory
    {
        public static IOverridableValue CreateLinearValue(double value, string strUOM)
        {
            return CreateLinearValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateLinearValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.utLinear);
        }

        public static IOverridableValue CreateAreaValue(double value, string strUOM)
        {

            return CreateAreaValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateAreaValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.utArea);
        }

        public static IOverridableValue CreateCountValue(double value, string strUOM)
        {
            return CreateCountValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }

        public static IOverridableValue CreateCountValue(UnitOfMeasurement uom)
        {
            // A count made without a value starts at 1, not 0.
            return new OverridableValue(1, uom, UnitType.utAmount);
        }

        public static IOverridableValue CreateCountValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.utAmount);
        }

        public static IOverridableValue CreateVolumeValue(double value, string strUOM)
        {
            return CreateVolumeValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }
        public static IOverridableValue CreateVolumeValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.utVolume);
        }

        public static IOverridableValue CreateTimeValue(double value, string strUOM)
        {
            return CreateTimeValue(value, UOMStringConverter.ConvertStringToUOM(strUOM));
        }

        public static IOverridableValue CreateTimeValue(double value, UnitOfMeasurement uom)
        {
            return new OverridableValue(value, uom, UnitType.utTime);
        }

        public static IOverridableValue CreateValue(Common.Data.TakeoffValueType valueType)
        {
            IOverridableValue value = null;
            switch (valueType)
            {
                case Common.Data.TakeoffValueType.ValueTypeLinear:
                // Vector, weight and thickness are all stored as linear values with no unit.
                case Common.Data.TakeoffValueType.ValueTypeVector:
                case Common.Data.TakeoffValueType.ValueTypeWeight:
                case Common.Data.TakeoffValueType.ValueTypeThickness:
                    value = CreateLinearValue(0, UnitOfMeasurement.noUnit);
                    break;

                case Common.Data.TakeoffValueType.ValueTypeVolume:
                    value = CreateVolumeValue(0, UnitOfMeasurement.noUnit);
                    break;


                case Common.Data.TakeoffValueType.ValueTypeArea:
                    value = CreateAreaValue(0, UnitOfMeasurement.noUnit);
                    break;


                // Count is the only case that starts at 1 with "each"; the other cases start at 0
                // with no unit.
                case Common.Data.TakeoffValueType.ValueTypeCount:
                    value = CreateCountValue(UnitOfMeasurement.each);
                    break;
            }
            // Types without a case, time included, return null, so callers must check.
            return value;
        }
    }
}
