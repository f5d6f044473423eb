using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Adds new views to the document.
    /// </summary>
    public class Version10003 : DocumentStructureUpdateVersionBase
    {
        #region Instance Properties

        /// <summary>
        /// Returns the version of this update.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 3);
            }
        }

        /// <summary>
        /// Description of update.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version10003Description;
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
        #endregion

        #region Methods

        /// <summary>
        /// Perform the update
        /// </summary>
        public override void UpdateStructure()
        {
            // All view creation is delegated to CreateOrReplaceViews, which receives this step so
            // it can use the step's connection and messaging.
            CreateOrReplaceViews.CreateOrUpdate(this);
        }
        #endregion
    }
}
