using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.19 documentupdate.
    /// </summary>
    public class Version30019 : DocumentStructureUpdateVersionBase
    {
        #region public update methods

        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 19); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30019Description; }
        }

        /// <summary>
        /// Gets condition for update structure.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Update the structure to replace the combined elevation rule of section by separate insert and update rules. 
        /// </summary>
        public override void UpdateStructure()
        {
            // The combined insert/update elevation rule is removed first, so that its separate
            // insert and update rules do not run alongside it.
            FeatureClass section = TBConnection.FeatureClasses["WW_SECTION"];

            // remove rule messing up creation
            RuleBase ruleBase = null;
            // Only the first matching rule is removed; the loop stops at the first hit.
            foreach (RuleBase item in section.RuleBases)
            {
                if (item.RuleDef.Name == "WW_CopyInputOutputZ_AIU")
                {
                    ruleBase = item;
                    break;
                }
            }
            if (null != ruleBase)
            {
                ((List<RuleBase>)section.RuleBases).Remove(ruleBase);
            }
            RuleDef ruleDef;

            //WW_CopyInputOutputZ_AI
            ruleDef = TBConnection.RuleDefs["WW_CopyInputOutputZ_AI",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            // These are the same two rules Version30015 attaches, added again without a presence
            // check.
            TBConnection.RuleBases.Add(ruleDef, section);
            //WW_CopyInputOutputZ_BU
            ruleDef = TBConnection.RuleDefs["WW_CopyInputOutputZ_BU",
            "Autodesk.Map.IM.Modules.WasteWater.dll",
            "Autodesk.Map.IM.Modules.WasteWater.FeatureRules"];
            TBConnection.RuleBases.Add(ruleDef, section);

        }
        #endregion
    }
}
