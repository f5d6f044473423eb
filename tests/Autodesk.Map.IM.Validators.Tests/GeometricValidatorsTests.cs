/*
 * Builds the same kind of system tables as the utilities tests, with one line class, PIPE
 * (F_CLASS_ID 7, extent 0 to 100). Three validators then run over it, and the tests check the FIDs
 * and validator types they report. The constructor inserts the topic and dictionary rows, builds
 * the connection's feature-class, topic and unit-type lists by reflection, then writes the four
 * PIPE rows straight through the schema table. xUnit creates the class anew for each test, so
 * every test gets fresh files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Validators.Tests
{
    /// <summary>
    /// The geometric validators on an SQLite model the test makes: a line class PIPE holding a line of five
    /// vertices (FID 1), one of two (FID 2), a row without geometry (FID 3) and a point (FID 4).
    /// </summary>
    public class GeometricValidatorsTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static GeometricValidatorsTests()
        {
            // The product is set only while none is set, so an earlier test class in the same
            // process keeps the product it chose.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            // Plug-in files such as the SQLite data access one are looked up in the build output
            // folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public GeometricValidatorsTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            Table(schema, "PIPE", new[] { "NAME" }, new string[0], "FID", geometry: true);
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Pipes', 'Pipes')");
            // Positional values in TB_DICTIONARY's column order: F_CLASS_ID 7, the five texts,
            // then the flags, the extent from (0, 0, 0) to (100, 100, 0), tolerance 0.001,
            // dimension 2 and MODEL_F_CLASS_ID 7.
            Execute("insert into TB_DICTIONARY values (7, 'PIPE', 'Pipe', 'L', 'N', 'L', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            // The lists are built only after the dictionary row exists. Pipe reads the class
            // through the list set here.
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_topics", typeof(Topics));
            SetConnection("_unitTypes", typeof(UnitTypes));

            ITable pipe = schema.GetTable("PIPE");
            // Only FID and GEOM are written, so NAME stays null in every row.
            IAttribute[] columns = { pipe.GetAttribute("FID"), pipe.GetAttribute("GEOM") };
            pipe.Insert(columns, new object[] { 1L, Line(5) });
            pipe.Insert(columns, new object[] { 2L, Line(2) });
            pipe.Insert(columns, new object[] { 3L, null });
            pipe.Insert(columns, new object[] { 4L, new Point(1, 1) });
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Vertex i is placed at (i, i % 2), giving a zigzag. Line(5) is (0,0), (1,1), (2,0),
        /// (3,1), (4,0), and Line(2) is (0,0), (1,1).
        /// </summary>
        private static LineString Line(int vertices) =>
            new LineString(Enumerable.Range(0, vertices).Select(i => new LinePoint(i, i % 2)).ToArray());

        /// <summary>
        /// Creates an instance of the given type through its constructor that takes the connection,
        /// and stores it in the named private field of TBConnection.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Numeric columns here are Number(10,3), so values with three decimals such as the
        /// tolerance 0.001 fit. With geometry true, a nullable GEOM column follows the key.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID", bool geometry = false)
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            if (geometry)
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Looked up anew on each access through the feature-class list that the constructor set.
        /// </summary>
        private FeatureClass Pipe => connection.FeatureClasses["PIPE"];

        [Fact]
        public void TheNullGeometryValidatorReportsTheRowWithoutGeometry()
        {
            // Assert.Single fails unless exactly one row is reported. That row must be FID 3, the
            // one inserted with a null geometry.
            ValidationResult result = Assert.Single(new NullGeomValidator().validate(Pipe));

            Assert.Equal(3, result.FID);
            Assert.Equal(ValidatorType.NullGeometry, result.ValidatorType);
        }

        [Fact]
        public void TheGeometryTypeValidatorReportsThePointInTheLineClass()
        {
            // The point at FID 4 is the only geometry that is not a line. The row without
            // geometry, FID 3, is not reported by this validator.
            ValidationResult result = Assert.Single(new GeometryTypeValidator().validate(Pipe));

            Assert.Equal(4, result.FID);
            Assert.Equal(ValidatorType.SpatialErrors, result.ValidatorType);
        }

        [Fact]
        public void TheTooManyVerticesValidatorReportsOnlyTheLinesAboveTheLimit()
        {
            // With a limit of 3, FID 1 (5 vertices) is reported and FID 2 (2 vertices) is not.
            // Under the parameterless constructor's limit, not even the five-vertex line is
            // reported.
            Assert.Equal(new long[] { 1 }, new TooManyVerticesValidator(3).validate(Pipe).Select(r => r.FID).ToArray());
            Assert.Empty(new TooManyVerticesValidator().validate(Pipe));
        }
    }
}
