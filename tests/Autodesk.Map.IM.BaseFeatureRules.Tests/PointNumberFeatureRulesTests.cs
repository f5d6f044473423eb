/*
 * Builds a small SQLite model by hand and runs the automatic point number rules and the point
 * number admin page against it. The constructor creates the system tables the connection reads,
 * the point class POLE and two sequences, and links POLE to the group. It then replaces the
 * connection's cached lists so they read the new tables, and switches the document to document
 * numbering. Rule loads one rule through the plug-in handler and gives it a rule engine on this
 * connection. Number makes a new pole, runs the rule's before-insert/update handler on it and
 * returns the number the pole ends up with. Dispose closes both connections and deletes both
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    /// <summary>
    /// The automatic point number rules on a point class POLE of an SQLite model the test makes, in the point number
    /// group "Survey", with document numbering (prefix "AB", four digits) set in the document's settings.
    /// </summary>
    public class PointNumberFeatureRulesTests : IDisposable
    {
        /// <summary>
        /// Its log-out of the system connection does nothing; it exists only so the admin page test
        /// can create an application and take its document collection.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static PointNumberFeatureRulesTests()
        {
            // The product is set only when nothing has set it yet in this process.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public PointNumberFeatureRulesTests()
        {
            // The system connection comes first because the document connection is built on it.
            // OpenSimple then opens the document connection for the schema work below.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // The dictionary table is keyed on F_CLASS_ID instead of ID, and its column order
            // decides the order of values in the insert below.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // TB_SETTINGS has no number columns besides its ID key, so an empty array is passed.
            Table(schema, "TB_SETTINGS", new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }, new string[0]);
            Table(schema, "TB_POINTNUMBER_GROUP", new[] { "NAME" }, new[] { "RANGE_MIN", "RANGE_MAX" });
            Table(schema, "TB_POINTNUMBER_GROUP_DICT", new string[0], new[] { "F_CLASS_ID", "PNGROUP_ID" });
            Table(schema, "TB_POINTNUMBER_INCREMENT", new[] { "PREFIX" }, new[] { "PNGROUP_ID", "NEXTVAL" });
            // A table keyed on FID also gets a GEOM geometry column, so POLE holds a point
            // geometry and one text column for the number.
            Table(schema, "POLE", new[] { "TB_POINTNUMBER" }, new string[0], "FID");
            var structure = Factory.GetInstance(connection).CreateStructureSupport(connection);
            // Both sequences start at 1 and are created before the layer below is set up.
            structure.CreateSequence("TB_SETTINGS_S1", 1);
            structure.CreateSequence("TB_POINTNUMBER_INCREMENT_S", 1);
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Poles', 'Poles')");
            // Values follow Table's column order: the key, then the text columns, then the number
            // columns. The leading 7 is the class id that the group link below refers to.
            Execute("insert into TB_DICTIONARY values (7, 'POLE', 'Pole', 'P', 'N', 'P', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            Execute("insert into TB_POINTNUMBER_GROUP (ID, NAME) values (1, 'Survey')");
            // Puts class 7, POLE, into group 1, Survey.
            Execute("insert into TB_POINTNUMBER_GROUP_DICT (ID, F_CLASS_ID, PNGROUP_ID) values (1, 7, 1)");
            // Each named private list field on the connection gets a fresh instance built on the
            // connection, so the connection's lists come from objects created after the rows above
            // were inserted.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes", "_settingList", "_pointNumberGroupList" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                // Each list type is created through its constructor taking the connection, whether
                // that constructor is public or not.
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }

            PointNumberLayer layer = PointNumberLayer.GetInstance(connection);
            // Document numbering with prefix AB and an increment size of 4, which the tests see as
            // four-digit numbers such as AB0001.
            layer.ActiveType = PointNumberType.Document;
            ((PNDocumentLayer)layer.ActiveLayer).Prefix = "AB";
            layer.ActiveLayer.IncrementSize = 4;
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections can keep the files open, so the pools are cleared before
            // File.Delete removes them.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Creates a table whose key column, ID by default, is its primary key. Text columns are
        /// Varchar2 of length 200, and number columns get the same 10 and 0 arguments as the key.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            // Only a table keyed on FID gets the geometry column.
            if (key == "FID")
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>The point number rule as the feature-rule handler loads it from the plug-in files.</summary>
        private FeatureRuleDef Rule(string name)
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Fails the test unless exactly one loaded plug-in has the point number rules' class
            // name and its instance is of that type.
            var rules = Assert.IsType<PointNumberFeatureRules>(handler.LoadedPlugIns.Single(p => p.ClassName == nameof(PointNumberFeatureRules)).CreateInstance());
            // The plug-in is given an engine bound to this connection, with a map logic made for
            // it, before its rules are asked for.
            rules.RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            return rules.GetAllRules().Single(d => d.Name == name);
        }

        private string Number(FeatureRuleDef rule, string typedIn = null)
        {
            // CreateFeature(-1) gives a fresh pole each call, so every Number call numbers a new
            // feature.
            Feature pole = connection.FeatureClasses["POLE"].CreateFeature(-1);
            pole.Geometry = new Point(10, 20);
            if (typedIn != null)
                pole.Attributes["TB_POINTNUMBER"].Value = typedIn;
            // The rule sees one event for the pole, and any number it assigns is written to the
            // pole's attribute.
            rule.InvokeBeforeInsertUpdate(new[] { new FeatureCancelEventArgs(pole) });
            // Null when the rule left the attribute empty.
            return pole.Attributes["TB_POINTNUMBER"].IsDBNull ? null : pole.Attributes["TB_POINTNUMBER"].ValueString;
        }

        [Fact]
        public void ANewPointGetsTheNextFreeNumberOfTheDocumentPrefixInItsGroup()
        {
            FeatureRuleDef insert = Rule("AutomaticPointNumber_BI");

            // Two inserts in a row take AB0001 and then AB0002 from the same group counter.
            Assert.Equal("AB0001", Number(insert));
            Assert.Equal("AB0002", Number(insert));
            // a number typed in by the user stays
            Assert.Equal("XY0100", Number(insert, "XY0100"));
        }

        [Fact]
        public void ANumberTypedInMovesTheCounterPastIt()
        {
            // The before-update rule keeps the typed-in AB0050 and moves the counter, so the next
            // insert gets AB0051.
            Assert.Equal("AB0050", Number(Rule("AutomaticPointNumber_BU"), "AB0050"));

            Assert.Equal("AB0051", Number(Rule("AutomaticPointNumber_BI")));
        }

        [Fact]
        public void TheAdminPageShowsTheGroupsAndSwitchesTheNumberingTypeOfTheDocument()
        {
            // The tbp file beside the test assembly must declare exactly one document admin page.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.BaseFeatureRules.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single();
            // The page type is found in the rules' assembly by the definition's namespace and
            // class name.
            var page = Assert.IsType<PointNumberAdminPage>(Activator.CreateInstance(typeof(PointNumberFeatureRules).Assembly.GetType(definition.Namespace + "." + definition.ClassName)));
            // DocumentImplementation is built through its non-public constructor from a test
            // application's document collection. Its connection field is then set directly to the
            // test connection.
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            page.PlugInInit(document, definition.ClassName, null);

            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(page);
                // the page's Load makes the manage layer its settings controls read; under Mono a shown form loads the child
                // controls first, so the test runs the page's Load before it shows the form
                typeof(PointNumberAdminPage).GetMethod("PointNumberAdminPage_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });
                form.Show();
                // The page's reset handler runs after the form is shown and before its controls
                // are inspected.
                page.OnReset(page, EventArgs.Empty);

                // the group tree: the group "Survey" numbers the class Pole
                var tree = Field<Autodesk.Map.IM.Forms.UserControls.PointNumbering.PointNumberGroupTreeView>(page, "pointNumberGroupTreeView")
                    .Controls.OfType<System.Windows.Forms.TreeView>().Single();
                var group = tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Single();
                Assert.Equal("Survey", group.Text);
                Assert.Equal("Pole", group.Nodes.Cast<System.Windows.Forms.TreeNode>().Single().Text);

                // choosing raster plan numbering stores it in the document's settings
                var comboBox = Field<System.Windows.Forms.ComboBox>(page, "comboBoxNumberingType");
                // The combo box starts on document numbering, as the constructor set it.
                Assert.Equal(PointNumberType.Document, comboBox.SelectedValue);
                comboBox.SelectedValue = PointNumberType.RasterPlan;
                // Setting SelectedValue from code does not raise SelectionChangeCommitted, so the
                // page's handler is invoked by hand to store the choice.
                typeof(PointNumberAdminPage).GetMethod("comboBoxNumberingType_SelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { comboBox, EventArgs.Empty });
                // The layer got for the connection now reports raster plan numbering.
                Assert.Equal(PointNumberType.RasterPlan, PointNumberLayer.GetInstance(connection).ActiveType);
            }
        }

        /// <summary>
        /// Reads a private instance field by name. If no such field exists, GetField returns null
        /// and the call throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
