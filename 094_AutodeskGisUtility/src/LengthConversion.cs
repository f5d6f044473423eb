/*
 * Converts lengths between a LengthUnit and meters with two static switch statements. MetersToUnit
 * undoes UnitToMeters for the same unit, so a round trip returns the input up to floating-point
 * rounding. Imperial factors come from 2.54 cm per inch, and pixels count as 72 per inch. A unit
 * with no matching case gives 0.0 either way.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Provides static conversion methods between world units and meters.
    /// </summary>
    public class LengthConversion
    {
        public static double UnitToMeters(LengthUnit unit, double val)
        {
            // Stays 0.0 for any unit no case handles, so such a unit cannot be told apart from a
            // true zero length.
            double ret = 0.0;
            switch (unit)
            {
                case LengthUnit.Millimeters:
                    ret = val / 1000.0;
                    break;
                case LengthUnit.Centimeters:
                    ret = val / 100.0;
                    break;
                case LengthUnit.Meters:
                    ret = val;
                    break;
                case LengthUnit.Kilometers:
                    ret = val * 1000.0;
                    break;
                case LengthUnit.Inches:
                    ret = val * 2.54 / 100.0;
                    break;
                case LengthUnit.Feet:
                    ret = val * 12.0 * 2.54 / 100.0;
                    break;
                case LengthUnit.Yards:
                    ret = val * 36.0 * 2.54 / 100.0;
                    break;
                case LengthUnit.Miles:
                    // 63360 is inches per mile (5280 * 12), so 1 mile becomes 63360 * 0.0254 =
                    // 1609.344 meters.
                    ret = val * 63360.0 * 2.54 / 100.0;
                    break;
                // 7200 folds the 72 pixels per inch and the 100 cm per meter into one divisor: 72
                // pixels give 72 * 2.54 / 7200 = 0.0254 meters, one inch.
                case LengthUnit.Pixels:
                    // in DOTS per INCH (72DPI)
                    ret = val * 2.54 / 7200.0;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Each case inverts its match in UnitToMeters; e.g. 0.9144 meters to Feet gives 91.44 /
        /// 30.48 = 3.
        /// </summary>
        public static double MetersToUnit(LengthUnit unit, double val)
        {
            double ret = 0.0;
            switch (unit)
            {
                case LengthUnit.Millimeters:
                    ret = val * 1000.0;
                    break;
                case LengthUnit.Centimeters:
                    ret = val * 100.0;
                    break;
                case LengthUnit.Meters:
                    ret = val;
                    break;
                case LengthUnit.Kilometers:
                    ret = val / 1000.0;
                    break;
                case LengthUnit.Inches:
                    ret = val * 100.0 / 2.54;
                    break;
                case LengthUnit.Feet:
                    ret = (val * 100.0) / (12 * 2.54);
                    break;
                case LengthUnit.Yards:
                    ret = (val * 100.0) / (36 * 2.54);
                    break;
                case LengthUnit.Miles:
                    ret = (val * 100.0) / (5280 * 12 * 2.54);
                    break;
                case LengthUnit.Pixels:
                    // Inverse of the pixel case above: 0.0254 meters gives 2.54 * 72 / 2.54 = 72
                    // pixels.
                    ret = val * 100.0 * 72 / 2.54;
                    break;
            }
            return ret;
        }
    }
}
