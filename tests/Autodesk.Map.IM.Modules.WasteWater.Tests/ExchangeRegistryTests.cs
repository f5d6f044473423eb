/*
 * Supplies a stub waste-water plug-in, stub exporters and a stub importer, and tests the exchange
 * registry, which maps a format name to a type and creates a new instance for each request. The
 * plug-in's registration adds TestExporter and TestImporter. The second test adds more exporters
 * through the same static registry, so the first test checks names only with Contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Tools.Threading;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// A waste-water plug-in, as an exchange module ships one: the test's tbp registers it, and the
    /// exchange registry runs its registration when it is first asked.
    /// </summary>
    public class TestExchangePlugIn : WastewaterPlugIn
    {
        /// <summary>
        /// Registers one exporter and one importer by type; the registry later creates them by
        /// name.
        /// </summary>
        protected override void RegisterWastewaterTypes()
        {
            ExchangeRegistry.RegisterExporter<TestExporter>();
            ExchangeRegistry.RegisterImporter<TestImporter>();
        }
    }

    /// <summary>
    /// A stub exporter whose Name is virtual, so subclasses can register under other names. It
    /// accepts any features and reports success without writing anything.
    /// </summary>
    public class TestExporter : IExporter
    {
        public virtual string Name => "Test format";
        public bool RequiresPropertyNameNumber => false;
        public TBConnection Connection { get; set; }
        public Export Metadata { get; set; }
        public DirectoryInfo Directory { get; set; }
        public string FileName { get; set; }
        public ExchangeScope Scope { get; set; }

        public bool ReviewFeaturesToExport(MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> features, out string message)
        {
            message = null;
            return true;
        }

        public bool Export(MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> features, IStatusDisplay statusDisplay, ExchangeResult result) => true;
    }

    /// <summary>
    /// Has an empty name, which registration is expected to refuse.
    /// </summary>
    public class NamelessExporter : TestExporter
    {
        public override string Name => string.Empty;
    }

    public class OtherTestExporter : TestExporter
    {
        public override string Name => "Other format";
    }

    /// <summary>
    /// Shares its name with OtherTestExporter to show that the later registration wins.
    /// </summary>
    public class OtherTestExporterUnderSameName : TestExporter
    {
        public override string Name => "Other format";
    }

    /// <summary>
    /// A stub importer that validates to null, allows one file and reports success at every step.
    /// </summary>
    public class TestImporter : IImporter
    {
        public string Name => "Test import";
        public string FileOpenDialogFilter => "*.txt|*.txt";
        public int MaxNumberOfFiles => 1;
        public IList<FileInfo> Files { get; } = new List<FileInfo>();
        public IDictionary<FileInfo, string> MediaFiles { get; } = new Dictionary<FileInfo, string>();
        public FeatureFactory FeatureFactory { get; set; }
        public TBConnection MainConnection { get; set; }
        public ValidateResult Validate() => null;
        public bool FillImportData(Import import) => true;
        public bool Import(ProducerCallback<FeatureItem> callback, Import import, IStatusDisplay statusDisplay, ExchangeResult result) => true;
        public void AfterImportModifications(Import import, TBConnection connection, IStatusDisplay statusDisplay)
        {
        }
    }

    /// <summary>
    /// The exchange registry, through which the export workflow and the import wizard find the file formats that
    /// waste-water plug-ins register.
    /// </summary>
    public class ExchangeRegistryTests
    {
        /// <summary>
        /// Points tbp lookup at the test output directory, so the registry finds the test's tbp and
        /// its plug-in.
        /// </summary>
        static ExchangeRegistryTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void FormatsOfPlugInsInTheTbpAreOfferedAndEachRequestGetsANewInstance()
        {
            Assert.Contains("Test format", ExchangeRegistry.RegisteredExporters);
            Assert.Contains("Test import", ExchangeRegistry.RegisteredImporters);

            IExporter first = ExchangeRegistry.CreateExporterInstance("Test format");
            IExporter second = ExchangeRegistry.CreateExporterInstance("Test format");
            Assert.IsType<TestExporter>(first);
            // Two calls give two instances, so setting Connection or FileName on one does not
            // change the other.
            Assert.NotSame(first, second);
            Assert.IsType<TestImporter>(ExchangeRegistry.CreateImporterInstance("Test import"));
        }

        [Fact]
        public void UnknownNamesGiveNullEmptyNamesAndNamelessFormatsAreRefusedALaterTypeReplacesAnEarlier()
        {
            Assert.Null(ExchangeRegistry.CreateExporterInstance("No such format"));
            // Names match case-sensitively: "test import" finds nothing although "Test import" is
            // registered. An empty or null name throws instead of returning null.
            Assert.Null(ExchangeRegistry.CreateImporterInstance("test import"));
            Assert.Throws<ArgumentNullException>(() => ExchangeRegistry.CreateExporterInstance(string.Empty));
            Assert.Throws<ArgumentNullException>(() => ExchangeRegistry.CreateImporterInstance(null));

            Assert.Throws<NotSupportedException>(() => ExchangeRegistry.RegisterExporter<NamelessExporter>());
            // The refused type leaves no empty name in the list.
            Assert.DoesNotContain(string.Empty, ExchangeRegistry.RegisteredExporters);

            ExchangeRegistry.RegisterExporter<OtherTestExporter>();
            ExchangeRegistry.RegisterExporter<OtherTestExporterUnderSameName>();
            // Registering a second type under a name already in use replaces the first, so the
            // later type is the one created.
            Assert.IsType<OtherTestExporterUnderSameName>(ExchangeRegistry.CreateExporterInstance("Other format"));
        }
    }
}
