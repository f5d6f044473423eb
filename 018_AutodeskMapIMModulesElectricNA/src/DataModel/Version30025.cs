/*
 * Adds the electrical before-insert/update and after-insert/update feature rules to every defining
 * feature class of the Electric topology. Both delegates point at methods of one shared
 * FeatureRules instance. If no Electric topology is found, the step returns without change.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version30025 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 25);
            }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version30025Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureRules rules = new FeatureRules();
            Autodesk.Map.IM.Data.Doc.Topologies.Topology electric = TBConnection.Topologies["Electric"];
            if (electric == null)
            {
                return;
            }
            // Each defining class gets both rules, the before rule added first.
            foreach(FeatureClass defFc in electric.DefiningFeatureClasses)
            {
                AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rules.ElectricalFeature_BIU), defFc);
                AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rules.ElectricalFeature_AIU), defFc);
            }
        }
    }
}
