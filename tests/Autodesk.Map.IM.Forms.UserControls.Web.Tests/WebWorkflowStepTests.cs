/*
 * Builds a minimal document over two new SQLite files, one for the sys connection and one for
 * data, then checks which control the workflow control factory creates for a feature explorer
 * step. The constructor opens the connections and creates a DocumentImplementation through its
 * non-public constructor. It then fills the document's private connection, map and settings fields
 * by reflection, after creating the TB_SETTINGS table and sequence. Dispose closes both
 * connections and deletes both files.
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
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Web.Tests
{
    /// <summary>
    /// A workflow's feature explorer step as the web client shows it: the workflow's control factory picks
    /// the step's web control, whose web explorer the web controller fills.
    /// </summary>
    public class WebWorkflowStepTests : IDisposable
    {
        /// <summary>
        /// Logging out the sys connection does nothing here; the test closes its own connections in
        /// Dispose.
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
        private readonly DocumentImplementation document;

        public WebWorkflowStepTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Web);
            // the SQLite data access layer is found by its plug-in file in the test's own folder
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
            sysConnection = new SysConnection(sysFile);
            // The data connection is built on top of the sys connection, which is why Dispose
            // closes it first.
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The constructor is not public, so it is reached through Activator with NonPublic
            // binding and given the document collection of a fresh TestApplication.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // the settings table the explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            // ID alone makes up the primary key TB_SETTINGS_PK; the other five columns are
            // Varchar2.
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // The map logic and the settings database are both created over the connection the
            // document now holds.
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        /// <summary>
        /// Writes a private instance field by name; a misspelled name makes GetField return null,
        /// and the call then throws NullReferenceException.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections keep their files open, so the pools are cleared before the
            // files are deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheExplorerStepShowsTheWebExplorerWithTheWorkflowsRootNode()
        {
            // The step is created with no features; its third argument, Poles, is expected later
            // as the text of the tree's only node.
            var data = new Workflows.Forms.FeatureExplorerData(new WorkflowSupport(document, "Test"), "EXPLORE", "Poles", new Feature[0]);

            // The factory is expected to choose the web explorer control, and creating that
            // control is expected to leave a DefaultWebFeatureExplorerController in
            // data.Controller.
            var control = Assert.IsType<FeatureExplorerControlWeb>(WorkflowUserControlFactory.Create(data));

            var controller = Assert.IsType<DefaultWebFeatureExplorerController>(data.Controller);
            // With no features, the tree holds a single node titled with the step's text.
            Assert.Equal("Poles", Assert.Single(controller.TreeView.Nodes.Cast<TreeNode>()).Text);
            control.Dispose();
        }
    }
}
