/*
 * Registers a before-delete and an after-delete rule on the EL_SEGMENT feature class as the 1.0.13
 * structure update. Both methods come from one FeatureRules instance. This complements the segment
 * cross-section rules from the 1.0.1 update, which use only the insert/update delegate types.
 */
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Add missing delete rules for the segment FC
    /// </summary>
    public class Version10013 : DocumentStructureUpdateVersionBase
    {
        
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 13);
            }
        }

        public override string Commentary
        {
            get { return Resources.Version10013Description; }
        }

        /// <summary>
        /// Return true to update, false to not run.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                // Always run.
                return true;
            }
        }

        public override void UpdateStructure()
        {
            FeatureRules rules = new FeatureRules();
            FeatureClass segmentFC = this.TBConnection.FeatureClasses["EL_SEGMENT"];

            // The delegate types are qualified through Data.FeatureRules because that namespace is
            // not imported in this file, while the unqualified FeatureRules above names the rule
            // class.
            this.AddFeatureRule(new Data.FeatureRules.BeforeDeleteFeatureRuleDelegate(rules.DeleteSegment_BD), segmentFC);
            this.AddFeatureRule(new Data.FeatureRules.AfterDeleteFeatureRuleDelegate(rules.DeleteSegment_AD), segmentFC);
        }
        #endregion
    }
}
