using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Modules.Water.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water data model on a new document, as the structure update reads it there: its versions, with the events
    /// the plug-in hangs on them, join the conventional steps into one ordered list, the base model first; and the
    /// report step imports the report that the installation's Template folder holds.
    /// (Installing the whole model stops outside the module, in the document model; see the README.)
    /// </summary>
    public class WaterNewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static WaterNewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelsVersionsJoinTheConventionalSteps()
        {
            var plugIn = (WaterUpdatePlugIn)UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is WaterUpdatePlugIn, e => true).Single();
            Assert.Equal(new DMCodeNumber(2, 4, 0), plugIn.DataModelCode);

            // the events on 3.0.3 and 5.0.0 are attached here: a version missing from the model throws
            var steps = plugIn.GetVersionSteps().Select(s => s.Version.ToString()).ToList();
            Assert.Equal(new VersionNumber(1, 0, 0).ToString(), steps[0]);
            Assert.Equal(new VersionNumber(1, 0, 2).ToString(), steps[1]);
            Assert.Contains(new VersionNumber(3, 0, 3).ToString(), steps);
            Assert.Equal(new VersionNumber(6, 0, 3), plugIn.GetLatestVersion());
        }

        [Fact]
        public void TheReportStepImportsTheInstalledReport()
        {
            var plugIn = (WaterUpdatePlugIn)UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is WaterUpdatePlugIn, e => true).Single();
            var step = new Version40002();
            step.Init(plugIn);
            step.UpdateStructure();
            using (var command = new Command("select CAPTION from TB_RPT_REPORT where NAME = 'Water Network Statistics'", document.Connection))
                Assert.Equal("Water network statistics", command.ExecuteScalar());
        }
    }
}
