/*
 * Builds a hand-made SQLite model with a point class POLE that also carries an area and a nominal
 * area column. It then runs the rounding rule and the truncated area rule on a new pole. The
 * constructor creates the system tables and the topic and dictionary rows. It gives the connection
 * fresh feature class, topic and unit type lists so they read these tables. Each test loads its
 * plug-in through the handler, picks one rule and calls its before-insert/update handler with a
 * parameter string. Dispose closes both connections, clears the SQLite pools and deletes both
 * files.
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
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    /// <summary>The rounding and area truncating rules on a feature of a point class POLE of an SQLite model the test makes.</summary>
    public class RoundGeometryTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static RoundGeometryTests()
        {
            // Set only when no product is set yet, so an earlier setting in the same process
            // stays.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public RoundGeometryTests()
        {
            // Both files are new and empty. The document connection is built on the system
            // connection and opened for the schema work.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            // TB_INFO gets a table but no rows here.
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // POLE gets FID, a GEOM column, the text column NAME and the number columns AREA and
            // AREA_NOMINAL that the truncating test uses.
            Table(schema, "POLE", new[] { "NAME" }, new[] { "AREA", "AREA_NOMINAL" }, "FID");
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Poles', 'Poles')");
            // Values follow Table's column order: key, then text columns, then number columns. 7
            // is the class id and POLE the class name.
            Execute("insert into TB_DICTIONARY values (7, 'POLE', 'Pole', 'P', 'N', 'P', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            // Each cached list on the connection is replaced with an instance built on it, so it
            // is created after the tables and rows above exist.
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_topics", typeof(Topics));
            SetConnection("_unitTypes", typeof(UnitTypes));
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private void SetConnection(string field, Type type)
        {
            // Built through the type's constructor taking the connection, public or not, and
            // stored in the named private field.
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Same layout as the model helper of the point number tests, but text columns have length
        /// 100 and number columns pass 3 where the key passes 0.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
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
        public void TheRoundingRuleRoundsTheGeometryAndKeepsTheOriginalForLaterRules()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Fails the test unless exactly one loaded plug-in is named RoundGeometry and its
            // instance is of that type.
            var rules = Assert.IsType<RoundGeometry>(handler.LoadedPlugIns.Single(p => p.ClassName == nameof(RoundGeometry)).CreateInstance());
            FeatureRuleDef def = Assert.Single(rules.GetAllRules());

            Feature pole = connection.FeatureClasses["POLE"].CreateFeature(-1);
            pole.Geometry = new Point(1.23456, 7.65432);
            var args = new FeatureCancelEventArgs(pole);
            // The string "2" is the rule's parameter. The asserts below show both coordinates
            // rounded to two decimals: 1.23456 to 1.23 and 7.65432 to 7.65.
            def.InvokeBeforeInsertUpdate(new[] { args }, "2");

            var rounded = Assert.IsType<Point>(pole.Geometry);
            // Compared to 9 decimal places, so tiny floating error in the rounded value still
            // passes.
            Assert.Equal(1.23, rounded.X, 9);
            Assert.Equal(7.65, rounded.Y, 9);
            // The event args keep the unrounded point, so later rules handling the same event can
            // still read 1.23456.
            Assert.True(RoundGeometry.TryGetOriginalGeometry(args, out Geometry original));
            Assert.Equal(1.23456, ((Point)original).X, 9);
            // a feature the rule did not see has no original geometry
            Assert.False(RoundGeometry.TryGetOriginalGeometry(new FeatureCancelEventArgs(pole), out original));
        }

        [Fact]
        public void TheTruncateAreaRuleCutsTheNominalAreaInsteadOfRoundingIt()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var rules = Assert.IsType<TruncatedPolygonArea>(handler.LoadedPlugIns.Single(p => p.ClassName == nameof(TruncatedPolygonArea)).CreateInstance());
            // Fixed id 23 is the "Truncate area" rule, as the rule list test also checks.
            FeatureRuleDef def = rules.GetAllRules().Single(d => d.FixedRuleDefId == 23);

            Feature pole = connection.FeatureClasses["POLE"].CreateFeature(-1);
            pole.Attributes["AREA"].Value = 12.78;
            // With parameter "1", an area of 12.78 gives 12.7 in AREA_NOMINAL. The digits after
            // the first decimal are cut off, where rounding would have given 12.8.
            def.InvokeBeforeInsertUpdate(new[] { new FeatureCancelEventArgs(pole) }, "1");

            Assert.Equal(12.7, pole.Attributes["AREA_NOMINAL"].ValueDouble, 9);
        }
    }
}
