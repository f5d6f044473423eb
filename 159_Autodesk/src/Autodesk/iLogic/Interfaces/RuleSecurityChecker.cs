using System.Collections.Generic;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Checks the compiled code of a document rule or an external rule for unsafe types.
    /// </summary>
    public interface RuleSecurityChecker
    {
        RuleSecurityCheckerResult CheckRule(iLogicRule rule);

        RuleSecurityCheckerResult CheckExternalRule(string ruleName);
    }

    /// <summary>
    /// The answer of a rule check: the rule must be compiled first, or the unsafe items that its
    /// compiled code uses (none when it is safe).
    /// </summary>
    public interface RuleSecurityCheckerResult
    {
        bool CompileRequired { get; }

        IList<string> SecurityIssues { get; }
    }
}
