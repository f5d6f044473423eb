/*
 * Adds cross-section scaling and rotation rules as the 2.0.1 structure step. EL_CS_ORIGIN receives
 * ScaleCrossSection_AU, RotateCrossSection_BU and RotateCrossSection_AU. EL_CS_DUCT receives
 * ScaleCrossSectionDuct_BU and ScaleCrossSectionDuct_AU, all taken from one FeatureRules instance
 * and registered through AddFeatureRule.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel

{
    public class Version20001 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 1); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20001Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureClass CSCLass = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            FeatureClass CSDuctCLass = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
            FeatureRules Rules = new FeatureRules();
            AddFeatureRule(Rules.ScaleCrossSection_AU, CSCLass);
            AddFeatureRule(Rules.RotateCrossSection_BU, CSCLass);
            AddFeatureRule(Rules.RotateCrossSection_AU, CSCLass);
            AddFeatureRule(Rules.ScaleCrossSectionDuct_BU, CSDuctCLass);
            AddFeatureRule(Rules.ScaleCrossSectionDuct_AU, CSDuctCLass);
        }
    }
}
