using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities.UOM;
using TakeoffFormula = Autodesk.Takeoff.Formula.Formula;

#pragma warning disable 618 // the entity factory is meant for the core's builders; the builders need the running program

namespace TakeoffExample
{
    /// <summary>
    /// Runs the jobs of the takeoff libraries (013 Utilities, 009 Common, 011 DataModel, 010 Core,
    /// 012 Plugin.GAEB) that the takeoff program (AutodeskTakeoff) does not show:
    /// reads a unit and converts a value, checks and evaluates a quantity formula, works out a
    /// takeoff object's quantity and its item's costs, then exports the item to a GAEB file in a
    /// temp folder and imports it back. Usage: TakeoffExample (no arguments).
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // Units of measure: the text a user types, then a value converted between units.
            UnitType type;
            UnitOfMeasurement feet = UOMStringConverter.ConvertStringToUOM("ft", out type);
            IOverridableValue length = ValueFactory.CreateLinearValue(25, feet);
            Console.WriteLine("Units: 'ft' reads as {0} ({1}); 25 ft = {2} in = {3:0.###} m", feet, type,
                length.GetValueAs(UnitOfMeasurement.Inches), length.GetValueAs(UnitOfMeasurement.Meters));

            // A linear takeoff object measured on a sheet, under its item and group.
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ((TakeoffEntity)group).AppendChild(item);
            ((TakeoffEntity)item).AppendChild(line);
            line.SetValue(TakeoffValueType.Length, length);

            // Formula: checked against the value names as the properties palette checks it, then evaluated.
            Collection<string> errors = new Collection<string>();
            IQuantity quantity;
            QuantityModifyHelper.GetFormulaChangedQuantity(null, line, TakeoffQuantityType.Quantity1, "=Lenght * 1.1", out quantity, ref errors);
            Console.WriteLine("Formula 'Lenght * 1.1' refused: {0}", errors.Single());
            QuantityModifyHelper.GetFormulaChangedQuantity(null, line, TakeoffQuantityType.Quantity1, "=Length * 1.1", out quantity, ref errors);
            string lengthName = TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Length);
            double result;
            new TakeoffFormula(quantity.Formula, null).Calculate(
                new Dictionary<string, double> { { lengthName, line.GetValue(TakeoffValueType.Length).Value } }, null, out result);
            Console.WriteLine("Formula '{0}' with {1} = 25 gives {2}", quantity.Formula, lengthName, result);

            // Quantity and costs: the new formula overrides the object's default one, so its result is
            // the override value; the item's unit costs then roll up to the item and its group.
            quantity.AssignTo(line.Quantity1);
            line.Quantity1.OverrideValue = result;
            item.MaterialCost.UnitCost = 2;
            item.MaterialCost.QuantityType = TakeoffQuantityType.Quantity1;
            item.LaborCost.UnitCost = 10;
            item.LaborCost.QuantityType = TakeoffQuantityType.One;
            IList<ITakeoffEntity> changed = new List<ITakeoffEntity>();
            TakeoffEntityValueUpdater.UpdateEntityValueForAddEntity(item, ref changed, null, new WorkbookEngine(false, null));
            Console.WriteLine("Quantity: {0} = {1} {2} ({8}); item material {3}, labor {4}, total {5}; group '{6}' total {7}",
                line.Name, line.Quantity1.Value, UOMStringConverter.ConvertUOMToString(feet, UnitType.Linear, Quantifier.Complex),
                item.MaterialTotalCost, item.LaborTotalCost, item.TotalCost, group.Name, group.TotalCost, line.Quantity1.Formula);

            // GAEB: the plug-in found beside the program exports the item, and its importer reads the file back.
            string folder = Path.Combine(Path.GetTempPath(), "TakeoffExample-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "walls.x81");
            ITakeoffPluginExporter exporter = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Exporter)
                .OfType<ITakeoffPluginExporter>().Single(e => e.Name == "GAEB Workbook");
            exporter.Prepare(file, null);
            exporter.BeginNode("Project", TakeoffExporterNodeType.eNodeType_Project);
            exporter.DataSendComplete();
            exporter.BeginNode(group.Name, TakeoffExporterNodeType.eNodeType_Category);
            exporter.DataSendComplete();
            exporter.BeginNode(item.Name, TakeoffExporterNodeType.eNodeType_Item);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Code, item.Name);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Description, "Baseboard along the walls");
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Quantity, (object)line.Quantity1.Value);
            exporter.SendData(TakeoffExporterNodeDataItem.eNodeDataItem_Units, UOMStringConverter.ConvertUOMToString(feet, UnitType.Linear, Quantifier.Singular));
            exporter.SendData(TakeoffExporterNodeDataItem.Cost, (object)item.TotalCost);
            exporter.SendData(TakeoffExporterNodeDataItem.UnitMaterial, (object)item.MaterialCost.UnitCost);
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.EndNode();
            exporter.EndNode();
            exporter.Close();
            Console.WriteLine("GAEB export: {0} ({1} bytes)", Path.GetFileName(file), new FileInfo(file).Length);

            ITakeoffPluginImporter importer = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Importer)
                .OfType<ITakeoffPluginImporter>().Single();
            TakeoffTemplateImportRoot root = new TakeoffTemplateImportRoot();
            importer.Prepare(file, true);
            importer.Import(file, root);
            importer.Close();
            foreach (TakeoffTemplateImportGroup imported in root.Children.OfType<TakeoffTemplateImportGroup>())
            {
                foreach (TakeoffTemplateImportItem importedItem in imported.Children.OfType<TakeoffTemplateImportItem>())
                {
                    Console.WriteLine("GAEB import: group '{0}', item '{1}' ({2}, {3}), unit material cost {4}",
                        imported.Name, importedItem.Name, importedItem.Quantity2Type, importedItem.QuantityUOM2, importedItem.UnitCost);
                }
            }
            Directory.Delete(folder, true);
            return 0;
        }
    }
}
