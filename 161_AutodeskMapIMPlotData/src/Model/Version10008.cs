/*
 * Schema step 1.0.8 announces itself through an info message and then registers a validation rule
 * on the PLT_PLOT_GROUP feature class.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version10008 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(1, 0, 8);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version10008Description;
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
    this.SendUpdateInfoMessage(Resources.MsgNewPlotGroupFeatureRule);
    FeatureClass featureClass = this.GetFeatureClass("PLT_PLOT_GROUP", true);
    FeatureRules.FeatureRules rules = new FeatureRules.FeatureRules();
    // ValidatePlotGroup_BIU is wrapped as a BeforeInsertUpdateFeatureRuleDelegate, so the one
    // method is bound to both inserts and updates of plot groups.
    this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rules.ValidatePlotGroup_BIU), featureClass);
  }

  public Version10008()
  {
  }
}
