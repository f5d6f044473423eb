/*
 * Runs the waste-water update steps on a new SQLite document for each test, since xUnit creates a
 * new instance per fact. The constructor creates the file and opens it simply. It creates
 * TB_WORKFLOW with an acquisition parent row (ID 1) and writes a new WorkflowList into the
 * connection's private field, so connection.Workflows finds workflows by name. Tests add rows, run
 * Version20002 or Version20003 through Init and then UpdateStructure or AddOrUpdateWorkflow, and
 * read the result back by name. Dispose closes the connection, clears the SQLite pools and deletes
 * the file.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.WasteWater.DataModel;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The module's document plug-in, found through its plug-in file, the 2.0.3 step, which
    /// puts the acquisition workflow's house-connection removal in place of the old one, and the
    /// classification workflow as the update steps register it.
    /// </summary>
    public class WasteWaterWorkflowTests : IDisposable
    {
        /// <summary>
        /// The document's SQLite file; Dispose deletes it only after the connection is closed and
        /// the pools are cleared.
        /// </summary>
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        /// <summary>
        /// Static, so the search folder is set once, before any test of the class asks TbpFile for
        /// its files.
        /// </summary>
        static WasteWaterWorkflowTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WasteWaterWorkflowTests()
        {
            // A new file for every test instance, so no rows inserted by one fact are seen by
            // another.
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            // OpenSimple leaves the document's lists unloaded, which is why the workflow table is
            // created and a WorkflowList is set by reflection below.
            connection.OpenSimple();
            // the document's workflow table, as a full open lists it
            Execute("create table TB_WORKFLOW (ID integer primary key, CAPTION varchar(255), IS_SYSTEM integer, NAME varchar(255), PARENT_ID integer, PICTURE varchar(255), PRIORITY integer, SCRIPTCODE varchar(4000), TARGET varchar(1))");
            // Top-level parent (PARENT_ID -1) with ID 1; the 2.0.3 test's old workflow points at
            // ID 1, so its replacement can be checked to keep this parent.
            Execute("insert into TB_WORKFLOW (ID, CAPTION, IS_SYSTEM, NAME, PARENT_ID, PICTURE, PRIORITY, SCRIPTCODE, TARGET) values (1, 'Acquisition', 1, 'WW ACQUISITION ParentNode', -1, 'Workflow', 0, null, 'A')");
            // WorkflowList's constructor is not public, so Activator is given NonPublic | Instance
            // together with the connection as its only argument.
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(TBConnection).GetField("_workflowList", flags).SetValue(connection,
                Activator.CreateInstance(typeof(WorkflowList), flags, null, new object[] { connection }, null));
        }

        public void Dispose()
        {
            // Order matters: the connection closes first and the pooled SQLite handles are
            // released, because an open handle could make File.Delete fail.
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        private void Execute(string sql)
        {
            // Runs plain SQL on the document connection; here it only creates tables and inserts
            // seed rows.
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        [Fact]
        public void ThePlugInFileHandsTheWasteWaterWorkflowsToTheDocument()
        {
            // Single throws unless the output folder holds exactly one file of that name, so the
            // test also checks that the plug-in file is copied beside the assemblies.
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.WasteWater.tbp");
            var document = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true).Single();
            // The plug-in holds the import wizard's WPF window, which Mono cannot load, so the class
            // the file names is checked rather than created.
            Type type = document.GetOrLoadAssembly().GetType(document.Namespace + "." + document.ClassName, true);
            // The type is compared by full name and base-type name, which needs only the type's
            // metadata and no instance of it.
            Assert.Equal("Autodesk.Map.IM.Modules.WasteWater.DocumentPlugIn", type.FullName);
            Assert.Equal("Autodesk.Map.IM.Forms.DocumentPlugIn", type.BaseType.FullName);
        }

        [Fact]
        public void The20003Step_ReplacesTheOldHouseConnectorRemoval_KeepingItsPriority()
        {
            // Old name HouseConnectorRemove with priority 9 under parent 1; the step should drop
            // it and add HouseConnectionRemove in its place.
            Execute("insert into TB_WORKFLOW (ID, CAPTION, IS_SYSTEM, NAME, PARENT_ID, PICTURE, PRIORITY, SCRIPTCODE, TARGET) values (2, 'Remove house connector', 1, 'WW ACQUISITION HouseConnectorRemove', 1, 'Workflow', 9, null, 'C')");
            // Init receives the connection and two nulls; UpdateStructure then applies the step's
            // changes to TB_WORKFLOW.
            var step = new Version20003();
            step.Init(connection, null, null);
            step.UpdateStructure();

            Assert.False(connection.Workflows.Contains("WW ACQUISITION HouseConnectorRemove"));
            Workflow workflow = connection.Workflows["WW ACQUISITION HouseConnectionRemove"];
            Assert.NotNull(workflow);
            // Priority 9 carried over from the replaced row shows that the old priority is kept
            // rather than reset.
            Assert.Equal(9, workflow.Priority);
            Assert.Equal("WW ACQUISITION ParentNode", workflow.ParentWorkflow.Name);
            // The script names the workflow class and method that it calls.
            Assert.Contains("AcquisitionWorkflows", workflow.ScriptCode);
            Assert.Contains("HouseConnectionRemove", workflow.ScriptCode);
        }

        [Fact]
        public void TheClassifyWorkflow_IsRegisteredUnderTheClassificationNode()
        {
            // as CreateOrReplaceWorkflows registers it, with the captions of the module's resources
            Execute("insert into TB_WORKFLOW (ID, CAPTION, IS_SYSTEM, NAME, PARENT_ID, PICTURE, PRIORITY, SCRIPTCODE, TARGET) values (3, 'Classification', 1, 'WW CLASSIFICATION ParentNode', -1, 'Workflow', 3, null, 'A')");
            // Only Init is called here; the single workflow is registered directly instead of
            // through UpdateStructure.
            var step = new Version20003();
            step.Init(connection, null, null);
            // The caption is looked up in the module assembly's Resources, which is where
            // "Classify import" comes from.
            var resources = new System.Resources.ResourceManager("Autodesk.Map.IM.Modules.WasteWater.Properties.Resources", typeof(Version20003).Assembly);
            // Registers the Classify workflow of a new ClassificationWorkflows; its parent is the
            // classification node inserted above as ID 3.
            step.AddOrUpdateWorkflow(new Workflows.ClassificationWorkflows().Classify, resources);

            Workflow workflow = connection.Workflows["WW CLASSIFICATION ClassifyImport"];
            Assert.NotNull(workflow);
            Assert.Equal("WW CLASSIFICATION ParentNode", workflow.ParentWorkflow.Name);
            Assert.Equal("Classify import", workflow.Caption);
            Assert.Contains("ClassificationWorkflows", workflow.ScriptCode);
        }

        [Fact]
        public void The20002Step_RecreatesTheModulesWorkflowsUnderTheirFourNodes()
        {
            // Only the acquisition parent row exists beforehand; the step must create all four
            // nodes and the workflows beneath them.
            var step = new Version20002();
            step.Init(connection, null, null);
            step.UpdateStructure();

            // The node name is passed as the assertion message, so a failure shows which parent is
            // missing.
            foreach (string node in new[] { "WW ACQUISITION", "WW ANALYSIS", "WW REPORT", "WW CLASSIFICATION" })
                Assert.True(connection.Workflows.Contains(node + " ParentNode"), node);
            Assert.Equal("WW ACQUISITION ParentNode", connection.Workflows["WW ACQUISITION HouseConnectionRemove"].ParentWorkflow.Name);
            Assert.Equal("WW CLASSIFICATION ParentNode", connection.Workflows["WW CLASSIFICATION ClassifyImport"].ParentWorkflow.Name);
        }

        [Fact]
        public void The20003Step_WithoutTheOldWorkflow_AddsNone()
        {
            // No old HouseConnectorRemove row exists, so the step has nothing to replace, and the
            // new name must stay absent.
            var step = new Version20003();
            step.Init(connection, null, null);
            step.UpdateStructure();

            Assert.False(connection.Workflows.Contains("WW ACQUISITION HouseConnectionRemove"));
        }
    }
}
