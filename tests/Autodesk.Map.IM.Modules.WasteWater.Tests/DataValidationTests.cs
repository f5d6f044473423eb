/*
 * Builds an SQLite document by hand for the waste-water import validation: a document database and
 * a system database, and a document object made through a non-public constructor. The document's
 * private connection, map and settings fields are set by reflection, and only the metadata tables
 * that the validation and the feature explorer read are created. The constructor must create those
 * tables and rows before the connection's private feature class, topic and unit type lists are
 * rebuilt, so that the lists see them. The one test validates an empty in-memory import and checks
 * the counts and the result tree. Dispose closes both connections and deletes the files.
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
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The import wizard's data validation, as its validation page runs it: the controller validates an
    /// import of an SQLite document the test makes and shows the result in the feature explorer.
    /// </summary>
    public class DataValidationTests : IDisposable
    {
        /// <summary>
        /// Overrides the logout of the system connection with an empty body, which leaves that
        /// connection to the test to dispose itself.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Two new SQLite files, one for the document and one for the system data; Dispose deletes
        /// both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static DataValidationTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DataValidationTests()
        {
            // Sets the running product only when none is set yet, so a product already chosen in
            // the process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // Activator searches the non-public instance constructors for one that takes the
            // application's document collection.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            ISchemaInfo schema = connection.GetSchemaInfo();
            // the settings table the feature explorer reads its zoom-on-click option from
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // The settings object is set only after TB_SETTINGS and its sequence exist.
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
            // the import table of the waste-water model
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // The import feature class table is keyed by FID instead of the default ID and has one
            // text column.
            Table(schema, Import.FEATURE_CLASS_NAME, new[] { "NAME" }, new string[0], "FID");
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'WasteWater', 'Waste water')");
            // Registers WW_IMPORT as feature class 7 in topic 1, the topic inserted just above,
            // and marks it active, not read-only and of type 'T'.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'WW_IMPORT', 'Import', 'T', 1, 0, 0, 1)");
            // Replaces the connection's private feature class, topic and unit type lists with new
            // instances built on the connection, so they are read afresh from the tables filled
            // above. This step must stay after the inserts.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a renamed field shows up here as a
        /// NullReferenceException.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// Creates a table with a non-null Number(10,0) key, nullable Varchar2(100) text columns
        /// and nullable Number(10,0) number columns, and names its primary key after the table with
        /// _PK appended.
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

        /// <summary>
        /// The connection built on the system connection is closed first. Clearing the SQLite pools
        /// releases pooled file handles; without that, File.Delete could fail because a file is
        /// still open.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void AnImportWithoutInspections_ValidatesWithoutErrors_UnderTheFourResultNodes()
        {
            // an import read in memory, as the wizard holds it before its inspection collections are written
            var import = new Import(connection.FeatureClasses[Import.FEATURE_CLASS_NAME].CreateFeature(-1)) { IsMemoryMode = true };
            using (var explorer = new FeatureExplorerUserControl())
            {
                bool refreshed = false;
                // The callback only records whether the controller asked for a refresh, and the
                // test expects no such request during validation.
                var controller = new DataValidationController(import, document, explorer, () => refreshed = true);

                controller.ValidateData(new DummyStatusDisplay());

                // An import with nothing in it gives zero for each count and no valid features.
                Assert.Equal(0, controller.GetErrorCount());
                Assert.Equal(0, controller.GetLengthErrorCount());
                Assert.Equal(0, controller.GetWarningCount());
                Assert.Empty(controller.GetValidFeatures());
                // Even with no results, the tree has one root with the four category nodes in this
                // order, and StartsWith allows for further text after each name.
                INodeInformation root = Assert.Single(controller.Nodes);
                string[] categories = root.GetSubnodes().Select(node => node.Text).ToArray();
                Assert.Equal(4, categories.Length);
                Assert.StartsWith("Invalid features", categories[0]);
                Assert.StartsWith("Valid features", categories[1]);
                Assert.StartsWith("Ignored errors", categories[2]);
                Assert.StartsWith("Length check errors", categories[3]);
                Assert.False(refreshed);
            }
        }
    }
}
