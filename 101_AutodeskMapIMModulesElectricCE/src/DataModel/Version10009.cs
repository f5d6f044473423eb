/*
 * Upgrades a document to structure version 1.0.9 by removing the Transmission default profile and
 * the EL_CreatePoleTowerCrossSection rules. It first deletes the rule group of that name together
 * with its rule definitions and their rule bases. It then sweeps the remaining rule definitions
 * for the _BU and _AU definitions of the same name and deletes those as well. Rule bases are
 * always removed before the definition that owns them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10009 : DocumentStructureUpdateVersionBase
    {
        #region Versionning
        public override VersionNumber Version
        {
            get 
            {
                return new VersionNumber(1, 0, 9);
            }
        }

        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version10009Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            // The profile is removed only when present, so running the step on a document without
            // it does nothing here.
            if (TBConnection.FeatureContainerBase.Profiles.Contains(Properties.Resources.DefaultProfileName_Transmission))
            {
                TBConnection.FeatureContainerBase.Profiles.Remove(Properties.Resources.DefaultProfileName_Transmission);
            }

            List<RuleDef> ruleDefList = null;
            if (TBConnection.RuleGroups.Contains("EL_CreatePoleTowerCrossSection"))
            {
                RuleGroup ruleGroup = TBConnection.RuleGroups["EL_CreatePoleTowerCrossSection"];
                ICollection<RuleDef> ruleDefs = TBConnection.RuleDefs[ruleGroup];
                if (ruleDefs != null && ruleDefs.Count > 0)
                {
                    // The definitions are copied into a separate list before the group is removed,
                    // so the deletion loop below does not rely on the group's own collection.
                    ruleDefList = new List<RuleDef>(ruleDefs);
                }
                TBConnection.RuleGroups.Remove(ruleGroup);
            }
            if (ruleDefList != null && ruleDefList.Count > 0)
            {
                // Walking backwards keeps the indices of items not yet visited unchanged while
                // entries are being removed.
                for (int i = ruleDefList.Count - 1; i >= 0; i--)
                {
                    RuleDef ruleDef = ruleDefList[i];
                    RuleBaseList ruleBaseList = TBConnection.RuleBases[ruleDef];
                    for (int j = ruleBaseList.Count - 1; j >= 0; j--)
                    {
                        RuleBase ruleBase = ruleBaseList[j];
                        TBConnection.RuleBases.Remove(ruleBase);
                    }
                    TBConnection.RuleDefs.Remove(ruleDef);
                }
            }

            //Now remove the old rules outside rule group
            for (int j = TBConnection.RuleDefs.Count - 1; j >= 0; j--)
            {
                RuleDef ruleDef = TBConnection.RuleDefs[j];
                if (ruleDef.Name.Equals("EL_CreatePoleTowerCrossSection_BU") || ruleDef.Name.Equals("EL_CreatePoleTowerCrossSection_AU"))
                {
                    RuleBaseList ruleBaseList = TBConnection.RuleBases[ruleDef];
                    for (int i = ruleBaseList.Count - 1; i >= 0; i--)
                    {
                        RuleBase ruleBase = ruleBaseList[i];
                        TBConnection.RuleBases.Remove(ruleBase);
                    }
                    TBConnection.RuleDefs.Remove(ruleDef);
                }
            }
        }
        #endregion
    }
}
