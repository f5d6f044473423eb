/*
 * Checks DimensionWithUnitsCalculator conversions between ems, pixels and device-independent
 * units. It uses a 10-pixel font and the DPI factors of a control made for the test. Index 0 of
 * the factors is used for widths and index 1 for heights.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Xunit;

public class DimensionTests
{
    private static DimensionWithUnitsCalculator Calculator(out double[] factors)
    {
        using (var control = new Control())
        {
            var dpi = new DpiConverter(control);
            factors = dpi.DipToPixelsConversionFactors;
            return new DimensionWithUnitsCalculator(dpi, new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel));
        }
    }

    [Fact]
    public void EmsAreMeasuredInTheFontSize()
    {
        var calculator = Calculator(out _);
        // With a 10-pixel font, 2.5 em is 25 pixels.
        Assert.Equal(25, calculator.ValueInPixels(new DimensionWithUnits(2.5, UiDimensionUnits.Em), isWidth: true));
        // The dimension supplies only its units. 40 pixels over a 10-pixel em give 4.
        Assert.Equal(4.0, calculator.PixelValueInUnits(new DimensionWithUnits(0, UiDimensionUnits.Em), isWidth: false, 40));
    }

    [Fact]
    public void PixelsFollowTheScreenResolution()
    {
        var calculator = Calculator(out var factors);
        var pixels = new DimensionWithUnits(100, UiDimensionUnits.Pixels);
        // A height in pixels is scaled by the vertical factor and rounded, so 100 at a factor of
        // 1.25 gives 125.
        Assert.Equal((int)System.Math.Round(100 * factors[1]), calculator.ValueInPixels(pixels, isWidth: false));
        Assert.Equal(100, calculator.PixelValueInUnits(pixels, isWidth: true, calculator.ValueInPixels(pixels, isWidth: true)), 0);
    }

    [Fact]
    public void DipsConvertToEmsAndBack()
    {
        var calculator = Calculator(out var factors);
        var ems = calculator.DipToEms(30, isWidth: true);
        // 30 DIPs times the horizontal factor, over the 10-pixel font size, give the ems.
        // Converting back is expected to return 30.
        Assert.Equal(30 * factors[0] / 10, ems, 6);
        Assert.Equal(30, calculator.EmsToDip(ems, isWidth: true), 6);
    }
}
