/*
 * Runs the geometric intersection classes and the result set factory on small hand-built
 * geometries. Line builds line strings from flat x, y lists. The tests check one crossing point
 * from LineLine, the pieces PolygonLine keeps inside a square with and without a hole, and the
 * area threshold that decides whether a result can be stored, including under a decimal comma
 * culture.
 */
using System.Linq;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection;
using Autodesk.Map.IM.Intersection.ResultSet;
using Xunit;
using GPoint = Autodesk.Map.IM.Graphic.LinePoint;

namespace Autodesk.Map.IM.Intersection.Tests
{
    public class IntersectionTests
    {
        /// <summary>
        /// Takes coordinates in pairs: Line(0, 0, 4, 4) gives the points (0,0) and (4,4). With an
        /// odd count, integer division drops the last value.
        /// </summary>
        private static LineString Line(params double[] xy)
        {
            var points = new GPoint[xy.Length / 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new GPoint(xy[2 * i], xy[2 * i + 1]);
            }
            return new LineString(points);
        }

        [Fact]
        public void LineLineGivesOnePointPerCrossing()
        {
            // The two diagonals of the 4 by 4 square cross once, at (2,2).
            var results = new LineLine(0.0005).IntersectFeatures(Line(0, 0, 4, 4), Line(0, 4, 4, 0));

            var result = Assert.Single(results);
            Assert.True(result.CanBeStored());
            var point = Assert.IsType<Point>(result.GetResultGeometry());
            Assert.Equal(2, point.X, 6);
            Assert.Equal(2, point.Y, 6);
        }

        [Fact]
        public void LineLineOnOtherGeometriesGivesNothing()
        {
            // A point as the first geometry gives an empty list, not an exception.
            Assert.Empty(new LineLine(0.0005).IntersectFeatures(new Point(1, 1), Line(0, 4, 4, 0)));
        }

        [Fact]
        public void PolygonLineKeepsThePieceInsideWithItsLength()
        {
            var square = new Polygon(new[] { new GPoint(0, 0), new GPoint(0, 10), new GPoint(10, 10), new GPoint(10, 0), new GPoint(0, 0) });

            // The line y = 5 runs from x = -5 to x = 15 and enters the 10 by 10 square at x = 0
            // and leaves at x = 10. The one result therefore carries a length of 10, under an
            // attribute named length in any case.
            var results = new PolygonLine(0.0005).IntersectFeatures(square, Line(-5, 5, 15, 5));

            var result = Assert.Single(results);
            Assert.Equal("length", result.GetAttribute().Name.ToLowerInvariant());
            Assert.Equal(10.0, (double)result.GetAttribute().Value, 6);
        }

        [Fact]
        public void PolygonLineLeavesOutThePieceInAHole()
        {
            var square = new Polygon(new[] { new GPoint(0, 0), new GPoint(0, 10), new GPoint(10, 10), new GPoint(10, 0), new GPoint(0, 0) });
            square.AddHole(new Polygon(new[] { new GPoint(4, 4), new GPoint(4, 6), new GPoint(6, 6), new GPoint(6, 4), new GPoint(4, 4) }));

            // The hole from 4 to 6 cuts the inside piece in two, 0 to 4 and 6 to 10, so there are
            // two results of length 4. The lengths are rounded to six places before they are
            // compared.
            var results = new PolygonLine(0.0005).IntersectFeatures(square, Line(-5, 5, 15, 5));

            Assert.Equal(2, results.Count);
            Assert.Equal(new[] { 4.0, 4.0 }, results.Select(r => System.Math.Round((double)r.GetAttribute().Value, 6)).ToArray());
        }

        [Fact]
        public void AreaAtOrBelowTheThresholdIsNotStored()
        {
            var geometry = new Point(1, 1);

            // An area of 0.5 against a threshold of 1.0 cannot be stored, while 2.0 can and keeps
            // the same geometry object. A NaN area without a threshold does not come back as an
            // area attribute.
            Assert.False(ResultSetFactory.GetResultSet(geometry, new AreaResultAttribute(0.5), null, 1.0).CanBeStored());
            Assert.False(ResultSetFactory.GetResultSet(geometry, new AreaResultAttribute(double.NaN)).GetAttribute() is AreaResultAttribute);
            var kept = ResultSetFactory.GetResultSet(geometry, new AreaResultAttribute(2.0), null, 1.0);
            Assert.True(kept.CanBeStored());
            Assert.Same(geometry, kept.GetResultGeometry());
        }

        [Fact]
        public void AFractionalAreaIsKeptUnderADecimalCommaCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The thread's culture is restored in finally, so a failed assertion does not leave
            // de-DE for later tests on the thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.True(ResultSetFactory.GetResultSet(new Point(1, 1), new AreaResultAttribute(2.5), null, 1.0).GetAttribute() is AreaResultAttribute);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
