/*
 * Runs the data checker against a document assembled by hand over two new SQLite files. The data
 * file holds a one-row ROADS table and a TB_SETTINGS table, and the system file backs the sys
 * connection. The constructor makes the document through its non-public constructor and writes its
 * connection, map and settings fields by reflection, so the checker and the feature-explorer
 * controller have what they read. Dispose closes both connections and removes the files. The
 * plug-in tests load the shipped tbp file from the output folder, which the static constructor
 * sets as the tbp search folder.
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
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinTreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.DataChecker.Tests
{
    /// <summary>
    /// The data checker as its plug-in file joins it: the document plug-in, the checker that runs a
    /// document's data checks on its model, and the controller that shows their results in the
    /// feature explorer.
    /// </summary>
    public class DataCheckerTests : IDisposable
    {
        /// <summary>
        /// An application whose sys-connection logout does nothing; its Documents collection is
        /// what the document's constructor receives.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Every test gets its own new data and system files, because xUnit creates a fresh
        /// instance of the class for each test.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static DataCheckerTests()
        {
            // The product is set only when none has been chosen yet, so a product picked earlier
            // in the same process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // The tests build the paths of their tbp files from this same base directory.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DataCheckerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // The connection is opened first, because the schema calls and the settings object
            // below both work through it.
            connection.OpenSimple();
            // The constructor is non-public, so Activator is asked for it with NonPublic binding
            // flags.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // the settings table the feature explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // no map is connected: the map logic service hands the null map logic
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
            // ROADS has one row, and its BROKEN is 0, so a check that selects broken roads finds
            // no rows.
            Execute("create table ROADS (FID integer primary key, BROKEN integer)");
            Execute("insert into ROADS values (1, 0)");
        }

        private void Set(string field, object value)
        {
            // GetField returns null for a field name the type lacks, and SetValue on that null
            // fails. A renamed field therefore breaks the constructor of every test.
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        public void Dispose()
        {
            // The connections close before their files are deleted. ClearAllPools drops pooled
            // SQLite handles that could otherwise keep a file open after Dispose.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        private DataCheck Check(string name, string statement)
        {
            // The name is used as both name and caption; the statement is the SQL the checker runs
            // for this check.
            return new DataCheck(connection) { Name = name, Caption = name, DataCheckSqlStatement = statement };
        }

        [Fact]
        public void ThePlugInFileCreatesTheDataCheckersDocumentPlugIn()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.DataChecker.tbp")));

            Assert.IsType<DocumentPlugIn>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
        }

        [Fact]
        public void TheDesktopCheckerRunsEachCheckOnTheModelAndKeepsItsResultsByCheck()
        {
            DataChecker checker = DataChecker.GetInstance(document);
            DataCheck clean = Check("NoBrokenRoads", "select FID from ROADS where BROKEN = 1");

            // The result maps each check to its list of results. The clean check's select finds no
            // row with BROKEN = 1, so its list is empty.
            var results = checker.ExecuteDataChecks(new List<DataCheck> { clean });

            var pair = Assert.Single(results);
            Assert.Same(clean, pair.Key);
            Assert.Empty(pair.Value);
        }

        [Fact]
        public void TheBackgroundRunHandsItsResultsOnWhenTheProgressDialogCloses()
        {
            DataChecker checker = DataChecker.GetInstance(document);
            DataCheck clean = Check("NoBrokenRoads", "select FID from ROADS where BROKEN = 1");
            DataCheckEventArgs finished = null;
            // The handler only stores the arguments. They are asserted right after the call, so
            // ChecksFinished must have fired before ExecuteDataChecksInBackground returns.
            checker.ChecksFinished += (sender, e) => finished = e;

            checker.ExecuteDataChecksInBackground(new List<DataCheck> { clean });

            Assert.NotNull(finished);
            Assert.Null(finished.Exception);
            Assert.Same(clean, Assert.Single(finished.DataCheckResults).Key);
        }

        [Fact]
        public void ACheckWhoseStatementFailsStopsTheRunWithTheChecksName()
        {
            DataChecker checker = DataChecker.GetInstance(document);

            // The select over a missing table fails in SQLite. The run reports this as
            // DataCheckFailedException, carrying the failing check's name.
            var ex = Assert.Throws<DataCheckFailedException>(() => checker.ExecuteDataChecks(new List<DataCheck> { Check("Broken", "select FID from NO_SUCH_TABLE") }));
            Assert.Equal("Broken", ex.DataCheckName);
            Assert.Throws<ArgumentNullException>(() => DataChecker.GetInstance(null));
        }

        [Fact]
        public void TheControllerShowsEachCheckUnderTheRootAndReplacesItsNodeOnANewRun()
        {
            using (var control = new FeatureExplorerUserControl())
            {
                var controller = new DataCheckerController(document, control, "Results");
                DataCheck roads = Check("Roads", "select 1");
                DataCheck pipes = Check("Pipes", "select 1");

                // The second call shows roads again, and its node is replaced rather than added.
                // The root therefore keeps two subnodes: roads and pipes.
                controller.ShowResults(new List<DataCheck> { roads, pipes });
                controller.ShowResults(new List<DataCheck> { roads });
                // After the refresh, the control's tree view holds a single node, captioned with
                // the text passed to the controller.
                controller.RefreshExplorer();

                WinTreeNode root = Assert.Single(control.Controller.TreeView.Nodes.Cast<WinTreeNode>());
                Assert.Equal("Results", root.Text);
                Assert.Equal(2, controller.RootNode.GetSubnodes().Count);
            }
        }

        [Fact]
        public void TheWebCheckTreeRunsTheActiveChecksTheUserTicked()
        {
            // the web checker's selection tree: checks preselected on a trigger come ticked, an inactive one is left out
            Type treeType = typeof(DataChecker).Assembly.GetType("Autodesk.Map.IM.DataChecker.Web.WebDataChecksTreeView");
            // The tree type is non-public, so it is found by its full name and created with its
            // non-public constructor allowed.
            var tree = (Forms.TreeView)Activator.CreateInstance(treeType, true);
            // the document's stored checks (none): the children of each shown check are looked up there
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "NAME", "CAPTION", "DESCRIPTION", "MODULE_NAME", "SQL_STATEMENT" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 900, null)));
            columns.AddRange(new[] { "PARENT_ID", "ACTIVE", "WITHOUT_RLS", "SELECTED_ON_TRIGGERED" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable("TB_DATACHECK", columns, "TB_DATACHECK_PK", new[] { id }, null);
            // A DataChecks object over this connection, built with its non-public constructor, is
            // written into the connection's private _dataChecks field. The tree looks up children
            // there.
            typeof(TBConnection).GetField("_dataChecks", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(connection, Activator.CreateInstance(typeof(DataChecks), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
            // The three checks differ as follows. Ticked is preselected and active. Unticked is
            // active but not preselected. Inactive is preselected but switched off.
            DataCheck ticked = Check("Ticked", "select 1");
            ticked.SelectedOnTriggered = true;
            DataCheck unticked = Check("Unticked", "select 1");
            DataCheck inactive = Check("Inactive", "select 1");
            inactive.SelectedOnTriggered = true;
            inactive.Active = false;

            treeType.GetMethod("InitTreeView", new[] { typeof(IEnumerable<DataCheck>), typeof(bool), typeof(bool) })
                .Invoke(tree, new object[] { new List<DataCheck> { ticked, unticked, inactive }, true, false });
            // Only ticked comes back: unticked was never preselected, and inactive is left out
            // although it is preselected.
            var selected = (List<DataCheck>)treeType.GetProperty("SelectedChecks").GetValue(tree);

            Assert.Same(ticked, Assert.Single(selected));
            tree.Dispose();
        }

        [Fact]
        public void TheAdminPageExportsChecksToAFileWithTheirHierarchy()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.DataChecker.tbp")));
            // The admin page comes from the single DocumentAdminPage definition in the same tbp
            // file.
            var page = Assert.IsType<Admin.DocumentAdminPage>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single()).CreateInstance());
            // GetTempFileName creates the file empty. The finally block disposes the page and
            // deletes the file even when an assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                // Roads is built with −1 where brokenRoads has 7. The file shows these as
                // ParentDataCheckID −1 and 7, which makes brokenRoads the child of roads.
                var roads = new DataCheck(connection, 7, "Roads", "all roads", "select 1", -1, false, "", true);
                var brokenRoads = new DataCheck(connection, 8, "BrokenRoads", "", "select 2", 7, true, "", false);

                page.Serialize(path, new[] { roads, brokenRoads });

                // a root check is written with the parent ID -1 that the import reads as "under the target"
                var checks = System.Xml.Linq.XDocument.Load(path).Root.Elements("DataCheck").ToList();
                // The checks are written in the order given, each as a DataCheck element under the
                // root. Their fields become attributes, and the active flag is written as
                // lower-case false.
                Assert.Equal(new[] { "7", "8" }, checks.Select(c => (string)c.Attribute("ID")));
                Assert.Equal(new[] { "-1", "7" }, checks.Select(c => (string)c.Attribute("ParentDataCheckID")));
                Assert.Equal("select 2", (string)checks[1].Attribute("DataCheckSqlStatement"));
                Assert.Equal("false", (string)checks[1].Attribute("Active"));
            }
            finally
            {
                page.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void AnExportOverALongerFileLeavesOnlyTheNewChecks()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.DataChecker.tbp")));
            var page = Assert.IsType<Admin.DocumentAdminPage>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single()).CreateInstance());
            string path = Path.GetTempFileName();
            try
            {
                // The file is first filled with 5006 characters of other content. A document that
                // still loads, with exactly one DataCheck, shows that none of the old content is
                // left behind.
                File.WriteAllText(path, new string(' ', 5000) + "<old/>");

                page.Serialize(path, new[] { new DataCheck(connection, 7, "Roads", "", "select 1", -1, false, "", true) });

                Assert.Single(System.Xml.Linq.XDocument.Load(path).Root.Elements("DataCheck"));
            }
            finally
            {
                page.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void AScheduledTaskWithNoStoredWeekdaysRunsOnNoDay()
        {
            // An empty stored string yields no weekdays rather than an error.
            Assert.Empty(Scheduled.ScheduledTask.DBStringToWeekdays(""));
        }
    }
}
