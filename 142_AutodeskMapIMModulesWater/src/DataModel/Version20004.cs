/*
 * Stops the SetSupplyZone_BIU and SetSupplyZone_AIU rule definitions from applying to Basic
 * feature classes. Each definition is looked up by name together with the module name and full
 * type name of FeatureRules. Every rule base attaching it to a Basic class is removed, then Basic
 * is dropped from the definition's feature class types and the definition is saved. A definition
 * that is not found is skipped.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version20004 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 4);
        public override string Commentary => Properties.Resources.Version20004Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            //Update defintion for SetSupplyZone_BIU
            RuleDef SetSupplyZone_BIU = this.TBConnection.RuleDefs["SetSupplyZone_BIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            if (SetSupplyZone_BIU != null)
            {
                RuleBaseList SetSupplyZone_BIURuleBases = this.TBConnection.RuleBases[SetSupplyZone_BIU];
                // Looping backwards keeps the loop correct if removing a rule base also shrinks
                // this list.
                for (int i = SetSupplyZone_BIURuleBases.Count - 1; i >= 0; i--)
                {
                    if (SetSupplyZone_BIURuleBases[i].FeatureClass.Type == FeatureClassType.Basic)
                    {
                        this.TBConnection.RuleBases.Remove(SetSupplyZone_BIURuleBases[i]);
                    }
                }
                // The rule bases are removed before Basic is dropped from the allowed types. This
                // way no Basic class keeps an attachment that the definition no longer permits.
                SetSupplyZone_BIU.FeatureClassTypes.Remove(FeatureClassType.Basic);
                this.TBConnection.RuleDefs.Update(SetSupplyZone_BIU);
            }

            //Update defintion for SetSupplyZone_AIU
            RuleDef SetSupplyZone_AIU = this.TBConnection.RuleDefs["SetSupplyZone_AIU", typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
            // The same steps as above are applied to SetSupplyZone_AIU, independently of whether
            // SetSupplyZone_BIU was found.
            if (SetSupplyZone_AIU != null)
            {
                RuleBaseList SetSupplyZone_AIURuleBases = this.TBConnection.RuleBases[SetSupplyZone_AIU];
                for (int i = SetSupplyZone_AIURuleBases.Count - 1; i >= 0; i--)
                {
                    if (SetSupplyZone_AIURuleBases[i].FeatureClass.Type == FeatureClassType.Basic)
                    {
                        this.TBConnection.RuleBases.Remove(SetSupplyZone_AIURuleBases[i]);
                    }
                }
                SetSupplyZone_AIU.FeatureClassTypes.Remove(FeatureClassType.Basic);
                this.TBConnection.RuleDefs.Update(SetSupplyZone_AIU);
            }
        }
    }
}
