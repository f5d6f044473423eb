/*
 * Maps between UnitSystem values and their localized resource strings in both directions. Only
 * Imperial and Metric are mapped; the Convert methods throw ArgumentOutOfRangeException for
 * anything else, while the Try methods return false. String matching is exact and case-sensitive
 * against the current resource text.
 */
using System;
using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.UOM
{
    #region UnitSystemStringConverter

    /// <summary>
    /// Has only static methods and a private constructor, so it is never instantiated.
    /// </summary>
    public sealed class UnitSystemStringConverter
    {
        private UnitSystemStringConverter()
        {
        }

        public static string ConvertUnitSystemToString(UnitSystem unit)
        {
            string unitString = String.Empty;

            switch (unit)
            {
                case UnitSystem.Imperial:
                    unitString = Resources.STR_UNITSYSTEM_IMPERIAL;
                    break;
                case UnitSystem.Metric:
                    unitString = Resources.STR_UNITSYSTEM_METRIC;
                    break;
                default:
                    unitString = String.Empty;
                    break;
            }

            // Also throws if the resource text for a mapped system is itself empty.
            if (String.IsNullOrEmpty(unitString))
            {
                throw new ArgumentOutOfRangeException("unit");
            }

            return unitString;
        }

        public static bool TryConvertUnitSystemToString(UnitSystem unit, out string unitStr)
        {
            // Left empty when the method returns false.
            unitStr = string.Empty;

            switch (unit)
            {
                case UnitSystem.Imperial:
                    unitStr = Resources.STR_UNITSYSTEM_IMPERIAL;
                    break;
                case UnitSystem.Metric:
                    unitStr = Resources.STR_UNITSYSTEM_METRIC;
                    break;
                default:
                    unitStr = string.Empty;
                    break;
            }

            if (string.IsNullOrEmpty(unitStr))
            {
                return false;
            }

            return true;
        }

        public static UnitSystem ConvertStringToUnitSystem(string unitStr)
        {
            // Exact, case-sensitive comparison; a null or differently cased string ends in the
            // throw below.
            if (unitStr == Resources.STR_UNITSYSTEM_METRIC)
            {
                return UnitSystem.Metric;
            }
            if (unitStr == Resources.STR_UNITSYSTEM_IMPERIAL)
            {
                return UnitSystem.Imperial;
            }
            throw new ArgumentOutOfRangeException("unitStr");
        }

        public static bool TryConvertStringToUnitSystem(string unitStr, out UnitSystem unit)
        {
            // Stays Metric when the method returns false, so callers must check the result before
            // using unit.
            unit = UnitSystem.Metric;

            if (unitStr == Resources.STR_UNITSYSTEM_METRIC)
            {
                unit = UnitSystem.Metric;
            }
            else if (unitStr == Resources.STR_UNITSYSTEM_IMPERIAL)
            {
                unit = UnitSystem.Imperial;
            }
            else
            {
                return false;
            }

            return true;
        }
    }

    #endregion
}
