/*
 * A form button that runs an iLogic rule by name. It forwards RuleName and RuleButtonBehavior to
 * its spec for the property grid and checks through the connector whether the rule exists. It
 * switches the built control's font when marked disconnected or reconnected, and turns the chosen
 * behavior into a FormReturn value. Subclasses can redirect running, editing and the codeblocks
 * check.
 */
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.ComponentModel;
using System.Drawing;

namespace Autodesk.iLogic.UiBuilder;

public class iLogicRuleControl : ButtonControl
{
  private readonly iLogicRuleControlSpec ruleControlSpec;

  #region Properties for [Browsable(true)] properties in the property grid

  public string RuleName
  {
    get
    {
      return ruleControlSpec.RuleName;
    }
    set
    {
      ruleControlSpec.RuleName = value;
    }
  }

  public RuleButtonBehavior RuleButtonBehavior
  {
    get
    {
      return ruleControlSpec.RuleButtonBehavior;
    }
    set
    {
      ruleControlSpec.RuleButtonBehavior = value;
    }
  }
  #endregion Properties for [Browsable(true)] properties in the property grid

  public iLogicRuleControl(iLogicRuleControlSpec ruleControlSpec) : base(ruleControlSpec)
  {
    this.ruleControlSpec = ruleControlSpec;
  }

  public iLogicRuleControl() : this(new iLogicRuleControlSpec())
  {
  }

  /// <summary>
  /// Set from outside, this static hook decides for every rule control whether a rule name is a
  /// codeblocks rule. While it is unset, IsCodeblocks is false.
  /// </summary>
  public static Func<string, bool> IsCodeblocksRuleFunction { get; set; }
  public virtual bool IsCodeblocks
  {
    get
    {
      return IsCodeblocksRuleFunction is null ? false : IsCodeblocksRuleFunction.Invoke(RuleName);
    }
  }

  public bool IsApplyButton
  {
    get => ruleControlSpec.IsApplyButton;
  }

  public bool IsCloseButton
  {
    get => ruleControlSpec.IsQuitButton;
  }

  #region Methods required by UiElementSpec abstract class

  public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Rule; } }

  public override string LocalizedTypeName { get { return UiElementNames.Rule; } }

  internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
  {
    return new iLogicRuleControlSpecEditView(this, connector, node);
  }
  #endregion Methods required by UiElementSpec abstract class

  #region Methods required by ButtonControl abstract class

  internal override bool TestConnection(FormSpecificationWithConnector connector)
  {
    return connector.InventorConnector.RuleExists(RuleName);
  }

  /// <summary>
  /// The base class chooses the font. This override also applies it to the built control when one
  /// exists, so the on-screen button shows the state at once. The reconnect override below does the
  /// same.
  /// </summary>
  internal override Font MarkAsDisconnected()
  {
    Font font = base.MarkAsDisconnected();
    if (Control != null)
    {
      Control.Font = font;
    }
    return font;
  }

  internal override Font MarkAsReconnected()
  {
    Font font = base.MarkAsReconnected();
    if (Control != null)
    {
      Control.Font = font;
    }
    return font;
  }
  #endregion Methods required by ButtonControl abstract class

  public virtual void RunRule(InventorConnector connector)
  {
    connector.RunRule(RuleName);
  }

  public virtual void EditRule(RuleConnector connector)
  {
    connector.EditRule(RuleName);
  }

  /// <summary>
  /// Only the two close-and-run behaviors produce a FormReturn that carries the rule name; RunRule
  /// and ApplyValuesAndRunRule give Continue. For example, ApplyValuesCloseAndRunRule with rule
  /// "Update" returns RuleExternalApplyValuesCloseAndRunRule with "Update".
  /// </summary>
  public FormReturn FormReturn
  {
    get
    {
      if (RuleButtonBehavior == RuleButtonBehavior.CloseAndRunRule)
        return new FormReturn(FormResult.RuleExternalCloseAndRunRule, RuleName);

      if (RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule)
        return new FormReturn(FormResult.RuleExternalApplyValuesCloseAndRunRule, RuleName);

      return new FormReturn(FormResult.Continue);
    }
  }
}
