/*
 * Registers the MoveAccordingSegment rule pair on EL_SEGMENT as the 2.0.3 structure update. One
 * method goes through the before-insert/update delegate type and its counterpart through the
 * after-insert/update type, both from a single FeatureRules instance.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20003 : DocumentStructureUpdateVersionBase
    {
        #region implemented abstract members of UpdateVersionBase

        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 3); }
        }

        public override string Commentary
        {
            get { return Resources.Version20003Description; }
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
            // EL_SEGMENT already carries the cross-section insert/update pair from 1.0.1 and the
            // delete pair from 1.0.13. These two calls add a further insert/update pair.
            FeatureClass objFC = this.TBConnection.FeatureClasses["EL_SEGMENT"];

            #region Add Missing Feature Rules

            this.AddFeatureRule(new Data.FeatureRules.BeforeInsertUpdateFeatureRuleDelegate(featureRules.MoveAccordingSegment_BU), objFC);
            this.AddFeatureRule(new Data.FeatureRules.AfterInsertUpdateFeatureRuleDelegate(featureRules.MoveAccordingSegment_AU), objFC);

            #endregion
        }
        #endregion
    }
}
