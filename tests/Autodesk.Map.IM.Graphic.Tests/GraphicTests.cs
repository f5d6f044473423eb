/*
 * Tests the graphic geometry types directly. They cover AGF text and FGF blob round trips, bounds,
 * XML serialization as members of another class, 2D predicates and distances, the rules for
 * removing vertices, and picking a geometry factory from a tbp plug-in file. The helpers build
 * closed square rings, and a 10-by-10 square with a 2-by-2 hole, so each test can trace its
 * expected numbers by hand.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Graphic.Tests
{
    public class GraphicTests
    {
        /// <summary>
        /// Closed ring of five points from (x0,y0) with sides of length size, counter-clockwise.
        /// </summary>
        private static Polygon Square(double x0, double y0, double size) => new Polygon(new[]
        {
            new LinePoint(x0, y0), new LinePoint(x0 + size, y0), new LinePoint(x0 + size, y0 + size),
            new LinePoint(x0, y0 + size), new LinePoint(x0, y0)
        });

        private static Polygon SquareWithHole()
        {
            var polygon = Square(0, 0, 10);
            // The hole spans 4..6 on both axes, well inside the outer ring, and runs clockwise,
            // the other way from the outer ring.
            polygon.AddHole(new Polygon(new[] { new LinePoint(4, 4), new LinePoint(4, 6), new LinePoint(6, 6), new LinePoint(6, 4), new LinePoint(4, 4) }));
            return polygon;
        }

        [Fact]
        public void AgfTextRoundTrips()
        {
            var polygon = SquareWithHole();
            // The second argument is 2 for this flat polygon; the FGF test passes 3 for a line
            // with Z values and gets them back.
            var text = AGFGeometryConverter.ConvertToAgf(polygon, 2);
            Assert.StartsWith("POLYGON", text);
            Assert.Equal(polygon, AGFGeometryConverter.BuildGeometry(text));
            // The XYZ keyword lets the text carry a third coordinate, parsed into Z.
            Assert.Equal(new Point(1, 2, 3), AGFGeometryConverter.BuildGeometry("POINT XYZ (1 2 3)"));
        }

        /// <summary>
        /// The cases are a trailing token after the geometry, a missing closing parenthesis and an
        /// unknown geometry keyword; each must raise ArgumentException.
        /// </summary>
        [Theory]
        [InlineData("POINT (1 2) X")]
        [InlineData("POINT (1 2")]
        [InlineData("SQUARE (1 2)")]
        public void BadAgfTextIsRejected(string text)
        {
            Assert.Throws<ArgumentException>(() => AGFGeometryConverter.BuildGeometry(text));
        }

        [Fact]
        public void FgfBlobRoundTrips()
        {
            var polygon = SquareWithHole();
            Assert.Equal(polygon, FgfGeometryConverter.BuildGeometry(FgfGeometryConverter.ConvertToFgf(polygon, 2)));
            var line = new LineString(new[] { new LinePoint(0, 0, 1), new LinePoint(3, 4, 2) });
            Assert.Equal(line, FgfGeometryConverter.BuildGeometry(FgfGeometryConverter.ConvertToFgf(line, 3)));
        }

        [Fact]
        public void BoundsCoverAllVertices()
        {
            // Per axis the minimum and maximum are taken: X from -3 to 2, Y from -1 to 5, Z from 0
            // to 7. These give the cube (-3,-1,0, 2,5,7).
            var bounds = new LineString(new[] { new LinePoint(1, 5, 2), new LinePoint(-3, 4, 7), new LinePoint(2, -1, 0.0) }).Bounds;
            Assert.Equal(new BoundingCube(-3, -1, 0, 2, 5, 7), bounds);
        }

        [Fact]
        public void BoundsTakeTheEndOfAnArcWhoseThreePointsLieOnALine()
        {
            // All three arc points lie on y = 0, so no circle passes through them; the bounds
            // still reach the arc's end at x = 5.
            var line = new LineString(new[]
            {
                new LinePoint(0, 0, Interpretations.ArcBegin), new LinePoint(1, 0, Interpretations.ArcMidpoint),
                new LinePoint(5, 0, Interpretations.ArcEnd)
            });
            Assert.Equal(5, line.Bounds.MaxX);
        }

        /// <summary>
        /// Public fields, so XmlSerializer writes Area and Lines as child elements and must rebuild
        /// both geometry types when reading.
        /// </summary>
        public class GeometryHolder
        {
            public Polygon Area;
            public MultiLineString Lines;
        }

        [Fact]
        public void GeometriesRoundTripThroughXmlAsPropertiesOfAnotherClass()
        {
            var holder = new GeometryHolder
            {
                Area = SquareWithHole(),
                Lines = new MultiLineString(new[] { new LineString(new[] { new LinePoint(0, 0), new LinePoint(3, 4) }) })
            };
            var serializer = new XmlSerializer(typeof(GeometryHolder));
            var writer = new StringWriter();
            serializer.Serialize(writer, holder);

            var read = (GeometryHolder)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(holder.Area, read.Area);
            // Only the first line string is compared; the multi-line string holds just that one.
            Assert.Equal(holder.Lines[0], read.Lines[0]);
        }

        [Fact]
        public void PredicatesAndDistanceIn2D()
        {
            var polygon = SquareWithHole();
            // (1,1) lies inside the outer ring and outside the hole, so it is contained. (5,5)
            // lies inside the hole, so it is not; 0.001 is the tolerance.
            Assert.True(polygon.Contains2DPredicate(0.001)(new Point(1, 1)));
            Assert.False(polygon.Contains2DPredicate(0.001)(new Point(5, 5)));
            // The square from (9,9) to (14,14) overlaps the outer ring's corner; the cube 9..12
            // overlaps it the same way.
            Assert.True(polygon.AnyInteract2DPredicate(0.001)(Square(9, 9, 5)));
            Assert.True(polygon.AnyInteract2DPredicate(0.001)(new BoundingCube(9, 9, 12, 12)));
            Assert.False(new BoundingCube(20, 20, 30, 30).AnyInteract2DPredicate(0.001)(polygon));
            // (12,5) is 2 from the edge x = 10. (5,5), in the hole, is 1 from the hole's edges.
            // (0,0) to the cube's nearest corner (3,4) is the 3-4-5 distance of 5. The third
            // argument is the decimal precision of the comparison.
            Assert.Equal(2, polygon.Distance2DFunction()(new Point(12, 5)), 9);
            Assert.Equal(1, polygon.Distance2DFunction()(new Point(5, 5)), 9);
            Assert.Equal(5, new Point(0, 0).Distance2DFunction()(new BoundingCube(3, 4, 8, 9)), 9);
        }

        [Fact]
        public void VertexRemovalKeepsGeometryValid()
        {
            var line = new LineString(new[] { new LinePoint(0, 0), new LinePoint(1, 1) });
            // A two-point line string cannot lose a vertex.
            Assert.Equal(IMExceptionType.GraphicTooFewVerticesInLS, Assert.Throws<IMException>(() => line.RemoveVertexAt(0)).Type);
            var polygon = SquareWithHole();
            // Vertex 0 is refused. Vertex 1, the corner (10,0), is removed, leaving four points in
            // the outer ring: three corners plus the closing point.
            Assert.Equal(IMExceptionType.GraphicInvalidVertexToBeRemoved, Assert.Throws<IMException>(() => polygon.RemoveVertexAt(0)).Type);
            polygon.RemoveVertexAt(1);
            Assert.Equal(4, polygon.Count);   // the outer ring lost a corner
        }

        [Fact]
        public void FactoriesComeFromGraphicPlugIns()
        {
            // A fresh temp directory per run, so no earlier tbp file is picked up.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // The tbp file names the test factory as a Graphic plug-in by assembly path, namespace
            // and class name.
            File.WriteAllText(Path.Combine(dir.FullName, "graphic.tbp"), string.Format(
                "<PlugIn><F Type='Graphic' Assembly='{0}' Namespace='{1}' Class='{2}' /></PlugIn>",
                typeof(TestGeomFactory).Assembly.Location, typeof(TestGeomFactory).Namespace, nameof(TestGeomFactory)));
            // This is static state, so every later factory lookup in the process searches this
            // directory.
            TbpFile.DefaultDirectories = new[] { dir };
            // The database and geometry type strings match the overrides in TestGeomFactory.
            Assert.IsType<TestGeomFactory>(GeomFactory.GetInstance("TestDb", "TestGeom"));
            // With both keys null, GetInstance returns the shared Default factory.
            Assert.Same(GeomFactory.Default, GeomFactory.GetInstance(null, null));
            // A geometry type that no plug-in declares raises ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => GeomFactory.GetInstance("TestDb", "Other"));
        }
    }

    /// <summary>
    /// A factory that only identifies itself; the lookup test never asks it to create database
    /// values.
    /// </summary>
    public class TestGeomFactory : GeomFactory
    {
        public override string DatabaseType => "TestDb";

        public override string GeometryType => "TestGeom";

        public override DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry)
        {
            throw new NotSupportedException();
        }
    }
}
