/*
 * Removes line-string feature classes from two supply zone rules in the 1.0.12 structure update.
 * Both GA_SetSupplyZone_BIU and GA_SetSupplyZone_AIU are looked up by rule name, the module name
 * and the full type name of FeatureRules. For each one found, every rule binding whose feature
 * class has type LineString is removed, then LineString is taken out of the definition's feature
 * class types and the definition is saved.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
  public class Version10012 : DocumentStructureUpdateVersionBase
  {
    public override VersionNumber Version => new VersionNumber(1, 0, 12U);

    public override string Commentary => Autodesk.Map.IM.Modules.Gas.Properties.Resources.Version10012Description;

    public override bool UpdateCondition => true;

    public override void UpdateStructure()
    {
      RuleDef ruleDef = this.TBConnection.RuleDefs["GA_SetSupplyZone_BIU", typeof (FeatureRules).Module.Name, typeof (FeatureRules).FullName];
      // A definition that cannot be found is skipped, so the second rule is still handled.
      if (ruleDef != null)
      {
        RuleBaseList ruleBases = this.TBConnection.RuleBases[ruleDef];
        // Bindings are checked from last to first.
        for (int index = ruleBases.Count - 1; index >= 0; --index)
        {
          if (ruleBases[index].FeatureClass.Type == FeatureClassType.LineString)
            this.TBConnection.RuleBases.Remove(ruleBases[index]);
        }
        // The type is removed only after its bindings are gone, then Update saves the definition.
        ruleDef.FeatureClassTypes.Remove(FeatureClassType.LineString);
        this.TBConnection.RuleDefs.Update(ruleDef);
      }
      // The same steps as above, applied to the second rule.
      RuleDef ruleDef1 = this.TBConnection.RuleDefs["GA_SetSupplyZone_AIU", typeof (FeatureRules).Module.Name, typeof (FeatureRules).FullName];
      if (ruleDef1 != null)
      {
        RuleBaseList ruleBases = this.TBConnection.RuleBases[ruleDef1];
        for (int index = ruleBases.Count - 1; index >= 0; --index)
        {
          if (ruleBases[index].FeatureClass.Type == FeatureClassType.LineString)
            this.TBConnection.RuleBases.Remove(ruleBases[index]);
        }
        ruleDef1.FeatureClassTypes.Remove(FeatureClassType.LineString);
        this.TBConnection.RuleDefs.Update(ruleDef1);
      }
    }
  }
}
