/*
 * Pairs a DimensionWithUnits with a flag saying whether it measures a width and with the
 * calculator that converts it, which the editor control needs to switch between em and pixel
 * units. The copy constructor builds a new DimensionWithUnits from the source but shares the
 * source's calculator.
 */
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
    internal class DimensionWithUnitsForEditor
    {
        internal DimensionWithUnits DimensionWithUnits { get; set; }

        internal bool IsWidth { get; private set; }

        internal DimensionWithUnitsCalculator UnitsCalculator { get; private set; }

        internal DimensionWithUnitsForEditor(DimensionWithUnits dimensionWithUnits, bool isWidth, DimensionWithUnitsCalculator unitsCalculator)
        {
            this.DimensionWithUnits = dimensionWithUnits;
            IsWidth = isWidth;
            UnitsCalculator = unitsCalculator;
        }

        internal DimensionWithUnitsForEditor(DimensionWithUnitsForEditor source)
        {
            this.DimensionWithUnits = new DimensionWithUnits(source.DimensionWithUnits);
            IsWidth = source.IsWidth;
            UnitsCalculator = source.UnitsCalculator;
        }


        internal double ValueInPixels
        {
            get
            {
                // Conversion factors are indexed 0 for horizontal and 1 for vertical, so widths
                // use the first factor and heights the second.
                int horizontalOrVerticalIndex = IsWidth ? 0 : 1;
                return DimensionWithUnits.ValueInPixels(UnitsCalculator.EmSize, UnitsCalculator.DpiConverter.DipToPixelsConversionFactors[horizontalOrVerticalIndex]);
            }
        }

        internal double PixelValueInUnits(int pixels)
        {
            // Delegates to the calculator, passing this dimension and its width flag.
            return UnitsCalculator.PixelValueInUnits(DimensionWithUnits, IsWidth, pixels);
        }

        // Use this to determine the number of digits to display to the right to the decimal point
        internal static int NumberOfDecimalPlacesToDisplay(UiDimensionUnits units)
        {
            // Em values keep 3 decimal places, while pixel values are shown as whole numbers.
            return units == UiDimensionUnits.Em ? 3 : 0;
        }
    }
}
