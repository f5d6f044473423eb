using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Config;
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Common;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Adds new workflows to the document.
    /// </summary>
    public class Version10004 : DocumentStructureUpdateVersionBase
    {
        #region Instance Properties

        /// <summary>
        /// Returns the version of this update.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 4);
            }
        }

        /// <summary>
        /// Description of update.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version10004Description;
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
        /// Perform the update.
        /// </summary>
        public override void UpdateStructure()
        {
            // All workflow creation is delegated to CreateOrReplaceWorkflows; this step only fixes
            // the version at which it runs.
            CreateOrReplaceWorkflows.CreateOrUpdate(this);
        }
        #endregion
    }
}
