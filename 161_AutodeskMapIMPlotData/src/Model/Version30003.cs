/*
 * Schema step 3.0.3 gives the plot decoration text feature class five feature rules and then
 * defines parameters for four of them. The rules are bound first, RuleBases is reset next, and
 * only then are the parameters set. Each parameter set names PLT_PLOT and FID_PARENT_PLOT.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model;

public class Version30003 : DocumentStructureUpdateVersionBase
{
  public override VersionNumber Version
  {
    get
    {
      return new VersionNumber(3, 0, 3);
    }
  }

  public override string Commentary
  {
    get
    {
      return Resources.Version30003Description;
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
    FeatureClass plotFeatureClass = this.TBConnection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
    // The message falls back to the class name when the caption is null.
    this.SendUpdateInfoMessage(Resources.MsgAddingFeatureRulesToPlotText((object) (plotFeatureClass.Caption ?? plotFeatureClass.Name)));
    FeatureRules.FeatureRules rules = new FeatureRules.FeatureRules();
    this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rules.PreventInsertOnTemlateInstances_BI), plotFeatureClass);
    this.AddFeatureRule(new BeforeDeleteFeatureRuleDelegate(rules.PreventDeleteOnTemlateInstances_BD), plotFeatureClass);
    this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rules.PreventEditGeometryOnTemlateInstances_BU), plotFeatureClass);
    // SetFixedPosition_AIU is the only after-insert-update rule here, and it is the only one that
    // gets no parameter definition below.
    this.AddFeatureRule(new AfterInsertUpdateFeatureRuleDelegate(rules.SetFixedPosition_AIU), plotFeatureClass);
    this.AddFeatureRule(new BeforeInsertUpdateFeatureRuleDelegate(rules.ValidatePlotText_BIU), plotFeatureClass);
    // This reset sits between binding the rules and defining their parameters. Any rule added
    // above should have its parameters defined after this call as well.
    this.TBConnection.RuleBases.Reset();
    VersionUtils.DefineRuleParameters(new BeforeInsertUpdateFeatureRuleDelegate(rules.PreventInsertOnTemlateInstances_BI), plotFeatureClass, new string[2]
    {
      "PLT_PLOT",
      "FID_PARENT_PLOT"
    });
    VersionUtils.DefineRuleParameters(new BeforeDeleteFeatureRuleDelegate(rules.PreventDeleteOnTemlateInstances_BD), plotFeatureClass, new string[2]
    {
      "PLT_PLOT",
      "FID_PARENT_PLOT"
    });
    VersionUtils.DefineRuleParameters(new BeforeInsertUpdateFeatureRuleDelegate(rules.PreventEditGeometryOnTemlateInstances_BU), plotFeatureClass, new string[2]
    {
      "PLT_PLOT",
      "FID_PARENT_PLOT"
    });
    VersionUtils.DefineRuleParameters(new BeforeInsertUpdateFeatureRuleDelegate(rules.ValidatePlotText_BIU), plotFeatureClass, new string[2]
    {
      "PLT_PLOT",
      "FID_PARENT_PLOT"
    });
  }

  public Version30003()
  {
  }
}
