/*
 * Calls the point rules' private CalculateOrientationAtPoint by reflection, on a valve and two
 * pipe lines in an SQLite model the constructor builds. That model has the system tables that the
 * feature-class list reads, plus two classes: PIPE (line type 'L', F_CLASS_ID 7) and VALVE (point
 * type 'P', F_CLASS_ID 8). Features come from CreateFeature(-1) with a geometry assigned, then are
 * wrapped in UtilityPoint or UtilityLine through their non-public constructors. The test checks
 * that reversing the first line, so that it ends at the valve instead of starting there, leaves
 * the orientation unchanged to nine decimal places.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.FeatureRules;
using Xunit;

namespace Autodesk.Map.IM.Utilities.App.Tests
{
    /// <summary>
    /// The orientation that the point rules give a point between two lines, on a pipe and a valve class of an SQLite
    /// model the test makes.
    /// </summary>
    public class UtilityPointOrientationTests : IDisposable
    {
        /// <summary>
        /// Model and system databases, new for each test and deleted in Dispose after the pools are
        /// cleared.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TBConnection connection;

        static UtilityPointOrientationTests()
        {
            // the SQLite data access plug-in file ships in the build folder
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// Builds the model in this order: tables, then rows, then the connection's private lists.
        /// The lists are created last so that they are built after the dictionary rows exist.
        /// </summary>
        public UtilityPointOrientationTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // The columns are created as F_CLASS_ID, the five text columns, then the seventeen
            // numeric columns, and the positional inserts below rely on that order. In the PIPE
            // row, 7 is F_CLASS_ID and 'PIPE', 'Pipe', 'L', 'N', 'L' fill the text columns. The
            // values 0, 1, 0, 1, 0 are READ_ONLY through PARENT_F_CLASS_ID, then -100, -100, 0,
            // 100, 100, 0 are the extent, 0.001 TOLERANCE, 2 DIMENSION, and the last 7
            // MODEL_F_CLASS_ID.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // With the key "FID", Table also adds a GEOM geometry column, so both feature tables
            // hold only FID and GEOM.
            Table(schema, "PIPE", new string[0], new string[0], "FID");
            Table(schema, "VALVE", new string[0], new string[0], "FID");
            // Topic 1 is the TOPIC_ID that both dictionary rows below refer to.
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Water', 'Water')");
            Execute("insert into TB_DICTIONARY values (7, 'PIPE', 'Pipe', 'L', 'N', 'L', 0, 1, 0, 1, 0, -100, -100, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            Execute("insert into TB_DICTIONARY values (8, 'VALVE', 'Valve', 'P', 'N', 'P', 0, 1, 0, 1, 0, -100, -100, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 8)");
            // Each private list is replaced with a new instance of its field's declared type,
            // built through a constructor taking the connection. FeatureClasses["PIPE"] and
            // ["VALVE"] in Utility are looked up through the replaced list.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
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
        /// Same layout as the other tests' helper: the key first as Number(10,0), then nullable
        /// Varchar2(100) text columns and Number(10,0) columns. When the key is "FID", a nullable
        /// GEOM column is inserted right after the key.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            if (key == "FID")
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Runs one SQL statement on the test connection and disposes the command afterwards.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Passes null, the feature and null to T's non-public three-argument constructor. The
        /// wrapped feature has id -1 and the given geometry.
        /// </summary>
        private T Utility<T>(string featureClass, Geometry geometry) where T : UtilityFeature
        {
            Feature feature = connection.FeatureClasses[featureClass].CreateFeature(-1);
            feature.Geometry = geometry;
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, feature, null }, null);
        }

        /// <summary>
        /// Each line geometry is wrapped as its own PIPE UtilityLine. The boxed double that the
        /// private method returns is unboxed here.
        /// </summary>
        private double Orientation(UtilityPoint point, LineString line1, LineString line2)
        {
            return (double)typeof(UtilityPointFeatureRules).GetMethod("CalculateOrientationAtPoint", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new UtilityPointFeatureRules(), new object[] { point, Utility<UtilityLine>("PIPE", line1), Utility<UtilityLine>("PIPE", line2) });
        }

        [Fact]
        public void APointWhereTwoLinesStartIsTurnedAsIfTheFirstLineEndedThere()
        {
            // The valve sits at the origin, and the line "east" runs from the origin to (10, 0),
            // so it starts at the valve.
            var valve = Utility<UtilityPoint>("VALVE", new Point(0, 0));
            var east = new LineString { new LinePoint(0, 0), new LinePoint(10, 0) };

            // The first line also starts at the valve and runs south to (0, -10).
            double bothStart = Orientation(valve, new LineString { new LinePoint(0, 0), new LinePoint(0, -10) }, east);

            // The same segment reversed, from (0, -10) to the valve, gives the reference value;
            // the two must match to nine decimal places.
            Assert.Equal(Orientation(valve, new LineString { new LinePoint(0, -10), new LinePoint(0, 0) }, east), bothStart, 9);
        }
    }
}
