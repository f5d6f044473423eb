/*
 * Fires the water rule SetPressureZone_BI on one valve of an SQLite model built by hand. The
 * constructor creates the meta tables through the schema API with Table, then adds a WA_VALVE
 * table with one row whose zone is 42 and registers it in TB_DICTIONARY as class 7. It then builds
 * the connection's feature class, topic and unit-type lists by reflection. Rule loads the
 * feature-rule plug-ins from the plug-in files, takes the one in the water namespace, gives it a
 * rule engine on this connection and returns the named definition. TB_UTIL stays empty, so no
 * utility links the valve.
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
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water feature rules as the feature-rule handler finds them through the module's plug-in file, fired on a
    /// valve of an SQLite model the test makes (WA_VALVE, an attribute class that no utility network links).
    /// </summary>
    public class WaterFeatureRulesTests : IDisposable
    {
        /// <summary>
        /// Initialised before the constructor body runs, which uses it to open the connection.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static WaterFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WaterFeatureRulesTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
            // The schema API creates the tables in the database's own column types, so columns are
            // given as DataType values instead of SQL text.
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY's key is F_CLASS_ID, not the default ID that Table uses.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            // Created without rows: no utility names WA_VALVE as its point or line class.
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Water', 'Water')");
            // The same FID attribute object is used both as a column and as the primary key.
            var fid = schema.CreateAttribute("FID", false, DataType.Number, 10, 0, null, null);
            schema.CreateTable("WA_VALVE", new List<IAttribute>
            {
                fid,
                schema.CreateAttribute("FID_PRESSUREZONE", true, DataType.Number, 10, 0, null, null),
                schema.CreateAttribute("F_CLASS_ID_ATTR", true, DataType.Number, 10, 0, null, null),
            }, "WA_VALVE_PK", new[] { fid }, null);
            // TABLE_DOES_NOT_EXIST is 0 because the WA_VALVE table was just created; the class
            // belongs to topic 1.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'WA_VALVE', 'Valve', 'T', 1, 0, 0, 1)");
            // Only FID and zone 42 are set; F_CLASS_ID_ATTR stays null.
            Execute("insert into WA_VALVE (FID, FID_PRESSUREZONE) values (1, 42)");
            // Each list is built from its field's own declared type through its constructor taking
            // the connection, after all the rows above exist.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        /// <summary>
        /// Builds a table from a key column, text columns (Varchar2, 100) and number columns
        /// (Number 10,0), with a primary key named after the table; for example, TB_TOPIC gets ID,
        /// NAME, CAPTION and TOPIC_ID under TB_TOPIC_PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>The water rule plug-in as the feature-rule handler loads it from the plug-in files.</summary>
        private FeatureRuleDef Rule(string name)
        {
            // A handler with null and Guid.Empty loads every plug-in registered under the
            // feature-rule name; Single then requires exactly one of them in the water namespace.
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var rules = Assert.IsType<FeatureRules>(handler.LoadedPlugIns.Single(p => p.Namespace == "Autodesk.Map.IM.Modules.Water").CreateInstance());
            // The rule engine needs a map logic for this connection, made from the shared
            // MapLogicService instance.
            rules.RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // Single throws if no rule has that name or if more than one does.
            return rules.GetRules().Single(d => d.Name == name);
        }

        [Fact]
        public void ThePressureZoneRuleClearsTheZoneOfAValveThatNoNetworkLinks()
        {
            // Reads the constructor's row through the class list; zone 42 confirms that the setup
            // reached the feature.
            Feature valve = connection.FeatureClasses["WA_VALVE"].GetFeature(1);
            Assert.Equal(42L, valve.Attributes["FID_PRESSUREZONE"].ValueLong);
            // The arguments wrap the loaded valve itself, so the rule's change shows on this
            // feature, and Cancel tells whether the insert was refused.
            var insert = new FeatureCancelEventArgs(valve);

            FeatureRuleDef rule = Rule("SetPressureZone_BI");
            Assert.NotNull(rule.GetFeatureClassTypeDef(FeatureClassType.Attribute));
            // The batch holds one insert, and the second argument is passed as the text "NO".
            rule.InvokeBeforeInsertUpdate(new[] { insert }, "NO");

            Assert.False(insert.Cancel);
            // The zone goes from 42 to null because no network links the valve.
            Assert.True(valve.Attributes["FID_PRESSUREZONE"].IsDBNull);
        }
    }
}
