/*
 * An immutable reference to a rule, made of its name and whether it is external. Two references
 * are equal when the names match ignoring case and the flags are the same.
 */
namespace Autodesk.iLogic.Core.Automation
{
  using System;
  using System.Runtime.InteropServices;
  using Autodesk.iLogic.Core.EventsFireRules.Model;
  using Autodesk.iLogic.Interfaces;

  [ComVisible(true)]
  public sealed class TriggeredRuleImplementation : TriggeredRule
  {
    public TriggeredRuleImplementation(string ruleName, bool isExternal)
    {
      this.RuleName = ruleName;
      this.IsExternal = isExternal;
    }

    public TriggeredRuleImplementation(TriggeredRule otherRule)
    {
      // A null otherRule is dereferenced here, so it throws NullReferenceException.
      this.RuleName = otherRule.RuleName;
      this.IsExternal = otherRule.IsExternal;
    }

    public string RuleName { get; private set; }

    public bool IsExternal { get; private set; }

    public override bool Equals(object obj)
    {
      // After the reference check, an object that is not a TriggeredRule becomes null and compares
      // as not equal.
      if (this == obj)
        return true;

      return this.Equals(obj as TriggeredRule);
    }

    public bool Equals(TriggeredRule otherRule)
    {
      if (otherRule == null)
        return false;

      return string.Equals(this.RuleName, otherRule.RuleName, StringComparison.OrdinalIgnoreCase)
              && this.IsExternal == otherRule.IsExternal;
    }

    public override int GetHashCode()
    {
      // Case-insensitive on RuleName to stay consistent with Equals.
      return ((this.RuleName ?? string.Empty).ToUpperInvariant() + '\n' + this.IsExternal).GetHashCode();
    }
  }
}
