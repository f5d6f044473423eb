/*
 * Turns sequences of 2D and 3D line segments into vertex lists and LineString geometries.
 * GetVertices emits each segment's start point and then only the last segment's end, so a point
 * shared by adjacent segments appears once; 2D arcs add a midpoint and tag their points with arc
 * interpretations. The plain BuildGeometry overloads collect those vertices and return null when
 * there are none. The tolerance overloads round the segments with GetRounded and then hand the
 * result to the plain overload.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;
using SegmentType = Autodesk.Map.IM.PlaneGeometry.SegmentType;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Graphic
{
    public static class GeomFactoryExtensionMethods
    {
        /// <summary>
        /// gets LinePoints from a LineSegment2D IEnumerable
        /// </summary>
        /// <param name="lineSegments2D">the Linesegments</param>
        /// <returns>LinePoints IEnumerable</returns>
        public static IEnumerable<LinePoint> GetVertices([NotNull] this IEnumerable<LineSegment2D> lineSegments2D)
        {
            // Because this method is an iterator, the null check runs on the first enumeration,
            // not when GetVertices is called.
            if (lineSegments2D == null) throw new ArgumentNullException("lineSegments2D");

            // Remembers the previous segment, both to tag a straight start that follows an arc and
            // to emit the final end point after the loop.
            var lastSegment = (LineSegment2D) null;

            foreach (LineSegment2D currentSegment in lineSegments2D)
            {
                switch (currentSegment.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // A straight segment that follows an arc starts where the arc ends, so
                        // that shared point is tagged ArcEnd rather than Straight. Example:
                        // straight A to B, arc B via M to C, straight C to D yields A Straight, B
                        // ArcBegin, M ArcMidpoint, C ArcEnd, D Straight.
                        if (lastSegment != null && lastSegment.SegmentType == SegmentType.ArcSegment)
                        {
                            yield return new LinePoint(currentSegment.Start.X,
                                                       currentSegment.Start.Y,
                                                       Interpretations.ArcEnd);
                        }
                        else
                        {
                            yield return new LinePoint(currentSegment.Start.X,
                                                       currentSegment.Start.Y,
                                                       Interpretations.Straight);
                        }

                        break;

                    case SegmentType.ArcSegment:

                        var arc = (ArcSegment2D) currentSegment;

                        // An arc yields its start and midpoint only; its end is emitted as the
                        // next segment's start or, for the last segment, after the loop.
                        yield return new LinePoint(arc.Start.X,
                                                   arc.Start.Y,
                                                   Interpretations.ArcBegin);

                        yield return new LinePoint(arc.ArcMid.X,
                                                   arc.ArcMid.Y,
                                                   Interpretations.ArcMidpoint);
                        break;

                    default:
                        // Any segment type other than straight or arc stops the enumeration with
                        // NotImplementedException.
                        throw new NotImplementedException();
                }

                lastSegment = currentSegment;
            }

            // An empty sequence yields no points at all.
            if (lastSegment == null)
                yield break;

            // Closes the vertex list with the last segment's end, tagged ArcEnd if that segment is
            // an arc.
            switch (lastSegment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    yield return new LinePoint(lastSegment.End.X,
                                               lastSegment.End.Y,
                                               Interpretations.Straight);
                    break;

                case SegmentType.ArcSegment:
                    yield return new LinePoint(lastSegment.End.X,
                                               lastSegment.End.Y,
                                               Interpretations.ArcEnd);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// builds geometry for a LineSegment2D IEnumerable with a tolerance
        /// </summary>
        /// <param name="lineSegments">the linesegments</param>
        /// <param name="tolerance">the tolerance</param>
        /// <returns>the Geometry</returns>
        [CanBeNull]
        public static Geometry BuildGeometry([NotNull] this IEnumerable<LineSegment2D> lineSegments, [NotNull] Tolerance tolerance)
        {
            if (lineSegments == null) throw new ArgumentNullException("lineSegments");
            
            if (tolerance == null) throw new ArgumentNullException("tolerance");

            // The rounded segments are built by the overload without a tolerance, so the result is
            // null when there are no segments.
            return lineSegments.GetRounded(tolerance).BuildGeometry();
        }

        /// <summary>
        /// builds geometry for a LineSegment2D IEnumerable
        /// </summary>
        /// <param name="lineSegments">the linesegments</param>
        /// <returns>the Geometry</returns>
        [CanBeNull]
        public static Geometry BuildGeometry([NotNull] this IEnumerable<LineSegment2D> lineSegments)
        {
            if (lineSegments == null) throw new ArgumentNullException("lineSegments");

            // ToList runs the iterator once, so an unsupported segment type surfaces here as an
            // exception.
            var linePoints = lineSegments.GetVertices().ToList();

            // Empty input gives null instead of a LineString with no points.
            return linePoints.Count == 0 ? null : new LineString(linePoints);
        }

        /// <summary>
        /// gets LinePoints from a LineSegment3D IEnumerable
        /// </summary>
        /// <param name="lineSegments3D">the Linesegments</param>
        /// <returns>LinePoints IEnumerable</returns>
        [NotNull]
        public static IEnumerable<LinePoint> GetVertices([NotNull] this IEnumerable<LineSegment3D> lineSegments3D)
        {
            if (lineSegments3D == null) throw new ArgumentNullException("lineSegments3D");

            var lastSegment = (LineSegment3D) null;

            // 3D segments carry no arc interpretation; each contributes only its start point.
            // Example: segments A to B and B to C yield A, B, C.
            foreach (LineSegment3D currentSegment in lineSegments3D)
            {
                yield return new LinePoint(currentSegment.Start.X,
                                           currentSegment.Start.Y,
                                           currentSegment.Start.Z);

                lastSegment = currentSegment;
            }

            if (lastSegment == null)
                yield break;

            // Adds the end of the last segment so the final vertex is not lost.
            yield return new LinePoint(lastSegment.End.X,
                                       lastSegment.End.Y,
                                       lastSegment.End.Z);
        }

        /// <summary>
        /// builds Geometry for a LineSegment3D IEnumerable with a tolerance
        /// </summary>
        /// <param name="lineSegments">the linesegments</param>
        /// <param name="tolerance">the tolerance</param>
        /// <returns>the Geometry</returns>
        [CanBeNull]
        public static Geometry BuildGeometry([NotNull] this IEnumerable<LineSegment3D> lineSegments, [NotNull] Tolerance tolerance)
        {
            if (lineSegments == null) throw new ArgumentNullException("lineSegments");
            
            if (tolerance == null) throw new ArgumentNullException("tolerance");

            // Rounds the segments with the given tolerance, then builds them like the overload
            // without a tolerance.
            return lineSegments.GetRounded(tolerance).BuildGeometry();
        }

        /// <summary>
        /// builds Geometry for a LineSegment3D IEnumerable
        /// </summary>
        /// <param name="lineSegments">the linesegments</param>
        /// <returns>the Geometry</returns>
        [CanBeNull]
        public static Geometry BuildGeometry([NotNull] this IEnumerable<LineSegment3D> lineSegments)
        {
            if (lineSegments == null) throw new ArgumentNullException("lineSegments");

            var linePoints = lineSegments.GetVertices().ToList();

            // Null when the sequence held no segments, otherwise one LineString over all the
            // vertices in order.
            return linePoints.Count == 0 ? null : new LineString(linePoints);
        }
    }
}
