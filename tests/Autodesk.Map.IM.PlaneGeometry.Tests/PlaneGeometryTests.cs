/*
 * Exercises the plane geometry library on small hand-built shapes: areas, lengths, distances,
 * point-in-polygon with a hole, segment crossings, area operations through a plane partition,
 * predicates, circle contact, clipping and an R*-tree under removal and reinsertion. The helpers
 * turn coordinate pairs into closed rings of straight segments, and one tolerance of 0.001 serves
 * the comparisons.
 */
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using Xunit;

namespace Autodesk.Map.IM.PlaneGeometry.Tests
{
    public class PlaneGeometryTests
    {
        private static readonly Tolerance Tol = Tolerance.Create(0.001);

        private static Point2D P(double x, double y) => new Point2D(x, y);

        /// <summary>
        /// Repeating the first point closes the ring, and zipping each point with its successor
        /// gives one segment per side: four pairs give five points and four segments.
        /// </summary>
        private static Line2D Ring(params double[] xy)
        {
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => P(xy[2 * i], xy[2 * i + 1])).ToList();
            points.Add(points[0]);
            return new Line2D(points.Zip(points.Skip(1), (a, b) => (LineSegment2D)new StraightSegment2D(a, b)).ToList());
        }

        private static Line2D Square(double x0, double y0, double size) => Ring(x0, y0, x0 + size, y0, x0 + size, y0 + size, x0, y0 + size);

        /// <summary>
        /// A 10 by 10 square with a 2 by 2 hole from (4,4) to (6,6), traced the other way round;
        /// its area is 100 - 4 = 96.
        /// </summary>
        private static Polygon2D SquareWithHole() => new Polygon2D(Square(0, 0, 10), new[] { Ring(4, 4, 4, 6, 6, 6, 6, 4) });

        [Fact]
        public void AreaLengthAndCenterOfALoop()
        {
            var square = Square(0, 0, 10);
            Point2D center;
            Assert.Equal(100, square.CalculateLoopAreaAndCenterOfGravity(out center), 6);
            Assert.True(center.Equals(P(5, 5), Tol));
            Assert.Equal(40, square.CalculateLength(), 6);
            Assert.Equal(96, SquareWithHole().CalculateArea(), 6);
        }

        [Theory]
        [InlineData(1, 1, true)]
        [InlineData(5, 5, false)]    // in the hole
        [InlineData(11, 5, false)]   // outside
        public void PointInPolygonHonoursHoles(double x, double y, bool inside)
        {
            Assert.Equal(inside, SquareWithHole().IsInPolygon(P(x, y)));
        }

        [Fact]
        public void DistancesToLinesAndPolygons()
        {
            Assert.Equal(5, P(0, 0).DistanceTo(P(3, 4)), 9);
            var line = new Line2D(new LineSegment2D[] { new StraightSegment2D(P(0, 0), P(10, 0)) });
            Assert.True(line.CalculateClosestPoint(P(4, 3)).Equals(P(4, 0)));
            var polygon = SquareWithHole();
            Assert.Equal(0, polygon.SquaredDistanceTo(P(1, 1)), 9);
            // (5,5) is the middle of the hole, 1 from each hole edge; (12,5) is 2 right of the
            // edge x=10, giving 2² = 4; a point in the area gives 0.
            Assert.Equal(1, polygon.SquaredDistanceTo(P(5, 5)), 9);     // nearest hole edge
            Assert.Equal(4, polygon.SquaredDistanceTo(P(12, 5)), 9);
        }

        [Fact]
        public void CrossingSegmentsAndStraightsIntersect()
        {
            var a = new StraightSegment2D(P(0, 0), P(4, 4));
            var b = new StraightSegment2D(P(0, 4), P(4, 0));
            // The diagonals of a 4 by 4 box cross once, at (2,2); the next line, shifted up by 1,
            // is parallel to a and never meets it.
            var hit = a.FindInteractions(b, Tol).Single();
            Assert.Equal(Interaction.Intersect, hit.Type);
            Assert.True(hit.Location.Equals(P(2, 2), Tol));
            Assert.Empty(a.FindInteractions(new StraightSegment2D(P(0, 1), P(4, 5)), Tol));
            Assert.True(Square(0, 0, 4).IntersectsOrTouches(new Line2D(new LineSegment2D[] { b }), Tol));
            // Shared corners of neighbouring segments are no self-intersection; a bow tie is.
            Assert.False(Square(0, 0, 4).IntersectsOrTouchesSelf(Tol));
            // The bow tie's first side (0,0)-(4,4) crosses its third side (4,0)-(0,4) at (2,2).
            Assert.True(Ring(0, 0, 4, 4, 4, 0, 0, 4).IntersectsOrTouchesSelf(Tol));
        }

        [Fact]
        public void PartitionUnitesIntersectsAndSubtractsAreas()
        {
            var partition = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
            partition.AddLoop(1, Square(0, 0, 10));
            partition.AddLoop(2, Square(5, 5, 10));
            // The squares overlap in a 5 by 5 corner: union 100 + 100 - 25 = 175, intersection 25,
            // square 1 minus square 2 is 100 - 25 = 75.
            Assert.Equal(175, partition.CalculateUnionAreas(new[] { 1, 2 }).Sum(p => p.CalculateArea()), 6);
            Assert.Equal(25, partition.CalculateIntersectionAreas(new[] { 1, 2 }).Sum(p => p.CalculateArea()), 6);
            Assert.Equal(75, partition.CalculateDifferenceAreas(new[] { 1 }, new[] { 2 }).Sum(p => p.CalculateArea()), 6);
        }

        [Fact]
        public void PredicatesRelateShapes()
        {
            var polygon = SquareWithHole();
            Assert.True(new Contains.Polygon(polygon, Tol).Matches(P(1, 1)));
            Assert.False(new Contains.Polygon(polygon, Tol).Matches(P(5, 5)));
            Assert.True(new Touch.Polygon(polygon, Tol).Matches(P(10, 5)));
            Assert.True(new AnyInteract.Polygon(polygon, Tol).Matches(new Polygon2D(Square(8, 8, 5))));
            // Square(4.5,4.5,1) spans 4.5 to 5.5 and lies wholly in the hole, so it meets nothing;
            // (12,5) is 2 from the polygon, within 2.5.
            Assert.False(new AnyInteract.Polygon(polygon, Tol).Matches(new Polygon2D(Square(4.5, 4.5, 1))));
            Assert.True(new WithinDistance.Point(P(12, 5), 2.5).Matches(polygon));
        }

        [Fact]
        public void SmallCircleTouchingInsideMeetsTheBigOneAtTheContactPoint()
        {
            var small = new Circle2D(P(0, 0), 1);
            var big = new Circle2D(P(1, 0), 2);
            // The big circle reaches left to 1 - 2 = -1, the small circle's leftmost point too, so
            // they touch inside at (-1,0), whichever circle is asked.
            Assert.True(small.CalculateIntersectionPoints(big, Tol).Single().Equals(P(-1, 0), Tol));
            Assert.True(big.CalculateIntersectionPoints(small, Tol).Single().Equals(P(-1, 0), Tol));
        }

        [Fact]
        public void StraightCrossingAWideLowBoxFarFromItsCentreIsClipped()
        {
            var box = new MutableBoundingBox<object>(0, 0, 100, 1, null);
            // The straight follows y = x - 90 and crosses the box's height 0..1 between x 90 and
            // 91, far right of the centre; the clipped piece has length √2.
            var clipped = new Straight2D(P(90, 0), P(91, 1)).Clipped(box);
            Assert.NotNull(clipped);
            Assert.Equal(System.Math.Sqrt(2), clipped.CalculateLength(), 9);
        }

        [Fact]
        public void LineRunningIntoABoxSharesItsInteriorAndDoesNotTouch()
        {
            var line = new Line2D(new LineSegment2D[] { new StraightSegment2D(P(-5, 5), P(5, 5)) });
            var box = new MutableBoundingBox<object>(0, 0, 10, 10, null);
            // The line starts outside at x=-5 and ends at the box's centre, passing through the
            // interior, so the touch predicate must not match.
            Assert.False(new Touch.Line(line, Tol).Matches(box));
        }

        [Fact]
        public void NestedSquaresTraceIntoRingsWithOnlyTheirDirectHoles()
        {
            var partition = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
            partition.AddLoop(1, Square(0, 0, 30));
            partition.AddLoop(1, Square(5, 5, 20));
            partition.AddLoop(1, Square(10, 10, 10));
            int key = 0;
            // All three loops share key 1 and the counter gives each traced polygon a new key. The
            // rings are 900 - 400 = 500, 400 - 100 = 300 and the inner 100, so each keeps only its
            // direct hole.
            var areas = partition.TraceAllPolygons(() => key++).Select(p => p.Value.CalculateArea()).OrderBy(a => a);
            Assert.Equal(new double[] { 100, 300, 500 }, areas);
        }

        [Fact]
        public void TreeStaysWholeWhileManyBoxesAreRemovedAndAdded()
        {
            // a removal here reinserts entries that split the root
            var tree = new RStarTree<MutableBoundingBox<int>>(6, 3);
            // 168 unit boxes with corners at (i*7 mod 101, i*13 mod 97), each carrying its index;
            // all lie within 0..101 by 0..97, inside the final query box.
            var boxes = Enumerable.Range(0, 168).Select(i => new MutableBoundingBox<int>(i * 7 % 101, i * 13 % 97, i * 7 % 101 + 1, i * 13 % 97 + 1, i)).ToList();
            boxes.ForEach(tree.Insert);
            var everyThird = boxes.Where((b, i) => i % 3 == 0).ToList();
            // Each of the 56 boxes at every third index must be found and removed before going
            // back in; the query must then still see all 168.
            everyThird.ForEach(b => Assert.True(tree.Remove(b)));
            everyThird.ForEach(tree.Insert);
            Assert.Equal(168, tree.OverlappingOrTouching(new MutableBoundingBox<object>(-1, -1, 200, 200, null)).Count);
        }

        [Fact]
        public void OpenLineIsNoPolygonRing()
        {
            var open = new Line2D(new LineSegment2D[] { new StraightSegment2D(P(0, 0), P(1, 0)) });
            // A single segment from (0,0) to (1,0) does not close, so it cannot form a polygon
            // ring.
            Assert.Throws<InvalidPolygonGeometryException>(() => new Polygon2D(open));
        }
    }
}
