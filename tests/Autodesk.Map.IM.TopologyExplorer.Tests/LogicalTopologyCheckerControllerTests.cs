/*
 * Builds a document on two new SQLite files per test, one for the workspace and one for the system
 * connection. It creates the TB_SETTINGS table and its sequence, then sets the document's private
 * connection, map and settings fields by reflection. Tests then check the logical checker
 * controller's action order and check that the plug-in file's default error finder registers
 * itself on the checker's document plug-in. Dispose closes both connections and clears the SQLite
 * pool before deleting the files, so the deletes do not hit open handles.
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
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.TopologyExplorer.Logical;
using Xunit;

namespace Autodesk.Map.IM.TopologyExplorer.Tests
{
    /// <summary>
    /// The logical checker's explorer controller puts its refresh action, which rescans the
    /// topology, ahead of the explorer's default actions.
    /// </summary>
    public class LogicalTopologyCheckerControllerTests : IDisposable
    {
        /// <summary>
        /// Supplies the Documents collection that the document constructor takes. Its
        /// system-connection logout does nothing.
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

        static LogicalTopologyCheckerControllerTests()
        {
            // The product is set only while it is unknown, so a product already set in the same
            // process stays as it is.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // the data access layers are found by their plug-in files, here in the test's own folder
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public LogicalTopologyCheckerControllerTests()
        {
            // The system connection comes first because the workspace connection is built on it.
            // The workspace connection is opened before any schema work.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // DocumentImplementation has only a non-public constructor here, so Activator is
            // called with NonPublic binding flags.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // the settings table the feature explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            // Adds five nullable Varchar2 columns of length 200 next to the non-null numeric ID
            // key.
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // These settings are read and written under the user name "user".
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        private void Set(string field, object value)
        {
            // GetField returns null for a misspelled name, so SetValue then throws a
            // NullReferenceException.
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite handles would keep the files open and make File.Delete fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheRefreshActionComesFirstThenASeparatorThenTheDefaultActions()
        {
            using (var control = new FeatureExplorerUserControl())
            {
                var controller = new LogicalTopologyCheckerController(document, () => true, control);

                IList<UniversalAction> actions = controller.CreateActions();

                // The refresh key comes first, a separator second, and the default actions such as
                // Delete follow.
                Assert.Equal("ACTION_REFRESH", actions[0].Key);
                Assert.Equal(UniversalAction.Separator, actions[1].Key);
                Assert.Contains(actions.Skip(2), a => a.Key == UniversalAction.Delete);
            }
        }

        [Fact]
        public void ThePlugInFilesDefaultErrorFinderPutsItselfOnTheCheckersDocumentPlugIn()
        {
            // Reads the plug-in file that is copied beside the test assembly.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.TopologyExplorer.tbp")));
            foreach (var definition in tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn))
                document.PlugIns.Add(new Forms.PlugIn(definition));
            // Init runs once, after every document plug-in definition from the file has been
            // added.
            document.PlugIns.Init();

            Assert.True(DocumentPlugIn.TryGetPlugIn(document, out DocumentPlugIn plugIn));
            var finder = (DefaultLogicalErrorFinder)document.PlugIns.Item(typeof(DefaultLogicalErrorFinder)).PlugInObject;
            // OnPreLoad is called directly because it is the step that registers the finder, so
            // the finder is already present before the put below.
            finder.OnPreLoad(document, EventArgs.Empty);

            // put once: a second put is refused, and removing finds it
            Assert.False(plugIn.PutLogicalErrorFinder(finder));
            Assert.True(plugIn.RemoveLogicalErrorFinder(finder));
            // Called with null arguments, the default finder offers only the has-no-connections
            // category.
            Assert.Equal(new[] { DefaultLogicalErrorFinder.HasNoConnectionsCategory }, finder.GetAvailableCategories(null, null, null));
        }
    }
}
