/*
 * Removes the CreateDuctCrossSection_BI rule from the EL_CS_DUCT feature class as the 2.0.5
 * structure step. RemoveFeatureRuleFromFeatureClasses finds the rule definition by name and by the
 * module and full type name of FeatureRules. It then deletes each rule base of that definition
 * bound to the class, so other classes keep the rule.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel

{
    public class Version20005 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 5); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20005Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // Remove duplicate feature rule triggered by two different rule sets (problem in Version2001)
            string ruleName = "CreateDuctCrossSection_BI";
            FeatureClass DuctCSFeatureClass = this.TBConnection.FeatureClasses["EL_CS_DUCT"];
            RemoveFeatureRuleFromFeatureClasses(ruleName, DuctCSFeatureClass);
        }

      /// <summary>
      /// Removes the feature rules from the specified feature classes.
      /// </summary>
      private void RemoveFeatureRuleFromFeatureClasses(string ruleName, FeatureClass fc)
      {
         Data.RuleDef ruleDef = this.TBConnection.RuleDefs[ruleName, typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];

         // A missing definition skips the removal entirely, so the step also passes on data where
         // this rule was never registered.
         if (null != ruleDef)
         {
            Data.RuleBaseList ruleBaseList = this.TBConnection.RuleBases[ruleDef];
            // The loop runs backwards so that, if removal shrinks ruleBaseList, entries not yet
            // checked keep their positions; here the FeatureClass objects are matched with ==
            // rather than by ID.
            for (int i = ruleBaseList.Count - 1; i >= 0; i--)
            {
                if (fc == ruleBaseList[i].FeatureClass)
                {
                    this.TBConnection.RuleBases.Remove(ruleBaseList[i]);
                }
            }
         }
      }
    }
}
