using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilderCore.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder;

/// <summary>
/// Helps with sizing enlarged controls based on dimensions in ems etc.
/// Use one of these and discard it, don't keep one of them around.
/// </summary>
internal class DimensionWithUnitsCalculator
{
  private DpiConverter dpiConverter;
  /// <summary>
  /// Index 0 holds the width factor and index 1 the height factor.
  /// </summary>
  private double[] dipToPixelsConversionFactors;
  private Font font;
  /// <summary>
  /// Computed on first use and cached; the font and DPI are fixed for the object's lifetime.
  /// </summary>
  private double? emSize;

  internal DimensionWithUnitsCalculator(DpiConverter dpiConverter, Font font)
  {
    this.dpiConverter = dpiConverter;
    this.font = font;
    this.dipToPixelsConversionFactors = dpiConverter.DipToPixelsConversionFactors;
  }

  internal DpiConverter DpiConverter { get { return dpiConverter; } }

  internal double EmSize
  {
    get
    {
      if (emSize == null)
      {
        double fontSize = font.Size;

        if (font.Unit == GraphicsUnit.Point)
        {
          // Points to pixels use the height factor, e.g. 9 pt at 96 DPI with factor 1.0 gives 9 *
          // 96 / 72 = 12 px.
          emSize = fontSize * dipToPixelsConversionFactors[1] * 96 / 72;
        }
        else if (font.Unit == GraphicsUnit.Pixel)
        {
          emSize = fontSize;
        }
        else
        {
          // For other units, the height of a measured "M" stands in for the em size.
          Size textSize = TextRenderer.MeasureText("M", font);
          emSize = textSize.Height;
        }
      }

      return emSize.Value;
    }
  }

  /// <summary>
  /// For example 24 DIP wide, factor 1.25, em 12 px gives 24 * 1.25 / 12 = 2.5 ems. A zero em size
  /// gives infinity.
  /// </summary>
  internal double DipToEms(double dip, bool isWidth)
  {
    if (isWidth)
      return dip * dipToPixelsConversionFactors[0] / EmSize;
    else
      return dip * dipToPixelsConversionFactors[1] / EmSize;
  }

  internal double EmsToDip(double ems, bool isWidth)
  {
    if (isWidth)
      return ems * EmSize / dipToPixelsConversionFactors[0];
    else
      return ems * EmSize / dipToPixelsConversionFactors[1];
  }

  /// <summary>
  /// Pixel dimensions pass 0 so the font is never measured for them.
  /// </summary>
  private double LazyEmSize(DimensionWithUnits d)
  {
    if (d.Units != UiDimensionUnits.Em) 
      return 0; // placeholder that doesn't calculate the em size if they specify a control using pixels

    return EmSize;
  }

  internal int ValueInPixels(DimensionWithUnits d, bool isWidth)
  {
    double emSize = LazyEmSize(d);
    int i = isWidth ? 0 : 1; // index in array for width/height factors
    return d.ValueInPixels(emSize, dipToPixelsConversionFactors[i]);
  }

  public double PixelValueInUnits(DimensionWithUnits d, bool isWidth, int pixels)
  {
    double emSize = LazyEmSize(d);
    int i = isWidth ? 0 : 1; // index in array for width/height factors
    return d.PixelValueInUnits(pixels, emSize, dipToPixelsConversionFactors[i]);
  }
}
