using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// The measure calculations of a <see cref="Segment"/>: point to measure and offset, and back.
    /// </summary>
    public partial class Segment
    {
        /// <summary>
        /// A <paramref name="baseMeasure"/> other than <see cref="Double.MinValue"/> trims the parts that end at or
        /// before it, so the measure found lies beyond it.
        /// </summary>
        /// <exception cref="SegmentMeasureNotDefinedException">The segment has no measure start.</exception>
        public bool GetMeasureAndOffset(double baseMeasure, Point point, out IPointInfo pointInfo)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            if (!MeasureStart.HasValue)
            {
                throw new SegmentMeasureNotDefinedException(this);
            }

            var trim = baseMeasure != Double.MinValue;
            DoubleWithTolerance measure;
            Vector2D toPoint;
            Vector2D tangent;
            bool perpendicular;
            bool found;
            switch (Dimensions)
            {
                case 2:
                    found = GetMeasureAndOffset2D(baseMeasure, trim, point, out measure, out toPoint, out tangent, out pointInfo, out perpendicular);
                    break;
                case 3:
                    found = GetMeasureAndOffset3D(baseMeasure, trim, point, out measure, out toPoint, out tangent, out pointInfo, out perpendicular);
                    break;
                default:
                    throw new NotSupportedException($"Dimensions {Dimensions} is not supported");
            }

            if (!found)
            {
                pointInfo = null;
                return false;
            }

            pointInfo = PointInfoFactory.Create(new DoubleWithTolerance(measure.Value, Tolerance), tangent, toPoint, perpendicular, Tolerance);
            return true;
        }

        /// <summary>
        /// The <paramref name="measure"/> is absolute and must lie on the segment where both its measures are set;
        /// with a measure start alone, false where it lies beyond the segment's length.
        /// </summary>
        /// <exception cref="SegmentMeasureNotDefinedException">The segment has no measure start.</exception>
        /// <exception cref="MeasureNotValidException">The measure lies outside the segment's measures.</exception>
        public bool TryGetPoint(double measure, double offset, out Point point, out MathOrientation tangentOrientation,
                                MathOrientation? direction = null)
        {
            if (!MeasureStart.HasValue)
            {
                throw new SegmentMeasureNotDefinedException(this);
            }

            var abscissa = (measure - MeasureStart.Value.Value) / MeasureFactor;
            var abscissaWithTolerance = new DoubleWithTolerance(abscissa, Tolerance);
            if (abscissaWithTolerance < 0 || abscissaWithTolerance > Length)
            {
                if (MeasureStart.HasValue && MeasureEnd.HasValue)
                {
                    throw new MeasureNotValidException(Properties.Resources.Exception_LrsFailedToCalculatePointException_MeasureAndOffset(measure, offset));
                }

                point = null;
                tangentOrientation = MathOrientation.Empty;
                return false;
            }

            var offsetWithTolerance = new DoubleWithTolerance(offset, Tolerance);
            switch (Dimensions)
            {
                case 2:
                    point = GetPoint(LineString.ToLine2D(), abscissaWithTolerance, offsetWithTolerance, out tangentOrientation, direction).ToPoint();
                    return true;
                case 3:
                    point = GetPoint(LineString.ToLine3D(), abscissaWithTolerance, offsetWithTolerance, out tangentOrientation, direction).ToPoint();
                    return true;
                default:
                    throw new NotSupportedException($"Dimensions {Dimensions} is not supported");
            }
        }
    }
}
