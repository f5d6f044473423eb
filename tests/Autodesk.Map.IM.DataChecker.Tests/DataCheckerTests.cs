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
        private readonly DocumentImplementation document;

        static DataCheckerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public DataCheckerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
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
            Execute("create table ROADS (FID integer primary key, BROKEN integer)");
            Execute("insert into ROADS values (1, 0)");
        }

        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        public void Dispose()
        {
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

            var results = checker.ExecuteDataChecks(new List<DataCheck> { clean });

            var pair = Assert.Single(results);
            Assert.Same(clean, pair.Key);
            Assert.Empty(pair.Value);
        }

        [Fact]
        public void ACheckWhoseStatementFailsStopsTheRunWithTheChecksName()
        {
            DataChecker checker = DataChecker.GetInstance(document);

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

                controller.ShowResults(new List<DataCheck> { roads, pipes });
                controller.ShowResults(new List<DataCheck> { roads });
                controller.RefreshExplorer();

                WinTreeNode root = Assert.Single(control.Controller.TreeView.Nodes.Cast<WinTreeNode>());
                Assert.Equal("Results", root.Text);
                Assert.Equal(2, controller.RootNode.GetSubnodes().Count);
            }
        }
    }
}
