using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for Version 3.0.10.
    /// </summary>
    public class Version30010 : DocumentStructureUpdateVersionBase
    {

        #region DocumentStructureUpdateVersionBase members

        /// <summary>
        /// Gets version number (ID) of this version.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be implemented to return the version number of the update/upgrade process.
        /// </para>
        /// <para>
        /// Used by Upgrade Wizard to determine the version number of the update.
        /// If this method fails to return the version number, the user is informed and the update is not executed.
        /// </para>
        /// </remarks>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 10);
            }
        }

        /// <summary>
        /// Gets information about this structure version.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get
            {
                return Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.Version30010Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this version should be updated.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be overridden to return
        /// <c>true</c> if the version related update should be executed and <c>false</c> otherwise.
        /// </para>
        /// </remarks>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Update structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required. This method should be implemented to perform all the necessary steps to update the document structure.
        /// </para>
        /// <para>
        /// Called by Upgrade Wizard when it is determined that document needs to be updated.
        /// This method should create version specific updates. If any error occurs this method should rise an exception.
        /// </para>
        /// </remarks>
        public override void UpdateStructure()
        {
            ElectricNADataModelFactory dataModelFactory = ModulesDataModelFactory.GetInstance<ElectricNADataModelFactory>(this.TBConnection, "ElectricNA");
            if (dataModelFactory != null)
            {
                dataModelFactory.GetVersion30010().UpdateStructure(this);
            }
        }
        #endregion
    }
}
