/*
 * Builds an editor document over new SQLite workspace and system files, like the conflict explorer
 * tests, and adds what the job explorer reads. TB_INFO sets feature locking to 'P', TB_TOPOLOGY is
 * an empty table, and a topology list and a job list are written into the connection's private
 * fields. The map logic and the settings are set on the document last. The test checks that the
 * tbp yields a JobExplorerFlyIn. It then checks which action keys the controller creates, and in
 * what order. Dispose tears down both connections and deletes both files.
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
using Autodesk.Map.IM.JobManager.JobExplorer.Controller;
using Autodesk.Map.IM.JobManager.JobExplorer.Desktop;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The job explorer fly-in, which the tbp names, and its controller on a document of an SQLite workspace: the feature
    /// explorer's actions without the delete, with the job actions (lock and partial posting under manual locking).
    /// </summary>
    public class JobExplorerTests : IDisposable
    {
        /// <summary>
        /// Supplies the Documents collection for the document; logging out of the sys connection
        /// does nothing here.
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

        static JobExplorerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // the SQLite data access plug-in is found through its tbp in the test's own folder
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public JobExplorerTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // CreateInstance with NonPublic reaches the constructor that takes the application's
            // Documents.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            Set("mConnection", connection);
            // the settings table the explorer reads its zoom-on-click option from
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            // The settings sequence is created through the connection's structure support, with 1
            // as its second argument.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // a workspace with manual (pessimistic) feature locking
            var infoId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            // ID and VALUE_NUMBER are numeric; PARAM, VALUE_CHAR and COMMENTARY are text of length
            // 200.
            var infoColumns = new List<IAttribute> { infoId, schema.CreateAttribute("VALUE_NUMBER", true, DataType.Number, 10, 0, null, null) };
            infoColumns.AddRange(new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_INFO", infoColumns, "TB_INFO_PK", new[] { infoId }, null);
            // The row with ID 1031 holds the locking setting, and the test expects Lock and
            // PartialPosting and no CheckConflicts from it. The using block disposes the command
            // after it runs.
            using (var command = new Data.Provider.Command("insert into TB_INFO (ID, PARAM, VALUE_CHAR) values (1031, 'FEATURE_LOCKING', 'P')", connection))
                command.ExecuteNonQuery();
            // the document's (empty) topology list, which a full open of the connection loads
            var topologyId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            // Four text columns of length 200 and seven numeric columns with precision 10 and
            // scale 0 follow the ID.
            var topologyColumns = new List<IAttribute> { topologyId };
            topologyColumns.AddRange(new[] { "NAME", "CAPTION", "TYPE" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            topologyColumns.AddRange(new[] { "POINT_SNAP", "SPATIAL_TOLERANCE", "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "POLY_LINEARIZE", "INITIALIZED", "DEFAULT_FLOW" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable("TB_TOPOLOGY", topologyColumns, "TB_TOPOLOGY_PK", new[] { topologyId }, null);
            // The topology list and the job list are set into the connection's private fields
            // after the tables are created.
            typeof(TBConnection).GetField("_topologies", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Doc.Topologies.TopologyList(connection));
            typeof(TBConnection).GetField("_jobs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Jobs3.Jobs(connection));
            // The map logic is created from the connection with null as its first argument.
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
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

        [Fact]
        public void TheJobExplorer_OffersTheJobActionsOfManualLocking()
        {
            // Every document fly-in defined in the tbp is instantiated, and at least one must be a
            // JobExplorerFlyIn.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.JobManager.tbp")));
            Assert.Contains(tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Select(d => new Forms.PlugIn(d).CreateInstance()), p => p is JobExplorerFlyIn);

            // The nested using blocks dispose the controller first and the control after it.
            using (var control = new FeatureExplorerUserControl(true))
            using (var controller = new JobExplorerController(document, control))
            {
                // Only the keys of the created actions are compared.
                var ids = controller.CreateActions().Select(a => a.Key).ToList();
                Assert.DoesNotContain("TB_ACT_DELETE", ids);
                Assert.Contains(JobExplorerController.CreateJob, ids);
                Assert.Contains(JobExplorerController.ChangeState, ids);
                Assert.Contains(JobExplorerController.Lock, ids);
                Assert.Contains(JobExplorerController.PartialPosting, ids);
                // With this locking setting, the conflict check is not offered.
                Assert.DoesNotContain(JobExplorerController.CheckConflicts, ids);
                // The last two keys must be the partial rollback and then the full rollback, in
                // that order.
                Assert.Equal(new[] { JobExplorerController.PartialRollback, JobExplorerController.FullRollback }, ids.Skip(ids.Count - 2));

            }
        }
    }
}
