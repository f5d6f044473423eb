/*
 * Projects a 3D point onto a polyline in the plane and returns the projected XY with the input Z.
 * It also reports whether the closest segment's own foot point matches the line's closest point,
 * and, only when it does, the length along the line up to that point. ProjectionUtil.Project
 * builds the returned Projection struct.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Profile
{
    internal class ProjectionUtil
    {
        public static Projection Project(LineString line, Point point, Tolerance tolerance)
        {
            if (tolerance == null)
            {
                throw new System.ArgumentNullException("Tolerance");
            }

            // The defaults are returned unchanged when no closest segment is found: X and Y are
            // NaN, IsRectangle is false, and the length is 0.
            var result = new Projection {Point = new Point(double.NaN, double.NaN, point.Z), IsRectangle = false, LengthAlongLine = 0};
            var line2D = line.ToLine2D();
            var point2D = point.ToPoint2D();

            var segmentIndex = -1;

            var projectedPoint = line2D.CalculateClosestPoint(point2D, out segmentIndex);
            if (segmentIndex != -1)
            {
                var segmentClosest = line2D[segmentIndex];
                // The segment's own projection can differ from the closest point when the foot
                // falls beyond the segment's ends. In that case X and Y are still set, but
                // IsRectangle stays false and the length stays 0.
                var projectedSEgPoint = segmentClosest.Projection(point2D);
                result.Point.X = projectedSEgPoint.X;
                result.Point.Y = projectedSEgPoint.Y;
                if (projectedSEgPoint.Equals(projectedPoint, tolerance))
                {
                    result.IsRectangle = true;
                    // Adds the full length of each segment before the closest one.
                    for (var idx = 0; idx < segmentIndex; idx++)
                    {
                        result.LengthAlongLine += line2D[idx].CalculateLength();
                    }

                    // A foot at the segment's start adds no partial length. For segment lengths 3
                    // and 4 with the foot 1 unit into the second segment, the result is 3 + 1 = 4.
                    if (!projectedSEgPoint.Equals(segmentClosest.Start, tolerance))
                    {
                        if(line2D[segmentIndex].SegmentType == SegmentType.ArcSegment)
                        {
                            var arcSeg = segmentClosest as ArcSegment2D;
                            // The arc is trimmed to end at the foot point, keeping the same circle
                            // and direction, so its length is the arc part only.
                            segmentClosest = new ArcSegment2D(arcSeg.Start, projectedSEgPoint, arcSeg.Circle, arcSeg.Clockwise);
                        }
                        else
                        {
                            segmentClosest = new StraightSegment2D(segmentClosest.Start, projectedSEgPoint);
                        }
                        result.LengthAlongLine += segmentClosest.CalculateLength();
                    }
                }
            }
            return result;
        }

        public struct Projection
        {
            public Point Point;
            public bool IsRectangle;
            public double LengthAlongLine;
        }
    }
}
