using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using DoubleWithTolerance = Autodesk.Map.IM.PlaneGeometry.DoubleWithTolerance;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Base for per-segment measure calculations. The measure end is derived from the length and
    /// the measure factor rather than stored.
    /// </summary>
    [DebuggerDisplay("{MeasureStart??double.MinValue} - {MeasureEnd??double.MinValue}")]
    internal abstract class LineSegmentCalculation<T> : ISegmentCalculation where T : class
    {
        private DoubleWithTolerance? measureEnd;

        /// <summary>
        /// Gets the length (<see cref="Length"/> in [cm])
        /// </summary>
        public abstract double Length { get; }

        /// <summary>
        /// Gets the measure and the offset of this line segment at the position closest to the specified <paramref name="point"/>
        /// </summary>
        /// <param name="baseMeasure">The base measure to check against the calculated one (use <see cref="Double.MinValue"/> to set to not apply)</param>
        /// <param name="point"></param>
        /// <param name="pointInfo"></param>
        /// <returns></returns>
        public abstract bool GetMeasureAndOffset(double baseMeasure, [CanBeNull] Point point, out IPointInfo pointInfo);

        /// <summary>
        /// Try's to get the point on the specified <paramref name="measure"/> and the specified <paramref name="offset"/>
        /// </summary>
        /// <param name="measure">The measure</param>
        /// <param name="offset">the offset</param>
        /// <param name="point">The corresponding point on the given <paramref name="measure"/>-<paramref name="offset"/> combination</param>
        /// <param name="tangentOrientation">The orientation of the tangent</param>
        /// <param name="direction">The direction, where the offset point is calculated in</param>
        /// <returns></returns>
        public abstract bool TryGetPoint(double measure, double offset, out Point point, out MathOrientation tangentOrientation, MathOrientation? direction);

        /// <summary>
        /// Gets the distance squared from the <paramref name="point"/> to the closest point on this segment
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public abstract double DistanceToClosestPoint([NotNull] Point point);

        /// <summary>
        /// The measure factor divides the length to give the measure span, so it must not be zero.
        /// </summary>
        protected LineSegmentCalculation([NotNull] T lineSegment, [NotNull] Tolerance tolerance, DoubleWithTolerance? measureStart, double measureFactor)
        {
            if (lineSegment == null) { throw new ArgumentNullException("lineSegment"); }
            if (tolerance == null) throw new ArgumentNullException("tolerance");

            // initialize
            LineSegment = lineSegment;
            MeasureStart = measureStart;
            MeasureFactor = measureFactor;
            Tolerance = tolerance;
            Tags = new Dictionary<string, object>();
        }

        public IDictionary<string, object> Tags { get; private set; }

        public T LineSegment { get; private set; }

        public DoubleWithTolerance? MeasureStart { get; private set; }

        public DoubleWithTolerance? MeasureEnd
        {
            // Computed once and then cached. Example: start 100, length 50, factor 2 gives end
            // 125. While the start is null the result stays null and is recomputed on each read.
            get { return measureEnd ?? (measureEnd = MeasureStart + (Length / MeasureFactor)); }
        }

        public double MeasureFactor { get; private set; }

        public Tolerance Tolerance { get; private set; }

        /// <summary>
        /// Overload that skips the base-measure check by passing double.MinValue.
        /// </summary>
        public bool GetMeasureAndOffset([CanBeNull] Point point, out IPointInfo pointInfo) { return GetMeasureAndOffset(Double.MinValue, point, out pointInfo); }

        /// <summary>
        /// The abscissa (length along this line segment) of the <paramref name="measure"/>. Without a measure start the
        /// measure is taken as relative to the start of the line segment.
        /// </summary>
        protected double AbscissaOfMeasure(double measure)
        {
            return MeasureStart.HasValue ? (measure - MeasureStart.Value.Value) * MeasureFactor : measure;
        }

        /// <summary>
        /// True when the <paramref name="abscissa"/> lies on this line segment within the tolerance.
        /// </summary>
        protected bool IsOnSegment(double abscissa)
        {
            var a = new DoubleWithTolerance(abscissa, Tolerance);
            return a >= 0 && a <= Length;
        }

        /// <summary>
        /// Builds the point info of <paramref name="point"/> whose closest point on this line segment lies at
        /// <paramref name="abscissa"/> with the <paramref name="tangent"/> there. The offset is positive to the left; where
        /// the point does not lie perpendicular to the tangent (beyond an end) the direction to it is given as well.
        /// </summary>
        protected bool CreatePointInfo(double baseMeasure, double abscissa, Vector2D tangent, Vector2D toPoint, out IPointInfo pointInfo)
        {
            double start = MeasureStart.HasValue ? MeasureStart.Value.Value : (baseMeasure == Double.MinValue ? 0 : baseMeasure);
            var measure = new DoubleWithTolerance(start + abscissa / MeasureFactor, Tolerance);
            if (MeasureStart.HasValue && baseMeasure != Double.MinValue && measure <= baseMeasure)
            {
                pointInfo = null;
                return false;
            }

            pointInfo = PointInfoFactory.Create(measure, tangent, toPoint, PointInfoFactory.IsPerpendicular(tangent, toPoint, Tolerance), Tolerance);
            return true;
        }
    }

    internal sealed class LineSegmentCalculation2D : LineSegmentCalculation<LineSegment2D>
    {
        private double? length;

        public LineSegmentCalculation2D(LineSegment2D lineSegment, Tolerance tolerance, DoubleWithTolerance? measureStart, double measureFactor)
            : base(lineSegment, tolerance, measureStart, measureFactor)
        {
        }

        public override double Length
        {
            // The length is cached after the first read, so later changes to the segment are not
            // picked up.
            get { return length ?? (length = LineSegment.CalculateLength()).Value; }
        }

        /// <summary>
        /// Gets a point on the specified <paramref name="lineSegment"/> with the specified <paramref name="abscissa"/> and the specified <paramref name="offset"/>
        /// </summary>
        /// <param name="lineSegment"></param>
        /// <param name="abscissa"></param>
        /// <param name="offset"></param>
        /// <param name="tangentOrientation"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static Point2D GetPoint([NotNull] LineSegment2D lineSegment, double abscissa, double offset, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            if (lineSegment == null) { throw new ArgumentNullException("lineSegment"); }

            // no border case ;) we have to calculate abscissa vector of the line
            var start = lineSegment.PointAt(abscissa);

            // get tangent for orientation
            var tangent = lineSegment.VectorAt(abscissa);

            // calculate orientation
            tangentOrientation = new MathOrientation(tangent.Direction, false);

            // calculate perpendicular direction
            if (direction == null)
            {
                // no direction given
                tangent.TurnByQuarterCounterClockwise();

                if (Math.Sign(offset) < 0)
                    tangent.Reverse();

                tangent.Normalize();
            }
            else
            {
                // direction IS given from the source line
                tangent = Vector2D.CreateNormalizedVector(direction.Value.Value);
            }

            // multiply with the offset 
            tangent.Multiply(Math.Abs(offset));

            return new Point2D(start, tangent);
        }

        public override bool GetMeasureAndOffset(double baseMeasure, [CanBeNull] Point point, out IPointInfo pointInfo)
        {
            if (point == null) { throw new ArgumentNullException("point"); }
            var p = point.ToPoint2D();
            var closest = LineSegment.CalculateClosestPoint(p);
            var abscissa = LineSegment.AbscissaOf(closest);
            return CreatePointInfo(baseMeasure, abscissa, LineSegment.VectorAt(abscissa), new Vector2D(closest, p), out pointInfo);
        }

        public override bool TryGetPoint(double measure, double offset, out Point point, out MathOrientation tangentOrientation, MathOrientation? direction)
        {
            var abscissa = AbscissaOfMeasure(measure);
            if (!IsOnSegment(abscissa))
            {
                point = null;
                tangentOrientation = MathOrientation.Empty;
                return false;
            }

            point = GetPoint(LineSegment, Math.Min(Math.Max(abscissa, 0), Length), offset, out tangentOrientation, direction).ToPoint();
            return true;
        }

        /// <summary>
        /// Returns the squared distance, which avoids a square root when comparing candidates.
        /// </summary>
        public override double DistanceToClosestPoint([NotNull] Point point)
        {
            var p = point.ToPoint2D();
            // Any Z value is dropped by the 2D conversion before the distance is measured.
            return LineSegment.CalculateClosestPoint(p).SquaredDistanceTo(p);
        }
    }

    internal sealed class LineSegmentCalculation3D : LineSegmentCalculation<LineSegment3D>
    {
        private double? length;

        public LineSegmentCalculation3D(LineSegment3D lineSegment, Tolerance tolerance, DoubleWithTolerance? measureStart, double measureFactor)
            : base(lineSegment, tolerance, measureStart, measureFactor)
        {
        }

        public override double Length
        {
            get { return length ?? (length = LineSegment.CalculateLength()).Value; }
        }

        /// <summary>
        /// Gets a point on the specified <paramref name="lineSegment"/> with the specified <paramref name="abscissa"/> and the specified <paramref name="offset"/>
        /// </summary>
        /// <param name="lineSegment"></param>
        /// <param name="abscissa"></param>
        /// <param name="offset"></param>
        /// <param name="tangentOrientation"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static Point3D GetPoint([NotNull] LineSegment3D lineSegment, double abscissa, double offset, out MathOrientation tangentOrientation, MathOrientation? direction = null)
        {
            if (lineSegment == null) { throw new ArgumentNullException("lineSegment"); }

            // no border case ;) we have to calculate abscissa vector of the line
            var start = lineSegment.PointAt(abscissa);

            // get tangent for orientation
            var tangent = lineSegment.VectorAt(abscissa);

            // calculate orientation
            tangentOrientation = new MathOrientation(tangent.Direction, false);
            
            // calculate perpendicular direction
            Vector2D direction2D;
            if (direction == null)
            {
                // The offset is computed in the XY plane only, so the offset point keeps the Z of
                // the point on the segment.
                direction2D = new Vector2D(tangent.X, tangent.Y);
                direction2D.TurnByQuarterCounterClockwise();

                if (Math.Sign(offset) < 0)
                    direction2D.Reverse();

                // normalize 
                direction2D.Normalize(); 
            }
            else
            {
                // direction IS given from the source line
                direction2D = Vector2D.CreateNormalizedVector(direction.Value.Value);
            }

            // multiply with the offset 
            direction2D.Multiply(Math.Abs(offset));

            var offsetVector = new Vector3D(direction2D.X, direction2D.Y, 0);
            return new Point3D(start, offsetVector);
        }

        public override bool GetMeasureAndOffset(double baseMeasure, [CanBeNull] Point point, out IPointInfo pointInfo)
        {
            if (point == null) { throw new ArgumentNullException("point"); }
            var p = point.ToPoint3D();
            var closest = LineSegment.CalculateClosestVerticalProjectedPoint(p);
            var abscissa = LineSegment.AbscissaOf(closest);
            var tangent = LineSegment.VectorAt(abscissa);
            return CreatePointInfo(baseMeasure, abscissa, new Vector2D(tangent.X, tangent.Y), new Vector2D(closest.ToPoint2D(), p.ToPoint2D()), out pointInfo);
        }

        public override bool TryGetPoint(double measure, double offset, out Point point, out MathOrientation tangentOrientation, MathOrientation? direction)
        {
            var abscissa = AbscissaOfMeasure(measure);
            if (!IsOnSegment(abscissa))
            {
                point = null;
                tangentOrientation = MathOrientation.Empty;
                return false;
            }

            point = GetPoint(LineSegment, Math.Min(Math.Max(abscissa, 0), Length), offset, out tangentOrientation, direction).ToPoint();
            return true;
        }

        public override double DistanceToClosestPoint([NotNull] Point point)
        {
            if (point == null) { throw new ArgumentNullException("point"); }
            var p = point.ToPoint3D();
            // The closest point comes from a vertical projection, while the distance returned is
            // the squared 3D distance to it.
            return LineSegment.CalculateClosestVerticalProjectedPoint(p).SquaredDistanceTo(p);
        }
    }
}
