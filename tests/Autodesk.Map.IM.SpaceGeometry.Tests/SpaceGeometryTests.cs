/*
 * Checks the 3D geometry types against hand-worked numbers: plane distance, projection and
 * least-squares fitting, quaternion rotation and alignment, segment abscissas, line lengths and
 * distances, polygon area and planarity, clean-up of tiny segments, and sphere contact with a
 * polygon. P and Line are shorthands, and Line chains consecutive points into straight segments,
 * so n points give n - 1 segments. Comparisons use a 0.001 tolerance or a fixed number of decimal
 * places.
 */
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Xunit;

namespace Autodesk.Map.IM.SpaceGeometry.Tests
{
    public class SpaceGeometryTests
    {
        private static readonly Tolerance Tol = Tolerance.Create(0.001);

        private static Point3D P(double x, double y, double z) => new Point3D(x, y, z);

        private static Line3D Line(params Point3D[] points) =>
            new Line3D(points.Zip(points.Skip(1), (a, b) => (LineSegment3D)new StraightSegment3D(a, b)).ToList());

        [Fact]
        public void PlaneDistanceAndProjection()
        {
            var plane = new Plane(P(0, 0, 2), P(1, 0, 2), P(0, 1, 2));
            // The plane is z = 2, so (5, 5, 5) is 3 away and projects to (5, 5, 2); Abs discards
            // the sign of DistanceTo.
            Assert.Equal(3, System.Math.Abs(plane.DistanceTo(P(5, 5, 5))), 9);
            Assert.True(plane.Projection(P(5, 5, 5)).Equals(P(5, 5, 2), Tol));
        }

        [Fact]
        public void LeastSquaresPlaneFitsTiltedPoints()
        {
            // Points on z = x: the fitted plane holds them and lies 1/sqrt(2) from (1, 0, 0).
            var plane = Plane.LeastSquaresFit(new[] { P(0, 0, 0), P(2, 0, 2), P(2, 3, 2), P(0, 3, 0), P(1, 1, 1) });
            // (5, 7, 5) also lies on z = x, outside the sampled points.
            Assert.Equal(0, plane.DistanceTo(P(5, 7, 5)), 9);
            Assert.Equal(1 / System.Math.Sqrt(2), System.Math.Abs(plane.DistanceTo(P(1, 0, 0))), 9);
        }

        [Fact]
        public void LeastSquaresPlaneFitsPointsSpreadOverASite()
        {
            // 200 points over about a kilometre on z = 0.5x + 0.3y, and on the vertical plane y = 2x + 1.
            var tilted = Enumerable.Range(0, 200).Select(i => P(i * 37 % 1000, i * 53 % 800, 0)).Select(p => P(p.X, p.Y, 0.5 * p.X + 0.3 * p.Y)).ToList();
            // Every point has y = 0 before y is set to 2x + 1, so the points span a vertical
            // plane; coordinates here reach about ten kilometres.
            var wall = Enumerable.Range(0, 200).Select(i => P(i * 37 % 1000 * 10, 0, i * 53 % 800 * 10)).Select(p => P(p.X, 2 * p.X + 1, p.Z)).ToList();
            // (100, 200, 110) satisfies 0.5·100 + 0.3·200 = 110, and (100, 201, 7) satisfies y =
            // 2·100 + 1.
            Assert.Equal(0, Plane.LeastSquaresFit(tilted).DistanceTo(P(100, 200, 110)), 6);
            Assert.Equal(0, Plane.LeastSquaresFit(wall).DistanceTo(P(100, 201, 7)), 6);
        }

        [Fact]
        public void QuaternionTurnsCounterClockwiseAndAlignsTheFirstVectorOntoTheSecond()
        {
            // A quarter turn about +Z sends (1, 0, 0) to (0, 1, 0), which is counter-clockwise
            // seen from above.
            var quarterTurn = new Quaternion(new Vector3D(0, 0, 1), System.Math.PI / 2);
            Vector3D turned = quarterTurn.Rotate(new Vector3D(1, 0, 0));
            Assert.Equal(0, turned.X, 9);
            Assert.Equal(1, turned.Y, 9);
            // Aligning X onto Y must give that same rotation, so the Z and W parts match.
            Quaternion aligned = new Quaternion().Align(new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));
            Assert.Equal(quarterTurn.Z, aligned.Z, 9);
            Assert.Equal(quarterTurn.W, aligned.W, 9);
        }

        [Fact]
        public void ReversedSegmentMeasuresFromItsOwnStart()
        {
            // Reversed, the segment runs from (10, 0, 0) to (0, 0, 0), so (4, 0, 0) lies 6 from
            // its start.
            LineSegment3D reversed = new StraightSegment3D(P(0, 0, 0), P(10, 0, 0)).GetReversed();
            Assert.Equal(6, reversed.AbscissaOf(P(4, 0, 0)), 9);
        }

        [Fact]
        public void LengthAndDistanceOfLines()
        {
            // The legs are 5 (a 3-4-5 triangle) and 12, giving 17.
            Assert.Equal(17, Line(P(0, 0, 0), P(3, 4, 0), P(3, 4, 12)).CalculateLength(), 9);
            // Skew lines one unit apart in Z.
            Assert.Equal(1, Line(P(-1, 0, 0), P(1, 0, 0)).SquaredDistanceTo(Line(P(0, -1, 1), P(0, 1, 1))), 9);
            Vector3D connection;
            // The X axis and a line parallel to Y at x = 5, z = 2 come closest at (5, 0, 0) on the
            // first line.
            var closest = new Straight3D(P(0, 0, 0), P(1, 0, 0)).CalculateClosestPoint(new Straight3D(P(5, -1, 2), P(5, 1, 2)), out connection);
            Assert.True(closest.Equals(P(5, 0, 0), Tol));
        }

        [Fact]
        public void LoopAreaOnItsPlane()
        {
            // A 2 by 3 rectangle on the plane z = x: its sloped side is 2·√2 long, so the area is
            // 3 · 2√2 = 6√2, and Abs removes the orientation sign.
            var ring = Line(P(0, 0, 0), P(2, 0, 2), P(2, 3, 2), P(0, 3, 0), P(0, 0, 0));
            var polygon = new Polygon3D(Tol, ring);
            Assert.Equal(6 * System.Math.Sqrt(2), System.Math.Abs(ring.CalculateLoopArea(polygon.Plane)), 6);
        }

        [Fact]
        public void RingOffItsPlaneIsRejected()
        {
            // (2, 2, 1) lifts one corner off the plane of the other three.
            var ring = Line(P(0, 0, 0), P(2, 0, 0), P(2, 2, 1), P(0, 2, 0), P(0, 0, 0));
            Assert.Throws<InvalidPolygon3DGeometryException>(() => new Polygon3D(Tol, ring));
        }

        [Fact]
        public void CleanUpDropsSegmentsShorterThanTolerance()
        {
            // The 0.0001 rise is shorter than the tolerance, so its segment goes and two remain,
            // ending at (5, 5, 0); a line made only of such a segment cleans up to null.
            var cleaned = Line(P(0, 0, 0), P(5, 0, 0), P(5, 0, 0.0001), P(5, 5, 0)).GetCleanedUp(Tol);
            Assert.Equal(2, cleaned.Count);
            Assert.True(cleaned.End.Equals(P(5, 5, 0)));
            Assert.Null(Line(P(0, 0, 0), P(0, 0, 0.0001)).GetCleanedUp(Tol));
        }

        [Fact]
        public void SphereMeetsPolygonInsideOrAtItsEdge()
        {
            // The square spans 0 to 4 in X and Y on z = 0.
            var polygon = new Polygon3D(Tol, Line(P(0, 0, 0), P(4, 0, 0), P(4, 4, 0), P(0, 4, 0), P(0, 0, 0)));
            // Above the inside, within and beyond the radius; beside the polygon, reaching its edge or not.
            Assert.True(new Sphere(P(2, 2, 1), 1.5).IsInteractedWith(polygon, Tol));
            // At height 3, a sphere of radius 1.5 stops 1.5 short of the plane.
            Assert.False(new Sphere(P(2, 2, 3), 1.5).IsInteractedWith(polygon, Tol));
            // The centre is 1 beyond the x = 4 edge and 0.5 up, so the distance √1.25 ≈ 1.12 is
            // within the radius.
            Assert.True(new Sphere(P(5, 2, 0.5), 1.5).IsInteractedWith(polygon, Tol));
            // The centre is 3 beyond the edge, more than the radius.
            Assert.False(new Sphere(P(7, 2, 0), 1.5).IsInteractedWith(polygon, Tol));
        }
    }
}
