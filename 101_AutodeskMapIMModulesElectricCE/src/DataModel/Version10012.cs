using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 1.0.12
    /// </summary>
    public class Version10012 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 12);
            }
        }

        /// <summary>
        /// Gets description of the document structure update.
        /// </summary>
        /// <value>The commentary.</value>
        public override string Commentary
        {
            get
            {
                return Resources.Version10012Description;
            }
        }

        /// <summary>
        /// Gets the condition the document structure must be in to need this update version.
        /// </summary>
        /// <value>The condition.</value>
        public override bool UpdateCondition
        {
            get 
            {                
                return true;
            }
        }

        /// <summary>
        /// Updates the structure.
        /// </summary>
        public override void UpdateStructure()
        {
            // One FeatureRules instance supplies the rule used for every point class below.
            FeatureRules rules = new FeatureRules();
            // Only feature classes registered in the EL_STR utility are considered; the utility is
            // looked up by that key.
            Data.Utility structureUtility = TBConnection.Utilities["EL_STR"];
            // Only point feature classes of that utility get the rule; line and area classes in
            // the same utility are left without it.
            System.Collections.Generic.IList<FeatureClass> featureList = structureUtility.Dictionary.GetFeatureClasses(FeatureClassType.Point);
            foreach (FeatureClass fc in featureList)
            {
                // The same before-delete structure point rule is attached to each point class; if
                // the utility has no point classes, nothing is added.
                AddFeatureRule(rules.DeleteStructurePoint_BD, fc);
            }           
        }
    }
}
