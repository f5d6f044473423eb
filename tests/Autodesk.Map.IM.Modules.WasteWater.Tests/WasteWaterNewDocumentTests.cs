using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The waste water data model on a new document, as the structure update reads it there: the base model and the
    /// eight versions the plug-in hangs its events on; the import documents'
    /// plug-in reads the same model under its own code. (The conventional steps are gathered by reflection over the
    /// module's assembly, which under Mono stops at its WPF types, so the install is not run here; see the README.)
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

        [Fact]
        public void TheModelsLatestVersionIsReadFromItsFile()
        {
            // as the New dialog's module list reads a data model file without loading its version graph
            IDataModelInfo info;
            using (var stream = typeof(WasteWaterUpdatePlugIn).Assembly.GetManifestResourceStream("Autodesk.Map.IM.Modules.WasteWater.WasteWaterDataModel.genx.gz"))
                Assert.True(VersionGraph.TryLoadSimple(stream, out info));
            Assert.Equal(new System.Version(7, 0, 3), info.MaxVersion);
        }
    }
}
