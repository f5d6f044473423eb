using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using System.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Fixed spelling mistakes for duct line and origin cross section combined with some small caption changes.
    /// </summary>
    public class Version10011 : DocumentStructureUpdateVersionBase
    {
        #region Fields

        /// <summary>
        /// Created lazily on the first lookup and reused for every caption after that.
        /// </summary>
        private ResourceManager _resourcesManager;

        #endregion
        #region Instance Properties

        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 11);
            }
        }

        /// <summary>
        /// Description of update.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version10011Description;
            }
        }

        /// <summary>
        /// Return true to update, false to not run.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                // Always run.
                return true;
            }
        }
        /// <summary>
        /// Looks up a localized string from the DBResources resource next to this type's namespace,
        /// using the culture set in Resources.Culture.
        /// </summary>
        private string GetString(string englishName)
        {
            string localResource;
            if (_resourcesManager == null)
            {
                var resourceType = GetType();
                // The resource base name follows this class's namespace, so moving the class to
                // another namespace changes where the lookup looks.
                _resourcesManager = new ResourceManager(resourceType.Namespace + ".DBResources",
                    resourceType.Assembly);
            }

            localResource = _resourcesManager.GetString(englishName, Resources.Culture);
            return localResource;
        }
        #endregion
        
        #region Functions
        /// <summary>
        /// Correct spelling mistakes for duct line and origin cross section combined with some small caption changes.
        /// </summary>
        public override void UpdateStructure()
        {
            this.UpdateFeatureClassCaption("EL_CS_DUCT");
            this.UpdateFeatureClassCaption("EL_CS_ORIGIN");
        }

        private void UpdateFeatureClassCaption(string fcName)
        {
            FeatureClass fc = this.TBConnection.FeatureClasses[fcName];
            // Resource keys are "fc" followed by the feature class name, for example EL_CS_DUCT
            // becomes "fcEL_CS_DUCT".
            var resource = GetString("fc" + fcName);
            // The comparison ignores case, so a caption that differs only in case is left
            // unchanged and reported as correct.
            if (!fc.Caption.Equals(resource, System.StringComparison.InvariantCultureIgnoreCase))
            {
                fc.Caption = resource;
                fc.Update();
                this.SendUpdateInfoMessage(Resources.UpdateMessageFeatureClassCaptionUpdated, fc.Name);
            }
            else
            {
                this.SendUpdateInfoMessage(Resources.UpdateMessageFeatureClassCaptionCorrect, fc.Name);
            }
        }
        #endregion
    }
}
