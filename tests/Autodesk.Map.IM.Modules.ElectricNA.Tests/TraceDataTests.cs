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
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The trace options of the NA analysis workflows, saved to the settings of a document of an SQLite workspace
    /// and read back as the next run of the workflow reads them.
    /// </summary>
    public class TraceDataTests : IDisposable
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

        static TraceDataTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        }

        public TraceDataTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            // the document's settings table
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", attributes, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            typeof(DocumentImplementation).GetField("mSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private TraceData NewTraceData(WorkflowSupport support)
        {
            // as the analysis workflows make it, with both the include checkbox and the direction combo box enabled
            return new TraceData(support, "TraceData", "Autodesk.Map.IM.Modules.ElectricNA", "TraceData")
            {
                CheckboxIncludeStopFeatureEnabled = true,
                ComboBoxFlowDirectionEnabled = true,
            };
        }

        [Fact]
        public void TheIncludeFlagAndTheDirectionAreBothReadBackAsSaved()
        {
            var support = new WorkflowSupport(document, "Test");
            TraceData saved = NewTraceData(support);
            saved.IncludeStopFeatures = false;
            saved.TraceDirection = NetworkSearchTemplate.TraceDirection.Backward;
            saved.SaveSettings();

            TraceData read = NewTraceData(support);
            read.RetrieveSettings();

            Assert.False(read.IncludeStopFeatures);
            Assert.Equal(NetworkSearchTemplate.TraceDirection.Backward, read.TraceDirection);
        }
    }
}
