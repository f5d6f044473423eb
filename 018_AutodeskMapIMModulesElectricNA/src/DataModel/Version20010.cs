using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Converts the data model to version 2.0.10.
    /// CS Commands data model changed
    /// </summary>
    public class Version20010 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Version
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return (new VersionNumber(2, 0, 10));
            }
        }
        /// <summary>
        /// Commentary of what is being updated/upgraded
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20010Description;
            }
        }

        /// <summary>
        /// Gets the update condition.
        /// </summary>
        /// <value>
        /// The update condition.
        /// </value>
        public override bool UpdateCondition
        {
            get
            {
                // Always true, so this step runs whenever the upgrade reaches version 2.0.10.
                return true;
            }
        }

        /// <summary>
        /// Actual code to do the data strucutre update. Called only if the updateconditions are passed.
        /// </summary>
        public override void UpdateStructure()
        {
            // One rule-provider instance supplies the same before-delete rule for every layer
            // below, so all of them get the identical cleanup behaviour.
            FeatureRules featureRules = new FeatureRules();
            // The indexer lookup is not null-checked, so these layers must exist in the schema
            // before this step runs.
            FeatureClass lFC = TBConnection.FeatureClasses["EL_CS_DECORATION"];

            AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);

            // A layer may have no label layer; the null check skips it instead of failing, while
            // the base layer has already received the rule.
            lFC = lFC.LabelFeatureClass;
            if (lFC != null)
            {
                AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);
            }

            lFC = TBConnection.FeatureClasses["EL_CS_DECORATION_L"];
            AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);

            lFC = lFC.LabelFeatureClass;
            if (lFC != null)
            {
                AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);
            }

            lFC = TBConnection.FeatureClasses["EL_SNAPPOINT"];
            AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);

            lFC = lFC.LabelFeatureClass;
            if (lFC != null)
            {
                AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);
            }

            // For EL_CS_ORIGIN only the label layer gets the rule; the base layer is left without
            // it.
            lFC = TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            lFC = lFC.LabelFeatureClass;
            if (lFC != null)
            {
                AddFeatureRule(featureRules.DeleteCrossSection_BD, lFC);
            }
        }
    }
}
