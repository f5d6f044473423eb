/*
 * Updates the schema to version 3.0.2 by registering the same set of label-regeneration feature
 * rules on four feature classes: cross-section conductors, conductors, cross-section ducts and
 * ducts. The update condition is constant true, so it runs whenever this version is due, and it
 * makes no data changes.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Update version. 
    /// </summary>
    public class Version30002 : Autodesk.Map.IM.Update.DocumentStructureUpdateVersionBase
    {

        /// <summary>
        /// Returns the version
        /// </summary>
        public override Autodesk.Map.IM.Data.VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 2);
            }
        }

        /// <summary>
        /// Comment
        /// </summary>    
        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version30002Description;
            }
        }

        /// <summary>
        /// Update condition
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Change MB-document structure, and delete data(generally), depends on version.
        /// </summary>
        public override void UpdateStructure()
        {
            // Add rules to EL_CS_CONDUCTOR
            FeatureClass fc = TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
            // All four classes go through the same helper, so they end up with identical rule
            // sets.
            AddRules(fc);

            // Add rules to EL_CONDUCTOR
            fc = TBConnection.FeatureClasses["EL_CONDUCTOR"];
            AddRules(fc);

            // Add rules to EL_CS_DUCT
            fc = TBConnection.FeatureClasses["EL_CS_DUCT"];
            AddRules(fc);

            // Add rules to EL_DUCT
            fc = TBConnection.FeatureClasses["EL_DUCT"];
            AddRules(fc);

        }

        /// <summary>
        /// Registers five rules that name the same assembly and handler class and differ only in
        /// the rule name suffix.
        /// </summary>
        private void AddRules(FeatureClass fc)
        {
            AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);

            AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);

            AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);

            AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);

            AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        }


    }
}
