using System;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
    /// <summary>A width or height of a form element, in pixels or ems.</summary>
    public class DimensionWithUnits
    {
        public DimensionWithUnits()
        {
        }

        public DimensionWithUnits(double value, UiDimensionUnits units)
        {
            Value = value;
            Units = units;
        }

        public DimensionWithUnits(DimensionWithUnits source)
            : this(source.Value, source.Units)
        {
        }

        public double Value { get; set; }
        public UiDimensionUnits Units { get; set; }

        /// <summary>
        /// The dimension in screen pixels: ems times the em size in pixels, or device-independent pixels
        /// times the screen's conversion factor; rounded to the nearest pixel.
        /// </summary>
        public int ValueInPixels(double emSize, double dipToPixelsFactor)
        {
            double pixels = Units == UiDimensionUnits.Em ? Value * emSize
                : Units == UiDimensionUnits.Inches ? Value * 96 * dipToPixelsFactor : Value * dipToPixelsFactor;
            return (int)Math.Round(pixels);
        }

        /// <summary>The reverse of <see cref="ValueInPixels"/>: screen pixels in this dimension's units.</summary>
        public double PixelValueInUnits(int pixels, double emSize, double dipToPixelsFactor)
        {
            return Units == UiDimensionUnits.Em ? pixels / emSize
                : Units == UiDimensionUnits.Inches ? pixels / (96 * dipToPixelsFactor) : pixels / dipToPixelsFactor;
        }
    }
}
