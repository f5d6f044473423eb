using System;
using System.Data;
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
    /// Class Version file for Version 3.0.9.
    /// </summary>
    public class Version30009 : DocumentStructureUpdateVersionBase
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
                return new VersionNumber(3, 0, 9);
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
                return Properties.Resources.Version30009Description;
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
            // Both rules move from the old module namespace to the shared electric namespace; the
            // assembly file and class names are derived from these strings.
            string oldRuleNamespace = "Autodesk.Map.IM.Modules.ElectricNA";
            string newRuleNamespace = "Autodesk.Map.IM.Modules.Electric.Common";

            string ruleName = "ValidateElectricToplogy_BI";
            this.UpdateRuleDef(ruleName, oldRuleNamespace, newRuleNamespace);

            ruleName = "ValidateElectricToplogy_BU";
            this.UpdateRuleDef(ruleName, oldRuleNamespace, newRuleNamespace);
        }

        #region Private methods

        /// <summary>
        /// Performs rulename, rule assembly and rule class updates for specified rule name.
        /// </summary>
        /// <param name="ruleName">Rule name.</param>
        /// <param name="oldNamespace">Old namespace.</param>
        /// <param name="newNamespace">New namespace.</param>
        private void UpdateRuleDef(string ruleName, string oldNamespace, string newNamespace)
        {
            // For example, the old namespace gives assembly
            // "Autodesk.Map.IM.Modules.ElectricNA.dll" and class
            // "Autodesk.Map.IM.Modules.ElectricNA.Topology.FeatureRules".
            String oldAssemblyName = oldNamespace + ".dll";
            String oldClass = oldNamespace + ".Topology.FeatureRules";
            String newAssemblyName = newNamespace + ".dll";
            String newClass = newNamespace + ".Topology.FeatureRules";

            //Get the old rule
            RuleDef r1 = this.TBConnection.RuleDefs[ruleName, oldAssemblyName, oldClass];
            // Nothing changes unless both the old and the new definitions exist; if the new one is
            // missing, the old bindings stay in place.
            if (r1 != null)
            {
                RuleDef r2 = this.TBConnection.RuleDefs[ruleName, newAssemblyName, newClass];
                if (r2 != null)
                {
                    //Collect the list of rules to remove
                    var rulesToRemove = new List<RuleBase>();

                    //Add the new rule
                    foreach (RuleBase dc in this.TBConnection.RuleBases[r1])
                    {
                        // Each feature class bound to the old rule is given the new rule first, so
                        // no class is left without the rule.
                        this.AddFeatureRule(r2.Name, r2.Assembly, r2.ClassName, dc.FeatureClass);
                        // Removal is deferred to a second loop because the bindings are being
                        // enumerated here and cannot be removed while the loop is running.
                        rulesToRemove.Add(dc);
                    }
                    
                    //Remove the rules
                    foreach (var r in rulesToRemove)
                    {
                       this.TBConnection.RuleBases.Remove(r);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
