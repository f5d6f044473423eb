/*
 * Drives the GAEB plugin exporters and importer, found by TakeoffPluginUtilities, through a
 * temporary .x81 file. The exporter is called in order: Prepare, BeginNode, SendData,
 * DataSendComplete and EndNode for each node, then Close. The importer is then called in order:
 * Validate, Prepare, Import and Close, reading the file back into a TakeoffTemplateImportRoot. The
 * tests check the read-back tree, names, units and unit-price parts, including under a
 * comma-decimal culture. They also check that a deeply nested category stays in place, and that
 * foreign XML and an unwritable path are rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Plugin;
using Xunit;

namespace Autodesk.Takeoff.Plugin.GAEB.Tests
{
    public class GaebTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps each test's export file apart.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "gaeb-" + Guid.NewGuid().ToString("N") + ".x81");

        public void Dispose()
        {
            File.Delete(mFile);
        }

        /// <summary>
        /// Single requires exactly one exporter with this name and throws if none or several match.
        /// </summary>
        private static ITakeoffPluginExporter Exporter(string name)
        {
            return TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Exporter)
                .OfType<ITakeoffPluginExporter>().Single(e => e.Name == name);
        }

        /// <summary>
        /// Exactly one importer plugin must be found.
        /// </summary>
        private static ITakeoffPluginImporter Importer()
        {
            return TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Importer)
                .OfType<ITakeoffPluginImporter>().Single();
        }

        /// <summary>
        /// Each item node sends its code, a description made from the code, its quantity, its units
        /// and then any costs. DataSendComplete closes the data before EndNode closes the node.
        /// </summary>
        private static void SendItem(ITakeoffPluginExporter exporter, string code, double quantity, string units, IDictionary<TakeoffExporterNodeDataItem, double> costs)
        {
            exporter.BeginNode(code, TakeoffExporterNodeType.eNodeType_Item);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Code, code);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Description, "Details of " + code);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Quantity, (object)quantity);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Units, units);
            foreach (KeyValuePair<TakeoffExporterNodeDataItem, double> cost in costs)
            {
                exporter.SendData(cost.Key, (object)cost.Value);
            }
            exporter.DataSendComplete();
            exporter.EndNode();
        }

        /// <summary>
        /// Writes one project node holding one category, "Walls", with two items. The two closing
        /// EndNode calls close the category first, then the project. Close is where the file is
        /// written.
        /// </summary>
        private TakeoffTemplateImportRoot Export(ITakeoffPluginExporter exporter, IDictionary<TakeoffExporterNodeDataItem, double> costs)
        {
            exporter.Prepare(mFile, null);
            exporter.BeginNode("Project", TakeoffExporterNodeType.eNodeType_Project);
            exporter.DataSendComplete();
            exporter.BeginNode("Walls", TakeoffExporterNodeType.eNodeType_Category);
            exporter.DataSendComplete();
            SendItem(exporter, "5 - Drywall", 12.5, "sq. m", costs);
            SendItem(exporter, "Studs", 40, "ea", costs);
            exporter.EndNode();
            exporter.EndNode();
            exporter.Close();

            ITakeoffPluginImporter importer = Importer();
            // The file must pass Validate before it is imported.
            Assert.True(importer.Validate(mFile));
            TakeoffTemplateImportRoot root = new TakeoffTemplateImportRoot();
            importer.Prepare(mFile, true);
            importer.Import(mFile, root);
            importer.Close();
            return root;
        }

        [Fact]
        public void TemplateExportReadsBackAsGroupsAndItems()
        {
            TakeoffTemplateImportRoot root = Export(Exporter("GAEB Template"), new Dictionary<TakeoffExporterNodeDataItem, double>());

            Assert.Equal(mFile, root.Path);
            // The template comes back with "$" as its currency.
            Assert.Equal("$", root.TemplateCurrency);
            TakeoffTemplateImportGroup walls = (TakeoffTemplateImportGroup)root.Children.Single();
            // The category reads back with a running number before its name.
            Assert.Equal("1 - Walls", walls.Name);

            TakeoffTemplateImportAreaItem drywall = (TakeoffTemplateImportAreaItem)walls.Children[0];
            // "5 - Drywall" already starts with a number and dash and keeps its name; "Studs",
            // second in the category, reads back as "2 - Studs".
            Assert.Equal("5 - Drywall", drywall.Name);
            // The "sq. m" unit makes the item read back as an area item; "ea" below makes a count
            // item.
            Assert.Equal("Area", drywall.Quantity2Type);
            Assert.Equal("sq. m", drywall.QuantityUOM2);
            // Trim is needed because the remarks read back may carry surrounding whitespace.
            Assert.Equal("Details of 5 - Drywall", drywall.Remarks.Trim());
            Assert.Same(walls, drywall.Parent);

            TakeoffTemplateImportCountItem studs = (TakeoffTemplateImportCountItem)walls.Children[1];
            Assert.Equal("2 - Studs", studs.Name);
            Assert.Equal("ea", studs.QuantityUOM2);
        }

        [Fact]
        public void WorkbookExportCarriesUnitPriceComponents()
        {
            // Besides the total cost, each of the five unit-price parts gets its own value so a
            // swap between parts would show.
            Dictionary<TakeoffExporterNodeDataItem, double> costs = new Dictionary<TakeoffExporterNodeDataItem, double>
            {
                { TakeoffExporterNodeDataItem.Cost, 100 },
                { TakeoffExporterNodeDataItem.UnitTime, 1.5 },
                { TakeoffExporterNodeDataItem.UnitMaterial, 2 },
                { TakeoffExporterNodeDataItem.UnitLabor, 3 },
                { TakeoffExporterNodeDataItem.UnitSubcontractor, 4 },
                { TakeoffExporterNodeDataItem.UnitEquipment, 5 },
            };
            TakeoffTemplateImportRoot root = Export(Exporter("GAEB Workbook"), costs);

            TakeoffTemplateImportItem item = (TakeoffTemplateImportItem)((TakeoffTemplateImportGroup)root.Children.Single()).Children[0];
            // UnitMaterial is read back into UnitCost; the other parts keep their order: time,
            // labour, subcontractor, equipment.
            Assert.Equal(new[] { 1.5, 2, 3, 4, 5 }, new[] { item.TimeCost, item.UnitCost, item.LaborCost, item.SubcontractorCost, item.EquipmentCost });
        }

        [Fact]
        public void UnitPriceComponentsReadBackUnderACultureWithCommaDecimals()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so 1.5 and 2.25 coming back unchanged shows the
            // numbers are not written and read in the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Dictionary<TakeoffExporterNodeDataItem, double> costs = new Dictionary<TakeoffExporterNodeDataItem, double>
                {
                    { TakeoffExporterNodeDataItem.Cost, 100 },
                    { TakeoffExporterNodeDataItem.UnitTime, 1.5 },
                    { TakeoffExporterNodeDataItem.UnitMaterial, 2.25 },
                };
                TakeoffTemplateImportItem item = (TakeoffTemplateImportItem)((TakeoffTemplateImportGroup)Export(Exporter("GAEB Workbook"), costs).Children.Single()).Children[0];
                Assert.Equal(new[] { 1.5, 2.25 }, new[] { item.TimeCost, item.UnitCost });
            }
            finally
            {
                // CurrentCulture is per thread and is put back even when an assertion fails, so
                // later tests on the thread are unaffected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WorkbookExportWritesMissingUnitPriceComponentsAsZero()
        {
            // Only material is given; time, labour, subcontractor and equipment must read back as
            // 0.
            Dictionary<TakeoffExporterNodeDataItem, double> costs = new Dictionary<TakeoffExporterNodeDataItem, double>
            {
                { TakeoffExporterNodeDataItem.Cost, 100 },
                { TakeoffExporterNodeDataItem.UnitMaterial, 2 },
            };
            TakeoffTemplateImportRoot root = Export(Exporter("GAEB Workbook"), costs);

            TakeoffTemplateImportItem item = (TakeoffTemplateImportItem)((TakeoffTemplateImportGroup)root.Children.Single()).Children[0];
            Assert.Equal(new[] { 0, 2, 0, 0, 0.0 }, new[] { item.TimeCost, item.UnitCost, item.LaborCost, item.SubcontractorCost, item.EquipmentCost });
        }

        [Fact]
        public void CategoriesNestedPastEightLevelsLeaveLaterCategoriesInPlace()
        {
            ITakeoffPluginExporter exporter = Exporter("GAEB Template");
            exporter.Prepare(mFile, null);
            exporter.BeginNode("Project", TakeoffExporterNodeType.eNodeType_Project);
            exporter.DataSendComplete();
            // Eight categories are nested one inside another under the project.
            for (int level = 1; level <= 8; level++)
            {
                exporter.BeginNode("Level " + level, TakeoffExporterNodeType.eNodeType_Category);
                exporter.DataSendComplete();
            }
            // Closes all eight so "Doors" begins again directly under the project.
            for (int level = 1; level <= 8; level++)
            {
                exporter.EndNode();
            }
            exporter.BeginNode("Doors", TakeoffExporterNodeType.eNodeType_Category);
            exporter.DataSendComplete();
            SendItem(exporter, "Frames", 4, "ea", new Dictionary<TakeoffExporterNodeDataItem, double>());
            exporter.EndNode();
            exporter.EndNode();
            exporter.Close();

            TakeoffTemplateImportRoot root = new TakeoffTemplateImportRoot();
            ITakeoffPluginImporter importer = Importer();
            importer.Prepare(mFile, true);
            importer.Import(mFile, root);
            importer.Close();
            // Only the top level is checked: the deep chain starts with "1 - Level 1", and "Doors"
            // follows it as "2 - Doors".
            Assert.Equal(new[] { "1 - Level 1", "2 - Doors" }, root.Children.Select(c => c.Name).ToArray());
        }

        [Fact]
        public void ForeignXmlIsNotAcceptedAndEmptyExportFails()
        {
            // The DP element is present, but the root element is not GAEB, so Validate refuses the
            // file.
            File.WriteAllText(mFile, "<Other><Award><DP>81</DP></Award></Other>");
            Assert.False(Importer().Validate(mFile));

            ITakeoffPluginExporter exporter = Exporter("GAEB Template");
            // mFile now exists as a file, so a path beneath it cannot be written. Prepare still
            // accepts it, and the error only surfaces when Close writes.
            exporter.Prepare(Path.Combine(mFile, "missing", "out.x81"), null);
            TakeoffExportException error = Assert.Throws<TakeoffExportException>(() => exporter.Close());
            Assert.Equal(TakeoffExportException.eError.eError_WriteFile, error.Error);
        }
    }
}
