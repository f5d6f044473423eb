/*
 * Checks the geometry and matrix routines of Calculations, StraightLine2D, Ray2D, Segment2D, Arc,
 * Matrix, SquareMatrix and FastMatrix against hand-worked values: azimuths in gons measured
 * clockwise from north, unit conversion, distances, signed areas, intersections, arc properties,
 * determinants, inverses and Cholesky factors. Faults are expected as IMException, with the Type
 * naming the kind of math error. Nothing is shared between the tests.
 */
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Math;
using Xunit;

namespace Autodesk.Map.IM.Math.Tests
{
    public class MathTests
    {
        /// <summary>
        /// Every 2D test point gets z = 0, so the 2D routines and Distance3D both see the same flat
        /// points.
        /// </summary>
        private static Point3D P(double x, double y) => new Point3D(x, y, 0);

        [Theory]
        [InlineData(0, 1, 0)]      // north
        [InlineData(1, 0, 100)]    // east, clockwise from north
        [InlineData(-1, 0, 300)]   // west
        public void AzimuthIsMeasuredClockwiseFromNorthInGons(double x, double y, double gons)
        {
            // From the origin, the point (1, 0) lies a quarter turn clockwise from north; a full
            // circle is 400 gons, so it gives 100, and (-1, 0) gives 300. Results are compared to
            // 6 decimals.
            Assert.Equal(gons, Calculations.Azimuth(P(0, 0), P(x, y), Calculations.UnitOfAngle.Gons), 6);
        }

        [Fact]
        public void AnglesConvertBetweenUnits()
        {
            // 180 degrees is half a circle, which is 200 of the 400 gons in a full turn.
            Assert.Equal(200, Calculations.Convert(180, Calculations.UnitOfAngle.Degrees, Calculations.UnitOfAngle.Gons), 9);
            // 100 gons is a quarter turn, which is π/2 radians.
            Assert.Equal(System.Math.PI / 2, Calculations.Convert(100, Calculations.UnitOfAngle.Gons, Calculations.UnitOfAngle.Radians), 9);
        }

        [Fact]
        public void DistancesAndSignedTriangleArea()
        {
            // This is a 3-4-5 triangle in the plane, so Distance2D ignores z = 12 and gives 5;
            // Distance3D gives √(9 + 16 + 144) = 13.
            Assert.Equal(5, Calculations.Distance2D(P(0, 0), new Point3D(3, 4, 12)), 9);
            Assert.Equal(13, Calculations.Distance3D(P(0, 0), new Point3D(3, 4, 12)), 9);
            // Positive for clockwise points, like the azimuths.
            Assert.Equal(6, Calculations.TriangleArea(P(0, 0), P(0, 3), P(4, 0)), 9);
            // The right triangle has legs 4 and 3, so its area is 6. Swapping the last two points
            // reverses the orientation and flips the sign.
            Assert.Equal(-6, Calculations.TriangleArea(P(0, 0), P(4, 0), P(0, 3)), 9);
        }

        [Fact]
        public void SegmentsIntersectOrAreParallel()
        {
            Point3D hit;
            // The diagonals of the 4 by 4 square cross once, at (2, 2); a return value of 1 counts
            // that crossing.
            Assert.Equal(1, Calculations.SegmentIntersection(P(0, 0), P(4, 4), P(0, 4), P(4, 0), out hit));
            Assert.True(Calculations.Tolerance2DEquals(P(2, 2), hit));
            // The segments are parallel at y = 0 and y = 1, so the result is 0. The out point is
            // not checked in this case.
            Assert.Equal(0, Calculations.SegmentIntersection(P(0, 0), P(4, 0), P(0, 1), P(4, 1), out hit));
        }

        [Fact]
        public void StraightLinesIntersect()
        {
            Point3D hit;
            // The lines y = x and y = 2 − x meet at (1, 1). Only the out point is checked; the
            // return value is ignored.
            new StraightLine2D(P(0, 0), P(2, 2)).Intersection(new StraightLine2D(P(0, 2), P(2, 0)), out hit);
            Assert.True(Calculations.Tolerance2DEquals(P(1, 1), hit));
        }

        [Fact]
        public void ArcThroughThreePointsHasCenterRadiusAndArea()
        {
            // The three points lie on the circle of radius 2 about the origin and run over the top
            // half. Length is π·r = 2π, and Area is half the disc, π·r²/2 = 2π.
            var arc = new Arc(P(-2, 0), P(0, 2), P(2, 0));
            Assert.True(Calculations.Tolerance2DEquals(P(0, 0), arc.Center));
            Assert.Equal(2, arc.Radius, 9);
            Assert.Equal(System.Math.PI * 2, arc.Length, 9);
            Assert.Equal(2 * System.Math.PI, arc.Area, 9);
        }

        [Fact]
        public void MatrixInverseTimesMatrixIsIdentity()
        {
            var m = new Matrix(2, 2);
            m[0, 0] = 1; m[0, 1] = 2; m[1, 0] = 3; m[1, 1] = 4;
            // det = 1·4 − 2·3 = −2. The product with the inverse is compared to the identity
            // within a tolerance rather than exactly.
            Assert.Equal(-2, m.Determinant(), 9);
            Assert.True(Matrix.ToleranceEquals(Matrix.Identity(2), m * m.Inverse()));
        }

        [Fact]
        public void CholeskyOfSymmetricMatrix()
        {
            var m = new SquareMatrix(2);
            // For L·Lᵀ = m: l00 = √4 = 2, l10 = 2 / 2 = 1, and l11 = √(5 − 1·1) = 2. This is why
            // the diagonal is {2, 2} and l[1,0] is 1.
            m[0, 0] = 4; m[0, 1] = 2; m[1, 0] = 2; m[1, 1] = 5;
            var l = m.Cholesky();
            Assert.Equal(new[] { 2.0, 2.0 }, l.GetDiagonal());
            Assert.Equal(1, l[1, 0], 9);
        }

        [Fact]
        public void SingularMatrixHasNoInverse()
        {
            var m = new Matrix(2, 2);
            m[0, 0] = 1; m[0, 1] = 2; m[1, 0] = 2; m[1, 1] = 4;
            // The second row is twice the first, so the determinant is 0. Inverse reports this by
            // returning null rather than throwing.
            Assert.Null(m.Inverse());
        }

        [Fact]
        public void ErrorsCarryTheirMathType()
        {
            Assert.Equal(IMExceptionType.MathIdenticalPointsStraightLine,
                Assert.Throws<IMException>(() => new StraightLine2D(P(1, 1), P(1, 1))).Type);
            Assert.Equal(IMExceptionType.MathIdenticalPointsArc,
                Assert.Throws<IMException>(() => new Arc(P(0, 0), P(0, 0), P(1, 1))).Type);
            Assert.Equal(IMExceptionType.MathIndexOutOfRangeException,
                Assert.Throws<IMException>(() => new Matrix(2, 2).DeleteRow(2)).Type);
            // Only [0,1] is set to 1 while [1,0] stays 0, which makes the matrix asymmetric.
            // Cholesky refuses it with MathMatrixNotSymmetric.
            var asym = new SquareMatrix(2);
            asym[0, 1] = 1;
            Assert.Equal(IMExceptionType.MathMatrixNotSymmetric, Assert.Throws<IMException>(() => asym.Cholesky()).Type);
        }

        [Fact]
        public void OneByOneMatrixInverseIsTheReciprocal()
        {
            var m = new Matrix(1, 1);
            m[0, 0] = 4;
            // A 1 by 1 matrix inverts to 1/4.
            Assert.Equal(0.25, m.Inverse()[0, 0], 9);
        }

        [Fact]
        public void CholeskyOfASparseMatrixReadsUnsetCellsAsZero()
        {
            // Only the two diagonal cells are written. The unset [1,0] reads as 0, so l10 = 0 and
            // l11 = √9 = 3.
            var m = new FastMatrix(2, 2);
            m[0, 0] = 4; m[1, 1] = 9;
            var l = m.Cholesky();
            Assert.Equal(0, l[1, 0], 9);
            Assert.Equal(3, l[1, 1], 9);
        }

        [Fact]
        public void ARayDoesNotMeetASegmentBehindItsStart()
        {
            Point3D hit;
            // The ray starts at the origin and points along +x. The segment from −3 to −2 lies on
            // the same line but behind the start, so the result is 0.
            Assert.Equal(0, new Ray2D(P(0, 0), P(1, 0)).Intersection(new Segment2D(P(-3, 0), P(-2, 0)), out hit));
        }

        [Fact]
        public void AVerticalLineDoesNotEqualASlopedLineThroughTheSameXCrossing()
        {
            // Both lines pass through (1, 0). The first is vertical (x = 1) and the second has
            // slope 1, so equality must not rest on that shared crossing alone.
            Assert.False(new StraightLine2D(P(1, 0), P(1, 5)) == new StraightLine2D(P(1, 0), P(2, 1)));
        }

        [Fact]
        public void OrthogonalPointOnAClockwiseArcIsTheSameWithAndWithoutAZeroShift()
        {
            Point3D plain, shifted;
            // The overload without the extra argument gives the reference point.
            Calculations.OrthogonalPointArc(P(0, 0), P(2, 0), 1, 0.5, 2, true, out plain);
            // The same call, with the added argument given as 0, must give the same point within
            // the 2D tolerance.
            Calculations.OrthogonalPointArc(P(0, 0), P(2, 0), 1, 0.5, 2, 0, true, out shifted);
            Assert.True(Calculations.Tolerance2DEquals(shifted, plain));
        }
    }
}
