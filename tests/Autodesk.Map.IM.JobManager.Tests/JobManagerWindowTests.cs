/*
 * Drives the desktop job manager window and its undo and lease dialogs on a document built without
 * a log-in. The constructor opens a fresh SQLite workspace with a system connection and makes a
 * document through its non-public constructor. It then fills by reflection the private fields a
 * logged-in document would have: its connection, map logic and settings store, plus the
 * connection's job list. It also creates the settings table and sequence the settings store uses.
 * Dispose closes the connections, clears the SQLite pools and deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.JobManager.Desktop;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The job manager's window and the dialogs it opens (undo, lease; the historical view is not
    /// offered by the SQLite data access, whose job support leaves it unimplemented), on a document of an
    /// SQLite workspace.
    /// </summary>
    public class JobManagerWindowTests : IDisposable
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

        /// <summary>
        /// Process-wide setup: the product is set only while unknown, and plug-ins are looked up in
        /// the test output folder.
        /// </summary>
        static JobManagerWindowTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public JobManagerWindowTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            // Set writes private fields of the document directly, so each name passed must match
            // the document's own field exactly.
            Set("mConnection", connection);
            // the job list that loading the meta tables gives a job enabled connection
            typeof(TBConnection).GetField("_jobs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Jobs(connection));
            // the settings table the feature explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            // ID is the required numeric key; the five text columns are nullable and 200 long.
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // Map logic is created over the test connection, with null as its first argument.
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        /// <summary>
        /// Throws if no private instance field of that name exists, since GetField then returns
        /// null.
        /// </summary>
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

        /// <summary>
        /// Calls a private click handler directly, with a null sender and empty event args, so no
        /// button or shown form is needed; the handler must take exactly those two parameters.
        /// </summary>
        private static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void ThePlugInFileRegistersTheJobManagerCommandAndBar()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.JobManager.tbp")));

            Assert.IsType<DocumentPlugIn>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
            // Only the first fly-in is checked, so the file may declare more; the bar is disposed
            // with the block.
            using (var bar = Assert.IsType<JobManagerBar>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).First()).CreateInstance()))
            {
                Assert.Equal(DocumentFlyInCategory.ToolBar, bar.Category());
            }
        }

        [Fact]
        public void TheJobManagerWindow_IsOnePerDocumentAndNewAfterItWasClosed()
        {
            // Instance keeps one window per document: a second call returns the same object, and a
            // null document is refused.
            FormJobManager first = FormJobManager.Instance(document);
            Assert.Same(first, FormJobManager.Instance(document));
            Assert.Throws<ArgumentNullException>(() => FormJobManager.Instance(null));

            // Disposing the window makes the next call build a new one instead of returning the
            // disposed instance.
            first.Dispose();
            using (FormJobManager second = FormJobManager.Instance(document))
            {
                Assert.NotSame(first, second);
                Assert.False(second.IsDisposed);
            }
        }

        [Fact]
        public void TheUndoWindow_OffersTheUndoOfTheJobsModificationsInPlaceOfTheDelete()
        {
            var data = new FeatureExplorerData { RootNodeText = "Modifications" };
            var job = new Job(connection);
            using (var form = new FormUndoJob(document) { Advice = "Job 1" })
            {
                // The nested initializer sets ShowCategories on the Data object the controller
                // already holds, without assigning a new one.
                form.Controller = new DeleteModificationsFeatureExplorerController(document, data, job) { Data = { ShowCategories = true } };
                var ids = form.Controller.Actions.Select(a => a.Id).ToList();
                // The general delete action is absent, and the job's own undo action comes last in
                // the list.
                Assert.DoesNotContain("TB_ACT_DELETE", ids);
                Assert.Equal("TB_JOBMANAGER_ACT_DELETE_MODIFICATION", ids.Last());
                Assert.Equal("Job 1", form.Advice);
            }
        }

        [Fact]
        public void TheLeaseDialog_PrefillsTheEndOfTheDefaultLeaseAndConfirmsALeaseWithinTheLimit()
        {
            using (var form = new FormLeaseJob(document))
            {
                // The prefilled end falls on the last second of its day; the test does not depend
                // on which day that is.
                Assert.Equal(new TimeSpan(23, 59, 59), form.LeaseEnd.TimeOfDay);
                Assert.True(form.NewLeaseTime > TimeSpan.Zero);

                // The test expects ninety-nine days from now to be an accepted lease end, so the
                // OK handler closes the dialog with OK.
                form.LeaseEnd = DateTime.Now.AddDays(99);
                Click(form, "btnOk_Click");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
