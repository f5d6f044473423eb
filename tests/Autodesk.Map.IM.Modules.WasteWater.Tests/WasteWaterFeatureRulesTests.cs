/*
 * Builds a new SQLite document holding the system tables the feature-class lists read and one
 * attribute class, WW_MANHOLE_MAINTENANCE. It then rebuilds the connection's cached lists through
 * reflection. The waste-water rule plug-in is loaded through the plug-in handler from the module's
 * tbp in the test folder. The next-maintenance-date rule is fired on new maintenance features. The
 * constructor must finish its table set-up before the lists are rebuilt, and Dispose closes the
 * connection before the file is deleted.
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

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The waste-water feature rules as the feature-rule handler finds them through the module's plug-in file, fired on a
    /// manhole maintenance feature of an SQLite model the test makes (an attribute class).
    /// </summary>
    public class WasteWaterFeatureRulesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own new file, which Dispose deletes.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static WasteWaterFeatureRulesTests()
        {
            // The plug-in handler and tbp reader search the test's output folder, where the
            // module's tbp lies.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WasteWaterFeatureRulesTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed by F_CLASS_ID rather than the default ID column that the
            // other system tables get.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // Topic 1, which the dictionary row below names as its TOPIC_ID.
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'WasteWater', 'Waste water')");
            var fid = schema.CreateAttribute("FID", false, DataType.Number, 10, 0, null, null);
            // The period column keeps 3 decimals, so a fractional period such as 30.5 is stored as
            // given.
            schema.CreateTable("WW_MANHOLE_MAINTENANCE", new List<IAttribute>
            {
                fid,
                schema.CreateAttribute("MAINTENANCE_DATE", true, DataType.Date, null, null, null, null),
                schema.CreateAttribute("MAINTENANCE_NEXT_DATE", true, DataType.Date, null, null, null, null),
                schema.CreateAttribute("MAINTENANCE_PERIOD", true, DataType.Number, 10, 3, null, null),
            }, "WW_MANHOLE_MAINTENANCE_PK", new[] { fid }, null);
            // Registers the table as active, writable feature class 7 of type 'T' under topic 1,
            // the row that the feature-class list reads.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'WW_MANHOLE_MAINTENANCE', 'Manhole maintenance', 'T', 1, 0, 0, 1)");
            // The connection's feature-class, topic and unit-type lists are rebuilt only now,
            // after the system tables and rows above exist.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                // The binding flags let Activator reach a non-public constructor; its single
                // argument is the connection.
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite connections are released before the delete, so the file is not held
            // open.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        /// <summary>
        /// Creates a table whose key is a Number(10,0) column named by key (ID unless given),
        /// followed by Varchar2(100) text columns and Number(10,0) number columns, with the primary
        /// key named after the table plus "_PK".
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

        /// <summary>The waste-water rule plug-in as the feature-rule handler loads it from the plug-in files.</summary>
        private static FeatureRuleDef[] Rules()
        {
            // A handler with no document and an empty Guid is enough to load the feature-rule
            // plug-ins from the tbp files.
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Single fails unless exactly one loaded plug-in has the waste-water namespace, and
            // IsType requires its instance to be exactly FeatureRules.
            var rules = Assert.IsType<FeatureRules>(handler.LoadedPlugIns.Single(p => p.Namespace == "Autodesk.Map.IM.Modules.WasteWater").CreateInstance());
            return rules.GetRules();
        }

        [Fact]
        public void TheMaintenanceRuleSetsTheNextDate_AndAnEnteredNextDateIsKept()
        {
            FeatureRuleDef[] rules = Rules();
            // every one of the 40 slots holds a rule with its description
            Assert.Equal(40, rules.Length);
            Assert.All(rules, r => Assert.False(string.IsNullOrEmpty(r.Description)));
            // Single also fails if the name occurs more than once among the rules.
            FeatureRuleDef rule = rules.Single(d => d.Name == "WW_ComputeNextMaintDate_BIU");

            Feature maintenance = connection.FeatureClasses["WW_MANHOLE_MAINTENANCE"].CreateFeature(-1);
            maintenance.Attributes["MAINTENANCE_DATE"].Value = new DateTime(2026, 3, 1);
            // 30.5 days after midnight on 1 March 2026 is 31 March at 12:00, the next date
            // asserted below, so the fractional part of the period counts.
            maintenance.Attributes["MAINTENANCE_PERIOD"].Value = 30.5;
            var insert = new FeatureCancelEventArgs(maintenance);
            // The rule receives a batch of one event; Cancel staying false means it let the insert
            // go ahead.
            rule.InvokeBeforeInsertUpdate(new[] { insert });
            Assert.False(insert.Cancel);
            Assert.Equal(new DateTime(2026, 3, 31, 12, 0, 0), maintenance.Attributes["MAINTENANCE_NEXT_DATE"].ValueDateTime);

            Feature entered = connection.FeatureClasses["WW_MANHOLE_MAINTENANCE"].CreateFeature(-1);
            entered.Attributes["MAINTENANCE_DATE"].Value = new DateTime(2026, 3, 1);
            entered.Attributes["MAINTENANCE_PERIOD"].Value = 30.0;
            // With a next date already entered, the rule keeps 24 December instead of computing 1
            // March + 30 days = 31 March.
            entered.Attributes["MAINTENANCE_NEXT_DATE"].Value = new DateTime(2026, 12, 24);
            rule.InvokeBeforeInsertUpdate(new[] { new FeatureCancelEventArgs(entered) });
            Assert.Equal(new DateTime(2026, 12, 24), entered.Attributes["MAINTENANCE_NEXT_DATE"].ValueDateTime);
        }
    }
}
