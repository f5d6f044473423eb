/*
 * Adds the MoveCsLegendDecoration_AU rule from this module's FeatureRules to the EL_CS_ORIGIN
 * feature class as the 2.0.4 structure step, registering it through the base AddFeatureRule; no
 * other class or rule is touched.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel

{
    public class Version20004 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 4); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20004Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureClass CSCLass = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            FeatureRules Rules = new FeatureRules();
            AddFeatureRule(Rules.MoveCsLegendDecoration_AU, CSCLass);
        }
    }
}
