using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 2.0.47.
    /// Feature: MapIm Edits further segmenting line segments, removing tap SMCs.
    /// </summary>
    public class Version20047 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version number for this DocumentStructureUpdateVersion.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(2, 0, 47);
            }
        }

        public override string Commentary => Properties.Resources.Version20047Description;

        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the TB connection structure with changes made in this version number.
        /// </summary>
        public override void UpdateStructure()
        {
            // Split rules on structure point attribute classes, split validation on ducts and
            // conductors, then cleanup of rule definitions.
            FeatureRules featureRules = new FeatureRules();

            FeatureClass strpointFc = TBConnection.FeatureClasses["EL_STR_POINT"];

            UtilityFeatureClass[] validities = UtilityFeatureClassFactory.GetInstances(strpointFc);

            foreach (UtilityFeatureClass validity in validities)
            {
                // Attached to each attribute class of the utility instances, not to the point
                // class itself.
                AddFeatureRule(featureRules.AutoSplitSegment_AIU, validity.AttrFeatureClass);
            }

            FeatureClass ductFC = TBConnection.FeatureClasses["EL_DUCT"];
            if (ductFC != null)
            {
                AddFeatureRule(featureRules.ValidateSplit_BD, ductFC);
            }

            FeatureClass scFC = TBConnection.FeatureClasses["EL_CONDUCTOR"];
            if (scFC != null)
            {
                AddFeatureRule(featureRules.ValidateSplit_BD, scFC);
            }

            // Runs after all additions in this step.
            DropMissingRuleDef(featureRules);
        }
    }
}
