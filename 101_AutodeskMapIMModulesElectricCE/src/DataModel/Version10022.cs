/*
 * Adds DeleteStructurePoint_AD to every point feature class of the EL_STR utility and removes the
 * EL_StructurePoint_BD rule from EL_STR_POINT as the 1.0.22 structure step. The removal goes
 * through RemoveFeatureRuleFromFeatureClasses, which finds the rule definition and drops those of
 * its rule bases that are bound to the given class.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10022 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 22); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version10022Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            FeatureRules fr = new FeatureRules();
            Data.Utility utility = this.TBConnection.Utilities["EL_STR"];
            IList<Data.FeatureClass> fcList = utility.Dictionary.GetFeatureClasses(Data.FeatureClassType.Point);
            foreach(Data.FeatureClass fc in fcList)
                this.AddFeatureRule(fr.DeleteStructurePoint_AD, fc);
            Data.FeatureClass fc2 = this.TBConnection.FeatureClasses["EL_STR_POINT"];
            RemoveFeatureRuleFromFeatureClasses("EL_StructurePoint_BD", fc2);
        }

      /// <summary>
      /// Removes the feature rules from the specified feature classes.
      /// </summary>
      private void RemoveFeatureRuleFromFeatureClasses(string ruleName, Data.FeatureClass fc)
      {
         // The rule definition is looked up by rule name, the module file name and the full type
         // name of FeatureRules; when none is found there is nothing to remove and the method
         // returns.
         Data.RuleDef ruleDef = this.TBConnection.RuleDefs[ruleName, typeof(FeatureRules).Module.Name, typeof(FeatureRules).FullName];
         if (ruleDef == null)
            return;

         Data.RuleBaseList ruleBaseList = this.TBConnection.RuleBases[ruleDef];
         // The loop runs from the last index down so that, if removal shrinks ruleBaseList,
         // entries not yet checked keep their positions; classes are matched by ID.
         for (int i = ruleBaseList.Count - 1; i >= 0; i--)
         {
            if (fc.ID == ruleBaseList[i].FeatureClass.ID)
            {
               this.TBConnection.RuleBases.Remove(ruleBaseList[i]);
            }
         }
      }
    }
}
