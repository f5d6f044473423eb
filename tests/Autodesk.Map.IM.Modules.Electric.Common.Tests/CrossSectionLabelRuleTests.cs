/*
 * Builds a small electric model in a fresh SQLite file and fires the segment-label rule on it. The
 * constructor creates the system tables (dictionary, attributes, topics, unit types) and the
 * segment, duct and conductor tables. It registers EL_SEGMENT_TBL as feature class 7, inserts one
 * conductor at position 2 in segment 5, and adds a label whose parent is that segment. It then
 * rebuilds the connection's feature-class, topic and unit-type lists so that lookups see these
 * tables. The first test loads the rule class by name and runs its before-insert/update rule; the
 * second calls the label text builder directly for a duct holding two conductors. Dispose closes
 * and deletes the file.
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
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.Electric.Common.Utils;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The label-text rule that the electric update steps register by assembly and class name, fired on a segment
    /// label of an SQLite model the test makes: a segment with one conductor.
    /// </summary>
    public class CrossSectionLabelRuleTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static CrossSectionLabelRuleTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public CrossSectionLabelRuleTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // Only the columns the dictionary reader needs exist here, keyed by F_CLASS_ID instead
            // of the helper's default ID.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // The label table keeps the segment's FID in FID_PARENT, which is how the label finds
            // its segment.
            Table(schema, "EL_SEGMENT_TBL", new[] { "LABEL_TEXT" }, new[] { "FID_PARENT", "LABEL_DEF_ID" }, "FID");
            Table(schema, "EL_SEGMENT_DUCT", new string[0], new[] { "FID_DUCT", "POSITION_NUMBER", "FID_SEGMENT" }, "FID");
            Table(schema, "EL_SEGMENT_CONDUCTOR", new string[0], new[] { "FID_CONDUCTOR", "POSITION_NUMBER", "FID_SEGMENT" }, "FID");
            Table(schema, "EL_CONDUCTOR", new[] { "DISPLAY_COLOR" }, new[] { "ID_MATERIAL", "ID_SECTION" }, "FID");
            Table(schema, "EL_CONDUCTOR_MATERIAL_TBD", new[] { "VALUE" }, new string[0]);
            Table(schema, "EL_CONDUCTOR_SECTION_TBD", new[] { "VALUE" }, new string[0]);
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Electric', 'Electric')");
            // Registers the label table as active, writable feature class 7 under topic 1, so
            // FeatureClasses["EL_SEGMENT_TBL"] resolves.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'EL_SEGMENT_TBL', 'Segment label', 'T', 1, 0, 0, 1)");
            Execute("insert into EL_CONDUCTOR_MATERIAL_TBD (ID, VALUE) values (1, 'CU')");
            Execute("insert into EL_CONDUCTOR_SECTION_TBD (ID, VALUE) values (1, '4/0')");
            // Conductor 9 uses material row 1 ('CU') and section row 1 ('4/0'), which are the
            // values that appear in the expected label.
            Execute("insert into EL_CONDUCTOR (FID, ID_MATERIAL, ID_SECTION, DISPLAY_COLOR) values (9, 1, 1, '1')");
            // Places conductor 9 at position 2 in segment 5.
            Execute("insert into EL_SEGMENT_CONDUCTOR (FID, FID_CONDUCTOR, POSITION_NUMBER, FID_SEGMENT) values (1, 9, 2, 5)");
            // Label 1 has FID_PARENT 5, which links it to the segment that holds conductor 9.
            Execute("insert into EL_SEGMENT_TBL (FID, FID_PARENT, LABEL_DEF_ID) values (1, 5, 880)");
            // Replaces the three private lists with new ones built over this connection, after the
            // rows above exist, so that they are read from the test's tables.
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
        /// The key column is a non-null number(10); text columns are nullable varchar(100) and
        /// number columns nullable number(10). The primary key is named after the table with "_PK"
        /// appended.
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

        [Fact]
        public void TheSegmentLabelRuleWritesTheSegmentsConductorsIntoTheLabelText()
        {
            // the class the steps name (CommonVersion40002: "SetSegmentLabelText_BIU" in Autodesk.Map.IM.Modules.Electric.Common.dll)
            Type ruleClass = typeof(CrossSectionLabelRule).Assembly.GetType("Autodesk.Map.IM.Modules.Electric.Common.Utils.CrossSectionLabelRule");
            // The rule class must live in this dll, because update steps refer to it by assembly
            // and class name.
            Assert.Equal("Autodesk.Map.IM.Modules.Electric.Common.dll", ruleClass.Module.Name);
            // The rule is created by type name, the same way the update steps create it.
            var rules = (CrossSectionLabelRule)Activator.CreateInstance(ruleClass);
            // The rule set needs its engine before GetRules can be used.
            rules.RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Feature label = connection.FeatureClasses["EL_SEGMENT_TBL"].GetFeature(1);
            var update = new FeatureCancelEventArgs(label);

            // Single fails unless exactly one rule has this name.
            rules.GetRules().Single(d => d.Name == "SetSegmentLabelText_BIU").InvokeBeforeInsertUpdate(new[] { update });

            // The rule must not veto the update.
            Assert.False(update.Cancel);
            // style 0 without colour: the default colour code, then each conductor by its position
            Assert.Equal("\\c0;2: CU 4/0", label.Attributes["LABEL_TEXT"].ValueString);
        }

        [Fact]
        public void TheGroupedStyleListsTheConductorsOfADuctOnceWithTheirCount()
        {
            // The two tables a duct's contents need; they are created only for this test.
            Table(connection.GetSchemaInfo(), "EL_DUCT_CONDUCTOR", new string[0], new[] { "FID_DUCT", "FID_CONDUCTOR" });
            Table(connection.GetSchemaInfo(), "EL_DUCT_DUCT", new string[0], new[] { "FID_DUCT", "FID_OUTER_DUCT" });
            // Duct 20 sits at position 1 of segment 5, ahead of conductor 9, which is at position
            // 2.
            Execute("insert into EL_SEGMENT_DUCT (FID, FID_DUCT, POSITION_NUMBER, FID_SEGMENT) values (1, 20, 1, 5)");
            Execute("insert into EL_CONDUCTOR (FID, ID_MATERIAL, ID_SECTION) values (11, 1, 1)");
            Execute("insert into EL_CONDUCTOR (FID, ID_MATERIAL, ID_SECTION) values (12, 1, 1)");
            // Conductors 11 and 12 are the duct's two conductors.
            Execute("insert into EL_DUCT_CONDUCTOR (ID, FID_DUCT, FID_CONDUCTOR) values (1, 20, 11)");
            Execute("insert into EL_DUCT_CONDUCTOR (ID, FID_DUCT, FID_CONDUCTOR) values (2, 20, 12)");

            // style 1 (condensed): the duct's two unlabelled conductors as one grouped line, then the loose conductor
            string text = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSectionLabel.GetSegmentCsLabelText(connection, 5, null, null, true, 1);

            Assert.Equal("\\c0;1: ?\\P - 2x ?\\P2: \\c1;?\\c0;", text);
        }
    }
}
