/*
 * Adds the AutoSplitSegment_AIU rule directly to the EL_STR_POINT feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// 2.0.51.1 Allow duplicate X,Y on EL_STR_POINT
    /// </summary>
    public class Version20051 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 51);

        public override string Commentary => Properties.Resources.Version20051Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            FeatureClass strpointFc = TBConnection.FeatureClasses["EL_STR_POINT"];

            // The rule goes on EL_STR_POINT itself, not on the attribute classes of its utility
            // feature classes.
            AddFeatureRule(featureRules.AutoSplitSegment_AIU, strpointFc);
        }
    }
}
