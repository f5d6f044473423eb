/*
 * Runs the feature explorer's UniversalController over its user control, on a document built by
 * reflection around an SQLite connection. The setup adds a TB_SETTINGS table with its sequence, a
 * null map logic because no map is connected, and database settings for the user "user". The tests
 * build category node informations and refresh the explorer. They then check the tree, that the
 * selection is kept, and that the highlight and zoom actions switch themselves off for a node with
 * nothing to show.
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
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinTreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The feature explorer as a module shows it: a UniversalController over the explorer user
    /// control, filled with node informations, on a document of an SQLite workspace.
    /// </summary>
    public class FeatureExplorerTests : IDisposable
    {
        /// <summary>
        /// The override makes logging out of the system connection do nothing. The tests never log
        /// in through the application.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// A new model file and a new system file for every test instance; Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// Runs once per class. A product is chosen only if none is set yet, and TBP files are
        /// looked up beside the test assembly.
        /// </summary>
        static FeatureExplorerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public FeatureExplorerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            var application = new TestApplication();
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            Set("mConnection", connection);
            // the settings table the explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            // The sequence TB_SETTINGS_S1 starts at 1 and is created through the provider's
            // structure support, next to the settings table it goes with.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // no map is connected: the map logic service hands the null map logic
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // The database settings work on the model connection for the user user, so they use
            // the TB_SETTINGS table created above.
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        /// <summary>
        /// Writes a non-public field of the document by name. A misspelt name makes GetField return
        /// null, and the SetValue call then throws NullReferenceException.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// The connections are disposed and the SQLite pools cleared before the files are deleted,
        /// so no pooled connection still holds them open.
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
        public void TheControllerShowsItsNodesAsATreeAndKeepsTheSelection()
        {
            using (var control = new FeatureExplorerUserControl())
            {
                // The controller ties the document to the control. Its Nodes are plain node
                // informations until RefreshExplorer builds the tree from them.
                var controller = new UniversalController(document, control);
                var roads = new CategoryNodeInformation("Roads");
                var main = new CategoryNodeInformation("Main");
                // Main is a subnode of Roads, so the top level of the tree lists only Roads and
                // Water.
                roads.GetSubnodes().Add(main);
                controller.Nodes.Add(roads);
                controller.Nodes.Add(new CategoryNodeInformation("Water"));

                controller.RefreshExplorer();

                var tree = control.Controller.TreeView;
                Assert.Equal(new[] { "Roads", "Water" }, tree.Nodes.Cast<WinTreeNode>().Select(n => n.Text));
                // Selecting a nested node reads back as the same object. A category node holds no
                // features, so the amount is NoFeatures.
                controller.Selected = main;
                Assert.Same(main, controller.Selected);
                Assert.Equal(NodeInformation.Amount.NoFeatures, controller.GetAmountOfSelectedFeatures());
            }
        }

        [Fact]
        public void HighlightAndZoomAdaptToASelectionWithNothingToShowAsDisabled()
        {
            using (var control = new FeatureExplorerUserControl())
            {
                var controller = new UniversalController(document, control);
                var roads = new CategoryNodeInformation("Roads");
                controller.Nodes.Add(roads);
                controller.RefreshExplorer();
                controller.Selected = roads;
                var explorer = control.Controller;

                // InitActions builds the explorer's actions, indexed here by Id. Each action is
                // first forced on and then adapted to the selected Roads category, which has
                // nothing to show on a map, so both must end disabled. The key is passed as the
                // assertion message so that a failure names the action.
                var actions = explorer.InitActions().ToDictionary(a => a.Id);
                var selection = new SelectionEventArgs(explorer.TreeView.SelectedNode, explorer);
                foreach (string key in new[] { UniversalAction.Highlight, UniversalAction.ZoomTo })
                {
                    actions[key].Enabled = true;
                    actions[key].OnAdaptActionToSelection(selection);
                    Assert.False(actions[key].Enabled, key);
                }
            }
        }
    }
}
