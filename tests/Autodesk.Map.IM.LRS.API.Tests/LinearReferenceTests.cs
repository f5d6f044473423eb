/*
 * Checks measure-based location on routes built from straight segments with a 0.001 tolerance.
 * NewSegment turns a flat list of x,y pairs into a two-dimensional segment with start and end
 * measures, and NewRoute joins two of them into an L. The tests work both ways: from measure and
 * offset to a point, and from a point to its measure, offset and, past an end, a direction. They
 * also cover clipping, asset geometry, renumbering of measures, height on a 3D line, and how
 * measures scale against length. The last tests cover refusals and errors for measures that are
 * out of range or missing.
 */
using System.Linq;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.PlaneGeometry;
using Xunit;

namespace Autodesk.Map.IM.LRS.API.Tests
{
    public class LinearReferenceTests
    {
        /// <summary>
        /// Shared with the other route test class.
        /// </summary>
        internal static readonly Tolerance Tol = Tolerance.Create(0.001);

        internal static Segment NewSegment(long id, double measureStart, double measureEnd, params double[] xy)
        {
            // Pairs are read two at a time; an odd count drops the last value, since xy.Length / 2
            // rounds down.
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new LinePoint(xy[2 * i], xy[2 * i + 1]));
            // The 2 marks a two-dimensional segment; the 3D test passes 3 for a line with heights.
            return new Segment(id, new LineString(points), Tol, 2)
            {
                MeasureStart = new DoubleWithTolerance(measureStart, Tol),
                MeasureEnd = new DoubleWithTolerance(measureEnd, Tol)
            };
        }

        // an L-shaped route: east along y=0 for measures 0..100, then north along x=100 for 100..150
        private static Axis NewRoute()
        {
            var axis = new Axis();
            axis.Segments.Add(NewSegment(1, 0, 100, 0, 0, 100, 0));
            axis.Segments.Add(NewSegment(2, 100, 150, 100, 0, 100, 50));
            return axis;
        }

        [Fact]
        public void MeasureOnRouteLocatesThePointWithItsOffsetToTheLeft()
        {
            var axis = NewRoute();

            // Measure 120 lies on the second leg, 20 past its start at (100,0), so the point is
            // (100,20).
            Assert.True(axis.TryGetPoint(120, 0, out var onLine, out _));
            Assert.Equal(100, onLine.X, 6);
            Assert.Equal(20, onLine.Y, 6);

            // heading north, left is west
            Assert.True(axis.TryGetPoint(120, 5, out var left, out _));
            Assert.Equal(95, left.X, 6);
            Assert.Equal(20, left.Y, 6);

            // On the eastward leg a negative offset is to the right, south of y=0: measure 30 with
            // offset -2 gives (30,-2).
            Assert.True(axis.TryGetPoint(30, -2, out var right, out _));
            Assert.Equal(30, right.X, 6);
            Assert.Equal(-2, right.Y, 6);
        }

        [Fact]
        public void PointNearRouteGivesMeasureAndSignedOffset()
        {
            var axis = NewRoute();

            // (40,3) projects onto the first leg at x 40 and lies north, left of an eastward
            // route, so the offset is +3; no direction is given for a point within the segment.
            Assert.True(axis.TryGetPointInfo(new Point(40, 3), out var left));
            Assert.Equal(40, left.Measure.Value, 6);
            Assert.Equal(3, left.Offset.Value, 6);
            Assert.Null(left.Direction);

            // (103,30) projects onto the northward leg 30 past measure 100, giving 130; east of a
            // northward route is to the right, so the offset is -3.
            Assert.True(axis.TryGetPointInfo(new Point(103, 30), out var right));
            Assert.Equal(130, right.Measure.Value, 6);
            Assert.Equal(-3, right.Offset.Value, 6);
        }

        [Fact]
        public void SegmentBetweenMeasuresIsClippedFromTheRoute()
        {
            var axis = NewRoute();

            // Measures 50 to 120 span both legs but come back as one line: 50 along the first leg
            // and 20 up the second, 70 in all.
            var clipped = axis.GetClippedGeometry(50, 120).ToList();

            var line = Assert.IsType<LineString>(Assert.Single(clipped));
            Assert.Equal(70, line.Length, 6);
            Assert.Equal(50, line.StartPoint.X, 6);
            Assert.Equal(0, line.StartPoint.Y, 6);
            Assert.Equal(100, line.EndPoint.X, 6);
            Assert.Equal(20, line.EndPoint.Y, 6);

            // Equal start and end measures clip to a single point, here at x 75 on the first leg.
            var point = Assert.IsType<Point>(Assert.Single(axis.GetClippedGeometry(75, 75)));
            Assert.Equal(75, point.X, 6);
        }

        [Fact]
        public void AssetsOnTheRouteGetTheirGeometryFromTheirMeasures()
        {
            var axis = NewRoute();

            // The pole has no geometry yet; measure 120 with offset 5 gives the same (95,20) as
            // TryGetPoint.
            var pole = new PointAsset(1, null, new PointInfo(new DoubleWithTolerance(120, Tol), new DoubleWithTolerance(5, Tol), MathOrientation.Empty));
            Assert.True(axis.RecalculateGeometry(pole, null));
            Assert.Equal(95, pole.Geometry.X, 6);
            Assert.Equal(20, pole.Geometry.Y, 6);

            // A line from measure 50 to 120 at offset 0 follows the route around the corner.
            var pipe = new LineAsset(2, null,
                                     new PointInfo(new DoubleWithTolerance(50, Tol), new DoubleWithTolerance(0, Tol), MathOrientation.Empty),
                                     new PointInfo(new DoubleWithTolerance(120, Tol), new DoubleWithTolerance(0, Tol), MathOrientation.Empty));
            Assert.True(axis.RecalculateGeometry(pipe, null));
            Assert.Equal(70, pipe.Geometry.Length, 6);
            Assert.Equal(50, pipe.Geometry.StartPoint.X, 6);
            Assert.Equal(20, pipe.Geometry.EndPoint.Y, 6);
        }

        [Fact]
        public void MeasuresAreRecalculatedAlongTheRouteKeepingTheGap()
        {
            var first = NewSegment(1, 0, 10, 0, 0, 10, 0);
            var second = NewSegment(2, 12, 17, 10, 0, 15, 0);

            // Measures restart at 100: the first segment, 10 long, takes 100 to 110; the gap of 2
            // between 10 and 12 is kept, so the second, 5 long, takes 112 to 117. The call returns
            // 2 here, with both segments changed.
            var updated = new ISegmentInfo[] { first, second }.UpdateMeasures(100);

            Assert.Equal(2, updated);
            Assert.Equal(100, first.MeasureStart.Value.Value, 6);
            Assert.Equal(110, first.MeasureEnd.Value.Value, 6);
            Assert.Equal(112, second.MeasureStart.Value.Value, 6);
            Assert.Equal(117, second.MeasureEnd.Value.Value, 6);
        }

        [Fact]
        public void ThreeDimensionalRouteKeepsTheHeightOfTheLine()
        {
            // Dimension 3: a line rising from height 0 to 10 over x 0 to 100, with measures 0 to
            // 100.
            var segment = new Segment(1, new LineString(new[] { new LinePoint(0, 0, 0.0), new LinePoint(100, 0, 10.0) }), Tol, 3)
            {
                MeasureStart = new DoubleWithTolerance(0, Tol),
                MeasureEnd = new DoubleWithTolerance(100, Tol)
            };
            var axis = new Axis();
            axis.Segments.Add(segment);

            // The point's own height of 99 does not enter the offset, which is the 2 across the
            // line.
            Assert.True(axis.TryGetPointInfo(new Point(100 * 0.3, 2, 99), out var info));
            Assert.Equal(2, info.Offset.Value, 6);

            // Going back from the measure, the height comes from the line, 30% of the way from 0
            // to 10, so 3 and not 99; x is checked to only 3 decimals.
            Assert.True(axis.TryGetPoint(info.Measure.Value, 2, out var point, out _));
            Assert.Equal(30, point.X, 3);
            Assert.Equal(2, point.Y, 6);
            Assert.Equal(3, point.Z, 3);
        }

        [Fact]
        public void MeasuresScaleAlongTheGeometry()
        {
            // measures 0..50 on a line 100 long
            var segment = NewSegment(1, 0, 50, 0, 0, 100, 0);

            // Measures run at half the length: measure 25 lies 50 along the line.
            Assert.True(segment.TryGetPoint(25, 0, out var point, out _));
            Assert.Equal(50, point.X, 6);

            // The other way round, x 80 gives measure 40.
            Assert.True(segment.GetMeasureAndOffset(new Point(80, 1), out var info));
            Assert.Equal(40, info.Measure.Value, 6);
        }

        [Fact]
        public void PointBeyondTheEndKeepsItsDirection()
        {
            var segment = NewSegment(1, 0, 100, 0, 0, 100, 0);

            // (103,4) lies past the end at (100,0), so the measure stops at 100 and the offset is
            // the distance from the end point: 3 across and 4 up give 5.
            Assert.True(segment.GetMeasureAndOffset(new Point(103, 4), out var info));
            Assert.Equal(100, info.Measure.Value, 6);
            Assert.Equal(5, info.Offset.Value, 6);
            Assert.NotNull(info.Direction);

            // the direction brings the same point back
            Assert.True(segment.TryGetPoint(info.Measure.Value, info.Offset.Value, out var back, out _, info.Direction));
            Assert.Equal(103, back.X, 6);
            Assert.Equal(4, back.Y, 6);
        }

        [Fact]
        public void MeasuresOutsideTheRouteAreRefused()
        {
            var axis = NewRoute();
            // 160 is past the route's last measure of 150; the axis returns false and a null point
            // rather than throwing.
            Assert.False(axis.TryGetPoint(160, 0, out var none, out _));
            Assert.Null(none);
            // An axis with no segments finds no point.
            Assert.False(new Axis().TryGetPoint(10, 0, out _, out _));
            // A measure range wholly beyond the route clips to nothing.
            Assert.Empty(axis.GetClippedGeometry(200, 300));

            var segment = NewSegment(7, 0, 100, 0, 0, 100, 0);
            // A single segment, unlike an axis, throws for a measure outside its 0 to 100 and
            // names the measure in its message.
            var error = Assert.Throws<MeasureNotValidException>(() => segment.TryGetPoint(150, 0, out _, out _));
            Assert.Contains("150", error.Message);
        }

        [Fact]
        public void SegmentWithoutMeasureCannotGiveAMeasure()
        {
            // No measures are set on this segment.
            var segment = new Segment(9, new LineString(new[] { new LinePoint(0, 0), new LinePoint(10, 0) }), Tol, 2);

            // Both directions throw while measures are missing, and the message names the
            // segment's id, 9.
            var error = Assert.Throws<SegmentMeasureNotDefinedException>(() => segment.GetMeasureAndOffset(new Point(5, 0), out _));
            Assert.Contains("9", error.Message);
            Assert.Throws<SegmentMeasureNotDefinedException>(() => segment.TryGetPoint(4, 0, out _, out _));
        }
    }
}
