using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for Version 3.0.6.
    /// </summary>
    public class Version30006 : DocumentStructureUpdateVersionBase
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
                return new VersionNumber(3, 0, 6);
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
                return Properties.Resources.Version30006Description;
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
            // Only the origin class is touched here; the rule is added on top of the ones
            // registered for it in version 3.0.3.
            FeatureClass originFC = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];

            FeatureRules rulesClass = new FeatureRules();

            // This is an after insert/update rule, so it runs once the origin feature has been
            // written.
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.MoveCsLegendDecoration_AU), originFC);

        }
        #endregion
    }
}
