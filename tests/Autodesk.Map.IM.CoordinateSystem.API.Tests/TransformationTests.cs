/*
 * Checks a transformation from a meter-based arbitrary system to a centimeter-based one, so every
 * X and Y is multiplied by 100. Each geometry kind is passed as a plain Geometry and cast back to
 * its own type, testing both that the type is kept and that each part is converted. Other tests
 * cover rejected input and who disposes the coordinate systems. CodeTests covers how system codes
 * compare and planar coordinate distance.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi;
using Autodesk.Map.IM.Graphic;
using Xunit;

namespace Autodesk.Map.IM.CoordinateSystem.API.Tests
{
    // Geometries converted from meters to centimeters, through the program's transformation.
    public class TransformationTests : IDisposable
    {
        /// <summary>
        /// The factory owns the systems it creates; Dispose disposes it after each test.
        /// </summary>
        private readonly CoordinateSystems systems = new CoordinateSystems();
        private readonly ITransformation transformation;

        public TransformationTests()
        {
            transformation = new Transformations().Create(systems.CreateFromCode("XY-M"), systems.CreateFromCode("XY-CM"));
        }

        public void Dispose()
        {
            systems.Dispose();
        }

        [Fact]
        public void EachKindOfGeometryIsConvertedPartByPart()
        {
            var ring = new Polygon(new[] { new LinePoint(0, 0), new LinePoint(4, 0), new LinePoint(4, 4), new LinePoint(0, 0) });
            ring.AddHole(new Polygon(new[] { new LinePoint(1, 1), new LinePoint(2, 1), new LinePoint(2, 2), new LinePoint(1, 1) }));

            // Point (1, 2, 3) becomes (100, 200, 3): only X and Y are scaled, and Z is left as it
            // was.
            var point = (Point)transformation.Transform((Geometry)new Point(1, 2, 3));
            // A single arc midpoint is enough to check that a point's interpretation survives the
            // transformation.
            var line = (LineString)transformation.Transform((Geometry)new LineString(new[] { new LinePoint(1, 1, 5, Interpretations.ArcMidpoint) }));
            var polygon = (Polygon)transformation.Transform((Geometry)ring);
            var points = (MultiPoint)transformation.Transform((Geometry)new MultiPoint(new[] { new Point(0.5, 0.25) }));
            var collection = (Collection)transformation.Transform((Geometry)new Collection(new SimpleGeometry[] { new Point(1, 1) }));

            Assert.Equal(new[] { 100d, 200, 3 }, new[] { point.X, point.Y, point.Z });
            Assert.Equal(Interpretations.ArcMidpoint, line[0].Interpretation);
            // The ring's third vertex has X 4, which becomes 400.
            Assert.Equal(400, polygon[2].X);
            // The hole's Y values 1, 1, 2, 1 become 100, 100, 200, 100; they are sorted so the
            // check does not depend on vertex order.
            Assert.Equal(new[] { 100d, 100, 100, 200 }, polygon.GetHoleAt(0).Select(p => p.Y).OrderBy(y => y));
            // Fractions scale too: Y 0.25 becomes 25.
            Assert.Equal(25, points.Cast<Point>().Single().Y);
            Assert.Equal(100, ((Point)collection.Single()).X);
        }

        [Fact]
        public void UnsupportedOrMissingGeometriesAreRejected()
        {
            // A geometry type the transformation does not handle throws, and the exception names
            // that type.
            var e = Assert.Throws<UnsupportedGeometryException>(() => transformation.Transform(new Unknown()));

            Assert.Equal("Unknown", e.GeometryType);
            Assert.Throws<ArgumentNullException>(() => transformation.Transform((Geometry)null));
        }

        [Fact]
        public void AnAutoDisposingTransformationDisposesItsSystems()
        {
            // The third argument makes the transformation take ownership of both systems.
            ITransformation owning = new Transformations().Create(systems.CreateFromCode("XY-M"), systems.CreateFromCode("XY-KM"), true);

            owning.Dispose();

            Assert.True(owning.From.IsDisposed && owning.To.IsDisposed);
            // The shared transformation was created without that flag, so its systems stay alive.
            Assert.False(transformation.From.IsDisposed);
        }
    }

    public class CodeTests
    {
        [Theory]
        [InlineData(null, "", true)]
        [InlineData("LL84", "LL84", true)]
        [InlineData("LL84", "ll84", false)]
        [InlineData("LL84", null, false)]
        public void CodesCompareExactlyAndMissingCodesAlike(string a, string b, bool equal)
        {
            Assert.Equal(equal, CodeEqualityComparer.Instance.Equals(a, b));
        }

        [Fact]
        public void CoordinatesMeasurePlanarDistance()
        {
            // Between (1, 1) and (4, 5) the differences are 3 and 4, so the distance is 5.
            Assert.Equal(5, new Coordinate(1, 1).CalculateDistance(new Coordinate(4, 5)));
            Assert.True(new Coordinate(1, 2) == new Coordinate(1, 2));
            Assert.Throws<ArgumentNullException>(() => CodeEqualityComparer.Instance.GetHashCode(null));
        }
    }
}
