using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Export;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Calculate;

namespace Autodesk.Takeoff.Core.ImportExport
{
    /// <summary>
    /// Assistant class for exporting Timberline data.
    /// Contains some helpful methods for exporting. 
    /// </summary>
    public class TimberlineExportHelper
    {
        #region Fields

        /// <summary>
        /// entity processor
        /// </summary>
        private ITakeoffEntityProcessor mEntityProcessor = null;

        /// <summary>
        /// current Section's href
        /// </summary>
        private string mCurSecHref = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a instance of <see cref="TimberlineExportHelper"/>
        /// </summary>
        /// <param name="curSecHref">current Section's href</param>
        /// <param name="processor">entity processor</param>
        public TimberlineExportHelper(string curSecHref, ITakeoffEntityProcessor processor)
        {
            // A null or empty href leaves the field as the empty string, and then no view key is
            // expected to match it.
            if (!string.IsNullOrEmpty(curSecHref))
            {
                mCurSecHref = curSecHref;
            }
            if (processor != null)
            {
                mEntityProcessor = processor;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Export data using a plugin exporter
        /// </summary>
        /// <param name="root">The entity to export</param>
        /// <param name="exporter">plugin exporter</param>
        public void Export(ITakeoffEntity root, ITakeoffPluginExporter exporter)
        {
            if (exporter == null || root == null)
            {
                return;
            }

            // Collect the items that will be exported.
            List<ITakeoffItem> collectedItems = new List<ITakeoffItem>();
            // Collecting first means items with no exportable object are dropped before any
            // exporter node is opened.
            CollectExportedItems(root, collectedItems);

            // Export the collected items
            foreach (ITakeoffItem item in collectedItems)
            {
                ExportItem(item, exporter);
            }
        }

        /// <summary>
        /// Collect items that need to be exported.
        /// </summary>
        /// <param name="entity">The entity in consideration</param>
        /// <param name="collectedItems">List collecting the items that will be exported</param>
        private void CollectExportedItems(ITakeoffEntity entity, List<ITakeoffItem> collectedItems)
        {
            /* If the entity is root or a group, examine its children.
             * From the entity hierarchy we can see that root and group will never be sub items, 
             * so we don't need to test if the curren entity is a sub item.
             * If the entity is an item, it means all of its parents are items, so we don't need to
             * examine its children anymore, because they will not be exported.
             */
            if (entity is ITakeoffRoot || entity is ITakeoffGroup)
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    this.CollectExportedItems(child, collectedItems);
                }
            }
            else if (entity is ITakeoffItem)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                if (this.NeedExported(item))
                {
                    collectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Export an item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="exporter"></param>
        private void ExportItem(ITakeoffItem item, ITakeoffPluginExporter exporter)
        {
            // Export properties of the item.
            TakeoffPropertyType itemType = item.Type;
            // Each BeginNode is matched by an EndNode at the end of this method. Object nodes nest
            // inside the item node.
            exporter.BeginNode(item.Name, TakeoffExporterNodeType.Item);
            exporter.SendData(TakeoffExporterNodeDataItem.Name, item.Name);
            exporter.SendData(TakeoffExporterNodeDataItem.Remarks, item.Remarks);
            IList<UserDefinedField> list = item.UserDefinedList;
            // Each user field is sent as a name then a value, and the exporter relies on this
            // pairing.
            foreach (UserDefinedField uds in list)
            {
                exporter.SendData(TakeoffExporterNodeDataItem.PropertyName, uds.Key);
                exporter.SendData(TakeoffExporterNodeDataItem.PropertyValue, uds.Value);
            }
            exporter.DataSendComplete();

            // Export all objects of the item
            foreach (ITakeoffEntity objEntity in item.Children)
            {
                ITakeoffObject obj = objEntity as ITakeoffObject;
                // Children that are not takeoff objects become null here, and
                // NeedExported(ITakeoffObject) returns false for them.
                if (!NeedExported(obj))
                {
                    continue;
                }

                exporter.BeginNode(obj.Name, TakeoffExporterNodeType.Object);
                exporter.SendData(TakeoffExporterNodeDataItem.Name, obj.Name);
                exporter.SendData(TakeoffExporterNodeDataItem.Remarks, obj.Remarks);

                // The catalog parameters come from the item, so each object is sent the same set
                // but with values calculated for that object.
                IList<CatalogParameter> paras = item.CatalogParameters;
                if (paras != null)
                {
                    // Export all of the catalog parameters. 
                    foreach (CatalogParameter catalog in paras)
                    {
                        // A yes/no value is sent as stored, and only when it parses as a bool. Any
                        // other text drops both the name and the value.
                        if (catalog.Type == CatalogParameterType.YesNo)
                        {
                            bool boolValue = false;
                            if (bool.TryParse(catalog.Value, out boolValue))
                            {
                                exporter.SendData(TakeoffExporterNodeDataItem.CatalogName, catalog.Key);
                                exporter.SendData(TakeoffExporterNodeDataItem.CatalogValue, catalog.Value);
                            }
                        }
                        else
                        {
                            double calValue = CalculateValue(catalog, obj);
                            exporter.SendData(TakeoffExporterNodeDataItem.CatalogName, catalog.Key);
                            // ToString uses the current culture, so the decimal separator depends
                            // on the machine's locale.
                            exporter.SendData(TakeoffExporterNodeDataItem.CatalogValue, calValue.ToString());
                        }
                    }
                }

                exporter.DataSendComplete();
                exporter.EndNode();
            }

            exporter.EndNode();
        }

        /// <summary>
        /// Calculate catalog parameter values
        /// </summary>
        /// <param name="par">the catalog to be calculated</param>
        /// <param name="obj">the corresponding takeoff object</param>
        /// <returns>result calculated</returns>
        private double CalculateValue(CatalogParameter par, ITakeoffObject obj)
        {
            // Zero is returned when no object calculator is available.
            double ret = 0;

            Calculator.TakeoffEntityCalculator calculator
                = TakeoffCalculatorManager.GetTakeoffCalculator(obj, null);
            if (calculator == null)
            {
                return ret;
            }

            Calculator.TakeoffObjectCalculator objCalculator
                = calculator as Calculator.TakeoffObjectCalculator;
            if (objCalculator == null)
            {
                return ret;
            }

            // Get all of the formula properties of the object
            Dictionary<string, double> formulaParamValues = GetFormulaParameters(obj);

            List<string> parameters = new List<string>();
            // The identifier list holds the same keys as the value map, so the formula can resolve
            // each name.
            foreach (string id in formulaParamValues.Keys)
            {
                parameters.Add(id);
            }

            System.Collections.ObjectModel.ReadOnlyCollection<string> idList = parameters.AsReadOnly();

            Autodesk.Takeoff.Formula.Formula formula = new Autodesk.Takeoff.Formula.Formula(par.Value, idList);
            formula.Calculate(
                formulaParamValues,
                GetFormulaDWFObjectProperties(obj),
                out ret);

            return ret;
        }

        /// <summary>
        /// Get parameters of catalog calculation
        /// </summary>
        /// <param name="obj">The tf object</param>
        /// <returns>a map, mapping param name to param value, format meeting the need of takeoff calculator</returns>
        private Dictionary<string, double> GetFormulaParameters(ITakeoffObject obj)
        {
            Dictionary<string, double> param = new Dictionary<string, double>();

            // Every value type is tried, and types for which the object has no value are left out
            // of the map.
            foreach (TakeoffValueType value in Enum.GetValues(typeof(TakeoffValueType)))
            {
                IOverridableValue v = obj.GetValue(value);
                if (v != null)
                {
                    string propKey = TakeoffValueConverter.ValueTypeToString(value);
                    param[propKey] = v.Value;
                }
            }
            return param;
        }

        /// <summary>
        /// Get parameters from takeoff object custom properties
        /// </summary>
        /// <param name="obj">The tf object</param>
        /// <returns>a map, mapping param name to param value, format meeting the need of takeoff calculator</returns>
        private Dictionary<string, double> GetFormulaDWFObjectProperties(ITakeoffObject obj)
        {
            // This stays null when the object has no DWF properties, and null is passed as is to
            // Calculate.
            Dictionary<string, double> param = null;

            if (obj.ObjectProperties != null)
            {
                param = new Dictionary<string, double>();

                foreach (KeyValuePair<string, Utilities.Common.InstanceDwfProperty> kv in obj.ObjectProperties)
                {
                    Utilities.Common.InstanceDwfProperty tmpProp = kv.Value;

                    Utilities.UOM.UnitType uomType = new Utilities.UOM.UnitType();
                    Utilities.UOM.UnitOfMeasurement UOM
                        = Utilities.UOM.UOMStringConverter.ConvertDWFStringToUOM(tmpProp.NativeDataType, ref uomType);

                    // A value that is not numeric text is left out of the map. Parsing follows the
                    // current culture.
                    double value;
                    if (!double.TryParse(tmpProp.NativeValue, out value))
                    {
                        continue;
                    }
                    // The same unit is passed as both the source and the target of the conversion.
                    double rate = Utilities.UOM.UOMTranslator.ConversionRate(UOM, UOM, uomType);
                    value = value * rate;

                    // When two properties share a name, the later one overwrites the earlier one.
                    param[tmpProp.Name] = value;
                }
            }
            return param;
        }

        /// <summary>
        /// Check if the item is a Timberline item
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private bool IsTimberlineItem(ITakeoffEntity entity)
        {
            string path = entity.TemplatePath;
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            string ext = Path.GetExtension(path);
            // The comparison ignores case, so ".pee" and ".Dat" also count as a match.
            if (string.Equals(ext, ".PEE", StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(ext, ".DAT", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if a takeoff item need to be exported
        /// </summary>
        /// <param name="item">The takeoff item</param>
        /// <returns>true if the item need to be exported</returns>
        private bool NeedExported(ITakeoffItem item)
        {
            if (!this.IsTimberlineItem(item))
            {
                return false;
            }
            // Hidden items are taken only when ExportUtilities.ShowHide is set, and an item also
            // needs at least one exportable object.
            if (item.Visible || ExportUtilities.ShowHide)
            {
                IEnumerable<ITakeoffEntity> enumerator = item.Children;
                if (enumerator != null)
                {
                    foreach (ITakeoffEntity child in enumerator)
                    {
                        ITakeoffObject obj = child as ITakeoffObject;
                        bool needExport = this.NeedExported(obj);
                        if (needExport)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if an object need to be exported
        /// </summary>
        /// <param name="obj">The object to be confirmed</param>
        /// <returns>true if the object need to be exported</returns>
        private bool NeedExported(ITakeoffObject obj)
        {
            if (obj != null && (obj.Visible || ExportUtilities.ShowHide))
            {
                // In current-only mode, an object is exported only when one of its views has the
                // current section's href as a key.
                if (ExportUtilities.CurrentOnly)
                {
                    Dictionary<string, string> secHrefDic = new Dictionary<string, string>();
                    string secHref = string.Empty;
                    // GetViews fills secHrefDic through an out parameter, so the new dictionary
                    // made just above is replaced.
                    mEntityProcessor.GetViews(obj, out secHrefDic, out secHref);
                    if (secHrefDic.ContainsKey(mCurSecHref))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
