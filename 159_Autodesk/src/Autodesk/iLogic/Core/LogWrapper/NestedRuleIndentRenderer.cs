using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Autodesk.iLogic.Core.LogWrapper
{
    /// <summary>
    /// Renders one tab for each level of nested rule invocation.
    /// </summary>
    [LayoutRenderer("nestedRuleIndent")]
    internal class NestedRuleIndentRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var nestedLevel = RuleContextLogger.NestedRuleInvocationLevel;
            // A level of zero or less adds nothing; a level of 2 adds two tabs.
            if (0 < nestedLevel)
            {
                builder.Append(new string('\t', nestedLevel));
            }
        }
    }
}
