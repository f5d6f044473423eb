/*
 * Runs a rule from the bound document, or an external rule found by partial path, with the given
 * arguments. Each run goes through a new RuleVisitorRunner set to run immediately.
 * DelayedRuleRunningAllowed and DoNotRunSuppressedRule are read at call time, so they must be set
 * before RunRule or RunExternalRule, and they apply to every later run made by this instance. A
 * missing document rule throws ArgumentException, while a missing external rule is reported and
 * returns -5.
 */
using System;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;
using iLogic;
using iLogic.RuleStorage;
using Inventor;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    internal class RuleRunManager
    {
        private readonly Document m_doc;
        private readonly iLogicCentral m_iLogicCentral;
        private readonly InventorServerObject m_server;
        private bool m_doNotRunSuppressedRule;

        /// <summary>
        /// Static, so a subscriber hears about missing external rules from every RuleRunManager
        /// instance; the sender is the instance whose lookup failed.
        /// </summary>
        internal static event EventHandler<ExternalRuleNotFoundEventArgs> ExternalRuleNotFoundError;

        internal RuleRunManager(Document doc, iLogicCentral iLogicCentral)
        {
            m_doc = doc;
            m_iLogicCentral = iLogicCentral;
            m_server = iLogicCentral.InventorServerObject;
        }

        internal bool DelayedRuleRunningAllowed { get; set; }
        /// <summary>
        /// Write-only and false by default, so suppressed rules run unless a caller sets this
        /// before running.
        /// </summary>
        internal bool DoNotRunSuppressedRule { set { m_doNotRunSuppressedRule = value; } }

        internal int RunRule(string ruleName, NameValueMap ruleArguments)
        {
            var docRules = new DocumentRuleList(m_doc);
            RuleInDocument rule = docRules.GetRuleByName(ruleName);
            if (rule == null)
            {
                throw new ArgumentException(String.Format(
                    CultureInfo.CurrentCulture,
                    ExceptionMsgs.RunRuleCannotFindTheRuleInDocument,
                    "RunRule", ruleName, CadDocUtil.DisplayNameExt(m_doc)));
            }

            if (m_doNotRunSuppressedRule && rule.Suppressed)
            {
                return 0;
            }

            var runner = new RuleVisitorRunner(m_iLogicCentral, null, m_doc, false, DelayedRuleRunningAllowed)
            {
                RunImmediately = true,
                RuleArguments = ruleArguments
            };
            return runner.VisitRule(rule, m_doc);
        }

        internal int RunExternalRule(string ruleName, NameValueMap ruleArguments)
        {
            var rule = m_iLogicCentral.ExternalRules.FindOrAddRuleByPartialPath(ruleName, m_doc, m_server);

            if (rule == null)
            {
                // The event is raised before the handler runs, so subscribers see the failure
                // first. The method then returns -5 instead of throwing as RunRule does.
                OnExternalRuleNotFound(m_doc, ruleName);
                ExternalRuleNotFoundHandler.HandleRuleNotFound(ruleName, m_doc, m_iLogicCentral.Application != null);
                return -5;
            }

            if (m_doNotRunSuppressedRule && rule.Suppressed)
            {
                return 0;
            }

            var runner = new RuleVisitorRunner(m_iLogicCentral, null, m_doc, false, DelayedRuleRunningAllowed)
            {
                RunImmediately = true,
                RuleArguments = ruleArguments
            };
            return runner.VisitRule(rule, m_doc);
        }

        private void OnExternalRuleNotFound(Document doc, string ruleName)
        {
            var e = new ExternalRuleNotFoundEventArgs(doc, ruleName);
            ExternalRuleNotFoundError?.Invoke(this, e);
        }
    }

    internal class ExternalRuleNotFoundEventArgs : EventArgs
    {
        public Document Document { get; }
        public string RuleName { get; }

        internal ExternalRuleNotFoundEventArgs(Document document, string ruleName)
        {
            Document = document;
            RuleName = ruleName;
        }
    }
}
