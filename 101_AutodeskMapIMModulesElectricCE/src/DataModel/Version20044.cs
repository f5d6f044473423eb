/*
 * Adds the DeleteCSDuct_BD and DeleteCSDuct_AD rules to the EL_CS_DUCT feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20044 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 44);

        public override string Commentary => Properties.Resources.Version20044Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            // Both rules go on this one class, found by its table name through Get.
            FeatureClass csDuctFc = TBConnection.FeatureClasses.Get("EL_CS_DUCT");

            AddFeatureRule(featureRules.DeleteCSDuct_BD, csDuctFc);
            AddFeatureRule(featureRules.DeleteCSDuct_AD, csDuctFc);
        }

    }
}
