using System;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Rounding and clean-up of chains of 3D segments. Only straight segments exist in 3D; any
    /// other segment type is rejected with <see cref="NotSupportedException"/>.
    /// </summary>
    public static class Line3DExtensionMethods
    {
        /// <summary>
        /// Rounds start and end of every segment to the tolerance; a segment whose ends then meet
        /// is dropped.
        /// </summary>
        public static IEnumerable<LineSegment3D> GetRounded([NotNull] this IEnumerable<LineSegment3D> lineSegments, Tolerance tol)
        {
            if (lineSegments == null)
                throw new ArgumentNullException("lineSegments");
            foreach (var segment in lineSegments)
            {
                CheckStraight(segment);
                var start = segment.Start;
                start.RoundTo(tol);
                var end = segment.End;
                end.RoundTo(tol);
                if (!start.Equals(end))
                    yield return new StraightSegment3D(start, end);
            }
        }

        /// <summary>
        /// Drops segments shorter than the tolerance and keeps the chain joined: the next segment
        /// starts where the dropped one started, and the last kept segment is stretched to the
        /// original end. Gives null, or throws, when nothing usable is left.
        /// </summary>
        public static IList<LineSegment3D> GetCleanedUp([NotNull] this IEnumerable<LineSegment3D> lineSegments, Tolerance tolerance, bool throwException)
        {
            var newLines = new List<LineSegment3D>();
            LineSegment3D lastAppended = null;
            LineSegment3D previousSegment = null;
            bool carryStart = false;
            var additionalStart = default(Point3D);
            foreach (var currentSegment in lineSegments)
            {
                CheckStraight(currentSegment);
                previousSegment = carryStart ? currentSegment.GetStartMovedTo(additionalStart) : currentSegment;
                carryStart = previousSegment.Start.Equals(previousSegment.End, tolerance);
                if (carryStart)
                {
                    additionalStart = previousSegment.Start;
                    continue;
                }
                newLines.Add(previousSegment);
                lastAppended = previousSegment;
            }
            if (newLines.Count == 0)
                return Fail(throwException);
            if (lastAppended != previousSegment)
            {
                lastAppended = lastAppended.GetEndMovedTo(previousSegment.End);
                if (lastAppended.Start.Equals(lastAppended.End, tolerance))
                    return Fail(throwException);
                newLines[newLines.Count - 1] = lastAppended;
            }
            return newLines;
        }

        private static IList<LineSegment3D> Fail(bool throwException)
        {
            if (throwException)
                throw new InvalidGeometryException(Resources.GeometryIsInvalid);
            return null;
        }

        private static void CheckStraight(LineSegment3D segment)
        {
            if (segment.SegmentType != SegmentType.StraightSegment)
                throw new NotSupportedException(Resources.ArcSegmentIsNotSupportedIn3D);
        }
    }
}
