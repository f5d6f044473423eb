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
    /// Class Version file for Version 3.0.3.
    /// </summary>
    public class Version30003 : DocumentStructureUpdateVersionBase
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
                return new VersionNumber(3, 0, 3);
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
                return Properties.Resources.Version30003Description;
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
            // Both classes are looked up by name before any rule is added, so the two names must
            // match the feature classes in the electric data model.
            FeatureClass originFC = this.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
            FeatureClass ductFC = this.TBConnection.FeatureClasses["EL_CS_DUCT"];

            // A single rules instance supplies every delegate below, so all five rules point at
            // methods of the same rules class.
            FeatureRules rulesClass = new FeatureRules();

            // The origin class gets one after-rule for scaling and a before/after pair for
            // rotation; each delegate is registered as its own rule.
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.ScaleCrossSection_AU), originFC);
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rulesClass.RotateCrossSection_BU), originFC);
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.RotateCrossSection_AU), originFC);

            // The duct class gets a before/after pair for scaling, matching the pattern used for
            // rotation on the origin class.
            this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rulesClass.ScaleCrossSectionDuct_BU), ductFC);
            this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rulesClass.ScaleCrossSectionDuct_AU), ductFC);
        }
        #endregion
    }
}
