/*
 * Builds throwaway SQLite data and system files, creates only the system tables and the route
 * segment table that the LRS lookup reads, and fills in one topic, one LRS, one read-only feature
 * class and one feature. The constructor then builds the connection's feature class, topic and LRS
 * collections over these rows and writes them into its private fields by reflection. The test
 * reads the feature back as a route segment and checks its privileges. Dispose closes both
 * connections, clears the SQLite pool and deletes both files.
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
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.LRS.DataModel.Tests
{
    /// <summary>A route segment of the LRS R1 of an SQLite model the test makes, whose route segment class is read-only.</summary>
    public class RouteSegmentTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        /// <summary>
        /// A product is set only when none is running yet, so a product chosen earlier in the same
        /// process is kept; plug-in files are then looked up beside the test assembly.
        /// </summary>
        static RouteSegmentTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public RouteSegmentTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // Table always adds columns in a fixed order: the key, then GEOM for an FID key, then
            // the text columns, then the number columns. The positional insert into TB_DICTIONARY
            // below relies on this order.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_LRS", new[] { "NAME", "CAPTION", "PREFIX" }, new[] { "OFFSET_SYSTEM" });
            // Because this table is keyed by FID, Table also gives it a GEOM geometry column.
            Table(schema, "LRS_R1_ROUTE_SEGMENT", new string[0], new[] { "FID_AXIS", "FID_ROUTE" }, "FID");
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'LRS_R1', 'Roads')");
            Execute("insert into TB_LRS (ID, NAME, CAPTION, PREFIX, OFFSET_SYSTEM) values (1, 'Roads', 'Roads', 'R1', 1)");
            // The insert has no column list, so its 23 values fill the key, the five text columns
            // and the seventeen number columns in order. READ_ONLY and ACTIVE get 1, and TOPIC_ID
            // 1 ties the class to the LRS_R1 topic.
            Execute("insert into TB_DICTIONARY values (7, 'LRS_R1_ROUTE_SEGMENT', 'Route segment', 'L', 'N', 'L', 1, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            Execute("insert into LRS_R1_ROUTE_SEGMENT (FID, FID_AXIS, FID_ROUTE) values (1, 2, 3)");
            // Each collection is created through its non-public constructor that takes the
            // connection and is stored in the private TBConnection field of the same name. If
            // those field names change, GetField returns null.
            foreach (var field in new[] { ("_featureClasses", typeof(FeatureClasses)), ("_topics", typeof(Topics)), ("_lrsList", typeof(Autodesk.Map.IM.Data.Doc.Lrs.LrsList)) })
            {
                object value = Activator.CreateInstance(field.Item2, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
                typeof(TBConnection).GetField(field.Item1, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
            }
        }

        /// <summary>
        /// Connections are disposed and the SQLite pool is cleared before deleting, because pooled
        /// connections keep the files open and the deletes would fail.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            // The key column is a whole number and becomes the table's only primary key column,
            // under the name table_PK.
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            if (key == "FID")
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

        [Fact]
        public void AReadOnlyRouteSegmentClassDeniesChangesToItsSegments()
        {
            // This is feature 1, inserted above with axis 2 and route 3, from the class marked
            // read-only.
            var segment = RouteSegment.Get(connection.FeatureClasses["LRS_R1_ROUTE_SEGMENT"].GetFeature(1));

            // Update is denied for a read-only class, while Select stays allowed.
            Assert.False(segment.IsDatabaseOperationAllowed(PrivilegeType.Update));
            Assert.True(segment.IsDatabaseOperationAllowed(PrivilegeType.Select));
        }
    }
}
