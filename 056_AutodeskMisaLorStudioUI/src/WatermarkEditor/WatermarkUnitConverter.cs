using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Converts watermark lengths by passing through millimeters.
    /// </summary>
    public static class WatermarkUnitConverter
    {
        private static readonly Dictionary<Autodesk.Gis.ObjectModels.WatermarkDefinition.Unit, double> UNIT_LENGTH_IN_MM =
            new Dictionary<Autodesk.Gis.ObjectModels.WatermarkDefinition.Unit, double>
        { 
            { Unit.Centimeters, 10.0 },
            { Unit.Inches, 25.4 },
            { Unit.Millimeters, 1.0 },
            { Unit.Pica, 25.4 / 6 },
            { Unit.Points, 25.4 / 72 }
        };

        /// <summary>
        /// Example: 2 centimeters to millimeters is 2 * 10.0 / 1.0 = 20. A unit missing from the
        /// table throws KeyNotFoundException.
        /// </summary>
        public static double ConvertUnit(double from, Unit fromUnit, Unit toUnit)
        {
            // To convert, multiply the length by the standard base unit in millimeters, then divide by the base unit in millimeters of the target unit
            return from * UNIT_LENGTH_IN_MM[fromUnit] / UNIT_LENGTH_IN_MM[toUnit];
        }
    }
}
