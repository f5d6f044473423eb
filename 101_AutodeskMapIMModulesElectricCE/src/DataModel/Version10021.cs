/*
 * Registers the DeleteSegment_AD rule, taken from a new FeatureRules instance, on the EL_SEGMENT
 * feature class as the 1.0.21 structure step, using the base AddFeatureRule.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10021 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 21); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version10021Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureRules fr = new FeatureRules();
            Data.FeatureClass fc = this.TBConnection.FeatureClasses["EL_SEGMENT"];
            this.AddFeatureRule(fr.DeleteSegment_AD, fc);
        }
    }
}
