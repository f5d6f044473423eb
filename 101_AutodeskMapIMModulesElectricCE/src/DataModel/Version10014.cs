using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 1.0.14
    /// </summary>
    public class Version10014 : DocumentStructureUpdateVersionBase
    {
        #region Public Properties and Methods

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 14);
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
                return Resources.Version10014Description;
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

        /// <summary>
        /// Updates the structure.
        /// </summary>
        public override void UpdateStructure()
        {
            // The factory is resolved per connection under the ElectricCE key, and the actual
            // upgrade work for 1.0.14 lives in the version object it returns.
            ElectricCEDataModelFactory dataModelFactory = ModulesDataModelFactory.GetInstance<ElectricCEDataModelFactory>(TBConnection, "ElectricCE");
            // When no factory is registered, the step does nothing and completes without error, so
            // the version can still be recorded as applied.
            if (dataModelFactory != null)
            {
                // This object is passed in so the delegated code works through this update step's
                // connection and helpers.
                dataModelFactory.GetVersion10014().UpdateStructure(this);
            }
        }
        #endregion Public Properties and Methods
    }
}
