/*
 * Declares the GAEB workbook exporter, of type "81", that writes unit-price breakdowns. It accepts
 * data only for the Segment scope, declares five cost components in the element passed to
 * GenerateUPComponentlements, and writes each item's total cost and the five component values. The
 * component labels contain the keywords the importer's AnalyzeUPComps searches for, so exported
 * files import back with their costs split the same way.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.GAEB.Properties;

namespace Autodesk.Takeoff.Plugin.GAEB
{
    /// <summary>
    /// 
    /// </summary>
    internal class GAEBWorkbookExporterComponent : GAEBTemplateExporterBase
    {
        /// <summary>
        /// Returned unchanged by GAEBType.
        /// </summary>
        private String mGAEBType = "81";

        #region TakeoffExporterPluginBase Members

        /// <summary>
        /// 
        /// </summary>
        public override String Name
        {
            get { return Resources.STR_WORKBOOKEXPORTERNAME; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override String FileExtension
        {
            get { return Resources.STR_WORKBOOKEXPORTEREXTENSION; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override String FileDescription
        {
            get { return Resources.STR_WORKBOOKEXPORTERDESC; }
        }

        /// <summary>
        /// 
        /// </summary>
        public override string GAEBType
        {
            get
            {
                return this.mGAEBType;
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// 
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="name"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        public override bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            // Only Segment scope is accepted; name and current do not affect the result.
            if (scope == TakeoffExporterScope.Segment)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region help method
        /// <summary>
        /// 
        /// </summary>
        /// <param name="parent"></param>
        protected override void GenerateUPComponentlements(XmlElement parent)
        {

            // The count and the numbering must match the UPComp1 to UPComp5 elements
            // AddItemDetails writes for every item, in the same order: time, material, labor,
            // subcontractor, equipment.
            CreateElement(parent, "NoUPComps", "5");
            CreateElement(parent, "LblUPComp1", "Time UP");
            CreateElement(parent, "LblUPComp2", "Material UP");
            CreateElement(parent, "LblUPComp3", "Labor UP");
            CreateElement(parent, "LblUPComp4", "Subcontractor UP");
            CreateElement(parent, "LblUPComp5", "Equipment UP");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="gaebData"></param>
        /// <returns></returns>
        protected override XmlElement AddItemDetails(XmlElement item, Dictionary<TakeoffExporterNodeDataItem, object> gaebData)
        {
            // A null item is returned unchanged. Otherwise IT and UPComp1..5 are always appended,
            // in this order.
            if (item != null)
            {                
                // totalCost is reused for every component and reset to zero before each one, so a
                // component that is missing or not a double is written as zero.
                Double totalCost =0.00;
                // cost
                object cost;
                // Only a boxed Double is used; a missing entry or another type, such as a boxed
                // int, writes zero. A cost of 12.5 is formatted as "12.50" before
                // GetStandardDoubleString.
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.Cost, out cost) && (cost is Double))
                {
                    // TOTAL COST
                    totalCost= (Double)cost;
                }
                String costField = GetStandardDoubleString(totalCost.ToString("0.00"));
                CreateElement(item, "IT", costField);
 
                // time
                object compCost;
                totalCost = 0.00;
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.UnitTime, out compCost) && (compCost is Double))
                {
                    // TIME
                    totalCost = (Double)compCost;                    
                }
                // Components use three decimals, so a time of 1.25 is formatted as "1.250".
                String compCost1 = GetStandardDoubleString(totalCost.ToString("0.000"));
                CreateElement(item, "UPComp1", compCost1);

                // material
                totalCost = 0.00;
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.UnitMaterial, out compCost) && (compCost is Double))
                {
                    //MATERIAL
                    totalCost = (Double)compCost;                    
                }
                String compCost2 = GetStandardDoubleString(totalCost.ToString("0.000"));
                CreateElement(item, "UPComp2", compCost2);


                // labor
                totalCost = 0.00;
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.UnitLabor, out compCost) && (compCost is Double))
                {
                    // LABOUR
                    totalCost = (Double)compCost;
                }
                String compCost3 = GetStandardDoubleString(totalCost.ToString("0.000"));
                CreateElement(item, "UPComp3", compCost3);

                // Sub
                totalCost = 0.00;
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.UnitSubcontractor, out compCost) && (compCost is Double))
                {
                    // UnitSub
                    totalCost = (Double)compCost;
                }
                String compCost4 = GetStandardDoubleString(totalCost.ToString("0.000"));
                CreateElement(item, "UPComp4", compCost4);

                // Equipment
                totalCost = 0.00;
                if (gaebData.TryGetValue(TakeoffExporterNodeDataItem.UnitEquipment, out compCost) && (compCost is Double))
                {
                    // EQUIPMENT
                    totalCost = (Double)compCost;                    
                }
                String compCost5 = GetStandardDoubleString(totalCost.ToString("0.000"));
                CreateElement(item, "UPComp5", compCost5);
            }

            return item;
        }

        #endregion
    }
}
