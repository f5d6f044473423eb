using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Version40009Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document
    /// </summary>
    /// <remarks>
    /// This update step removes the attribute QUANTIFICATION_3_NUMERIC from the feature class WW_SECTION_OBSERVE.
    /// </remarks>
    public class Version40010 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 10); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40009Resx.Version40010Description; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            // Same pattern as the inspection step: the class must exist, the attribute may already
            // be gone.
            var featureClass = TBConnection.FeatureClasses["WW_SECTION_OBSERVE"];
            var attribute = featureClass.Attributes["QUANTIFICATION_3_NUMERIC"];
            if (attribute != null)
            {
                featureClass.Attributes.Remove(attribute);
            }
        }
    }
}
