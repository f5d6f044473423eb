/*
 * Attaches the PropagateElectricValues rules _BU, _AI and _AU to each point and each line string
 * feature class of the EL utility as the 2.0.14 structure step, taking them from the topology
 * FeatureRules. Both loops register the same three rules in the same order, so the two geometry
 * kinds end up with identical rule sets. Feature classes of other geometry types are not touched.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel

{
    public class Version20014 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 14); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20014Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            Data.Utility utility = this.TBConnection.Utilities["EL"];
            Topology.FeatureRules Rules = new Topology.FeatureRules();
            foreach (Data.FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
            {
                this.AddFeatureRule(Rules.PropagateElectricValues_BU, fc);
                this.AddFeatureRule(Rules.PropagateElectricValues_AI, fc);
                this.AddFeatureRule(Rules.PropagateElectricValues_AU, fc);
            }
            foreach (Data.FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.LineString))
            {
                this.AddFeatureRule(Rules.PropagateElectricValues_BU, fc);
                this.AddFeatureRule(Rules.PropagateElectricValues_AI, fc);
                this.AddFeatureRule(Rules.PropagateElectricValues_AU, fc);
            }
        }
    }
}
