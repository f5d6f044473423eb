using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update;
using Version50001Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document
    /// </summary>
    /// <remarks>
    /// Migratates a feature rule from the feature rule set 'WasteWater.dll' to the featureclasses
    /// </remarks>
    public class Version50001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(5, 0, 1); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version50001Resx.Version50001Description; }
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
            // Get section fc
            FeatureClass section = TBConnection.FeatureClasses["WW_SECTION"];

            // first, remove old rule
            RuleBase oldSetFallHeight = null;
            foreach (RuleBase rule in section.RuleBases)
            {
                // Name match ignores case, and only the first matching rule is removed.
                if (rule.RuleDef.Name.Equals("WW_SetFallHeightDefault_AI", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    oldSetFallHeight = rule;
                    break;
                }
            }
            if (oldSetFallHeight != null)
            {
                section.RuleBases.Remove(oldSetFallHeight);
            }

            // then, remove the other old rule
            RuleBase oldSetInputStep = null;
            // Searched only after the first removal, so the collection is not changed while being
            // enumerated.
            foreach (RuleBase rule in section.RuleBases)
            {
                if (rule.RuleDef.Name.Equals("WW_SetInputStepDefault_AI", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    oldSetInputStep = rule;
                    break;
                }
            }
            if (oldSetInputStep != null)
            {
                section.RuleBases.Remove(oldSetInputStep);
            }

            // add the rule script
            if (TBConnection.DataModelCodes.ContainsKey(new DMCodeNumber("2.02.00")) ||
                (oldSetFallHeight != null && oldSetFallHeight.Active) ||
                (oldSetInputStep != null && oldSetInputStep.Active))
            {
                // Add the new generic rule wich combines both rules WW_SetInputStepDefault_AI and WW_SetFallHeightDefault_AI; both rule scripts are only valid for the section featureclass
                AddFeatureRule("WW_SetInputStepAndFallHeightDefault_AI", "Autodesk.Map.IM.Modules.WasteWater.dll", "Autodesk.Map.IM.Modules.WasteWater.FeatureRules", section);
            }
        }
    }
}
