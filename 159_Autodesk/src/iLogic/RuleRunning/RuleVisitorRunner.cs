using System;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Runs one rule for a document: the rule runs now, or, while a rule is running and collects
    /// the rules it triggers, or while rule running is delayed, it is queued to run later. The
    /// result is the rule's status: 0 when it ran, negative when it failed.
    /// </summary>
    internal class RuleVisitorRunner
    {
        /// <summary>
        /// The status of a rule whose code threw; callers that run rules one after another stop
        /// on a negative status.
        /// </summary>
        internal const int RuleRuntimeError = -6;

        private readonly iLogicCentral m_iLogicCentral;
        private readonly Parameter m_changedParam;
        private readonly Document m_doc;
        private readonly bool m_triggeredByChange;
        private readonly bool m_delayedRuleRunningAllowed;

        /// <param name="changedParam">The parameter whose change runs the rule; null for an
        ///   explicit run.</param>
        /// <param name="triggeredByChange">True when a change triggers the rule, so that a rule
        ///   running at the time collects it to run after itself.</param>
        internal RuleVisitorRunner(iLogicCentral iLogicCentral, Parameter changedParam, Document doc,
            bool triggeredByChange, bool delayedRuleRunningAllowed = false)
        {
            m_iLogicCentral = iLogicCentral;
            m_changedParam = changedParam;
            m_doc = doc;
            m_triggeredByChange = triggeredByChange;
            m_delayedRuleRunningAllowed = delayedRuleRunningAllowed;
        }

        /// <summary>
        /// Runs the rule now, even where it would otherwise be queued.
        /// </summary>
        internal bool RunImmediately { get; set; }

        internal NameValueMap RuleArguments { get; set; }

        internal int VisitRule(ILmiRule rule, Document doc)
        {
            Document runDoc = doc ?? m_doc;
            if (!RunImmediately)
            {
                if (m_delayedRuleRunningAllowed && m_iLogicCentral.DelayedRuleRunner.AddRuleIfDelayedMode(rule, runDoc))
                    return 0;
                RuleAndTriggeredEval collector = m_iLogicCentral.CurrentRuleAndTriggered;
                if (m_triggeredByChange && collector != null)
                {
                    collector.AddTriggeredRule(new RuleRunningContext(rule, m_iLogicCentral, runDoc) { RuleArguments = RuleArguments });
                    return 0;
                }
            }

            var context = new RuleRunningContext(rule, m_iLogicCentral, runDoc) { RuleArguments = RuleArguments };
            try
            {
                RuleEvalStatus status = context.RuleRun(new RuleEditAndRun(runDoc));
                return status.status;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.Error(ex, "{0}: {1}", rule.Name, ex.Message);
                m_iLogicCentral.RuleExceptionsLog.Add(ex, m_triggeredByChange ? ExceptionContext.EventDrivenRule : ExceptionContext.Runtime,
                    runDoc, rule.Name, new RuntimeExceptionLineMapping(rule, runDoc).FindLineNumbers(ex));
                return RuleRuntimeError;
            }
        }
    }
}
