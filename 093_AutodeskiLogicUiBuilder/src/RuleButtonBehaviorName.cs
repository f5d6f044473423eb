/*
 * Converts RuleButtonBehavior values to localized names from PredefinedButtonNames and back, using
 * the enum member name as the resource key.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;
using System.Text;

namespace Autodesk.iLogic.UiBuilder;

public static class RuleButtonBehaviorName
{
  public static string GetName(RuleButtonBehavior behavior)
  {
    return PredefinedButtonNames.ResourceManager.GetString(behavior.ToString());
  }

  /// <summary>
  /// Matches exactly against the current resource strings. An unrecognized name falls back to
  /// RunRule, so it yields a behavior rather than an error.
  /// </summary>
  public static RuleButtonBehavior GetEnumValue(string name)
  {
    if (name == PredefinedButtonNames.RunRule)
      return RuleButtonBehavior.RunRule;
    else if (name == PredefinedButtonNames.ApplyValuesAndRunRule)
      return RuleButtonBehavior.ApplyValuesAndRunRule;
    else if (name == PredefinedButtonNames.ApplyValuesCloseAndRunRule)
      return RuleButtonBehavior.ApplyValuesCloseAndRunRule;
    else if (name == PredefinedButtonNames.CloseAndRunRule)
      return RuleButtonBehavior.CloseAndRunRule;

    return RuleButtonBehavior.RunRule; // shouldn't get here
  }

}
