/*
 * Extension methods for collections of ISegment. Two Add overloads allow a segment to be reversed
 * only when it carries no measures. GetClippedGeometry cuts each run's geometry to a measure range
 * by turning measures into distances along each segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;


namespace Autodesk.Map.IM.LRS.API
{
    public static class SortedLineSegmentCollectionExtensionMethods
    {
        public static void Add([NotNull] this SortedLineSegmentCollection<ISegment> sortedLineSegmentCollection, [NotNull]ISegment segment)
        {
            if (sortedLineSegmentCollection == null) throw new ArgumentNullException("sortedLineSegmentCollection");
            if (segment == null) throw new ArgumentNullException("segment");
            // A segment with neither MeasureStart nor MeasureEnd may be reversed; a segment with
            // either measure keeps its direction.
            sortedLineSegmentCollection.Add(segment, !segment.MeasureStart.HasValue && !segment.MeasureEnd.HasValue);
        }

        public static void Add([NotNull] this SortedLineSegmentCollection<ISegment> sortedLineSegmentCollection,
                               [NotNull] IEnumerable<ISegment> segments)
        {
            if (sortedLineSegmentCollection == null) throw new ArgumentNullException("sortedLineSegmentCollection");
            if (segments == null) throw new ArgumentNullException("segments");

            sortedLineSegmentCollection.Add(segments, s => (!s.MeasureStart.HasValue && !s.MeasureEnd.HasValue));
        }

        /// <summary>
        /// The geometry of each run of segments between <paramref name="fromMeasure"/> and <paramref name="toMeasure"/>:
        /// a line string per run that the measures overlap, or the point where both measures are equal. Segments
        /// without both measures are passed over.
        /// </summary>
        [NotNull]
        public static IEnumerable<Geometry> GetClippedGeometry([NotNull] this SortedLineSegmentCollection<ISegment> sortedLineSegmentCollection,
                                                               double fromMeasure, double toMeasure)
        {
            if (sortedLineSegmentCollection == null) throw new ArgumentNullException("sortedLineSegmentCollection");

            // One line string per run: the clipped pieces of its segments are joined in run order.
            foreach (var segments in sortedLineSegmentCollection)
            {
                var parts = new List<LineSegment3D>();
                foreach (var segment in segments)
                {
                    if (!segment.MeasureStart.HasValue || !segment.MeasureEnd.HasValue)
                    {
                        continue;
                    }

                    // Both measures are known to exist here, since the check above skips segments
                    // missing either.
                    var start = segment.MeasureStart.Value.Value;
                    var end = segment.MeasureEnd.Value.Value;
                    // Equal from and to measures are compared with the segment's own tolerance and
                    // ask for a point rather than a line.
                    if (segment.Tolerance.AreEqual(fromMeasure, toMeasure))
                    {
                        if (segment.MeasureStart <= fromMeasure && fromMeasure <= segment.MeasureEnd
                            && segment.TryGetPoint(fromMeasure, 0, out var point, out _))
                        {
                            yield return point;
                            // Ends the whole enumeration, not just this run, so only the first
                            // segment that yields a point contributes.
                            yield break;
                        }

                        continue;
                    }

                    // Segments that lie outside the range, or only touch it at an endpoint, are
                    // passed over.
                    if (segment.MeasureEnd <= fromMeasure || segment.MeasureStart >= toMeasure)
                    {
                        continue;
                    }

                    // measures run along the geometry in proportion to its length
                    var factor = segment.Length / (end - start);
                    var line = segment.LineString.ToLine3D();
                    // Measures are clamped to the segment and then turned into distances from its
                    // start; a segment of length 50 measured from 100 to 200 has factor 0.5, so
                    // the range 120 to 150 cuts it from 10 to 25.
                    parts.AddRange(line.GetClippedLine((Math.Max(fromMeasure, start) - start) * factor,
                                                       (Math.Min(toMeasure, end) - start) * factor));
                }

                // A run with no overlapping segment yields nothing.
                if (parts.Count > 0)
                {
                    yield return new Line3D(parts).ToLineString();
                }
            }
        }
    }
}
