using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 1
    /// Feature: Electric Marker 
    /// </summary>
    public class Version50001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version number for this DocumentStructureUpdateVersion.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(5, 0, 1);
            }
        }

        public override string Commentary => Properties.Resources.Version50001Description;

        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the TB connection structure with changes made in this version number.
        /// </summary>
        public override void UpdateStructure()
        {
            // Adds the delete validation rule to EL_SNAPPOINT, which holds the markers; Get is
            // used without a null check.
            FeatureRules featureRules = new FeatureRules();

            FeatureClass markerFeatureClass = TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            AddFeatureRule(featureRules.DeleteSnappointValidate_BD, markerFeatureClass);
        }
    }
}
