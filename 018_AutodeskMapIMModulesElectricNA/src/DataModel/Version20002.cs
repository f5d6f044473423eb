/*
 * Adds the ScaleCrossSection_BU rule to the EL_CS_ORIGIN feature class as the 2.0.2 structure
 * update, through the before-insert/update delegate type. UpdateCondition returns true, so the
 * registration is attempted every time this step runs.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20002 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 2); }
        }

        public override string Commentary
        {
            get { return Resources.Version20002Description; }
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

        /// <summary>
        /// Performs the update. 
        /// </summary>
        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();
            // EL_CS_ORIGIN already receives MoveCsLegendDecoration_BU in the 1.0.1 update. This
            // adds a second rule of the same delegate type to that class.
            FeatureClass objFC = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];

            #region Add Missing Feature Rules

            this.AddFeatureRule(new Data.FeatureRules.BeforeInsertUpdateFeatureRuleDelegate(featureRules.ScaleCrossSection_BU), objFC);

            #endregion

        }
        #endregion
    }
}
