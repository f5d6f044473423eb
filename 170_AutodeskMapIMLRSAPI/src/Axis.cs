using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.LRS.API.Properties;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// This class represents an Axis in a LRS concept
    /// An Axis will be represented by a list of <see cref="ISegment"/> that allow us to calculate positions, directions and parallel geometries
    /// </summary>
    public class Axis : IAxis
    {
        public const string ModifiedSegmentKeyName = "OriginSegment";
        public const string UntouchedSegmentKeyName = "SegmentClone";

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()!.ReflectedType!);

        private BoolFlag disableAttachHandlers = new BoolFlag(false);
        private BoolFlag disableClearHandler = new BoolFlag(false);

        public Axis(bool monitorSegmentChanges = false, Graph<ISegment> segmentsGraph = null)
        {
            Segments = new SortedLineSegmentCollection<ISegment>();
            Segments.BeforeClear += SegmentsOnBeforeClear;

            if (segmentsGraph != null)
            {
                // The predicate marks segments that have neither a start nor an end measure.
                Segments.Init(segmentsGraph, segment => segment.MeasureStart == null && segment.MeasureEnd == null);

                if (monitorSegmentChanges)
                {
                    // Handlers are attached before the sort so every segment that was loaded gets
                    // monitored.
                    AttachHandlers(Segments.SelectMany(s => s));
                }

                EnsureConsecutiveSegmentsOrder();

                Segments.Sort(Comparer);
            }

            this.MonitorSegmentChanges = monitorSegmentChanges;
            // These subscriptions come after the initial build, so loading the graph does not fire
            // them.
            Segments.Added += SegmentsOnAdded;
            Segments.ConsecutiveLinesChanged += SegmentsOnConsecutiveLinesChanged;

            if (monitorSegmentChanges)
            {
                // Segments added later are monitored only when monitoring was requested at
                // construction time.
                Segments.Added += MonitorSegmentChangesHandler;
            }
        }

        private void SegmentsOnConsecutiveLinesChanged(object sender, EventArgs eventArgs)
        {
            Segments.Sort(Comparer);
        }

        /// <summary>
        /// Orders runs of consecutive segments by their first known measure. Runs that have no
        /// measure at all sort after the measured ones. Example: runs starting at 50 and 10 sort as
        /// 10, 50.
        /// </summary>
        private int Comparer(ConsecutiveLineSegments<ISegment> x, ConsecutiveLineSegments<ISegment> y)
        {
            var xFirstMeasure = x.Select(s => s.MeasureStart ?? s.MeasureEnd).Where(m => m != null).FirstOrDefault();
            var yFirstMeasure = y.Select(s => s.MeasureStart ?? s.MeasureEnd).Where(m => m != null).FirstOrDefault();

            if (xFirstMeasure == null && yFirstMeasure == null)
            {
                return 0;
            }

            if (xFirstMeasure != null && yFirstMeasure == null)
            {
                return -1;
            }

            if (xFirstMeasure == null && yFirstMeasure != null)
            {
                return 1;
            }

            // Math.Sign turns the difference into -1, 0 or 1, so a fractional gap such as 0.3 does
            // not truncate to 0.
            return Math.Sign(xFirstMeasure!.Value.Value - yFirstMeasure!.Value.Value);
        }

        private void SegmentsOnAdded([NotNull] object sender, LineSegmentsEventArgs<ISegment> args)
        {
            EnsureConsecutiveSegmentsOrder();
        }

        /// <summary>
        /// Makes measures increase along each run by checking the first two segments that carry any
        /// measure. If the first measure is greater than the second, the run is reversed. Runs with
        /// fewer than two measured segments are left as they are.
        /// </summary>
        private void EnsureConsecutiveSegmentsOrder()
        {
            var segments = Segments.ToList();
            foreach (var consecutiveLineSegments in segments)
            {
                var withMeasureSegments = consecutiveLineSegments.FirstNode.GetLinkedNodesForward().Where(n => n.Value.MeasureStart != null || n.Value.MeasureEnd != null).Take(2).ToList();
                if (withMeasureSegments.Count == 2)
                {
                    // Start and end each fall back to the other measure, so segments with only one
                    // measure still take part in the check.
                    var startMeasure = withMeasureSegments[0].Value.MeasureStart ?? withMeasureSegments[0].Value.MeasureEnd;
                    var endMeasure = withMeasureSegments[1].Value.MeasureEnd ?? withMeasureSegments[1].Value.MeasureStart;
                    if (startMeasure > endMeasure)
                    {
                        // reverse
                        consecutiveLineSegments.Reverse();
                    }
                }
            }
        }

        private void MonitorSegmentChangesHandler([NotNull] object sender, LineSegmentsEventArgs<ISegment> args)
        {
            AttachHandlers(args.LineSegments);
        }

        private void AttachHandlers(IEnumerable<ISegment> segments)
        {
            if (disableAttachHandlers)
            {
                return;
            }

            foreach (var lineSegment in segments)
            {
                lineSegment.StartMeasureChanging += SegmentOnStartMeasureChanging;
                lineSegment.EndMeasureChanging += SegmentOnEndMeasureChanging;
                lineSegment.GeometryUpdating += SegmentOnGeometryUpdating;
            }
        }


        private void DetachHandlers(IEnumerable<ISegment> segments)
        {
            foreach (var lineSegment in segments)
            {
                lineSegment.StartMeasureChanging -= SegmentOnStartMeasureChanging;
                lineSegment.EndMeasureChanging -= SegmentOnEndMeasureChanging;
                lineSegment.GeometryUpdating -= SegmentOnGeometryUpdating;
            }
        }

        private void SegmentOnGeometryUpdating([NotNull] object sender, GeometryUpdagtedEventArgs args)
        {
            var lineSegment = (ISegment)sender;
            SaveOriginState(lineSegment);
        }

        private void SegmentOnStartMeasureChanging([NotNull] object sender, MeasureUpdateEventArgs args)
        {
            var lineSegment = (ISegment)sender;
            SaveOriginState(lineSegment);
        }

        private void SegmentOnEndMeasureChanging([NotNull] object sender, MeasureUpdateEventArgs args)
        {
            var lineSegment = (ISegment)sender;
            SaveOriginState(lineSegment);
        }

        /// <summary>
        /// Only the first change is recorded. Later edits keep the earliest clone, so the clone
        /// always holds the state from before any edit in this round. The two tags link the clone
        /// and the live segment in both directions.
        /// </summary>
        private void SaveOriginState(ISegment segment)
        {
            // Repeated Changing events for the same segment must not overwrite the stored
            // untouched state.
            if (!segment.Tags.ContainsKey(UntouchedSegmentKeyName))
            {
                var cloneSegment = (ISegment)segment.Clone();

                segment.Tags.Put(UntouchedSegmentKeyName, cloneSegment);
                cloneSegment.Tags.Put(ModifiedSegmentKeyName, segment);
            }
        }

        /// <summary>
        /// Clearing normally detaches the change handlers. ReverseAxis suppresses this so the
        /// handlers stay on the segments it re-adds.
        /// </summary>
        private void SegmentsOnBeforeClear(object sender, EventArgs eventArgs)
        {
            if (disableClearHandler)
            {
                return;
            }

            DetachHandlers(Segments.SelectMany(s => s));
        }

        [NotNull]
        public SortedLineSegmentCollection<ISegment> Segments
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value that indicates if the axis is monitoring changes from its ISegments
        /// </summary>
        public bool MonitorSegmentChanges { get; private set; }

        /// <summary>
        /// Reverses the axis.
        /// </summary>
        public void ReverseAxis()
        {
            // Get all the segments. We need to pass them to the Atec instance
            // because all the segments are removed from the Axis in the Clear operation.
            var segments = Segments.SelectMany(s => s).OfType<ISegmentInfo>().ToList();

            // Clear the segments
            using (disableClearHandler.GetController(true))
            {
                Segments.Clear();
            }

            // Store untouched Segments
            if (MonitorSegmentChanges)
            {
                // This must run before the reversal so the clones hold the measures from before
                // reversing.
                segments.OfType<ISegment>().ForEach(SaveOriginState);
            }

            segments.ReverseSegmentAndMeasure();

            using (disableAttachHandlers.GetController())
            {
                // Add the segments in new order.
                Segments.Add(segments.OfType<ISegment>(), _ => false);
            }
        }

        /// <summary>
        /// Reconstructs an <see cref="IPointInfo"/> from a given <paramref name="point"/>
        /// </summary>
        [CanBeNull]
        public bool TryGetPointInfo([NotNull] Point point, out IPointInfo pointInfo)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                pointInfo = null;

                return false;
            }

            // The dimension of the first segment decides for the whole axis. Mixed dimensions are
            // not detected here.
            int dimensions = Segments[0].First.Dimensions;
            switch (dimensions)
            {
                case 2:
                    return Segments.SelectMany(s => s).GetMeasureAndOffset2D(point, out pointInfo);
                case 3:
                    return Segments.SelectMany(s => s).GetMeasureAndOffset3D(point, out pointInfo);
                default:
                    throw new NotSupportedException($"Dimensions {dimensions} not supported");
            }
        }

        /// <summary>
        /// Gets a parallel line offseted acording to specified <paramref name="offset"/>.
        /// </summary>
        /// <param name="measureStart">The start of measure interval</param>
        /// <param name="measureEnd">The end of measure interval</param>
        /// <param name="offset">Distance from axis to the parallel line. Negative values indicates offset at the right</param>
        /// <param name="parallelLineAsset">Returns a line asset with an parallel line. Measure range and orientation can vary, for more info see "Remarks"</param>
        /// <param name="startDirection">Start orientation for offset calculation (if point has direction specified)</param>
        /// <param name="endDirection">End orientation for offset calculation (if point has direction specified)</param>
        /// <param name="dimensions">Geometry dimensions</param>
        /// <param name="trimLine">Determines whether the measures' interval of returned asset is to be trimmed to be limited by start and end of axis</param>
        /// <returns>Indication of success</returns>
        /// <remarks>
        /// If measure interval's start (or end) will be limited by a geometry's start, false will be returned if param trimLine is false.
        /// If param <paramref name="trimLine"/> is set to false and measure interval start (or/and end) will be clipped by axis' limits, null to be returned.
        /// Use this method if you're not sure if measure limits are enclosed by geometry.
        /// </remarks>
        [CanBeNull]
        public bool TryGetParallel(double measureStart,
                                double measureEnd,
                                double offset,
                                out ILineAsset parallelLineAsset,
                                MathOrientation? startDirection = null,
                                MathOrientation? endDirection = null,
                                int? dimensions = null,
                                bool trimLine = false)
        {
            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                parallelLineAsset = null;

                return false;
            }

            // set defaults if null
            if (!dimensions.HasValue)
            {
                dimensions = Segments[0].First.Dimensions;
            }

            var tolerance = Segments[0].First.Tolerance;
            DoubleWithTolerance measureStartTolerance = new DoubleWithTolerance(measureStart, tolerance);
            DoubleWithTolerance measureEndTolerance = new DoubleWithTolerance(measureEnd, tolerance);
            DoubleWithTolerance offsetTolerance = new DoubleWithTolerance(offset, tolerance);
            return TryGetParallel(null,
                                  measureStartTolerance,
                                  measureEndTolerance,
                                  offsetTolerance,
                                  out parallelLineAsset,
                                  startDirection,
                                  endDirection,
                                  dimensions,
                                  trimLine);
        }

        /// <summary>
        /// Gets a parallel line offseted acording to specified <paramref name="offset"/>.
        /// </summary>
        /// <param name="id">The id of asset we want to extract parallel line</param>
        /// <param name="measureStart">The start of measure interval</param>
        /// <param name="measureEnd">The end of measure interval</param>
        /// <param name="offset">Distance from axis to the parallel line. Negative values indicates offset at the right</param>
        /// <param name="parallelLineAsset">Returns a line asset with an parallel line. Measure range and orientation can vary, for more info see "Remarks"</param>
        /// <param name="startDirection">Start orientation for offset calculation (if point has direction specified)</param>
        /// <param name="endDirection">End orientation for offset calculation (if point has direction specified)</param>
        /// <param name="dimensions">Geometry dimensions</param>
        /// <param name="trimLine">Determines whether the measures' interval of returned asset is to be trimmed to be limited by start and end of axis</param>
        /// <returns>A line asset with an parallel line. Measure range and orientation can vary, for more info see "Remarks"</returns>
        /// <remarks>
        /// If measure interval's start (or end) will be limited by a geometry's start, false will be returned if param trimLine is false.
        /// If param <paramref name="trimLine"/> is set to false and measure interval start (or/and end) will be clipped by segments' limits, null to be returned.
        /// Use this method if you're not sure if measure limits are enclosed by geometry.
        /// </remarks>
        private bool TryGetParallel(
                                System.Nullable<long> id,
                                DoubleWithTolerance measureStart,
                                DoubleWithTolerance measureEnd,
                                DoubleWithTolerance offset,
                                out ILineAsset parallelLineAsset,
                                MathOrientation? startDirection = null,
                                MathOrientation? endDirection = null,
                                int? dimensions = null,
                                bool trimLine = false)
        {
            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                parallelLineAsset = null;
                return false;
            }

            // set defaults if null
            if (!dimensions.HasValue)
            {
                dimensions = Segments[0].First.Dimensions;
            }

            // Intervals that are empty or inverted are rejected with an exception, not a false
            // result.
            if (measureStart >= measureEnd)
            {
                throw new MeasureStartBiggerOrEqualsMeasureEndException(id, measureStart.Value, measureEnd.Value);
            }

            List<ISegment> filteredSegments = null;
            Point startPointOffseted = null;
            Point endPointOffseted = null;
            MathOrientation endMeasureTangentOrientation = MathOrientation.Empty;
            MathOrientation startMeasureTangentOrientation = MathOrientation.Empty;

            foreach (var cns in Segments)
            {
                ISegment previousSegment = null;
                // Per run, this skips leading segments without both measures, skips segments that
                // end before the start, and then takes segments until one starts after the end. It
                // also stops once a previous segment already reaches the end.
                filteredSegments = cns
                                   .SkipWhile(s => !s.MeasureStart.HasValue || !s.MeasureEnd.HasValue)
                                   .SkipWhile(s => s.MeasureEnd < measureStart)
                                   .TakeWhile(s => s.MeasureStart.HasValue && s.MeasureEnd.HasValue)
                                   .TakeWhile(s =>
                {
                    if (previousSegment != null && measureEnd <= previousSegment.MeasureEnd)
                    {
                        return false;
                    }

                    previousSegment = s;

                    return s.MeasureStart <= measureEnd;
                }).ToList();

                if (filteredSegments.Count == 0)
                {
                    continue;
                }

                // The first segment begins after the requested start, so the axis does not cover
                // it. With trimLine the start is clamped to the axis; without it the call fails.
                if (filteredSegments[0].MeasureStart > measureStart)
                {
                    if (trimLine)
                    {
                        measureStart = filteredSegments[0].MeasureStart.Value;
                    }
                    else
                    {
                        parallelLineAsset = null;

                        return false;
                    }
                }

                if (!filteredSegments[0].TryGetPoint(measureStart, offset, out startPointOffseted, out startMeasureTangentOrientation, startDirection))
                {
                    throw new LrsFailedToCalculatePointException(filteredSegments[0], measureStart.Value, offset.Value);
                }

                // Same check at the end: clamp to the last segment's end, or fail.
                if (filteredSegments[filteredSegments.Count - 1].MeasureEnd < measureEnd)
                {
                    if (trimLine)
                    {
                        measureEnd = filteredSegments[filteredSegments.Count - 1].MeasureEnd.Value;
                    }
                    else
                    {
                        parallelLineAsset = null;
                        return false;
                    }
                }

                // The first run that covers the interval wins. A point failure throws instead of
                // moving on to the next run.
                if (filteredSegments[filteredSegments.Count - 1].TryGetPoint(measureEnd, offset, out endPointOffseted, out endMeasureTangentOrientation, endDirection))
                {
                    break;
                }

                throw new LrsFailedToCalculatePointException(filteredSegments[filteredSegments.Count - 1], measureEnd.Value, offset.Value);
            }

            // Only false is returned when no run overlapped the interval at all.
            if (filteredSegments == null || filteredSegments.Count == 0)
            {
                parallelLineAsset = null;
                return false;
            }

            LineString parallel;
            switch (dimensions)
            {
                case 2:
                    parallel = GetParallel2D(filteredSegments, startPointOffseted, endPointOffseted, offset);
                    break;
                case 3:
                    parallel = GetParallel3D(filteredSegments, startPointOffseted, endPointOffseted, offset);
                    break;
                default:
                    throw new NotSupportedException($"Dimensions {dimensions} not supported");
            }

            if (parallel != null)
            {
                var pointInfoStart = new PointInfo(measureStart, offset, startMeasureTangentOrientation);
                var pointInfoEnd = new PointInfo(measureEnd, offset, endMeasureTangentOrientation);

                // The asset ID is -1 because this is a computed line, not a stored one.
                parallelLineAsset = new LineAsset(-1, parallel, pointInfoStart,  pointInfoEnd);
                return true;
            }

            parallelLineAsset = null;
            return false;
        }

        /// <summary>
        /// Joins all parallel geometries of <paramref name="segments"/>, 2D version
        /// </summary>
        /// <param name="segments">The segments ordered by measure</param>
        /// <param name="startPointOffseted">The start point of the parallel geometry</param>
        /// <param name="endPointOffseted">The end point of the parallel geometry</param>
        /// <param name="offset">The offset value</param>
        [CanBeNull]
        private static LineString GetParallel2D(IEnumerable<ISegment> segments, Point startPointOffseted, Point endPointOffseted, DoubleWithTolerance offset)
        {
            Tolerance tolerance = null;
            // collect all line segments
            var lineSegments = segments.Select(s =>
                                               {
                                                   if (tolerance == null)
                                                   {
                                                       tolerance = s.Tolerance;
                                                   }

                                                   return s.LineString;
                                               })
                                       .SelectMany(x => x.ToLineSegments2D())
                                       .ToList();

            // exit if there are no line segments
            if (lineSegments.Count == 0)
            {
                return null;
            }

            // build line2D
            var line = new Line2D(lineSegments);

            // get offset line
            var offsetLine = line.GetOffsetLine(offset.Value * -1);

            if (offsetLine == null)
            {
                throw new LrsInvalidOperationException(Resources.ExceptionFailedToGetOffsetLineForSegments(offset.Value, segments.Select(f => f.ID).JoinToString(", ")));
            }

            // calculate abscissa
            var startPoint2D = startPointOffseted.ToPoint2D();
            // The offset endpoints may miss the offset line at corners, giving NaN. The closest
            // point on the line is used as a fallback.
            var start = offsetLine.AbscissaOf(startPoint2D, tolerance);
            if (double.IsNaN(start))
            {
                var closestPoint = offsetLine.CalculateClosestPoint(startPoint2D);
                start = offsetLine.AbscissaOf(closestPoint, tolerance);
            }

            var endPoint2D = endPointOffseted.ToPoint2D();
            var end = offsetLine.AbscissaOf(endPoint2D, tolerance);
            if (double.IsNaN(end))
            {
                var closestPoint = offsetLine.CalculateClosestPoint(endPoint2D);
                end = offsetLine.AbscissaOf(closestPoint, tolerance);
            }

            // exit if start equals end
            if (tolerance.AreEqual(start, end))
            {
                return null;
            }

            // get clipped line
            var clippedLine = offsetLine.GetClippedLine(start, end);

            return clippedLine.ToLineString();
        }

        /// <summary>
        /// Joins all parallel geometries of <paramref name="segments"/>, 3D version
        /// </summary>
        /// <param name="segments">The segments ordered by measure</param>
        /// <param name="startPointOffseted">The start point of the parallel geometry</param>
        /// <param name="endPointOffseted">The end point of the parallel geometry</param>
        /// <param name="offset">The offset value</param>
        [CanBeNull]
        private static LineString GetParallel3D(
                                IEnumerable<ISegment> segments,
                                Point startPointOffseted,
                                Point endPointOffseted,
                                DoubleWithTolerance offset)
        {
            var parallel = GetParallel2D(segments, startPointOffseted, endPointOffseted, offset);

            // check if the parallel geometry is not null
            if (parallel != null)
            {
                // shift all points of the parallel geometry by the elevation difference to the start point
                double elevation = startPointOffseted.Z - ((Point)parallel.First()).Z;
                parallel.ForEach(lp => lp.Z += elevation);
            }

            return parallel;
        }

        /// <summary>
        /// Returns the geometry point according the specified <paramref name="measure"/> and <paramref name="offset"/>,
        /// including the point's <paramref name="tangentOrientation"/> (tangent of the point on the geometry in the given measure).
        /// </summary>
        /// <param name="measure">The measure</param>
        /// <param name="offset">The offset</param>
        /// <param name="point">The computed point</param>
        /// <param name="direction">The direction to calculate offset</param>
        /// <param name="tangentOrientation">Tangent of the point on the geometry in the given measure</param>
        /// <returns>Returns true if able to calculate the point</returns>
        /// <remarks>
        /// Exception will be thrown if trying to determine the point that lays outside the axis. Note: length of last segment will be considered
        /// to determine if segment can accommodate the point.
        /// </remarks>
        public bool TryGetPoint(double measure,
                                double offset,
                                out Point point,
                                out MathOrientation tangentOrientation,
                                MathOrientation? direction = null)
        {
            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                point = null;
                tangentOrientation = MathOrientation.Empty;
                return false;
            }

            return Segments.SelectMany(cs => cs).TryGetPoint(measure, offset, out point, out tangentOrientation, direction);
        }

        /// <summary>
        /// Recalculate the <see cref="IPointAsset.Geometry"/> of the given <paramref name="pointAsset"/>
        /// </summary>
        /// <param name="pointAsset">The <see cref="IPointAsset"/></param>
        /// <param name="oldMeasure">In case the <paramref name="pointAsset"/> could not be determined because the measure was out of range, we need the old measure to be able to calculate the old geometry. Set it to null, if not needed</param>
        /// <returns>False if the Geometry was not recalculated</returns>
        public bool RecalculateGeometry(IPointAsset pointAsset, double? oldMeasure)
        {
            if (Segments.Count == 0)
            {
                return false;
            }

            MathOrientation directionToUse = MathOrientation.Empty;

            // Records the tangent at the old measure so the turn of the tangent can later rotate
            // the asset's orientation along with it.
            if (oldMeasure != null && pointAsset.Direction == null &&
                pointAsset.OrientationBehavior == LrsOrientationBehavior.MoveWithAsset)
            {
                Point tempGeometry = null;
                if (!TryGetPoint((double)oldMeasure, 0, out tempGeometry, out directionToUse))
                {
                    Log.WarnFormat("Could not calculate point with measure {0} and offset 0", oldMeasure);
                }
            }

            // An explicit direction replaces the old tangent, turned a quarter clockwise so it is
            // perpendicular to the pole direction.
            if (pointAsset.Direction != null)
            {
                //In this case we need to turn the direction by 90° to give a direction that is normal to the pole's direction
                var directionVector = Vector2D.CreateNormalizedVector(pointAsset.Direction.Value.Value);
                directionVector.TurnByQuarterClockwise();
                directionToUse = new MathOrientation(directionVector.Direction, false);
            }


            // The geometry is cleared but true is returned, because the asset did change.
            if (!TryGetPoint((double)pointAsset.Measure, (double)pointAsset.Offset, out var pointOnGeometry, out var newTangentInThisPoint))
            {
                Log.WarnFormat("Could not calculate point with measure {0} and offset 0", pointAsset.Measure);
                pointAsset.Geometry = null;
                return true;
            }

            pointAsset.Geometry = pointOnGeometry;

            // Rotates the orientation by the turn of the tangent. Example: old tangent 10°, new
            // tangent 40°, orientation 90° becomes 120°.
            if (oldMeasure != null && pointAsset.OrientationBehavior == LrsOrientationBehavior.MoveWithAsset)
            {
                //Move Orientation to fit geometry
                double delta = newTangentInThisPoint.Value - directionToUse.Value; // delta between the direction we wanted and the tangent we got
                pointAsset.Orientation = new MathOrientation(pointAsset.Orientation.Value + delta); // Asset looks in the same direction as the new tangent of the geometry (parallel)
            }
            else if (pointAsset.OrientationBehavior == LrsOrientationBehavior.MoveWithAsset)
            {
                Log.WarnFormat("oldMeasure was not set, we cannot calculate the orientations");
            }

            return true;
        }

        /// <summary>
        /// Recalculate the <see cref="ILineAsset.Geometry"/> of the given <paramref name="lineAsset"/>
        /// </summary>
        /// <param name="lineAsset">The <see cref="ILineAsset"/></param>
        /// <param name="oldStartMeasure">In case the <paramref name="lineAsset"/> could not be determined because the measure was out of range, we need the old measure to be able to calculate the old geometry. Set it to null, if not needed</param>
        /// <returns>False if the Geometry was not recalculated</returns>
        public bool RecalculateGeometry(ILineAsset lineAsset, double? oldStartMeasure)
        {
            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                return false;
            }

            ILineAsset parallelLine = null;

            // A non-parallel line is moved rigidly: its start point is relocated and the whole
            // line is rotated by the change in start orientation.
            if (!lineAsset.Parallel)
            {
                PointAsset testPointAsset = new PointAsset(lineAsset.ID, lineAsset.Geometry.StartPoint, lineAsset.StartPoint)
                {
                    Behavior = lineAsset.Behavior,
                    OrientationBehavior = lineAsset.OrientationBehavior
                };

                if (!RecalculateGeometry(testPointAsset, oldStartMeasure))
                {
                    return false;
                }

                var dimensions = Segments[0].First.Dimensions;

                // Calculate delta to transform start point geometry
                var delta = testPointAsset.Orientation.Value - lineAsset.StartPoint.Orientation.Value;

                switch (dimensions)
                {
                    case 2:
                        lineAsset.Geometry = Transformation2D(lineAsset.Geometry,
                                                              (Point)lineAsset.Geometry.StartPoint,
                                                              testPointAsset.Geometry,
                                                              delta);
                        break;
                    case 3:
                        lineAsset.Geometry = Transformation3D(lineAsset.Geometry,
                                                              (Point)lineAsset.Geometry.StartPoint,
                                                              testPointAsset.Geometry,
                                                              delta);
                        break;
                    default:
                        throw new NotImplementedException($"Dimenstions {dimensions} is not supported");
                }

                return true;
            }

            if (!TryGetParallel(lineAsset.ID,
                                 lineAsset.StartPoint.Measure,
                                 lineAsset.EndPoint.Measure,
                                 lineAsset.StartPoint.Offset,
                                 out parallelLine,
                                 lineAsset.StartPoint.Direction,
                                 lineAsset.EndPoint.Direction,
                                 trimLine: lineAsset.TrimLine))
            {
                Log.WarnFormat("Could not calculate parallel line for line asset {0}", lineAsset.ID);
                lineAsset.Geometry = null;
                return true;
            }

            lineAsset.Geometry = parallelLine.Geometry;

            // Only trimmed lines take over the clamped measure range.
            if (lineAsset.TrimLine)
            {
                lineAsset.StartPoint = parallelLine.StartPoint;
                lineAsset.EndPoint = parallelLine.EndPoint;
            }

            return true;
        }

        /// <summary>
        /// Gets the clipped geometry.
        /// </summary>
        /// <param name="fromMeasure">The start measure</param>
        /// <param name="toMeasure">The end measure</param>
        /// <returns>An <see cref="IEnumerable{Geometry}"/></returns>
        [NotNull]
        public IEnumerable<Geometry> GetClippedGeometry(double fromMeasure, double toMeasure)
        {
            return Segments.GetClippedGeometry(fromMeasure, toMeasure);
        }

        /// <summary>
        /// Method used to update generated geometry according to ISegment changes.
        /// Geometry updates only occur when behavior is DirectlyOnLine or ClippedOnLine.
        /// Note that this method should be used only if segments are being monitored. Call <see cref="Axis.ReverseAxis"/> to reverse axis without trigger this behavior.
        /// </summary>
        /// <param name="asset">The target asset</param>
        /// <returns>True if geometry was updated; false, otherwise</returns>
        public bool UpdateAsset([CanBeNull] IPointAsset asset)
        {
            if (!MonitorSegmentChanges)
            {
                throw new InvalidOperationException($"{nameof(MonitorSegmentChanges)} is not enabled");
            }

            if (asset == null)
            {
                return false;
            }

            switch (asset.Behavior)
            {
                case LrsBehavior.DirectlyOnLine:
                    return UpdateGeometry(asset);

                case LrsBehavior.ClippedOnLine:
                    bool offsetDirectionHasChanged;
                    bool segmentGeomHasChanged;
                    DoubleWithTolerance newMeasure;
                    ISegment originSegment;
                    // ClippedOnLine assets keep their place relative to the edited segment. The
                    // measure is rescaled and the geometry is only recomputed when the segment
                    // shape changed.
                    var measureHasChanged = UpdateMeasure(asset.Measure, out newMeasure, out offsetDirectionHasChanged, out segmentGeomHasChanged, out originSegment);
                    if (measureHasChanged && originSegment == null) // if new measure is not found, set geometry to null
                    {
                        asset.Geometry = null;
                        return true;
                    }

                    if ((measureHasChanged && originSegment != null) || segmentGeomHasChanged) // clipped asset has its geometry changed whenever measure and/or segment geometry get changed
                    {
                        var oldMeasure = asset.Measure;
                        asset.Measure = newMeasure;

                        if (offsetDirectionHasChanged)
                        {
                            asset.Offset *= -1;
                        }

                        // When only the measure changed, the stored geometry stays and true is
                        // returned.
                        return !segmentGeomHasChanged || UpdateGeometry(asset, new DoubleWithTolerance?(oldMeasure));
                    }

                    break;

                // MovingWithLine assets keep their geometry, and their measure and offset are
                // recomputed from where that geometry now projects.
                case LrsBehavior.MovingWithLine:
                    // Assumes the axis is not empty.
                    var tolerance = Segments[0].First.Tolerance;

                    Point point;

                    if (TryGetPointInfo(asset.Geometry, out var pointInfoLRS))
                    {
                        var orientationHasChanged = false;
                        if (asset.OrientationBehavior == LrsOrientationBehavior.MoveWithAsset)
                        {
                            // Uses the pre-edit clones to find the tangent the asset was aligned
                            // to before the edit.
                            var segment = GetOriginalSegments(Segments.SelectMany(cs => cs), false);

                            //Calculate the point on geometry in original measure;
                            if (!segment.TryGetPoint(asset.Measure, 0, out point, out var tangentOrientation))
                            {
                                throw new LrsInvalidOperationException($"Failed to get the old tangent for measure {asset.Measure}");
                            }

                            // angle is the rotation of asset's direction in relation to its previous east direction
                            var angle = pointInfoLRS.Orientation.Value - tangentOrientation.Value;
                            if (!tolerance.AreEqual(angle, 0))
                            {
                                var direction = new MathOrientation(asset.Orientation.Value + angle);
                                asset.Orientation = direction;
                                orientationHasChanged = true;
                            }
                        }


                        bool assethasChanged = false;
                        if (asset.Measure != pointInfoLRS.Measure)
                        {
                            asset.Measure = pointInfoLRS.Measure;
                            assethasChanged = true;
                        }

                        if (asset.Offset != pointInfoLRS.Offset)
                        {
                            asset.Offset = pointInfoLRS.Offset;
                            assethasChanged = true;
                        }

                        return orientationHasChanged || assethasChanged;
                    }
                    else
                    {
                        asset.Geometry = null;
                        return true;
                    }
                default:
                    throw new NotSupportedException($"{asset.Behavior} is not a supported behavior");
            }

            return false;
        }

        /// <summary>
        ///  Method used to update generated geometry according to ISegment changes.
        /// </summary>
        /// <param name="asset">An IAsset</param>
        /// <returns>True if geometry was updated; false, otherwise</returns>
        public bool UpdateAsset(IAsset asset)
        {
            if (asset is IPointAsset pointAsset)
            {
                return UpdateAsset(pointAsset);
            }
            else
            {
                // Anything that is not a point asset is cast to a line asset, so other types throw
                // InvalidCastException.
                return UpdateAsset((ILineAsset)asset);
            }
        }


        /// <summary>
        /// Method used to update generated geometry according to ISegment changes.
        /// Geometry updates only occur when behavior is DirectlyOnLine or ClippedOnLine.
        /// Note that this method should be used only if segments are being monitored. Call <see cref="Axis.ReverseAxis()"/> to reverse axis without trigger this behavior.
        /// </summary>
        /// <param name="asset">The target asset</param>
        /// <returns>True if geometry was updated; false, otherwise</returns>
        public bool UpdateAsset(ILineAsset asset)
        {
            if (!MonitorSegmentChanges)
            {
                throw new InvalidOperationException($"{nameof(MonitorSegmentChanges)} is not enabled");
            }

            if (asset == null)
            {
                return false;
            }

            // Non-parallel and MovingWithLine lines are updated through their end points as
            // temporary point assets. The line is then moved rigidly with the start point.
            if (!asset.Parallel || asset.Behavior == LrsBehavior.MovingWithLine)
            {
                int dimensions = Segments[0].First.Dimensions;

                LineString startPoint;
                bool startPointGeometryUpdated, endPointGeometryUpdated;

                var tGeom = asset.Geometry.StartPoint;
                PointAsset pointStart = new PointAsset(asset.ID, new Point(tGeom.X, tGeom.Y, tGeom.Z), asset.StartPoint)
                {
                    Orientation = asset.StartPoint.Orientation,
                    GeometryUpdated = false,
                    Behavior = asset.Behavior,
                    OrientationBehavior = asset.OrientationBehavior
                };

                startPointGeometryUpdated = UpdateAsset(pointStart);

                // When the start point has no location any more, the whole line is dropped.
                if (pointStart.Geometry == null)
                {
                    asset.Geometry = null;
                    return true;
                }

                if (startPointGeometryUpdated && pointStart.GeometryUpdated)
                {
                    switch (dimensions)
                    {
                        case 2:
                            startPoint = Transformation2D(asset.Geometry, (Point)asset.Geometry.StartPoint, pointStart.Geometry, (double)(pointStart.Orientation.Value - asset.StartPoint.Orientation.Value));
                            break;
                        case 3:
                            startPoint = Transformation3D(asset.Geometry, (Point)asset.Geometry.StartPoint, pointStart.Geometry, (double)(pointStart.Orientation.Value - asset.StartPoint.Orientation.Value));
                            break;
                        default:
                            throw new NotSupportedException($"Dimensions {dimensions} is not supported");
                    }
                }
                else
                {
                    startPoint = asset.Geometry;
                }

                // The end point is taken from the already transformed line so both ends stay
                // consistent.
                var tEndGeom = startPoint.EndPoint;
                PointAsset pointEnd = new PointAsset(asset.ID, new Point(tEndGeom.X, tEndGeom.Y, tEndGeom.Z), asset.EndPoint)
                {
                    Orientation = asset.EndPoint.Orientation,
                    GeometryUpdated = false,
                    Behavior = asset.Behavior,
                    OrientationBehavior = asset.OrientationBehavior
                };

                endPointGeometryUpdated = UpdateAsset(pointEnd);

                if ((!endPointGeometryUpdated && !startPointGeometryUpdated))
                {
                    return false;
                }

                bool lineExists = false;
                var tolerance = Segments[0].First.Tolerance;
                // Checks whether the line still matches the parallel between the two new measures.
                // If it does, it is kept as a line; otherwise both ends collapse to one point.
                if (pointStart.Measure != pointEnd.Measure)
                {
                    var mStart = new DoubleWithTolerance(Math.Min(pointStart.Measure.Value, pointEnd.Measure.Value), pointStart.Measure.Tolerance);
                    var mEnd = new DoubleWithTolerance(Math.Max(pointStart.Measure.Value, pointEnd.Measure.Value), pointStart.Measure.Tolerance);

                    if (TryGetParallel(pointStart.ID, mStart, mEnd, pointStart.Offset, out var newLRS, pointStart.Direction, pointEnd.Direction, dimensions, false) && asset.Geometry.AreEqual(newLRS.Geometry, tolerance, dimensions, true))
                    {
                        lineExists = true;
                    }
                }

                asset.StartPoint = pointStart;

                if (!lineExists)
                {
                    if (asset.Reversed)
                    {
                        asset.StartPoint = pointEnd;
                    }

                    // When it does not match, the end is set to the start, which is the end point
                    // if the asset was reversed.
                    asset.EndPoint = asset.StartPoint;
                }
                else
                {
                    asset.EndPoint = pointEnd;

                    // Keeps StartPoint at the lower measure and flips Reversed to record the swap.
                    if (asset.StartPoint.Measure.Value > asset.EndPoint.Measure.Value)
                    {
                        var inverter = asset.StartPoint;
                        asset.StartPoint = asset.EndPoint;
                        asset.EndPoint = inverter;
                        asset.Reversed = !asset.Reversed;
                    }
                }

                if (!startPoint.Equals(asset.Geometry))
                {
                    asset.Geometry = startPoint;
                }

                return true;
            }

            switch (asset.Behavior)
            {
                case LrsBehavior.DirectlyOnLine:
                    return UpdateGeometry(asset, null);

                case LrsBehavior.ClippedOnLine:
                    // Update start/end measures
                    DoubleWithTolerance newMeasure;
                    bool segGeomHasChanged, offsetHasChanged, endSegGeomHasChanged;
                    ISegment untouchedSegmentOfMeasure, endUntouchedSegmentOfMeasure;
                    // Start and end are rescaled separately. Either one vanishing drops the
                    // geometry.
                    var startMeasureHChange = UpdateMeasure(asset.StartPoint.Measure, out newMeasure, out offsetHasChanged, out segGeomHasChanged, out untouchedSegmentOfMeasure);
                    if (startMeasureHChange && untouchedSegmentOfMeasure == null) // if new measure is not found, set geometry to null
                    {
                        asset.Geometry = null;
                        return true;
                    }

                    if (startMeasureHChange)
                    {
                        var start = asset.StartPoint;
                        var offset = start.Offset;
                        if (offsetHasChanged)
                        {
                            offset = offset * -1;
                        }

                        asset.StartPoint = new PointInfo(newMeasure, offset, start.Orientation);
                    }

                    var endMeasureHChange = UpdateMeasure(asset.EndPoint.Measure, out newMeasure, out offsetHasChanged, out endSegGeomHasChanged, out endUntouchedSegmentOfMeasure);
                    if (endMeasureHChange && endUntouchedSegmentOfMeasure == null) // if new measure is not found, set geometry to null
                    {
                        asset.Geometry = null;
                        return true;
                    }

                    if (endMeasureHChange)
                    {
                        var end = asset.EndPoint;
                        var offset = end.Offset;
                        if (offsetHasChanged)
                        {
                            offset = offset * -1;
                        }

                        asset.EndPoint = new PointInfo(newMeasure, offset, end.Orientation);
                    }

                    // Swaps are only needed when both ends moved, since one end alone keeps the
                    // order only if the edit preserves the ordering.
                    if (startMeasureHChange && endMeasureHChange)
                    {
                        if (asset.StartPoint.Measure.Value > asset.EndPoint.Measure.Value)
                        {
                            var inverter = asset.StartPoint;
                            asset.StartPoint = asset.EndPoint;
                            asset.EndPoint = inverter;
                            asset.Reversed = !asset.Reversed;
                        }
                    }

                    if (segGeomHasChanged || endSegGeomHasChanged)
                    {
                        // Only the start segment is passed on. The result is still true when only
                        // the measures changed.
                        return UpdateGeometry(asset, untouchedSegmentOfMeasure) || startMeasureHChange || endMeasureHChange;
                    }

                    return startMeasureHChange || endMeasureHChange;

                default:
                    throw new NotSupportedException($"{asset.Behavior} is not a supported behavior");
            }
        }

        /// <summary>
        /// Refresh offset, measure and orientation of <paramref name="pointAsset"/> by considering updated <see cref="Axis"/>
        /// </summary>
        /// <param name="pointAsset">An <see cref="IPointAsset"/></param>
        /// <param name="oldMeasure"></param>
        /// <returns>True if geometry was updated; false, otherwise</returns>
        /// <remarks>
        /// Old measure is an input for setting the asset's new orientation. If you will calculate this orientations manually, this parameter is not important.
        /// For your convenience, the first calculation is done internally also, and checked against the <see cref="IPointAsset.Geometry"/> and the old <see cref="IPointAsset.Measure"/>.
        /// </remarks>
        private bool UpdateGeometry([NotNull] IPointAsset asset, DoubleWithTolerance? oldMeasure = null)
        {
            if (asset == null)
            {
                throw new ArgumentNullException(nameof(asset));
            }

            // if there are no segments, return 
            if (Segments.Count == 0)
            {
                return false;
            }

            var measure = asset.Measure;
            if (oldMeasure == null)
            {
                oldMeasure = asset.Measure;
            }

            // The Select leaves each segment as it is; the search is for the live segment whose
            // range contains the measure.
            var matchingSegment = Segments
                                .SelectMany(s => s)
                                .Select(s =>
                                {
                                    if (measure == null)
                                    {
                                        measure = asset.Measure;
                                    }

                                    if (oldMeasure == null)
                                    {
                                        oldMeasure = asset.Measure;
                                    }

                                    return s;
                                })
                                .TryGetFirst(out var edittedSegment, s => s.MeasureStart.HasValue && s.MeasureEnd.HasValue && measure.Between(s.MeasureStart.Value, s.MeasureEnd.Value));

            if (!matchingSegment)
            {
                asset.Geometry = null;
                Log.InfoFormat("No segment found with measure {0} found for Asset {1}", measure, asset.ID);
                return true;
            }

            ISegment segmentToUse;
            // Without an untouched clone the segment was not edited, so there is nothing to move.
            if (!TryGetOldSegment(edittedSegment, out segmentToUse))
            {
                return false;
            }

            if (segmentToUse.MeasureStart == null || segmentToUse.MeasureEnd == null)
            {
                return false;
            }

            var result = false;
            var oldGeometryIsNull = asset.Geometry == null;
            Point pointOnGeometry;

            ISegment originalSegmentOfOldMeasure;
            // When the clone starts at a lower measure than the live segment, the neighbours are
            // searched in one direction of the run; otherwise in the other. The whole axis is the
            // fallback.
            if (segmentToUse.MeasureStart < edittedSegment.MeasureStart)
            {
                var startSegment = Segments.GetAllSegments(edittedSegment, true);
                GetOriginalSegments(startSegment).TryGetFirst(out originalSegmentOfOldMeasure, s => s.MeasureStart.HasValue && s.MeasureEnd.HasValue && oldMeasure.Value.Between(s.MeasureStart.Value, s.MeasureEnd.Value));
            }
            else
            {
                var endSegment = Segments.GetAllSegments(edittedSegment);
                GetOriginalSegments(endSegment).TryGetFirst(out originalSegmentOfOldMeasure, s => s.MeasureStart.HasValue && s.MeasureEnd.HasValue && oldMeasure.Value.Between(s.MeasureStart.Value, s.MeasureEnd.Value));
            }

            if (originalSegmentOfOldMeasure == null)
            {
                if (
                    GetOriginalSegments(Segments.SelectMany(s => s)).TryGetFirst(out originalSegmentOfOldMeasure, s => s.MeasureStart.HasValue && s.MeasureEnd.HasValue && oldMeasure.Value.Between(s.MeasureStart.Value, s.MeasureEnd.Value)) ==
                    false
                   )
                {
                    throw new LrsInvalidOperationException(Resources.Exception_FailedToGetTheOriginalSegmentInformationForMeasure(measure));
                }
            }

            // The old point on the pre-edit segment is the pivot for a rigid move: translate from
            // the old point to the new point and rotate by the tangent change.
            originalSegmentOfOldMeasure.TryGetPoint(oldMeasure.Value, 0, out var oldPointOnGeometry, out var originOldTangentOrientation, null);

            if (edittedSegment.TryGetPoint(measure, 0, out pointOnGeometry, out var newTangentOrientation))
            {
                // A null geometry is still reported as updated, but neither the geometry nor the
                // orientation is touched.
                if (oldGeometryIsNull)
                {
                    return true; // geometry update due to InitializeAssets, but there is not asset.Geometry to update
                }

                //Move Geometry along
                var delta = newTangentOrientation.Value - originOldTangentOrientation.Value;
                Point newGeometry;
                switch (edittedSegment.Dimensions)
                {
                    case 2:
                        newGeometry = Transformation2D(asset.Geometry, oldPointOnGeometry, pointOnGeometry, delta);
                        asset.Geometry = newGeometry;
                        result = true;
                        break;

                    case 3:
                        newGeometry = Transformation3D(asset.Geometry, oldPointOnGeometry, pointOnGeometry, delta);
                        asset.Geometry = newGeometry;
                        result = true;
                        break;

                    default:
                        throw new NotSupportedException($"Dimensions {edittedSegment.Dimensions} not supported");
                }
            }
            else
            {
                throw new LrsInvalidOperationException(Resources.Exception_LrsFailedToCalculatePointException_MeasureAndOffset(measure, 0));
            }

            if (asset.OrientationBehavior == LrsOrientationBehavior.MoveWithAsset)
            {
                asset.Orientation = new MathOrientation(asset.Orientation.Value + (newTangentOrientation.Value - originOldTangentOrientation.Value));
                return result;
            }

            return result;
        }

        /// <summary>
        /// Refresh start/end measures, offset and orientation of <paramref name="asset"/> by considering updated <see cref="Axis"/>
        /// </summary>
        /// <param name="asset">An <see cref="ILineAsset"/></param>
        /// <param name="segmentStartPoint">An <see cref="ISegment"/></param>
        /// <returns>True if geometry was updated; false, otherwise</returns>
        private bool UpdateGeometry([NotNull] ILineAsset asset, [CanBeNull] ISegment segmentStartPoint)
        {
            if (asset == null)
            {
                throw new ArgumentNullException(nameof(asset));
            }

            // if there are no segments, return false
            if (Segments.Count == 0)
            {
                return false;
            }

            // we need the dimension to generate the same type of geometry
            if (!TryGetParallel(asset.ID,
                                 asset.StartPoint.Measure,
                                 asset.EndPoint.Measure,
                                 asset.StartPoint.Offset,
                                 out var newLineString,
                                 asset.StartPoint.Direction,
                                 asset.EndPoint.Direction,
                                 trimLine: asset.TrimLine))
            {
                asset.Geometry = null;
                return true;
            }

            var dimensions = Segments[0].First.Dimensions;
            var tolerance = Segments[0].First.Tolerance;
            // Returns false when the new parallel equals the current geometry within tolerance, so
            // unchanged lines are not reported.
            if (asset.Geometry.AreEqual(newLineString.Geometry, tolerance, dimensions, false))
            {
                return false;
            }

            asset.Geometry = newLineString.Geometry;

            if (asset.TrimLine)
            {
                asset.StartPoint = newLineString.StartPoint;
                asset.EndPoint = newLineString.EndPoint;
            }

            return true;
        }

        private bool TryGetOldSegment([NotNull] ISegmentInfo lineSegment, out ISegment oldSegment)
        {
            if (lineSegment == null) throw new ArgumentNullException(nameof(lineSegment));

            bool gotIt = lineSegment.Tags.TryGetValue(UntouchedSegmentKeyName, out object storedSegment);
            if (gotIt)
            {
                oldSegment = (ISegment)storedSegment;
            }
            else
            {
                oldSegment = null;
            }

            // The result reflects whether the stored value is non-null, not just whether the key
            // exists.
            return storedSegment != null;
        }

        /// <summary>
        /// Gets the original segments of a set of <paramref name="segments"/>.
        /// In case the segments does not have an original, it stays the same.
        /// </summary>
        /// <param name="segments">The <see cref="ISegment"/>s for which we want want to get the original segments</param>
        /// <param name="onlyOrigin">Pass true if you want to exclude all segments, that don't have an origin</param>
        /// <returns>A list of <see cref="ISegment"/>s</returns>
        [NotNull]
        private IEnumerable<ISegment> GetOriginalSegments(IEnumerable<ISegment> segments, bool onlyOrigin = false)
        {
            if (onlyOrigin)
            {
                return segments.Where(s => s != null).Where(s => s.Tags.ContainsKey(UntouchedSegmentKeyName)).Select(s => (ISegment)s.Tags[UntouchedSegmentKeyName]);
            }

            // Each segment is swapped for its pre-edit clone when it has one, giving the geometry
            // as it was before the edits.
            return segments.Where(s => s != null).Select(s => s.Tags.ContainsKey(UntouchedSegmentKeyName) ? (ISegment)s.Tags[UntouchedSegmentKeyName] : s);
        }

        [CanBeNull]
        private LineString Transformation2D([NotNull] LineString lineString, [NotNull] Point fromPoint, [NotNull] Point toPoint, double alpha)
        {
            if (lineString == null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            if (fromPoint == null)
            {
                throw new ArgumentNullException(nameof(fromPoint));
            }

            if (toPoint == null)
            {
                throw new ArgumentNullException(nameof(toPoint));
            }

            // Rotates about fromPoint by alpha, then translates by fromPoint→toPoint, so fromPoint
            // lands on toPoint.
            var v = new Vector2D(fromPoint.ToPoint2D(), toPoint.ToPoint2D());
            var at = AffineTransformation.CreateRotation(fromPoint.ToPoint2D(), alpha);
            at.TranslateBy(v);

            var tolerance = Segments[0].First.Tolerance;
            var transformed = at.Transform(lineString.ToLine2D());

            return (LineString)transformed.BuildGeometry(tolerance);
        }

        [CanBeNull]
        private LineString Transformation3D([NotNull] LineString lineString, [NotNull] Point fromPoint, [NotNull] Point toPoint, double alpha)
        {
            if (lineString == null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            if (fromPoint == null)
            {
                throw new ArgumentNullException(nameof(fromPoint));
            }

            if (toPoint == null)
            {
                throw new ArgumentNullException(nameof(toPoint));
            }

            var v = new Vector2D(fromPoint.ToPoint2D(), toPoint.ToPoint2D());
            var at = AffineTransformation.CreateRotation(fromPoint.ToPoint2D(), alpha);
            at.TranslateBy(v);

            var tolerance = Segments[0].First.Tolerance;

            var line3D = lineString.ToLine3D();
            var transportedLine2D = at.Transform(lineString.ToLine2D());

            var resultLsys = new List<LineSegment3D>();
            // The transformed 2D parts line up index for index with the 3D parts. Each part keeps
            // its original Z values, and only straight parts are supported.
            for (int i = 0; i < line3D.Count; i++)
            {
                var segment = line3D[i];

                if (segment is StraightSegment3D)
                {
                    var line = transportedLine2D[i];
                    var start3D = new Point3D(line.Start.X, line.Start.Y, segment.Start.Z);
                    var end3D = new Point3D(line.End.X, line.End.Y, segment.End.Z);

                    var transporttedSegment = new StraightSegment3D(start3D, end3D);

                    resultLsys.Add(transporttedSegment);
                }
                else
                {
                    throw new NotImplementedException($"support for {segment.GetType()} is not implemented");
                }
            }

            return (LineString)resultLsys.BuildGeometry(tolerance);
        }

        [NotNull]
        private Point Transformation2D([NotNull] Point point, [NotNull] Point fromPoint, [NotNull] Point toPoint, double alpha)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            if (fromPoint == null)
            {
                throw new ArgumentNullException(nameof(fromPoint));
            }

            if (toPoint == null)
            {
                throw new ArgumentNullException(nameof(toPoint));
            }

            var v = new Vector2D(fromPoint.ToPoint2D(), toPoint.ToPoint2D());
            var at = AffineTransformation.CreateRotation(fromPoint.ToPoint2D(), alpha);
            at.TranslateBy(v);

            var transported = at.Transform(point.ToPoint2D());

            // The point result is always 2D; Z is dropped here.
            return new Point(transported.X, transported.Y);
        }

        [NotNull]
        private Point Transformation3D([NotNull] Point point, [NotNull] Point fromPoint, [NotNull] Point toPoint, double alpha)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            if (fromPoint == null)
            {
                throw new ArgumentNullException(nameof(fromPoint));
            }

            if (toPoint == null)
            {
                throw new ArgumentNullException(nameof(toPoint));
            }

            var v = new Vector2D(fromPoint.ToPoint2D(), toPoint.ToPoint2D());
            var at = AffineTransformation.CreateRotation(fromPoint.ToPoint2D(), alpha);
            at.TranslateBy(v);

            var point3D = point.ToPoint3D();
            var transported = at.Transform(point.ToPoint2D());

            return new Point(transported.X, transported.Y, point3D.Z);
        }

        private bool UpdateMeasure(DoubleWithTolerance measure,
                                    out DoubleWithTolerance newMeasure,
                                    out bool offsetDirectionHasChanged,
                                    out bool segmentGeomHasChanged,
                                    out ISegment segment)
        {
            if (Segments.Count == 0)
            {
                segmentGeomHasChanged = false;
                newMeasure = measure;
                segment = null;
                offsetDirectionHasChanged = false;
                return false;
            }

            // find first original segment where measure fits within MeasureStart and MeasureEnd
            var edittedSegment = GetOriginalSegments(Segments.SelectMany(s => s)).TryGetFirst(out var edittedSegmentReceiver, s => measure.Value.Between(s.MeasureStart, s.MeasureEnd));

            // if segment is not found, return true
            if (!edittedSegment)
            {
                newMeasure = (DoubleWithTolerance)double.NaN;
                segmentGeomHasChanged = false;
                segment = null;
                offsetDirectionHasChanged = false;
                return true;
            }

            // Only clones carry the ModifiedSegmentKeyName tag. A segment that was never edited
            // has no clone, so nothing changed and the result is false.
            if (!edittedSegmentReceiver.Tags.TryGetValue(ModifiedSegmentKeyName, out segment))
            {
                newMeasure = (DoubleWithTolerance)double.NaN;
                segmentGeomHasChanged = false;
                segment = null;
                offsetDirectionHasChanged = false;
                return false;
            }

            // if there is a Modified Shape of the same segment, there is a change on geometry
            if (edittedSegmentReceiver.LineString != null)
            {
                segmentGeomHasChanged = !edittedSegmentReceiver.LineString.Equals(segment.LineString);
            }
            else
            {
                segmentGeomHasChanged = segment.LineString != null;
            }

            // if segment does not have changes related with its measure, return false
            var directionHasChanged = segment.IsMeasureReversed ^ edittedSegmentReceiver.IsMeasureReversed;

            // Same geometry, same measure range and same direction means the edit did not affect
            // this measure.
            if (!segmentGeomHasChanged && edittedSegmentReceiver.CompareByMeasure(segment) == 0 && !directionHasChanged)
            {
                newMeasure = (DoubleWithTolerance)double.NaN;
                segment = null;
                offsetDirectionHasChanged = false;
                return false;
            }

            // Without all four measures the rescale factor cannot be computed, so the measure is
            // kept as it is.
            if (!edittedSegmentReceiver.MeasureStart.HasValue || !edittedSegmentReceiver.MeasureEnd.HasValue || !segment.MeasureStart.HasValue || !segment.MeasureEnd.HasValue)
            {
                newMeasure = measure;
                offsetDirectionHasChanged = false;
                return false;
            }

            // compute the new measure
            var distance = (segment.MeasureEnd.Value.Value - segment.MeasureStart.Value.Value) / (edittedSegmentReceiver.MeasureEnd.Value.Value - edittedSegmentReceiver.MeasureStart.Value.Value);

            if (directionHasChanged)
            {
                // When the direction flipped, the distance is taken from the current end, so the
                // point stays at the same physical place on the reversed segment.
                newMeasure = ((edittedSegmentReceiver.MeasureEnd.Value - measure) * distance) + segment.MeasureStart.Value;
                // A flipped measure direction swaps left and right, so callers negate the offset.
                offsetDirectionHasChanged = true;
            }
            else
            {
                newMeasure = ((measure - edittedSegmentReceiver.MeasureStart.Value) * distance) + segment.MeasureStart.Value;
                offsetDirectionHasChanged = false;
            }

            // Returns true when the measure moved or the direction flipped. A flip at the exact
            // midpoint keeps the same measure but still reports a change.
            if (newMeasure != measure)
            {
                return true;
            }
            else
            {
                return offsetDirectionHasChanged;
            }
        }
    }
}
