/*
 * Adds the Circuit_AD and Circuit_BD rules to the EL_CIRCUIT feature class, but only when that
 * class is present.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20053 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 53);

        public override string Commentary => Properties.Resources.Version20053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            FeatureClass circuitFC = TBConnection.FeatureClasses["EL_CIRCUIT"];
            // A database without EL_CIRCUIT is skipped, so no rule is added to a missing class.
            if (circuitFC != null)
            {
                AddFeatureRule(featureRules.Circuit_AD, circuitFC);
                AddFeatureRule(featureRules.Circuit_BD, circuitFC);
            }
        }
    }
}
