using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Version40007Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document.
    /// </summary>
    /// <remarks>
    /// Removes the attribute DIGITAL_PICTURE from the feature class WW_INSPECTION
    /// </remarks>
    public class Version40007 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 7); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40007Resx.Version40007Description; }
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
            // The class is assumed to exist; only the attribute is optional, so a second run finds
            // it gone and does nothing.
            var featureClass = TBConnection.FeatureClasses["WW_INSPECTION"];
            var attribute = featureClass.Attributes["DIGITAL_PICTURE"];
            if (attribute != null)
            {
                // Removing the attribute drops its stored values as well, so this step is not
                // reversible by rerunning older steps.
                featureClass.Attributes.Remove(attribute);
            }
        }
    }
}
