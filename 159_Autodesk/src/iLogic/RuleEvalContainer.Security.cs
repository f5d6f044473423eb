using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.Security;
using Autodesk.iLogic.Exec;
using Microsoft.CodeAnalysis;

namespace iLogic
{
    /// <summary>
    /// The security scan of a rule's compiled code, and compiling a rule without running it.
    /// </summary>
    internal partial class RuleEvalContainer
    {
        /// <summary>
        /// Builds and compiles the rule without running it; a rule that does not compile returns
        /// CompileError with its errors in the error list.
        /// </summary>
        internal RuleEvalStatus CompileRule()
        {
            var status = PreprocessRule();
            if (status.status != 0)
                return status;
            Compile(ref status);
            return status;
        }

        /// <summary>
        /// While rule inspection is on, a rule whose code calls possibly unsafe members is loaded
        /// only when its code was accepted for the document; otherwise it is refused with
        /// DisabledForSecurity. Listeners that only report the scan let it through.
        /// </summary>
        private bool PassesSecurityCheck(Compilation compilation, ref RuleEvalStatus status)
        {
            iLogicCentral central = iLogicCentral.Instance;
            if (central == null || !central.CommonSettings.RuleInspectionEnabled)
                return true;

            HashSet<string> items = AppDomExec.FindPossiblyUnsafeItems(compilation);
            var args = new SecurityCheckEventArgs(m_rule, items);
            AppDomExec.RaiseSecurityCheck(this, args);
            if (items.Count == 0 || args.SuppressLoadApproval)
                return true;

            string codeId = AppDomExec.SourceCodeId(m_rule.RuleText);
            if (AcceptedRules.CheckAcceptance(m_rootDoc, RuleReference.CreateRuleReference(m_rule), codeId, AcceptanceReach.All))
                return true;

            LoggerFactory.Logger.Warn("{0}: {1}", m_rule.Name, string.Join(", ", items));
            status.status = RuleEvalStatus.DisabledForSecurity;
            return false;
        }
    }
}
