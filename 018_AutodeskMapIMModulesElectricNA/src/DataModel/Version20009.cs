/*
 * Attaches the DeleteCrossSection_BD rule from a new FeatureRules instance to the EL_CS_ORIGIN
 * feature class as the 2.0.9 step, under an update condition that is always true.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20009 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 9); }
        }

        public override string Commentary
        {
            get
            {
                    return Resources.Version20009Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            FeatureRules rules = new FeatureRules();
            FeatureClass crossSectionFC = TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            // The rule is passed as a member of the FeatureRules instance and registered on the
            // feature class looked up just above.
            AddFeatureRule(rules.DeleteCrossSection_BD, crossSectionFC);
        }
    }
}
