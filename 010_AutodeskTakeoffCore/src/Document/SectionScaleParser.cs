using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>
    /// Reads a sheet's scale back from the proportion its scale node stores
    /// (SectionScaleProperties.ProportionScale).
    /// </summary>
    public sealed class SectionScaleParser
    {
        private SectionScaleParser()
        {
        }

        public static SectionScaleProperties Parse(double proportionScale)
        {
            if (double.IsNaN(proportionScale))
            {
                return SectionScaleProperties.NaN;
            }
            return new SectionScaleProperties(ScaleStyle.Custom, 1.0, UnitOfMeasurement.Inches, proportionScale, UnitOfMeasurement.Inches);
        }
    }
}
