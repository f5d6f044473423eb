using System;
using System.Globalization;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>
    /// The scale of a sheet: a length on the drawing and the real length it stands for.
    /// </summary>
    public class SectionScaleProperties : IEquatable<SectionScaleProperties>
    {
        private static readonly SectionScaleProperties msNaN =
            new SectionScaleProperties(ScaleStyle.Custom, double.NaN, UnitOfMeasurement.Undefined, double.NaN, UnitOfMeasurement.Undefined);
        private static readonly SectionScaleProperties msPublished =
            new SectionScaleProperties(ScaleStyle.Custom, 1.0, UnitOfMeasurement.AsPublished, 1.0, UnitOfMeasurement.AsPublished);
        private static readonly SectionScaleProperties msDefault =
            new SectionScaleProperties(ScaleStyle.Custom, 1.0, UnitOfMeasurement.Inches, 1.0, UnitOfMeasurement.Inches);

        public SectionScaleProperties(ScaleStyle style, double drawingLength, UnitOfMeasurement drawingUnit, double realLength, UnitOfMeasurement realUnit)
        {
            Style = style;
            DrawingLength = drawingLength;
            DrawingUnit = drawingUnit;
            RealLength = realLength;
            RealUnit = realUnit;
        }

        /// <summary>
        /// No scale known yet.
        /// </summary>
        public static SectionScaleProperties NaN
        {
            get { return msNaN; }
        }

        /// <summary>
        /// The scale the sheet was published with.
        /// </summary>
        public static SectionScaleProperties Published
        {
            get { return msPublished; }
        }

        /// <summary>
        /// Full size: one drawing inch is one real inch.
        /// </summary>
        public static SectionScaleProperties Default
        {
            get { return msDefault; }
        }

        public ScaleStyle Style { get; private set; }

        public double DrawingLength { get; private set; }

        public UnitOfMeasurement DrawingUnit { get; private set; }

        public double RealLength { get; private set; }

        public UnitOfMeasurement RealUnit { get; private set; }

        /// <summary>
        /// The real length that one drawing length stands for, both in the drawing unit (48 for
        /// 1/4" = 1'); the sheet's scale node stores it. 1 for the published scale, NaN when unknown.
        /// </summary>
        public double ProportionScale
        {
            get { return RealLength * UOMTranslator.ConversionRate(RealUnit, DrawingUnit) / DrawingLength; }
        }

        /// <summary>
        /// 0 for an equal scale; otherwise the order of the proportions (a different scale of the same
        /// proportion sorts after).
        /// </summary>
        public int CompareTo(SectionScaleProperties other)
        {
            if (Equals(other))
            {
                return 0;
            }
            int order = ReferenceEquals(other, null) ? 1 : ProportionScale.CompareTo(other.ProportionScale);
            return order != 0 ? order : 1;
        }

        public bool Equals(SectionScaleProperties other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return Style == other.Style && DrawingUnit == other.DrawingUnit && RealUnit == other.RealUnit
                && DrawingLength.Equals(other.DrawingLength) && RealLength.Equals(other.RealLength);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SectionScaleProperties);
        }

        public override int GetHashCode()
        {
            return DrawingLength.GetHashCode() ^ (RealLength.GetHashCode() * 31) ^ ((int)DrawingUnit << 8) ^ (int)RealUnit;
        }

        public override string ToString()
        {
            if (double.IsNaN(DrawingLength) || double.IsNaN(RealLength))
            {
                return string.Empty;
            }
            return string.Format(CultureInfo.CurrentCulture, "{0} {1} = {2} {3}",
                DrawingLength, UOMStringConverter.ConvertUOMToString(DrawingUnit, UnitType.Linear, Quantifier.Singular),
                RealLength, UOMStringConverter.ConvertUOMToString(RealUnit, UnitType.Linear, Quantifier.Singular));
        }
    }
}
