/*
 * Gives the EL_CIRCUIT attributes IS_CIRCUIT_CONFIGURED and IS_PHASE_CONFIGURED a default of 0 as
 * the 2.0.6 step. Each attribute is changed only if it exists and has no default yet.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version20006 : DocumentStructureUpdateVersionBase
    {
        public override Autodesk.Map.IM.Data.VersionNumber Version
        {
            get { return new Autodesk.Map.IM.Data.VersionNumber(2, 0, 6); }
        }

        public override string Commentary
        {
            get
            {
                return Resources.Version20006Description;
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
            Autodesk.Map.IM.Data.Attribute attr;
            FeatureClass circuits = TBConnection.FeatureClasses["EL_CIRCUIT"];
            // A missing attribute is skipped, and an existing non-null default is left as it is,
            // so running the step again changes nothing.
            if (circuits.Attributes.Contains("IS_CIRCUIT_CONFIGURED"))
            {
                attr = circuits.Attributes.Get("IS_CIRCUIT_CONFIGURED");
                if (attr.Default == null)
                {
                    attr.Default = 0;
                    // Update is called only when the default has actually been changed.
                    attr.Update();
                }
            }
            if (circuits.Attributes.Contains("IS_PHASE_CONFIGURED"))
            {
                attr = circuits.Attributes.Get("IS_PHASE_CONFIGURED");
                if (attr.Default == null)
                {
                    attr.Default = 0;
                    attr.Update();
                }
            }
        }
    }
}
