/*
 * Builds, for each test, what the edit-plot controller needs without a running product. That means
 * two new SQLite files, a TBConnection over a SysConnection, and a DocumentImplementation made
 * through its non-public constructor. Set fills the document's private fields by reflection. The
 * test creates the controller with actions injected through the creating event args and selects a
 * category node while no plot is active. It then checks where the actions sit, that the
 * capture-map action reaches the inspector, and that the action is disabled. Dispose releases the
 * application, the connections and the SQLite pools before deleting both files.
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
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Components.EditPlot;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    // The edit-plot explorer as PltEditPlot makes it: its controller over the explorer control, on a document of an
    // SQLite workspace, with the actions a ControllerCreating handler adds.
    public class PltEditPlotControllerTests : IDisposable
    {
        /// <summary>
        /// Logging out of the system connection does nothing in the test application.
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
        // the application's global exception handlers end the process; disposing it detaches them
        private readonly TestApplication application = new TestApplication();

        /// <summary>
        /// Runs once per test class. It sets a running product only if none is set yet, and it
        /// makes TBP files be looked up in the test output folder.
        /// </summary>
        static PltEditPlotControllerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public PltEditPlotControllerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // DocumentImplementation has no public constructor; it is built with the application's
            // document collection as its one argument.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            Set("mConnection", connection);
            // the settings table the explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            // The table gets a numeric ID as its primary key and five Varchar2 columns, plus a
            // sequence starting at 1.
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // no map is connected: the map logic service hands the null map logic
            Set("mMap", Autodesk.Map.IM.Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Autodesk.Map.IM.Settings.Database((Autodesk.Map.IM.Data.Provider.Connection)connection, "user"));
        }

        private void Set(string field, object value)
        {
            // A field renamed in DocumentImplementation makes GetField return null, and this line
            // then throws.
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        public void Dispose()
        {
            application.Dispose();
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections can keep the files open, so the pools are cleared before
            // the files are deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheExplorerOffersTheCaptureMapActionWhichStaysDisabledWithoutAnActivePlot()
        {
            var args = new PltEditControllerCreatingEventArgs();
            // An action inserted at the beginning must come first in the explorer's action list.
            args.InsertActionBeginning(new UniversalAction("FIRST", "First", "First", null, true, null, null));
            IList<UniversalAction> inspected = null;
            args.AddEditorActionsInspector(actions => inspected = actions);
            using (var control = new FeatureExplorerUserControl())
            {
                PltEditPlotController controller = PltEditPlotController.Create(document, control, null, args);
                PltEditorEventArgs initialized = null;
                controller.EditorTreeInitialized += (sender, e) => initialized = e;
                // No plot is active for the rest of the test.
                controller.ActivePlot = null;

                var explorer = control.Controller;
                // a node selected while no plot is active
                var node = new CategoryNodeInformation("Other");
                controller.Nodes.Add(node);
                controller.RefreshExplorer();
                controller.Selected = node;
                var actions = explorer.InitActions().ToList();
                Assert.Equal("FIRST", actions.First().Id);
                Assert.Contains(inspected, action => action is PltEditCaptureMapUniversalAction);
                var capture = actions.Single(action => action.Id == "ACT_PLT_CAPTUREMAP");
                // The action is switched on first, so a false Enabled after adapting shows that
                // the selection handling turned it off.
                capture.Enabled = true;
                capture.OnAdaptActionToSelection(new SelectionEventArgs(explorer.TreeView.SelectedNode, explorer));
                Assert.False(capture.Enabled);
                // EditorTreeInitialized must have fired, and with no plot.
                Assert.NotNull(initialized);
                Assert.Null(initialized.PlotBase);
            }
        }
    }
}
