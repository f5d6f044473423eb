/*
 * Checks how AutoCADFactoryAPI.GetAssetBlock turns an asset moniker into a block in a document.
 * The constructor overwrites the asset catalog beside the AssetDataService assembly with a
 * two-family catalog and writes pump.dwg next to it; Dispose restores the saved catalog text and
 * deletes the drawing, so the tests alter files in the build output while they run. Moniker builds
 * the XML asset id the API reads, adding a variant name only when one is given.
 */
using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.FactoryApiCurrency;
using Xunit;

namespace Autodesk.Factory.FactoryAPI.Tests
{
    public class AutoCADFactoryAPITests : IDisposable
    {
        private const string Pump = "0b4c2a6e-3f0d-4d7a-9a53-2f1f6f1d3c11";
        private const string Sketch = "6f0f1a52-8d8b-4c25-b7a6-8b6c1f0f2e22";
        /// <summary>
        /// CodeBase is a URI, so Uri.LocalPath turns it into a file system path before taking the
        /// folder.
        /// </summary>
        private static readonly string folder = Path.GetDirectoryName(new Uri(typeof(AssetDataService).Assembly.CodeBase).LocalPath);
        private readonly string catalog = Path.Combine(folder, AssetDataService.CatalogFileName);
        private readonly string shipped;
        private readonly string drawing = Path.Combine(folder, "pump.dwg");
        private readonly Document document = new Document(new Database(true, false));

        public AutoCADFactoryAPITests()
        {
            // The catalog's text is saved before it's overwritten so Dispose can put it back.
            shipped = File.ReadAllText(catalog);
            File.WriteAllText(catalog,
                "<AssetCatalog><Family Id='" + Pump + "' Name='Pump' DwgFilePath='pump.dwg'/>" +
                "<Family Id='" + Sketch + "' Name='Sketch' DwgFilePath=''/></AssetCatalog>");
            File.WriteAllText(drawing, "drawing");
        }

        public void Dispose()
        {
            File.WriteAllText(catalog, shipped);
            File.Delete(drawing);
        }

        private static string Moniker(string id, string name, string variant = null) =>
            "<ApiAssetId><ID>" + id + "</ID><Name>" + name + "</Name>" +
            (variant == null ? "" : "<VariantName>" + variant + "</VariantName>") + "</ApiAssetId>";

        [Fact]
        public void AssetBlockIsDefinedOncePerVariantFromTheCatalogDrawing()
        {
            ObjectId block = AutoCADFactoryAPI.GetAssetBlock(document, Moniker(Pump, "Pump"));
            Assert.False(block.IsNull);
            // The same moniker gives the same block and a variant gives another, so a block is
            // defined once per asset and variant.
            Assert.Equal(block, AutoCADFactoryAPI.GetAssetBlock(document, Moniker(Pump, "Pump")));
            Assert.NotEqual(block, AutoCADFactoryAPI.GetAssetBlock(document, Moniker(Pump, "Pump", "Large")));
        }

        [Fact]
        public void UnreadableMonikerMissingAssetAndMissingDrawingAreReportedApart()
        {
            // A plain string isn't a moniker, a new random id isn't in the catalog, and Sketch has
            // no drawing; each throws FactoryApiException.
            var invalid = Assert.Throws<FactoryApiException>(() => AutoCADFactoryAPI.GetAssetBlock(document, "pump"));
            var missing = Assert.Throws<FactoryApiException>(() => AutoCADFactoryAPI.GetAssetBlock(document, Moniker(Guid.NewGuid().ToString(), "Valve")));
            var no2D = Assert.Throws<FactoryApiException>(() => AutoCADFactoryAPI.GetAssetBlock(document, Moniker(Sketch, "Sketch")));
            Assert.Contains("Valve", missing.Message);
            Assert.Contains("Sketch", no2D.Message);
            // With the asset names removed the texts still differ, so a missing asset and a
            // missing drawing get different messages.
            Assert.NotEqual(missing.Message.Replace("Valve", ""), no2D.Message.Replace("Sketch", ""));
            Assert.False(string.IsNullOrEmpty(invalid.Message));
            // A null document is an argument error rather than a FactoryApiException.
            Assert.Throws<ArgumentNullException>(() => AutoCADFactoryAPI.GetAssetBlock(null, Moniker(Pump, "Pump")));
        }
    }
}
