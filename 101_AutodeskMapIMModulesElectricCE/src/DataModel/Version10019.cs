/*
 * Attaches the same five label regeneration feature rules to EL_CS_CONDUCTOR, EL_CONDUCTOR,
 * EL_CS_DUCT and EL_DUCT as the 1.0.19 structure step. UpdateStructure looks up each of these
 * feature classes in turn and hands it to AddRules, which does the registration.
 */
using System;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10019 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 19); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version10019Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureClass fc;
            //------ EL_CS_CONDUCTOR
            fc = this.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
            this.AddRules(fc);
            //------ EL_CONDUCTOR
            fc = this.TBConnection.FeatureClasses["EL_CONDUCTOR"];
            this.AddRules(fc);
            //------ EL_CS_DUCT
            fc = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
            this.AddRules(fc);
            //------DUCT
            fc = this.TBConnection.FeatureClasses["EL_DUCT"];
            this.AddRules(fc);
        }

        /// <summary>
        /// Registers RegenerateLabel_AI, _BU, _AU, _BD and _AD on fc, each named by rule name,
        /// assembly file and the implementing class RegenerateLabelRules, so each of the four
        /// classes ends up with an identical set of five rules.
        /// </summary>
        private void AddRules(FeatureClass fc)
        {
            this.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            this.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        }
    }
}
