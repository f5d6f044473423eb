using System;
using Autodesk.Map.IM.Data.Provider;

using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10017 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 17);
            }
        }

        /// <summary>
        /// Gets description of the document structure update.
        /// </summary>
        /// <value>The commentary.</value>
        public override string Commentary
        {
            get
            {
                return Resources.Version10017Description;
            }
        }

        /// <summary>
        /// Gets the condition the document structure must be in to need this update version.
        /// </summary>
        /// <value>The condition.</value>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            // EL_DUCT_AREA is looked up by name, so this step requires that feature class to exist
            // in the structure.
            FeatureClass ductAreaFC = TBConnection.FeatureClasses["EL_DUCT_AREA"];
            FeatureRules rules = new FeatureRules();
            // Both a before-delete and an after-delete rule are attached to the duct area class;
            // the member names are used exactly as defined on FeatureRules, including their
            // spelling.
            AddFeatureRule(rules.DeleteDuctAreat_BD, ductAreaFC);
            AddFeatureRule(rules.DeleteDuctAreat_AD, ductAreaFC);
        }
    }
}
