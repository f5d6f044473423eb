/*
 * Compiles one rule on demand and returns the outcome as a RuleCompileResult, with the usual
 * compile result display suppressed. CompileRule subscribes to two static events for the length of
 * the compile and records whether a security check ran for the rule being compiled, along with the
 * items it flagged. A finally block unsubscribes both handlers, so they are removed even when the
 * compile throws.
 */
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using System.Collections.Generic;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Compiles a rule and returns an object containing the results: basically,
    /// whether there were errors.
    /// </summary>
    internal class ExplicitRuleCompiler
    {
        private Document _doc;
        private ILmiRule _currentRule;
        private bool _securityCheckWasDone;
        private HashSet<string> _possiblyUnsafeItems;

        /// <param name="doc">The document that has the rule.  It would be needed
        ///   for external rules.</param>
        internal ExplicitRuleCompiler(Document doc)
        {
            _doc = doc;
        }

        internal RuleEvalErrorList CompileErrors { get; private set; }

        internal CompileResult CompileRule(ILmiRule rule)
        {
            _currentRule = rule;
            var compileErrors = new RuleEvalErrorList();
            this.CompileErrors = compileErrors;

            var runCtx = new RuleRunningContext(rule, iLogicCentral.Instance, _doc);

            // Only this flag is reset for each call, and RuleCompileResult ignores the unsafe
            // items whenever the flag is false, so items left from an earlier rule are not
            // reported.
            _securityCheckWasDone = false;

            RuleEvalContainer.RuleCompileResultVisibility += OnRuleCompileResultVisibility;
            AppDomExec.SecurityCheckEvent += OnSecurityCheckEvent;

            try
            {
                runCtx.RuleCompile(false , compileErrors);
            }
            finally
            {
                RuleEvalContainer.RuleCompileResultVisibility -= OnRuleCompileResultVisibility;
                AppDomExec.SecurityCheckEvent -= OnSecurityCheckEvent;

                _currentRule = null;
            }

            return new RuleCompileResult(this.CompileErrors, _securityCheckWasDone, _possiblyUnsafeItems);
        }

        private void OnRuleCompileResultVisibility(object sender, RuleResultVisibilityOverride e)
        {
            // Hides the compile result that would otherwise be shown.
            e.DoShow = false;
        }

        private void OnSecurityCheckEvent(object sender, SecurityCheckEventArgs e)
        {
            // The event is static and can fire for other rules, so only the rule being compiled,
            // matched by reference, is recorded.
            if (e.RuleObject == _currentRule)
            {
                _securityCheckWasDone = true;
                _possiblyUnsafeItems = e.PossiblyUnsafeItems;
                e.SuppressLoadApproval = true;
            }
        }
    }
}
