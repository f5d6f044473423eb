using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;
using System.Collections.Generic;
using System.Resources;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// This class manages the document structure update to the 20017 document strucrure version.
    /// </summary>
    /// <remarks>
    /// Create a new Version Class every time a new document structure update occurs.
    /// </remarks>
    public class Version20017 : DocumentStructureUpdateVersionBase
    {
        #region Properties
        private ResourceManager _resourcesManager;

        /// <summary>
        /// The version number of the updated document structure. <br></br>
        /// Formatted as MajorVersion.MinorVersion.Revision
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 17); }
        }

        /// <summary>
        /// Details the changes in the document structure.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20017Description;
            }
        }

        /// <summary>
        /// This method allows a version update to be ignored if a certain condition is not met.
        /// </summary>
        /// <remarks>
        /// Updating the document structure may not apply to some projects. If you wish to ignore
        /// an update which meets a certain condition, you can set the return value of this property 
        /// to false. Otherwise, simply return true.
        /// </remarks>
        public override bool UpdateCondition
        {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// The method in which the desired changes to the overall structure of a document are made.
        /// This includes (but is not limited to) creating feature classes, setting up connectivity 
        /// rules, and creating attributes.
        /// </summary>
        /// <remarks>
        /// Document structure includes every aspect of a document other than the actual data 
        /// stored in the features and attributes prior to any updates.
        /// </remarks>
        public override void UpdateStructure()
        {
            //add feature rules for structure point FC
            FeatureRules featureRules = new FeatureRules();
            // Every point class in the Structural topology gets the delete rules, so a point class
            // added to that topology later is only covered when this step runs.
            Data.Doc.Topologies.Topology structuralTopology = TBConnection.Topologies["Structural"];
            ICollection<FeatureClass> FCs = structuralTopology.FeatureClasses;
            foreach (FeatureClass pointFC in FCs)
            {
                // Line and other non-point classes in the topology are skipped.
                if (pointFC.Type == FeatureClassType.Point)
                {
                    // Both the before-delete and after-delete rules are attached, so each fires
                    // around a delete of a structure point.
                    AddFeatureRule(featureRules.DeleteStructurePoint_BD, pointFC);
                    AddFeatureRule(featureRules.DeleteStructurePoint_AD, pointFC);
                }
            }

            FeatureClass fc= TBConnection.FeatureClasses["EL_TS_STATION"]; 
            // The Contains checks let the step run again on a station class that already has the
            // column without adding it twice.
            if (!fc.Attributes.Contains("HOR"))
            {
                // Precision 10 with scale 0 keeps no decimal places for the offset.
                Attribute attr = new Attribute(fc, "HOR", DataType.Double) { Precision = 10, Scale = 0, Caption = GetString("attrHORCaption"), Description = GetString("attrHORDescription") };
                fc.Attributes.Add(attr);
            }
            if (!fc.Attributes.Contains("VER"))
            {
                Attribute attr = new Attribute(fc, "VER", DataType.Double) { Precision = 10, Scale = 0, Caption = GetString("attrVERCaption"), Description = GetString("attrVERDescription") };
                fc.Attributes.Add(attr);
            }
        }

        /// <summary>
        /// Looks up a localized caption or description from the DBResources table in this assembly,
        /// using the same culture as the module's other resources.
        /// </summary>
        private string GetString(string englishName)
        {
            // The resource manager is created on first use and then reused for later lookups.
            if (_resourcesManager == null)
            {
                var type = GetType();
                _resourcesManager = new ResourceManager(type.Namespace + ".DBResources", type.Assembly);
            }

            // A key that is missing from the table gives null, which then becomes the caption or
            // description.
            var str = _resourcesManager.GetString(englishName, Resources.Culture);
            return str;
        }

    }
}
