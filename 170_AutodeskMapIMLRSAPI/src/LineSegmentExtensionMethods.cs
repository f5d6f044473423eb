/*
 * Turns route segments into per-piece calculation objects and uses them to find the measure and
 * offset of a point. GetSegmentCalculation2D and 3D lazily split each segment's line string into
 * line pieces. Each piece gets its starting measure and a length-per-measure factor, while
 * segments that need service interaction are passed through as they are. GetMeasureAndOffset2D and
 * 3D pick the piece closest to the point, caching distances in each piece's Tags, and let that
 * piece compute the point info. The result is then judged against the route's overall measure
 * range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tools.Extensions;
using IM = Autodesk.Map.IM;
using Graphic = Autodesk.Map.IM.Graphic;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using SpaceGeometry = Autodesk.Map.IM.SpaceGeometry;
using DST = Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.LRS.API
{
    public static class LineSegmentExtensionMethods
    {
        /// <summary>
        /// Returns true when the found measure lies within the first segment's MeasureStart and the
        /// last segment's MeasureEnd. Outside that range, it returns true only when
        /// pointInfo.Direction has no value. Null arguments throw ArgumentNullException.
        /// </summary>
        public static bool GetMeasureAndOffset2D([NotNull]this IEnumerable<ISegment> segments,
            [NotNull]Graphic.Point point, out IPointInfo pointInfo)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            // The same wrapper is read for Ready, First and Last after MinBy has driven the
            // enumeration of the calculations built from it.
            var enumerationWrapper = new FirstAndLastInEnumeration<ISegment>(segments);

            var segmentCalculations =
                new FirstAndLastInEnumeration<ISegmentCalculation>(
                    enumerationWrapper.GetSegmentCalculation2D());

            ISegmentCalculation closestLineSegment;
            // The comparer stores each piece's distance under "Distance" in its Tags. This way
            // DistanceToClosestPoint runs once per piece instead of on every comparison.
            segmentCalculations.MinBy(out closestLineSegment, (y, x) =>
                    {
                        double xDistance;
                        if (x.Tags.TryGetValue("Distance", out xDistance) == false)
                        {
                            xDistance = x.DistanceToClosestPoint(point);
                            x.Tags.Add("Distance", xDistance);
                        }

                        double yDistance;
                        if (y.Tags.TryGetValue("Distance", out yDistance) == false)
                        {
                            yDistance = y.DistanceToClosestPoint(point);
                            y.Tags.Add("Distance", yDistance);
                        }

                        return yDistance.CompareTo(xDistance);
                    }, true);

            // When Ready is false or First is null, the method returns false and pointInfo is
            // null.
            if (enumerationWrapper.Ready == false || enumerationWrapper.First == null)
            {
                pointInfo = null;
                return false;
            }

            // The chosen item may be a segment passed through unsplit by GetSegmentCalculation2D,
            // and then the segment's own GetMeasureAndOffset supplies the result.
            closestLineSegment.GetMeasureAndOffset(point, out pointInfo);

            var measureStart = enumerationWrapper.First.MeasureStart;
            var measureEnd = enumerationWrapper.Last.MeasureEnd;

            // Example: route measures 0 to 100 and a point at measure 120. If Direction has a
            // value the result is false, and if it has none the result is true.
            var isBetweenMeasure = pointInfo.Measure.Inside(measureStart, measureEnd);

            return isBetweenMeasure == false
                ? pointInfo.Direction.HasValue == false
                : true;
        }

        /// <summary>
        /// Same flow as the 2D version, but it uses 3D pieces and an explicit inclusive range
        /// check, measureStart &lt;= Measure &lt;= measureEnd.
        /// </summary>
        public static bool GetMeasureAndOffset3D([NotNull]this IEnumerable<ISegment> segments, [NotNull]Graphic.Point point, out IPointInfo pointInfo)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (segments == null)
            {
                throw new ArgumentNullException("segments");
            }

            var enumerationWrapper = new FirstAndLastInEnumeration<ISegment>(segments);

            var segmentCalculations =
                new FirstAndLastInEnumeration<ISegmentCalculation>(
                    enumerationWrapper.GetSegmentCalculation3D());

            ISegmentCalculation closestLineSegment;
            segmentCalculations.MinBy(out closestLineSegment, (y, x) =>
                    {
                        double xDistance;
                        if (x.Tags.TryGetValue("Distance", out xDistance) == false)
                        {
                            xDistance = x.DistanceToClosestPoint(point);
                            x.Tags.Add("Distance", xDistance);
                        }

                        double yDistance;
                        if (y.Tags.TryGetValue("Distance", out yDistance) == false)
                        {
                            yDistance = y.DistanceToClosestPoint(point);
                            y.Tags.Add("Distance", yDistance);
                        }

                        return yDistance.CompareTo(xDistance);
                    }, true);

            if (enumerationWrapper.Ready == false || enumerationWrapper.First == null)
            {
                pointInfo = null;
                return false;
            }

            Debug.Assert(closestLineSegment != null, "closestLineSegment != null");

            closestLineSegment.GetMeasureAndOffset(point, out pointInfo);

            var measureStart = enumerationWrapper.First.MeasureStart;
            var measureEnd = enumerationWrapper.Last.MeasureEnd;

            var isBetweenMeasure =
                measureStart <= pointInfo.Measure
                && pointInfo.Measure <= measureEnd;
            
            var result = isBetweenMeasure == false
                ? pointInfo.Direction.HasValue == false
                : true;
            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static IEnumerable<ISegmentCalculation> GetSegmentCalculation2D([CanBeNull]this IEnumerable<ISegment> segments)
        {
            if (segments == null)
            {
                yield break;
            }

            using (var lrsCalculationService = new LRSCalculationService())
            {
                foreach (var segment in segments)
                {
                    // After yielding the segment itself, the line-string pieces below are
                    // skipped.
                    if (lrsCalculationService.IsServiceInteractionRequired(segment))
                    {
                        // The segment has no Shape
                        yield return segment;
                        continue;
                    }

                    var start = segment.MeasureStart;
                    var end = segment.MeasureEnd;

                    // The factor is length per measure unit. Example: Length 200, MeasureStart 10,
                    // MeasureEnd 110 gives a difference of 100 and a factor of 2.0. A piece 50
                    // long then moves the measure on by 25, so the pieces start at 10, 35 and so
                    // on. If either measure is missing, the factor is 1.0.
                    var measureDifference = start != null && end != null ? (double?)(end.Value.Value - start.Value.Value) : null;
                    var segmentLength = segment.Length;
                    var measureFactor = measureDifference != null ? (double)(segmentLength / measureDifference) : 1.0;

                    var currentMeasure = start;
                    
                    foreach (var lineSegment in segment.LineString.ToLineSegments2D())
                    {
                        var lineSegmentCalculation = new LineSegmentCalculation2D(lineSegment, segment.Tolerance, currentMeasure, measureFactor);
                        yield return lineSegmentCalculation;

                        // The measure moves on only after yielding, so each piece receives the
                        // measure at its own start. When MeasureStart is null, currentMeasure
                        // stays null for every piece.
                        if (currentMeasure != null)
                        {
                            currentMeasure += lineSegment.CalculateLength() / measureFactor;
                        }
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static IEnumerable<ISegmentCalculation> GetSegmentCalculation3D([CanBeNull]this IEnumerable<ISegment> segments)
        {
            if (segments == null)
            {
                yield break;
            }

            using (var lrsCalculationService = new LRSCalculationService())
            {
                foreach (var segment in segments)
                {
                    if (lrsCalculationService.IsServiceInteractionRequired(segment))
                    {
                        // The segment has no Shape
                        yield return segment;
                        continue;
                    }

                    var start = segment.MeasureStart;
                    var end = segment.MeasureEnd;

                    var measureDifference = start != null && end != null ? (double?)(end.Value.Value - start.Value.Value) : null;
                    var segmentLength = segment.Length;
                    // With MeasureStart 0, MeasureEnd 50 and Length 100, the factor is 2.0, so a
                    // 3D piece 20 long advances the measure by 10.
                    var measureFactor = measureDifference != null ? (double)(segmentLength / measureDifference) : 1.0;

                    var currentMeasure = start;
                    
                    foreach (var lineSegment in segment.LineString.ToLineSegments3D())
                    {
                        var lineSegmentCalculation = new LineSegmentCalculation3D(lineSegment, segment.Tolerance, currentMeasure, measureFactor);
                        yield return lineSegmentCalculation;

                        if (currentMeasure != null)
                        {
                            currentMeasure += lineSegment.CalculateLength() / measureFactor;
                        }
                    }
                }
            }
        }
    }
}
