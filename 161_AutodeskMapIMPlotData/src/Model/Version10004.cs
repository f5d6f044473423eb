/*
 * Schema step 1.0.4 posts an info message and then attaches a before-delete feature rule to the
 * PLT_PLOT_MAP feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version10004 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(1, 0, 4);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version10004Description;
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
    this.SendUpdateInfoMessage(Resources.MsgNewPlotMapFeatureRule);
    FeatureClass featureClass = this.GetFeatureClass("PLT_PLOT_MAP", true);
    FeatureRules.FeatureRules rules = new FeatureRules.FeatureRules();
    // The rule method comes from a fresh FeatureRules instance and is wrapped as a
    // BeforeDeleteFeatureRuleDelegate, so it is bound to deletes on the map class.
    this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(rules.PreventDeleteMainMapPlaceholder_BD), featureClass);
  }

  public Version10004()
  {
  }
}
