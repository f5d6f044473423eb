/*
 * Checks the action lists of the web versions of the undo and conflict explorer controllers, on
 * the same reflection-built document over a fresh SQLite workspace that the desktop window tests
 * use. Only the controllers are built; InitActions is called directly and the resulting action IDs
 * are compared. Each test instance creates its own two database files, and Dispose deletes them
 * after closing the connections and clearing the SQLite pools.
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
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.JobManager.ConflictManager.Data;
using Autodesk.Map.IM.JobManager.ConflictManager.Web;
using Autodesk.Map.IM.JobManager.Web;
using Xunit;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The web job manager's explorers (another version's web client, joined to this version's names), on a
    /// document of an SQLite workspace.
    /// </summary>
    public class WebJobManagerTests : IDisposable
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

        static WebJobManagerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // The database plug-ins are looked up once per process; from the test's own folder, as the other classes do.
            Autodesk.Map.IM.TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WebJobManagerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The document has no public constructor, so reflection builds it from the
            // application's document collection; its connection, map logic and settings fields are
            // then set directly.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // Set by reflection on the connection, not on the document, so it uses the
            // connection's own private field name.
            typeof(TBConnection).GetField("_jobs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Jobs(connection));
            // the settings table the feature explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            // ID is the numeric primary key; the other five columns are nullable text of length
            // 200.
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        /// <summary>
        /// Writes a private document field by name; an unknown name makes GetField return null and
        /// the call throw.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// Pools are cleared after the connections close, since a pooled SQLite handle can hold a
        /// file open and block its deletion.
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
        public void TheWebUndoExplorer_OffersTheUndoOfTheJobsModificationsInPlaceOfTheDelete()
        {
            // the web undo window (FormUndoJob.Web) shows this controller; the web explorer control it
            // holds is the web client's and is not built on the desktop
            var data = new FeatureExplorerData { RootNodeText = "Modifications" };
            // A new, unsaved Job over the test connection is all the controller gets for building
            // its actions.
            var controller = new DeleteModificationsFeatureExplorerControllerWeb(document, data, new Job(connection));

            // InitActions is called directly; the order of the IDs it returns matters, since the
            // last one is checked.
            var ids = controller.InitActions().Select(a => a.Id).ToList();

            Assert.DoesNotContain("TB_ACT_DELETE", ids);
            Assert.Equal("TB_JOBMANAGER_ACT_DELETE_MODIFICATION", ids.Last());
        }

        [Fact]
        public void TheWebConflictExplorer_DropsTheDeleteActionAndEndsWithTheUndoOfTheModification()
        {
            // Conflict data with an empty category list, so the actions are built without any
            // conflict to show.
            var data = new ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>>(new List<ConflictExplorerCategory<ConflictExplorerNode>>());
            var controller = new ConflictExplorerControllerWeb(document, data);

            var ids = controller.InitActions().Select(a => a.Id).ToList();

            Assert.DoesNotContain("TB_ACT_DELETE", ids);
            // Like the undo explorer, the conflict explorer leaves out the general delete and ends
            // with the undo of the modification.
            Assert.Equal("TB_JOBMANAGER_ACT_DELETE_MODIFICATION", ids.Last());
        }
    }
}
