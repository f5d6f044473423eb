/*
 * Tests the Oracle data access layer without a database server. It covers finding the factories
 * through the plug-in file, converting geometries to and from SDO_GEOMETRY values, and building
 * SQL literals and dimension text. It also covers rejecting invalid SDO values and reading the
 * length unit from a WKT. Members that would need a live connection are reached through reflection
 * or an uninitialized object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.DAL.Oracle.Schema;
using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Tests
{
    public class OracleDalTests
    {
        // The tbp files are listed once per process, so the plug-in folder (the build output, not the
        // test runner's shadow copy) is set before any test runs.
        static OracleDalTests()
        {
            // CodeBase is a URI of the assembly's build location; LocalPath turns it into a path
            // whose folder is then searched for tbp files.
            TbpFile.DefaultDirectories = new[] { new FileInfo(new Uri(typeof(OracleFactory).Assembly.CodeBase).LocalPath).Directory };
        }

        /// <summary>
        /// Builds a closed ring of five points that repeats the start. For example, Square(4, 4, 2)
        /// runs (4,4), (6,4), (6,6), (4,6), (4,4).
        /// </summary>
        private static Polygon Square(double x0, double y0, double size) => new Polygon(new[]
        {
            new LinePoint(x0, y0), new LinePoint(x0 + size, y0), new LinePoint(x0 + size, y0 + size),
            new LinePoint(x0, y0 + size), new LinePoint(x0, y0)
        });

        [Fact]
        public void DataCoreAndGraphicsFindTheDalThroughItsPlugInFile()
        {
            // TryGet is private and static; its out parameter comes back in args[1] after Invoke.
            var tryGet = typeof(Factory).GetMethod("TryGet", BindingFlags.NonPublic | BindingFlags.Static);
            var args = new object[] { "Oracle", null };
            Assert.True((bool)tryGet.Invoke(null, args));
            Assert.IsType<OracleFactory>(args[1]);
            Assert.IsType<OracleSpatialGeomFactory>(GeomFactory.GetInstance("Oracle", "Spatial"));
            Assert.IsType<OracleFgfGeomFactory>(GeomFactory.GetInstance("Oracle", "FGF"));
        }

        [Fact]
        public void MultiPolygonWithHoleIsWrittenAsSdoGeometryAndReadBack()
        {
            var withHole = Square(0, 0, 10);
            withHole.AddHole(Square(4, 4, 2));
            var multi = new MultiPolygon { withHole, Square(20, 0, 5) };

            // The second argument is the dimension count, 2 here.
            var values = (OracleSpatialDatabaseValues)OracleSpatialGeomFactory.Instance.CreateDatabaseValues(null, 2, multi);

            // In the SDO_GEOMETRY type code the leading 2 is the dimension count and the trailing
            // 07 marks a multipolygon.
            Assert.Equal(2007, values.GType);
            // ElemInfo holds triplets of offset, element type and interpretation. Positions 1, 4
            // and 7 are the types of the outer ring, the hole and the second polygon's outer ring.
            Assert.Equal(new[] { 1003, 2003, 1003 }, new[] { values.ElemInfo[1], values.ElemInfo[4], values.ElemInfo[7] });
            var read = Assert.IsType<MultiPolygon>(values.BuildGeometry());
            Assert.Equal(2, read.Count);
            Assert.Equal(1, read[0].HolesCount);
            Assert.Equal(0, read[1].HolesCount);
            // The second polygon comes back starting at the point it was built with.
            Assert.Equal(new LinePoint(20, 0), read[1][0]);
        }

        [Fact]
        public void PointIsWrittenAsSdoGeometryLiteral()
        {
            var values = (OracleSpatialDatabaseValues)OracleSpatialGeomFactory.Instance.CreateDatabaseValues(null, 2, new Point(1.5, 2, 0));

            // The 2D point goes into the sdo_point_type slot with a null Z, and the element-info
            // and ordinate arrays stay null.
            Assert.Equal("sdo_geometry(2001,null,sdo_point_type(1.5,2,null),null,null)", values.ConvertToSqlString());
        }

        [Fact]
        public void BoxInFourDimensionsIsRefusedWithTheDalsMessage()
        {
            var error = Assert.Throws<ArgumentOutOfRangeException>(() =>
                OracleSpatialGeomFactory.Instance.CreateDatabaseValues(null, 4, new BoundingCube(0, 0, 1, 1)));

            Assert.Contains("dimensions", error.Message);
        }

        [Fact]
        public void SqlTextTakesOracleNumbersForBooleansAndNamesTheFourthDimensionM()
        {
            // No Oracle server here: the builder is made without its connection, which these two calls do not use.
            var builder = (OracleSqlBuilder)FormatterServices.GetUninitializedObject(typeof(OracleSqlBuilder));
            Assert.Equal("1", builder.GetSqlLiteral(true, DbDataType.Boolean, null));
            // Both true and an integer 0 are written as Oracle numbers for a Boolean column.
            Assert.Equal("0", builder.GetSqlLiteral(0, DbDataType.Boolean, null));

            var dims = new DimensionalInfo[4];
            for (int i = 0; i < dims.Length; i++)
                dims[i] = (DimensionalInfo)Activator.CreateInstance(typeof(DimensionalInfo), true);
            // Default DimensionalInfo instances give zero bounds; the third element is named Z and
            // the fourth M.
            Assert.EndsWith("SDO_DIM_ELEMENT('Z', 0, 0, 0), SDO_DIM_ELEMENT('M', 0, 0, 0))", OracleSqlBuilder.ConvertToString(dims));
        }

        [Theory]
        [InlineData(4001)] // four dimensions
        [InlineData(2005)] // a multipoint holding a line element
        public void InvalidSdoGeometryIsRejected(int gtype)
        {
            // One line element starting at ordinate 1, with two points (0,0) and (1,1); only the
            // gtype makes it invalid.
            var values = new OracleSpatialDatabaseValues(0, gtype, null, new[] { 1, 2, 1 }, new double[] { 0, 0, 1, 1 });

            Assert.Throws<InvalidGeometryException>(() => values.BuildGeometry());
        }

        [Theory]
        [InlineData("PROJCS[\"NAD83 / Texas\",GEOGCS[\"NAD83\",UNIT[\"degree\",0.0174]],UNIT[\"US survey foot\",0.3048006]]", MeasuringUnit.SurveyFoot)]
        [InlineData("GEOGCS[\"WGS 84\",UNIT[\"degree\",0.0174]]", MeasuringUnit.Meter)]
        [InlineData("PROJCS[\"local\",UNIT[\"gold coast foot\",0.3047997]]", MeasuringUnit.Unknown)]
        public void LengthUnitIsReadFromTheWkt(string wkt, MeasuringUnit unit)
        {
            // In the first case the outer PROJCS unit wins over the degree of the inner GEOGCS. A
            // geographic WKT gives Meter, and an unknown unit name gives Unknown.
            Assert.Equal(UnitDefinitions.UnitDef(unit), new OracleCsDescription(1, "cs", wkt).LengthUnit);
        }
    }
}
