/*
 * Adds the ComputeNextMaintenanceDate_BIU rule to the EL_MAINTENANCE feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version20045 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 45);

        public override string Commentary => Properties.Resources.Version20045Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            FeatureClass maintenanceFc = TBConnection.FeatureClasses.Get("EL_MAINTENANCE");

            // Only this one rule is registered, taken from the new FeatureRules instance.
            AddFeatureRule(featureRules.ComputeNextMaintenanceDate_BIU, maintenanceFc);
        }
    }
}
