/*
 * Models one route segment for linear referencing: a line string with an ID, a tolerance, a
 * dimension count and optional start and end measures. Changing the geometry or either measure
 * raises a before event and an after event around the change. A new geometry that arrives pointing
 * the other way is flipped to match, and the flip is tracked in GeometryReversed. Measure lookups
 * project a point onto the 2D or 3D line, asking an LRSCalculationService first and computing
 * locally when it declines. The measure is then MeasureStart plus the abscissa times
 * MeasureFactor, and GetPoint turns an abscissa and a signed offset back into a position. Equality
 * and identity rest on the ID alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using Line2D = Autodesk.Map.IM.PlaneGeometry.Line2D;
using Line3D = Autodesk.Map.IM.SpaceGeometry.Line3D;

namespace Autodesk.Map.IM.LRS.API
{
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}, Length: {Length}, MeasureStart: {MeasureStart.HasValue ? MeasureStart.Value.ToString():\"no measure start\", nq}, MeasureEnd: {MeasureEnd.HasValue ? MeasureEnd.Value.ToString() : \"no measure end\", nq}")]
    public partial class Segment : ISegment
    {
        /// <summary>
        /// Identity of the segment; all Equals overloads compare only this value, so two segments
        /// with different geometry but the same ID are equal.
        /// </summary>
        private readonly long id;
        /// <summary>
        /// Current geometry; only the LineString setter, ReverseGeometry and Clone replace it, and
        /// each of them keeps it non-null.
        /// </summary>
        private LineString lineString;

        /// <summary>
        /// Null means no start measure is set; the setter re-wraps any value with the segment's own
        /// Tolerance, so stored measures always carry that tolerance.
        /// </summary>
        private DoubleWithTolerance? measureStart = null;
        private DoubleWithTolerance? measureEnd = null;

        /// <summary>
        /// Free-form per-segment data; Clone copies only this reference, so a clone and its source
        /// share one dictionary.
        /// </summary>
        private readonly IDictionary<string, object> tags = new Dictionary<string, object>();

        /// <exception cref="ArgumentNullException"><paramref name="lineString" /> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="tolerance" /> is null.</exception>
        public Segment(long id, [NotNull] LineString lineString, [NotNull] Tolerance tolerance, int dimensions = 3)
        {
            // Both checks run before any field is set, so a failed construction leaves no partly
            // built segment; dimensions is not checked here, but the LineString setter and
            // DistanceToClosestPoint reject values other than 2 and 3.
            if (lineString == null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            if (tolerance == null)
            {
                throw new ArgumentNullException(nameof(tolerance));
            }

            this.id = id;
            this.lineString = lineString;
            Tolerance = tolerance;
            Dimensions = dimensions;
        }

        #region ISegment 

        public virtual Int64 ID
        {
            get { return id; }
        }

        public virtual LineString LineString
        {
            get { return lineString; }
            // The new geometry is aligned with the old one before it is stored, so callers may
            // hand in a line digitised in either direction.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // The event argument carries the old geometry, so handlers of both
                // GeometryUpdating and GeometryUpdated can see what is being replaced.
                var e = new GeometryUpdagtedEventArgs(this, lineString);
                // GeometryUpdating fires before the dimension check, so handlers have already run
                // when an unsupported Dimensions value throws below.
                OnGeometryUpdating(e);
              
                // Comparison uses only X and Y for 2D segments, so a new line whose ends differ
                // from the old ones only in Z still counts as matching.
                if (Dimensions == 2)
                {
                    var tol = lineString.StartPoint.Tolerance2DEquals(value.StartPoint,Tolerance.Value);
                    var tolE = lineString.EndPoint.Tolerance2DEquals(value.EndPoint,Tolerance.Value);
                    var tolSE = lineString.StartPoint.Tolerance2DEquals(value.EndPoint,Tolerance.Value);
               
                    // Flips only when neither end matches in place but some end matches the
                    // opposite old end. Example: old A→B, new B→C gives tol and tolE false and
                    // tolSE true, so the new line becomes C→B and starts from the old start's
                    // side. A new line A→C (tol true) is kept as given.
                    if (!tol && !tolE && (tolSE || lineString.EndPoint.Tolerance2DEquals(value.StartPoint,Tolerance.Value)))
                    {
                        // Reverse works on the caller's object itself, so the instance passed in
                        // changes direction too.
                        value.Reverse();
                        // Toggled rather than set, so two flips in a row bring GeometryReversed
                        // back to false.
                        GeometryReversed = !GeometryReversed;
                    }
                }
                else if (Dimensions == 3)
                {
                    var tol = lineString.StartPoint.Tolerance3DEquals(value.StartPoint, Tolerance.Value);
                    var tolE = lineString.EndPoint.Tolerance3DEquals(value.EndPoint, Tolerance.Value);
                    var tolSE = lineString.StartPoint.Tolerance3DEquals(value.EndPoint, Tolerance.Value);

                    if (!tol && !tolE && (tolSE || lineString.EndPoint.Tolerance3DEquals(value.StartPoint, Tolerance.Value)))
                    {
                        value.Reverse();
                        GeometryReversed = !GeometryReversed;
                    }
                }
                else
                {
                    throw new NotSupportedException($"Dimensions {Dimensions} is not supported");
                }

                // Stored only after alignment; GeometryUpdated then fires with the same argument
                // that GeometryUpdating received.
                lineString = value;

                OnGeometryUpdated(e);
            }
        }

        public virtual Point Start => lineString.StartPoint;

        public virtual Point End => lineString.EndPoint;

        /// <summary>
        /// Geometric length of the line string; MeasureFactor divides by it to turn measures into
        /// distances.
        /// </summary>
        public virtual Double Length => lineString.Length;

        /// <summary>
        /// Raised when StartMeasureChanging
        /// </summary>
        public event EventHandler<MeasureUpdateEventArgs> StartMeasureChanging;

        private void OnStartMeasureChanging(MeasureUpdateEventArgs e)
        {
            var handler = StartMeasureChanging;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raised when StartMeasureChanged
        /// </summary>
        public event EventHandler<MeasureUpdateEventArgs> StartMeasureChanged;

        private void OnStartMeasureChanged(MeasureUpdateEventArgs e)
        {
            var handler = StartMeasureChanged;
            handler?.Invoke(this, e);
        }

        public DoubleWithTolerance? MeasureStart
        {
            get { return measureStart; }
            set
            {      
                // Setting an equal value returns before any event fires and leaves MeasureModified
                // unchanged.
                if (measureStart == value)
                {
                    return;
                }

                // The argument holds the previous start measure and is shared by the Changing and
                // Changed events.
                var arg = new MeasureUpdateEventArgs(this, measureStart);
                OnStartMeasureChanging(arg);

                DoubleWithTolerance? d = null;
                if (value.HasValue)
                {
                    // Only the numeric part of the incoming value is kept; its tolerance is
                    // replaced by the segment's Tolerance.
                    d = new DoubleWithTolerance(value.Value.Value, Tolerance);
                }

                measureStart = d;
                // Set on every real change and never cleared inside this class.
                MeasureModified = true;
                OnStartMeasureChanged(arg);
            }
        }

        /// <summary>
        /// Raised when EndMeasureChanging
        /// </summary>
        public event EventHandler<MeasureUpdateEventArgs> EndMeasureChanging;

        private void OnEndMeasureChanging(MeasureUpdateEventArgs e)
        {
            var handler = EndMeasureChanging;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raised when EndMeasureChanged
        /// </summary>
        public event EventHandler<MeasureUpdateEventArgs> EndMeasureChanged;

        private void OnEndMeasureChanged(MeasureUpdateEventArgs e)
        {
            var handler = EndMeasureChanged;
            handler?.Invoke(this, e);
        }

        public DoubleWithTolerance? MeasureEnd
        {
            get { return measureEnd; }
            set
            {
                // Same pattern as MeasureStart: equal values return with no events, and the
                // argument carries the previous end measure.
                if (measureEnd == value)
                {
                    return;
                }

                var arg = new MeasureUpdateEventArgs(this, measureEnd);
                OnEndMeasureChanging(arg);

                DoubleWithTolerance? d = null;
                if (value.HasValue)
                {
                    // Keeps the numeric value and attaches the segment's Tolerance, as for the
                    // start measure.
                    d = new DoubleWithTolerance(value.Value.Value, Tolerance);
                }

                measureEnd = d;
                MeasureModified = true;
                OnEndMeasureChanged(arg);
            }
        }

        public Boolean MeasureModified { get; set; }

        /// <summary>
        /// Measure units per unit of geometric length, used to turn an abscissa into a measure.
        /// </summary>
        public Double MeasureFactor
        {
            get
            {
                if (MeasureStart.HasValue)
                {
                    if (MeasureEnd.HasValue)
                    {
                        // Absolute difference, so the factor is positive whichever way the
                        // measures run. Example: measures 100 and 300 on a line of length 50 give
                        // 200 / 50 = 4.
                        return Math.Abs(MeasureEnd.Value.Value - MeasureStart.Value.Value)/Length;
                    }
                }
                // With either measure missing, measures advance one to one with geometric length.
                return 1;
            }
        } 

        public IDictionary<string, object> Tags
        {
            get { return tags; }
        }

        #endregion

        #region ISegmentInfo

        public virtual Tolerance Tolerance { get; private set; }

        public Int32 Dimensions { get; private set; }

        #endregion

        #region LineSegment

        public event EventHandler<GeometryUpdagtedEventArgs> GeometryUpdating;

        private void OnGeometryUpdating(GeometryUpdagtedEventArgs e)
        {
            var handler = GeometryUpdating;
            handler?.Invoke(this, e);
        }

        public event EventHandler<GeometryUpdagtedEventArgs> GeometryUpdated;

        private void OnGeometryUpdated(GeometryUpdagtedEventArgs e)
        {
            var handler = GeometryUpdated;
            handler?.Invoke(this, e);
        }

        public event EventHandler Reversing;

        private void OnReversing(EventArgs e)
        {
            var handler = Reversing;
            handler?.Invoke(this, e);
        }

        public event EventHandler AfterReverse;

        private void OnAfterReverse(EventArgs e)
        {
            var handler = AfterReverse;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Events run in this order: Reversing, GeometryUpdating, the swap, GeometryUpdated,
        /// AfterReverse. The measures are left as they are.
        /// </summary>
        public void ReverseGeometry()
        {
            OnReversing(EventArgs.Empty);

            // swap start and end point
            var clone = (LineString) LineString.Clone();
            // The reversal is done on a clone, so the old line string passed to handlers keeps its
            // original direction.
            clone.Reverse();

            var copy = lineString;
            var arg = new GeometryUpdagtedEventArgs(this, copy);
            OnGeometryUpdating(arg);

            this.lineString = clone;
            // Toggled, so reversing twice restores the original flag as well as the original
            // geometry.
            GeometryReversed = !GeometryReversed;

            OnGeometryUpdated(arg);
            OnAfterReverse(EventArgs.Empty);
        }

        /// <summary>
        /// Gets if the geometry was reversed or not.
        /// </summary>
        public Boolean GeometryReversed { get; private set; }

        /// <summary>
        /// Same as ReverseGeometry; it fires the same four events and toggles the same flag.
        /// </summary>
        public void Reverse()
        {
            ReverseGeometry();
        }

        /// <summary>
        /// Gets if the geometry was reversed or not.
        /// </summary>
        public Boolean Reversed
        {
            get
            {
                return GeometryReversed;
            }
        }

        /// <summary>
        /// Plain settable flag; nothing in this class reads or changes it.
        /// </summary>
        public Boolean IsMeasureReversed { get; set; }

        #endregion

        public bool GetMeasureAndOffset(Point point, out IPointInfo pointInfo)
        {
            // Double.MinValue is below every measure, so the search has no lower measure bound.
            return GetMeasureAndOffset(Double.MinValue, point, out pointInfo);
        }

        /// <summary>
        /// Finds the measure of the point projected onto the 3D line, the planar vector from the
        /// closest point to the input point, and the line direction there. With trimLineString,
        /// only the parts of the line beyond baseMeasure are searched. Returns false when no part
        /// of the line lies beyond baseMeasure.
        /// </summary>
        private bool GetMeasureAndOffset3D(Double baseMeasure, Boolean trimLineString, Point point, out DoubleWithTolerance measure, out Vector2D vector2D, out Vector2D vectorAtAbscissa2d, out IPointInfo pointInfo,
            out Boolean perpandicular)
        {
            pointInfo = null;

            var line3D = LineString.ToLine3D();

            // Requires MeasureStart to be set; reading Value on an empty nullable throws
            // InvalidOperationException.
            var newMeasureStart = MeasureStart.Value;
            if (trimLineString)
            {
                var itemMeasureEnd = newMeasureStart;
                // The lambda walks the line's parts in order, adding each part's length times
                // MeasureFactor, and skips every part whose end measure is at or below
                // baseMeasure. newMeasureStart ends as the start measure of the first part kept.
                // Example: start 0, factor 1, parts of length 10, 20 and 30, baseMeasure 15: the
                // first part (0 to 10) is skipped, the second (10 to 30) is kept, and
                // newMeasureStart is 10.
                var trimLine = line3D.SkipWhile(x=>
                {
                    if (itemMeasureEnd > baseMeasure)
                    {
                        return false;
                    }

                    newMeasureStart = itemMeasureEnd;
                    itemMeasureEnd = newMeasureStart + (x.CalculateLength()) * MeasureFactor;

                    // and stops with the matching line segment
                    return itemMeasureEnd <= baseMeasure;
                }).ToList();

                // Every part ends at or below baseMeasure, so nothing on this segment lies past
                // it; measure is NaN and the method reports failure.
                if (trimLine.Count == 0)
                {
                    measure = (DoubleWithTolerance)Double.NaN;
                    vector2D = default(Vector2D);
                    vectorAtAbscissa2d = default(Vector2D);
                    perpandicular = false;
                    return false;
                }

                line3D = new Line3D(trimLine);
            }

            var p = point.ToPoint3D();
            Point3D closestPoint3D;
            double abscissaOf;
            Vector2D? vector2DAtAbscissa;

            using (var service = new LRSCalculationService())
            {
                // The service gets the whole segment and baseMeasure. When it returns false, the
                // closest point is computed locally on the possibly trimmed line.
                if (!service.TryGetClosestPoint3DService(this, p, baseMeasure, out abscissaOf, out vector2DAtAbscissa,
                    out closestPoint3D))
                {
                    closestPoint3D = GetClosestPoint3D(line3D, p, out abscissaOf);

                    // The abscissa is counted from the start of the trimmed line, so
                    // newMeasureStart, not MeasureStart, is the base. Example: newMeasureStart 10,
                    // abscissa 5, factor 2 gives 20.
                    measure = newMeasureStart + (abscissaOf* MeasureFactor);

                    // The closest point can still fall at or before baseMeasure inside the first
                    // kept part, so that part is dropped and the search runs once more on the
                    // rest.
                    if (trimLineString && measure <= baseMeasure)
                    {
                        if (vector2DAtAbscissa.HasValue)
                        {
                            // A vector from the service should only come with a successful lookup;
                            // one present here means the service and the local path disagree, so
                            // the method stops.
                            throw new InvalidOperationException("We should not have reached this code block. Measure seems not to match.");
                        }

                        // Moves the base measure past the dropped part so that measures on the
                        // shorter line stay correct.
                        newMeasureStart += line3D[0].CalculateLength()* MeasureFactor;
                        var trimLine = line3D.Skip(1).ToList();

                        // Nothing remains after the first part, so no position past baseMeasure
                        // exists. measure keeps the value computed above.
                        if (trimLine.Count == 0)
                        {
                            vector2D = default(Vector2D);
                            vectorAtAbscissa2d = default(Vector2D);
                            perpandicular = false;
                            return false;
                        }

                        line3D = new Line3D(trimLine);
                        closestPoint3D = GetClosestPoint3D(line3D, p, out abscissaOf);
                        measure = newMeasureStart + (abscissaOf * MeasureFactor);
                    }

                    // Checks whether the point lies square to the line at the closest point, and
                    // returns the offset vector and the tangent vector in XY.
                    perpandicular = IsPerpendicular(line3D, p, abscissaOf, closestPoint3D, out vector2D,
                        out vectorAtAbscissa2d);
                }
                else
                {
                    // Service path: the abscissa from the service is turned into a measure on the
                    // same base, and the tangent it supplied is used directly.
                    measure = newMeasureStart + (abscissaOf*MeasureFactor);
                    perpandicular = IsPerpendicular(closestPoint3D, p, vector2DAtAbscissa.Value, out vector2D);
                    vectorAtAbscissa2d = vector2DAtAbscissa.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// 2D twin of GetMeasureAndOffset3D: same trimming, service fallback, single retry and
        /// failure cases, but the line and the point are reduced to X and Y.
        /// </summary>
        private bool GetMeasureAndOffset2D(Double baseMeasure, Boolean trimLineString, Point point, out DoubleWithTolerance measure, out Vector2D vector2D, out Vector2D vectorAtAbscissa2d, out IPointInfo pointInfo,
            out Boolean perpandicular)
        {
            pointInfo = null;

            var line2D = LineString.ToLine2D();

            var newMeasureStart = MeasureStart.Value;
            if (trimLineString)
            {
                var itemMeasureEnd = newMeasureStart;
                // Same running-measure skip as in the 3D method, summing the lengths of the 2D
                // parts.
                var trimLine = line2D.SkipWhile(x =>
                {
                    if (itemMeasureEnd > baseMeasure)
                    {
                        return false;
                    }

                    newMeasureStart = itemMeasureEnd;
                    itemMeasureEnd = newMeasureStart + (x.CalculateLength()) * MeasureFactor;

                    // and stops with the matching line segment
                    return itemMeasureEnd <= baseMeasure;
                }).ToList();

                if (trimLine.Count == 0)
                {
                    measure = (DoubleWithTolerance)Double.NaN;
                    vector2D = default(Vector2D);
                    vectorAtAbscissa2d = default(Vector2D);
                    perpandicular = false;
                    return false;
                }

                line2D = new Line2D(trimLine);
            }

            var p = point.ToPoint2D();
            double abscissaOf;
            Vector2D? vector2DAtAbscissa;
            Point2D closestPoint2D;
            using (var service = new LRSCalculationService())
            {
                if (!service.TryGetClosestPoint2DService(this, p, baseMeasure, out abscissaOf, out vector2DAtAbscissa, out closestPoint2D))
                {
                    closestPoint2D = GetClosestPoint2D(line2D, p, out abscissaOf);

                    measure = newMeasureStart + (abscissaOf * MeasureFactor);

                    if (trimLineString && measure <= baseMeasure)
                    {
                        if (vector2DAtAbscissa.HasValue)
                        {
                            throw new InvalidOperationException("We should not have reached this code block. Measure seems not to match.");
                        }

                        // Drops the first kept part and moves the base measure by its measured
                        // length before searching again.
                        newMeasureStart += line2D[0].CalculateLength()*MeasureFactor;
                        var trimLine = line2D.Skip(1).ToList();

                        if (trimLine.Count == 0)
                        {
                            pointInfo = null;
                            vector2D = default(Vector2D);
                            vectorAtAbscissa2d = default(Vector2D);
                            perpandicular = false;
                            return false;
                        }

                        line2D = new Line2D(trimLine);
                        closestPoint2D = GetClosestPoint2D(line2D, p, out abscissaOf);
                        measure = newMeasureStart + (abscissaOf * MeasureFactor);
                    }

                    perpandicular = IsPerpendicular(line2D, p, abscissaOf, closestPoint2D, out vector2D,
                        out vectorAtAbscissa2d);
                }
                else
                {
                    measure = newMeasureStart + (abscissaOf*MeasureFactor);
                    perpandicular = IsPerpendicular(closestPoint2D, p, vector2DAtAbscissa.Value, out vector2D);
                    vectorAtAbscissa2d = vector2DAtAbscissa.Value;
                }
            }

            return true;
        }

        private bool IsPerpendicular(
            Line3D line3D,
            Point3D point3D,
            double abscissaOf,
            Point3D closestPoint3D,
            out Vector2D vector2D,
            out Vector2D vectorOnClosestPoint)
        {
            // The 3D tangent is reduced to its X and Y parts so the perpendicularity test works in
            // plan.
            var v = line3D.VectorAt(abscissaOf);
            vectorOnClosestPoint = new Vector2D(v.X, v.Y);
            return IsPerpendicular(closestPoint3D, point3D, vectorOnClosestPoint, out vector2D);
        }

        private bool IsPerpendicular(
            Point3D closestPoint3D,
            Point3D point3D,
            Vector2D vectorOnClosestPoint,
            out Vector2D vectorToPoint2D)
        {
            // The offset vector is built from the planar projections of both points, so height
            // differences do not count.
            vectorToPoint2D = new Vector2D(closestPoint3D.ToPoint2D(), point3D.ToPoint2D());
            // A point lying on the line within tolerance counts as perpendicular, which also
            // avoids normalising a zero vector.
            if (Tolerance.AreEqual(vectorToPoint2D.Length, 0))
            {
                return true;
            }

            var vA = (Vector2D) vectorOnClosestPoint.Clone();
            vA.Normalize();

            var vV = (Vector2D) vectorToPoint2D.Clone();
            vV.Normalize();

            // For unit vectors the cross product equals the sine of the angle between them, so an
            // absolute value of 1 within tolerance means a 90° angle.
            var v = vA.CrossProduct(vV);
            return Tolerance.AreEqual(Math.Abs(v), 1);
        }

        private bool IsPerpendicular(
            Line2D line2D,
            Point2D point2D,
            double abscissaOf,
            Point2D closestPoint2D,
            out Vector2D vector2D,
            out Vector2D vectorOnClosestPoint)
        {
            vectorOnClosestPoint = line2D.VectorAt(abscissaOf);
            return IsPerpendicular(closestPoint2D, point2D, vectorOnClosestPoint, out vector2D);
        }

        private bool IsPerpendicular(
            Point2D closestPoint2D,
            Point2D point2D,
            Vector2D vectorOnClosestPoint,
            out Vector2D vectorToPoint2D)
        {
            // Vector from the closest point on the line to the query point; its length is the
            // offset distance.
            vectorToPoint2D = new Vector2D(closestPoint2D, point2D);
            // A zero-length offset within tolerance counts as perpendicular, and a zero vector is
            // never normalised.
            if (Tolerance.AreEqual(vectorToPoint2D.Length, 0))
            {
                return true;
            }

            var vA = (Vector2D) vectorOnClosestPoint.Clone();
            vA.Normalize();

            var vV = (Vector2D) vectorToPoint2D.Clone();
            vV.Normalize();

            // Sine of the angle between the tangent and the offset; magnitude 1 within tolerance
            // means a right angle.
            var v = vA.CrossProduct(vV);
            return Tolerance.AreEqual(Math.Abs(v), 1);
        }

        private Point2D GetClosestPoint2D(Line2D line2D, Point2D point2D, out double abscissaOf)
        {
            int index;
            var result = line2D.CalculateClosestPoint(point2D, out index);
            // The abscissa is the distance along this line from its first vertex to the closest
            // point, worked out with the segment's Tolerance.
            abscissaOf = line2D.AbscissaOf(result, Tolerance);
            return result;
        }

        private Point3D GetClosestPoint3D(Line3D line3D, Point3D point3D, out double abscissaOf)
        {
            int index;
            // The 3D line uses its vertical-projection closest-point routine, and the abscissa is
            // then taken along the 3D line.
            var result = line3D.CalculateClosestVerticalProjectedPoint(point3D, out index);
            abscissaOf = line3D.AbscissaOf(result, Tolerance);
            return result;
        }

        /// <exception cref="ArgumentNullException"><paramref name="line" /> is null.</exception>
        private Point2D GetPoint([NotNull] Line2D line, DoubleWithTolerance abscissa, DoubleWithTolerance offset, out MathOrientation tangentOrientation, MathOrientation? direction = default(MathOrientation?))
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            Point2D pointAt;
            Vector2D vectorAt;

            using (var service = new LRSCalculationService())
            {
                var abscissaValue = abscissa.Value;
                var length = line.CalculateLength();
                // Abscissas just outside the line but equal to an end within tolerance are
                // clamped. Example: length 100, abscissa 100.0004 with tolerance 0.001 gives 100,
                // while 100.5 passes through unchanged.
                if (abscissa.Value > length && abscissa == length)
                {
                    abscissaValue = length;
                }
                else if (abscissa.Value < 0 && abscissa == 0)
                {
                    abscissaValue = 0;
                }

                // The service is asked first; the line's own PointAt and VectorAt are used only
                // when it declines.
                if (!service.TryGetPointAndVectorAtAbscissaService(this, abscissaValue, out pointAt, out vectorAt))
                {
                    pointAt = line.PointAt(abscissaValue);
                    vectorAt = line.VectorAt(abscissaValue);
                }
            }

            // Reported before the offset is applied, so it always describes the line direction at
            // the abscissa, not the offset direction.
            tangentOrientation = new MathOrientation(vectorAt.Direction, false);

            // A zero offset within tolerance returns the point on the line itself.
            if (offset == 0)
            {
                return pointAt;
            }


            if (!direction.HasValue)
            {
                // A quarter turn counterclockwise points the tangent to the left of the direction
                // of travel.
                vectorAt.TurnByQuarterCounterClockwise();
                if (Math.Sign(offset.Value) < 0)
                {
                    // offset vector to right
                    vectorAt.Reverse();
                }

                // normalize the vector to a unit vector
                vectorAt.Normalize();
            }
            else
            {
                // An explicit direction replaces the perpendicular entirely; the sign of offset is
                // dropped below by Math.Abs.
                vectorAt = Vector2D.CreateNormalizedVector(direction.Value.Value);
            }

            // apply the offset to the calculated offset point  
            vectorAt.Multiply(Math.Abs(offset.Value));

            // create a new geometry
            return new Point2D(pointAt, vectorAt);
        }

        /// <exception cref="ArgumentNullException"><paramref name="line" /> is null.</exception>
        private Point3D GetPoint([NotNull] Line3D line, DoubleWithTolerance abscissa, DoubleWithTolerance offset, out MathOrientation tangentOrientation, MathOrientation? direction = default(MathOrientation?))
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            Point3D pointAt;
            Vector3D vectorAt;
            using (var service = new LRSCalculationService())
            {
                var abscissaValue = abscissa.Value;
                var length = line.CalculateLength();
                // Same tolerance clamp of near-end abscissas as in the 2D overload.
                if (abscissa.Value > length && abscissa == length)
                {
                    abscissaValue = length;
                }
                else if (abscissa.Value < 0 && abscissa == 0)
                {
                    abscissaValue = 0;
                }
                if (!service.TryGetPointAndVectorAtAbscissaService(this, abscissaValue, out pointAt, out vectorAt))
                {
                    pointAt = line.PointAt(abscissaValue);
                    vectorAt = line.VectorAt(abscissaValue);
                }
            }

            tangentOrientation = new MathOrientation(vectorAt.Direction, false);

            if (offset == 0)
            {
                return pointAt;
            }

            Vector2D offsetVector;
            if (!direction.HasValue)
            {
                // The perpendicular is built from the tangent's X and Y only, so the offset stays
                // level even on a sloping line.
                offsetVector = new Vector2D(vectorAt.X, vectorAt.Y);
                offsetVector.TurnByQuarterCounterClockwise();
                if (Math.Sign(offset.Value) < 0)
                {
                    // offset vector to right
                    offsetVector.Reverse();
                }

                // normalize the vector to a unit vector
                offsetVector.Normalize();
            }
            else
            {
                offsetVector = Vector2D.CreateNormalizedVector(direction.Value.Value);
            }

            // apply the offset to the calculated offset point  
            offsetVector.Multiply(Math.Abs(offset.Value));

            // Zero Z component, so the offset vector shifts the point only in X and Y.
            var offsetVector3D = new Vector3D(offsetVector.X, offsetVector.Y, 0);

            // create a new geometry
            return new Point3D(pointAt, offsetVector3D);
        }

        /// <summary>
        /// Returns the squared distance from the point to its closest point on the segment, with no
        /// baseMeasure limit. The service is asked first, with local geometry as the fallback.
        /// </summary>
        public double DistanceToClosestPoint(Point point)
        {
            using (var service = new LRSCalculationService())
            {
                var baseMeasure = Double.MinValue;
                switch (Dimensions)
                {
                    case 2:
                    {
                        double abscissaOf;
                        Vector2D? vector2DAtAbscissa;
                        Point2D closestPoint2D;
                        var p = point.ToPoint2D();
                        if (!service.TryGetClosestPoint2DService(this, p, baseMeasure, out abscissaOf,
                            out vector2DAtAbscissa, out closestPoint2D))
                        {
                            var line2D = LineString.ToLine2D();
                            int index;
                            closestPoint2D = line2D.CalculateClosestPoint(p, out index);
                        }
                        // Squared planar distance; no square root is taken.
                        return p.SquaredDistanceTo(closestPoint2D);
                    }
                    case 3:
                        {
                            double abscissaOf;
                            Vector2D? vector2DAtAbscissa;
                            Point3D closestPoint3D;
                            var p = point.ToPoint3D();
                            if (!service.TryGetClosestPoint3DService(this, p, baseMeasure, out abscissaOf,
                                out vector2DAtAbscissa, out closestPoint3D))
                            {
                                var line3D = LineString.ToLine3D();
                                int index;
                                closestPoint3D = line3D.CalculateClosestVerticalProjectedPoint(p, out index);
                            }
                            // Squared distance between the input point and the vertically
                            // projected closest point.
                            return p.SquaredDistanceTo(closestPoint3D);
                        }
                    default:
                        // Only 2 and 3 are handled, matching the LineString setter.
                        throw new NotImplementedException($"Dimension {Dimensions} is not implemented");
                }
            }
        }

        public Int32 CompareTo(ISegment other)
        {
            // Ordering is left entirely to the shared SegmentComparer instance.
            return SegmentComparer.Instance.Compare(this, other);
        }

        public object Clone()
        {
            // MemberwiseClone also copies the event delegates, so they are cleared below to keep
            // the copy from notifying the source's subscribers.
            var copy = MemberwiseClone();
            var c = (Segment) copy;

            c.StartMeasureChanging = null;
            c.StartMeasureChanged = null;
            c.EndMeasureChanging = null;
            c.EndMeasureChanged = null;
            c.GeometryUpdating = null;
            c.GeometryUpdated = null;
            c.AfterReverse = null;
            c.Reversing = null;

            if (lineString != null)
            {
                // The geometry is cloned so the copy can be reversed or replaced without changing
                // the source. Measures and flags are copied as values.
                c.lineString = (LineString) lineString.Clone();
            }

            return c;
        }

        public Boolean Equals(ISegmentInfo other)
        {
            if (other == null)
            {
                return false;
            }

            // Only IDs are compared; geometry, measures and tolerance play no part.
            return ID == other.ID;
        }

        public Boolean Equals(Int64 other)
        {
            // Lets a segment be matched directly against a raw ID.
            return ID == other;
        }

        public Boolean Equals(ILineSegment other)
        {
            if (other == null)
            {
                return false;
            }

            return ID == other.ID;
        }

        public Boolean Equals(ISegment other)
        {
            if (other == null)
            {
                return false;
            }

            return ID == other.ID;
        }
    }
}
