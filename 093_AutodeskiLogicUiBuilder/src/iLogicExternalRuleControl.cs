/*
 * A rule button that targets an external rule identified by Path instead of a document rule name.
 * It overrides the base rule control so that connection tests, running and editing all go through
 * the connector's external-rule calls. It reports itself as never using codeblocks, and supplies
 * its own edit view and type label while keeping the Rule node type.
 */
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;

namespace Autodesk.iLogic.UiBuilder;

public class iLogicExternalRuleControl : iLogicRuleControl
{
  private iLogicExternalRuleControlSpec externalRuleControlSpec;

  #region Properties for [Browsable(true)] properties in the property grid

  public string Path
  {
    get
    {
      return externalRuleControlSpec.Path;
    }
    set
    {
      externalRuleControlSpec.Path = value;
    }
  }
  #endregion Properties for [Browsable(true)] properties in the property grid

  public iLogicExternalRuleControl(iLogicExternalRuleControlSpec externalRuleControlSpec) : base(externalRuleControlSpec)
  {
    this.externalRuleControlSpec = externalRuleControlSpec;
  }

  public iLogicExternalRuleControl() : this(new iLogicExternalRuleControlSpec())
  {
  }


  /// <summary>
  /// This override skips the base lookup through IsCodeblocksRuleFunction, which is keyed on
  /// RuleName rather than Path.
  /// </summary>
  public override bool IsCodeblocks
  {
    get
    {
      return false; // external rules can't use codeblocks
    }
  }

  #region Methods required by UiElementSpec abstract class

  public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Rule; } }

  public override string LocalizedTypeName { get { return UiElementNames.ExternalRule; } }

  internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
  {
    return new iLogicExternalRuleControlSpecEditView(this, connector, node);
  }
  #endregion Methods required by UiElementSpec abstract class

  #region Methods required by ButtonControl abstract class

  /// <summary>
  /// The button counts as connected only if the connector reports an external rule at this Path.
  /// </summary>
  internal override bool TestConnection(FormSpecificationWithConnector connector)
  {
    return connector.InventorConnector.ExternalRuleExists(Path);
  }
  #endregion Methods required by ButtonControl abstract class

  public override void RunRule(InventorConnector connector)
  {
    connector.RunExternalRule(Path);
  }

  public override void EditRule(RuleConnector connector)
  {
    connector.EditExternalRule(Path);
  }

}
