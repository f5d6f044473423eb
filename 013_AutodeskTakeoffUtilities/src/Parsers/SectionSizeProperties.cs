/*
 * Width, height and unit for a section size, ordered by area and then width after converting to
 * the other size's unit. TranslateToUOM rescales in place through UOMTranslator, while CompareTo
 * works on a translated copy so the original keeps its unit, using this instance's Precision as
 * tolerance. Equals compares exact values and units without conversion. NANSize is a lazily
 * created shared zero-size instance that ToString recognises by reference and prints as empty.
 */
using System;
using System.Text;
using System.Globalization;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    public class SectionSizeProperties : IComparable<SectionSizeProperties>, IEquatable<SectionSizeProperties>
    {
        public const double DefaultPrecison = 1E-05;

        private double precision = DefaultPrecison;

        public SectionSizeProperties(double width, double height, UnitOfMeasurement uom)
        {
            mWidth = width;
            mHeight = height;
            mUOM = uom;
        }

        public void TranslateToUOM(UnitOfMeasurement targetUOM)
        {
            // Width and height are both multiplied by the rate; a rate of 25.4 would turn 2 x 4
            // into 50.8 x 101.6.
            double rate = UOMTranslator.ConversionRate(UOM, targetUOM);
            UOM = targetUOM;
            Width *= rate;
            Height *= rate;
        }

        public override string ToString()
        {
            // The check is by reference, so a separately built 0 x 0 inches size still prints
            // normally.
            if (ReferenceEquals(this, NANSize))
            {
                return string.Empty;
            }

            StringBuilder str = new StringBuilder();
            // One decimal place in the current culture, followed by a trailing space before the
            // unit; 2.26 by 4 gives "2.3 x 4.0 ".
            str.AppendFormat(CultureInfo.CurrentCulture, "{0:0.0} x {1:0.0} ", Width, Height);

            // Any unit other than Inches gets the millimetre label, whatever unit the values are
            // actually in.
            if (UOM == UnitOfMeasurement.Inches)
            {
                str.Append(UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Inches, UnitType.Linear, Quantifier.Complex));
            }
            else
            {
                str.Append(UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Millimeters, UnitType.Linear, Quantifier.Complex));
            }

            return str.ToString();
        }

        #region Properties

        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        /// Area in the square of the current unit.
        /// </summary>
        public double Square
        {
            get { return Width * Height; }
        }

        public UnitOfMeasurement UOM
        {
            get { return mUOM; }
            set { mUOM = value; }
        }

        /// <summary>
        /// Per-instance tolerance, default 1E-05; CompareTo uses this instance's value, not the
        /// other's.
        /// </summary>
        public double Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public static SectionSizeProperties NANSize
        {
            get
            {
                // Created on first access and reused afterwards, so every caller gets the same
                // object.
                if (msNANSizeProperties == null)
                {
                    msNANSizeProperties = new SectionSizeProperties(0.0, 0.0, UnitOfMeasurement.Inches);
                }

                return msNANSizeProperties;
            }
        }

        #endregion

        #region Comparable

        public int CompareTo(SectionSizeProperties other)
        {
            // A null other yields int.MinValue.
            if (other == null)
            {
                return int.MinValue;
            }

            int result = int.MinValue;

            // Works on a copy so this instance keeps its unit; after translation both sizes are in
            // other's unit.
            SectionSizeProperties copy = new SectionSizeProperties(Width, Height, UOM);
            copy.TranslateToUOM(other.UOM);

            // For 2 x 6 and 3 x 4 in the same unit, both areas are 12, so the width step decides:
            // 2 against 3 gives -1.
            result = CompareDoubleWithPrecision(copy.Square, other.Square);

            if (result == 0)
            {
                result = CompareDoubleWithPrecision(copy.Width, other.Width);
            }

            if (result == 0)
            {
                // Reached only when area and width match within tolerance; the enum order of the
                // units then decides, so sizes in different units never compare as 0.
                result = UOM.CompareTo(other.UOM);
            }

            return result;
        }

        public bool Equals(SectionSizeProperties other)
        {
            if (other == null)
            {
                return false;
            }

            // Exact double equality with no conversion, so 1 x 1 in and 25.4 x 25.4 mm are not
            // Equal.
            if (Width == other.Width && Height == other.Height && UOM == other.UOM)
            {
                return true;
            }

            return false;
        }

        private int CompareDoubleWithPrecision(double num1, double num2)
        {
            // Open interval: numbers differing by exactly Precision are not treated as equal.
            if (num2 - Math.Abs(Precision) < num1 && num1 < num2 + Math.Abs(Precision))
            {
                return 0;
            }

            return num1.CompareTo(num2);
        }

        #endregion

        #region Private members
        private double mWidth;

        private double mHeight;

        private UnitOfMeasurement mUOM;

        private static SectionSizeProperties msNANSizeProperties;
        #endregion
    }

}
