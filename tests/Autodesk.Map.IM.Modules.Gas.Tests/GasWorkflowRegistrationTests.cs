/*
 * Runs the 1.0.9 step on a simple SQLite connection with a hand-made TB_WORKFLOW table. It uses a
 * subclass that records each workflow's name and script instead of writing them. The constructor
 * sets the connection's private workflow list by reflection after the table exists, and Dispose
 * releases the pools and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Gas.DataModel;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Gas.Tests
{
    /// <summary>
    /// The 1.0.9 step registers the gas acquisition workflows from their method descriptions: each gets its
    /// described name and a script that calls the method on AcquisitionWorkflows.
    /// </summary>
    public class GasWorkflowRegistrationTests : IDisposable
    {
        /// <summary>
        /// Overrides AddOrUpdateWorkflow so nothing is written to the table; because Dictionary.Add
        /// throws on a repeated key, registering the same workflow name twice fails the test.
        /// </summary>
        private sealed class RecordingStep : Version10009
        {
            public readonly Dictionary<string, string> Scripts = new Dictionary<string, string>();

            public override Workflow AddOrUpdateWorkflow(string workflowName, string caption, Workflow parentWorkflow, string picture, long priority, string scriptCode, bool isSystem, Workflow.ExecutionTarget target)
            {
                Scripts.Add(workflowName, scriptCode);
                return null;
            }
        }

        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static GasWorkflowRegistrationTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public GasWorkflowRegistrationTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
            // the document's workflow table, as a full open lists it
            using (var command = new Command("create table TB_WORKFLOW (ID integer primary key, CAPTION varchar(255), IS_SYSTEM integer, NAME varchar(255), PARENT_ID integer, PICTURE varchar(255), PRIORITY integer, SCRIPTCODE varchar(4000), TARGET integer)", connection))
                command.ExecuteNonQuery();
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // The binding flags admit only non-public instance constructors of WorkflowList,
            // called with the connection as the only argument.
            typeof(TBConnection).GetField("_workflowList", flags).SetValue(connection,
                Activator.CreateInstance(typeof(WorkflowList), flags, null, new object[] { connection }, null));
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        [Fact]
        public void TheStepRegistersTheAcquisitionWorkflowsWithScriptsCallingThem()
        {
            var step = new RecordingStep();
            step.Init(connection, null, null);
            step.UpdateStructure();

            // The dictionary keys are workflow names, so seven entries means seven distinct names
            // were registered.
            Assert.Equal(7, step.Scripts.Count);
            foreach (var script in step.Scripts.Values)
                Assert.Contains("AcquisitionWorkflows", script);
            Assert.Contains(step.Scripts.Values, s => s.Contains("NetworkPipeCreation"));
        }
    }
}
