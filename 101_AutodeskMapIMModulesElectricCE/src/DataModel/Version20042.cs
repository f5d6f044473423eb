/*
 * Attaches the MoveDuctInCrossSection pair of rules to EL_CS_DUCT and the
 * MoveConductorInCrossSection pair to EL_CS_CONDUCTOR. Each pair has a _BU and an _AU variant.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20042 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 42);

        public override string Commentary => Properties.Resources.Version20042Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            FeatureClass csDuctFc = TBConnection.FeatureClasses["EL_CS_DUCT"];

            // Both variants are added to the same class, one right after the other.
            AddFeatureRule(featureRules.MoveDuctInCrossSection_BU, csDuctFc);
            AddFeatureRule(featureRules.MoveDuctInCrossSection_AU, csDuctFc);

            // Conductors follow the same pattern as ducts, with their own move rules.
            FeatureClass csConFc = TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
            AddFeatureRule(featureRules.MoveConductorInCrossSection_BU, csConFc);
            AddFeatureRule(featureRules.MoveConductorInCrossSection_AU, csConFc);
        }
    }
}
