/*
 * Builds a document on new SQLite workspace and system files with a TB_SETTINGS table and sets its
 * private fields by reflection. The tests check that the plug-in file yields the jobs checker's
 * document plug-in and that the admin page stores its switch for all users. Dispose closes both
 * connections and clears the SQLite pool before deleting the files.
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
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.TopologyJobsChecker.Tests
{
    /// <summary>
    /// The topology jobs checker's plug-in entry and its settings page, on a document of an SQLite workspace.
    /// </summary>
    public class TopologyJobsCheckerTests : IDisposable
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

        static TopologyJobsCheckerTests()
        {
            // The product is set only while it is unknown, so a product already set in the same
            // process stays.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // The data access layers and plug-ins are found through the tbp files in the test's
            // own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public TopologyJobsCheckerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The constructor is non-public, so Activator is called with NonPublic binding flags.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // the settings table the page keeps its switch in
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // The document's settings are bound to the user name "user".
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
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void ThePlugInFileRegistersTheDocumentPlugIn()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.TopologyJobsChecker.tbp")));

            // Single fails unless the file defines exactly one document plug-in, and the instance
            // created from it must be the checker's plug-in type.
            Assert.IsType<TopologyJobsCheckerDocumentPlugin>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
        }

        [Fact]
        public void TheSettingsPage_StoresTheSwitchOffOfTheChecksForAllUsers()
        {
            // The switch reads as false while nothing is stored.
            Assert.False(TopologyJobsCheckerAdminPage.GetTopologyChecksDisabled(document));

            TopologyJobsCheckerAdminPage.SetTopologyChecksDisabled(document, true);
            Assert.True(TopologyJobsCheckerAdminPage.GetTopologyChecksDisabled(document));
            // A second settings object for another user reads the value back with AllUsers
            // dependency and a default of false, so true proves the value was stored for all users
            // and not only for "user".
            Assert.True(new Settings.Database((Data.Provider.Connection)connection, "another user").ReadBoolean("TopologyAndJobs", "AreaTopologyChecksOnJobChangesDisabled", Settings.Dependency.AllUsers, false));
        }
    }
}
