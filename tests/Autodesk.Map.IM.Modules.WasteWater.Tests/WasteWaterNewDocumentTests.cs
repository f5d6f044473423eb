using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The waste water data model on a new document, as the structure update reads it there: the base model and the
    /// eight versions the plug-in hangs its events on; the import documents'
    /// plug-in reads the same model under its own code. (The conventional steps are gathered by reflection over the
    /// module's assembly, which under Mono stops at its WPF types; installing it stops in the document model; see the README.)
    /// </summary>
    public class WasteWaterNewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static WasteWaterNewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelsVersionsJoinTheConventionalSteps()
        {
            var plugIns = UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is WasteWaterUpdatePlugIn, e => true).ToList();
            var plugIn = plugIns.Single(p => p.GetType() == typeof(WasteWaterUpdatePlugIn));
            Assert.Equal(new DMCodeNumber(2, 2, 0), plugIn.DataModelCode);
            Assert.Equal(new DMCodeNumber(2, 2, 20), plugIns.OfType<WasteWaterUpdatePlugInForImportDocument>().Single().DataModelCode);

            // the versions AttachVersionEvents indexes (it throws on a missing one), after the base that the first
            // conventional step (1.0.4) works on
            var versions = ((XmlBasedDocumentStructureUpdatePlugIn)plugIn).DataModelInfo.GetVersionGraph().UpdateVersions.Select(v => v.Version).ToList();
            Assert.Equal(new[] { "1.0.0", "1.0.12", "3.0.10", "3.0.11", "3.0.21", "4.0.1", "5.0.10", "6.0.6", "7.0.3" }, versions.Select(v => v.ToString()));
        }
    }
}
