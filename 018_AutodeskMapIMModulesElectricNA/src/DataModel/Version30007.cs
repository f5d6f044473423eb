using System;
using System.Collections.Generic;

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
    /// Class Version file for Version 3.0.7.
    /// </summary>
    public class Version30007 : DocumentStructureUpdateVersionBase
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
                return new VersionNumber(3, 0, 7);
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
                return Properties.Resources.Version30007Description;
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
            // The rule is found by this name together with the module and full type name of the
            // rules class, so all three must match the stored definition.
            string ruleName = "CreateDuctCrossSection_BI";
            FeatureClass ductFC = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
            this.RemoveFeatureRuleFromFeatureClasses(ruleName, ductFC);
        }

        #region Private methods

        private void RemoveFeatureRuleFromFeatureClasses(string ruleName, FeatureClass fc)
        {
           // When no matching definition exists, the method returns without error, so running this
           // version on a document without the rule is harmless.
           RuleDef RuleDef = this.TBConnection.RuleDefs[ruleName, typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

            if (RuleDef != null)
            {
                //Remove featureclass rules.
                RuleBaseList ruleBase = this.TBConnection.RuleBases[RuleDef];
                // The loop runs backwards because entries are removed from the list being walked;
                // a forward loop would skip the item after each removal.
                for (int i = ruleBase.Count - 1; i >= 0; i--)
                {
                    // Only rules bound to the given feature class are removed; the definition and
                    // its bindings to other classes stay.
                    if (fc == ruleBase[i].FeatureClass)
                    {
                        this.TBConnection.RuleBases.Remove(ruleBase[i]);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
