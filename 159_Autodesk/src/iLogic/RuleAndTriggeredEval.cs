/*
 * Runs one rule, then the rules it triggered, and keeps the run consistent when documents close or
 * rules are deleted during it. EvalRule refuses to start if the rule is already running on its
 * document. Otherwise it records the rule in the central RunningRules list, evaluates it, and on
 * status 0 calls RunAllTriggered. AddTriggeredRule fills two queues: rules to run as found, and
 * rules from the editing document to run in browser order. RemoveRules, InternalRuleDeleted and
 * the close handler prune those queues. They also set m_mainDocumentClosed and m_ruleClosingKey,
 * which EvalRule's finally block and RunAllTriggered read. TriggeredRuleEval has no container; it
 * only opens a logging group in its constructor and closes it in Dispose.
 */
using System;
using Autodesk.iLogic.Core;
using Inventor;
using Autodesk.iLogic.Core.LogWrapper;
using System.Collections.Generic;
using iLogic.RuleStorage;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.RuleStorage;

namespace iLogic
{
    partial class RuleAndTriggeredEval
    {
        private readonly ApplicationEvents m_appEvents;
        /// <summary>
        /// Rule and document being evaluated. It is null for TriggeredRuleEval and after Clear,
        /// which is why the handlers below check it.
        /// </summary>
        private RuleEvalContainer m_ruleEvalCont;
        private RuleEditAndRun m_ruleEdRun;
        /// <summary>
        /// Set when the main document closes mid-run. It stops RunAllTriggered and skips the final
        /// document update. EvalRule resets it at the start of each run.
        /// </summary>
        private bool m_mainDocumentClosed = false;
        /// <summary>
        /// Read lazily from the document options on the first AddTriggeredRule that sees a non-null
        /// document. Null means not yet read and is treated as false.
        /// </summary>
        private bool? m_sortingMode;
        /// <summary>
        /// Queued triggered rules, keyed by attribute set so each rule is queued at most once.
        /// </summary>
        private Dictionary<AttributeSet, RuleRunningContext> m_triggeredRules = new();

        /// <summary>
        /// Triggered rules from the editing document that RunAllTriggered runs in the document's
        /// rule-list order.
        /// </summary>
        private Dictionary<AttributeSet, RuleRunningContext> m_triggeredRulesToSort = new();
        /// <summary>
        /// Key returned by MarkAsRuleNotAvailable when the running rule's document closes or the
        /// rule is deleted. When it is set, EvalRule's finally block removes the entry with
        /// RemoveFromDocClosing instead of Remove.
        /// </summary>
        private Guid? m_ruleClosingKey;

        /// <summary>
        /// Handles a document going away. If it is the main document, the run is flagged as closed
        /// and the running rule is marked unavailable. Then both queues and AllTriggeredRules are
        /// pruned of rules from that document. Documents are matched by reference identity.
        /// </summary>
        internal void RemoveRules(Document doc)
        {
            if (ReferenceEquals(doc, MainDocument))
            {
                m_mainDocumentClosed = true;
                if (m_ruleEvalCont != null)
                {
                    if (m_ruleEvalCont.Rule is RuleInDocument ruleInDoc)
                    {
                        // Remove this rule from the central running rules list (remember the key!)
                        m_ruleClosingKey = iLogicCentral.Instance.RunningRules.MarkAsRuleNotAvailable(ruleInDoc);
                    }
                }
            }

            RemoveRules(doc, m_triggeredRules);
            RemoveRules(doc, m_triggeredRulesToSort);
            AllTriggeredRules.RemoveThoseInDocument(doc);
        }

        private static void RemoveRules(Document doc, Dictionary<AttributeSet, RuleRunningContext> ruleDictionary)
        {
            // Keys are collected first because removing entries from a Dictionary while
            // enumerating its Keys throws InvalidOperationException.
            var removeRules = new List<AttributeSet>();
            foreach (var triggered in ruleDictionary.Keys)
            {
                if (ReferenceEquals(ruleDictionary[triggered].Document, doc))
                {
                    removeRules.Add(triggered);
                }
            }

            if (removeRules.Count > 0)
            {
                foreach (AttributeSet key in removeRules)
                {
                    ruleDictionary.Remove(key);
                }
            }
        }

        internal RuleAndTriggeredEval(RuleEvalContainer ruleEvalCont, RuleEditAndRun ruleEdRun)
        {
            m_ruleEvalCont = ruleEvalCont;
            m_ruleEdRun = ruleEdRun;

            m_appEvents = iLogicCentral.Instance.InventorServerObject.ApplicationEvents;
        }

        /// <summary>
        /// Returns a default status without running anything if this rule is already running on
        /// this document, which stops a rule from re-entering itself through triggers.
        /// </summary>
        public virtual RuleEvalStatus EvalRule()
        {
            var cnRetEvalStatus = new RuleEvalStatus();

            var central = iLogicCentral.Instance;
            RunningRulesList runningRules = central.RunningRules;
            var rule = m_ruleEvalCont.Rule;
            var doc = m_ruleEvalCont.Document;
            if (runningRules.Contains(rule, doc))
            {
                return cnRetEvalStatus;
            }

            // Per-run state is reset here, after the re-entry check, so a rejected call leaves an
            // ongoing run's flags untouched.
            m_mainDocumentClosed = false;
            m_ruleClosingKey = null;
            string docName = CadDocUtil.DisplayNameExt(doc);
            var delayedRuleRunningMode = central.DelayedRuleRunner.InDelayedRuleRunningMode;
            // In delayed rule running mode the CIP notice and logging group start are skipped. The
            // finally block skips the matching group end and the AllTriggeredRules removal, so the
            // calls stay paired.
            if (!delayedRuleRunningMode)
            {
                central.CIP.RuleRun(rule);
                RuleContextLogger.StartRegisteredRuleGroup(false);
            }


            RuleContextLogger.LogRuleEntry(rule, docName);
            using (new WaitCursor())
            {
                var fireOthersImmediately = m_ruleEvalCont.Rule.RuleOptions.FireOthersImmediately;
                // This instance is published as CurrentRuleAndTriggered only when
                // FireOthersImmediately is off. It is cleared again before the queued rules run.
                iLogicCentral.Instance.CurrentRuleAndTriggered = fireOthersImmediately ? null : this;
                runningRules.Add(rule, doc);
                AddRuleGoneHandlers();
                try
                {
                    cnRetEvalStatus = m_ruleEvalCont.EvalRule();
                    RuleContextLogger.LogRuleExit(rule, docName);

                    iLogicCentral.Instance.CurrentRuleAndTriggered = null;
                    // Triggered rules run only after a successful main evaluation, and their
                    // status replaces the one returned.
                    if (cnRetEvalStatus.status == 0)
                    {
                        cnRetEvalStatus = RunAllTriggered();
                    }

                    if (m_ruleEvalCont.UpdateWhenDone && !m_mainDocumentClosed)
                    {
                        CadDocUtil.UpdateDoc(m_ruleEvalCont.Document, central.Application);
                    }
                }
                finally
                {
                    RemoveRuleGoneHandlers();
                    if (!m_ruleClosingKey.HasValue)           // already removed in central.RunningRules.MarkAsRuleNotAvailable(ruleInDoc); in -> this.RemoveRules()
                        runningRules.Remove(rule, doc);
                    else
                        runningRules.RemoveFromDocClosing(m_ruleClosingKey.Value);
                    if (!delayedRuleRunningMode)
                    {
                        AllTriggeredRules.Remove(rule);
                        RuleContextLogger.EndRegisteredRuleGroup();
                    }
                }
            }
            return cnRetEvalStatus;
        }

        /// <summary>
        /// Virtual because TriggeredRuleEval has no container and supplies its own document.
        /// </summary>
        internal virtual Document MainDocument => m_ruleEvalCont.Document;

        /// <summary>
        /// Only document rules are queued, yet the logger registration happens before the attribute
        /// set null check. For example, with browser-order mode on, a rule in the editing document
        /// goes to m_triggeredRulesToSort, while a rule from another document goes to
        /// m_triggeredRules.
        /// </summary>
        public void AddTriggeredRule(RuleRunningContext triggered)
        {
            if (!(triggered.Rule is RuleInDocument ruleInDoc))
                return;
            RuleContextLogger.RegisterRuleForLaterRun(ruleInDoc);
            AttributeSet rule = ruleInDoc.AttributeSet;
            if (rule == null)
                return;

            if (!m_sortingMode.HasValue)
            {
                Document doc = m_ruleEdRun.Document;
                if (doc != null)
                {
                    var docOpts = new DocumentRuleOptions(doc);
                    m_sortingMode = docOpts.PreferRunningInBrowserOrder;
                }
            }

            // AllTriggeredRules is also checked so that a rule already queued anywhere is not
            // queued twice.
            if (!m_triggeredRules.ContainsKey(rule) &&
                !m_triggeredRulesToSort.ContainsKey(rule) &&
                !AllTriggeredRules.Contains(rule))
            {
                if (!m_sortingMode.GetValueOrDefault() || !ReferenceEquals(ruleInDoc.Document, m_ruleEdRun.Document))
                {
                    m_triggeredRules[rule] = triggered;
                }
                else
                {
                    m_triggeredRulesToSort[rule] = triggered;
                }
                AllTriggeredRules.Add(rule);
            }
        }

        /// <summary>
        /// Runs the queued rules while switching m_ruleEdRun.Document to each rule's document. It
        /// stops at the first non-zero status or when the main document closes. The editing
        /// document is restored at the end.
        /// </summary>
        public RuleEvalStatus RunAllTriggered()
        {
            var retCNEvalStatus = new RuleEvalStatus();
            if (m_mainDocumentClosed)
                return retCNEvalStatus;

            Document beforeListRuns = m_ruleEdRun.Document;

            if (m_triggeredRules.Count > 0)
            {
                // Iterates over a copy because running a rule can prune the live queue through the
                // removal handlers. The ContainsKey check then skips rules removed meanwhile.
                // Rules queued during this loop are not in the copy and do not run in this pass.
                Dictionary<AttributeSet, RuleRunningContext> copyOfTriggered = new(m_triggeredRules);
                foreach (var pTpd in copyOfTriggered)
                {
                    if (!m_triggeredRules.ContainsKey(pTpd.Key))
                    {
                        continue;
                    }
                    var trpd = pTpd.Value;
                    m_ruleEdRun.Document = trpd.Document;
                    retCNEvalStatus = trpd.RuleRun(m_ruleEdRun);
                    if (retCNEvalStatus.status != 0)
                        break;
                    if (m_mainDocumentClosed)
                        break;
                }
            }

            if ((retCNEvalStatus.status == 0) && (m_triggeredRulesToSort.Count > 0) && !m_mainDocumentClosed)
            {
                var runAlreadyTriggered = new HashSet<AttributeSet>();
                // Walks the editing document's rules in list order and runs the queued ones. For
                // example, with rules A, B, C and queued {C, A}, it runs A then C.
                foreach (RuleInDocument rule in new DocumentRuleList(beforeListRuns))
                {
                    if (!m_triggeredRulesToSort.TryGetValue(rule.AttributeSet, out var rtrpd))
                        continue;
                    runAlreadyTriggered.Add(rule.AttributeSet);
                    m_ruleEdRun.Document = beforeListRuns;
                    retCNEvalStatus = rtrpd.RuleRun(m_ruleEdRun);
                    if (retCNEvalStatus.status != 0)
                        break;
                    if (m_mainDocumentClosed)
                        break;
                }
                // Runs to-sort entries not found in the list with their own documents. These
                // include rules queued while m_ruleEdRun.Document pointed at another document
                // during the first loop.
                if ((retCNEvalStatus.status == 0) && !m_mainDocumentClosed)
                {
                    var copyOfToSortTriggered = new Dictionary<AttributeSet, RuleRunningContext>(m_triggeredRulesToSort);
                    foreach (var remainingTriggered in copyOfToSortTriggered)
                    {
                        if (!m_triggeredRulesToSort.ContainsKey(remainingTriggered.Key) ||
                            runAlreadyTriggered.Contains(remainingTriggered.Key))
                            continue;
                        m_ruleEdRun.Document = remainingTriggered.Value.Document;
                        retCNEvalStatus = remainingTriggered.Value.RuleRun(m_ruleEdRun);
                        if (retCNEvalStatus.status != 0)
                            break;
                        if (m_mainDocumentClosed)
                            break;
                    }
                }
            }

            m_ruleEdRun.Document = beforeListRuns;
            return retCNEvalStatus;
        }

        /// <summary>
        /// Prunes only on the before-close notification and always reports the event as handled.
        /// </summary>
        protected void OnCloseDocument(_Document documentObject,
            string fullDocumentName, EventTimingEnum beforeOrAfter,
            NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter == EventTimingEnum.kBefore)
                RemoveRules((Document)documentObject);
        }

        /// <summary>
        /// If the deleted rule is the one being evaluated (same object, or equal under
        /// RuleInDocumentForEqualsTest), it is only marked unavailable and its key kept. Otherwise
        /// it is dropped from whichever queue holds it, while AllTriggeredRules is left unchanged.
        /// </summary>
        private void InternalRuleDeleted(object sender, InternalRuleDeletedEventArgs e)
        {
            if (m_ruleEvalCont != null)
            {
                ILmiRule rule = m_ruleEvalCont.Rule;
                bool doRemove = ReferenceEquals(rule, e.Rule);
                if (!doRemove && rule is RuleInDocument editing)
                {
                    doRemove = new RuleInDocumentForEqualsTest(editing).Equals(new RuleInDocumentForEqualsTest(e.Rule));
                }
                if (doRemove)
                {
                    // Remove already this rule from the central running rules list (remember the key)
                    m_ruleClosingKey = iLogicCentral.Instance.RunningRules.MarkAsRuleNotAvailable(e.Rule);
                    return;
                }
            }
            AttributeSet rule1 = e.Rule.AttributeSet;
            if (!m_triggeredRules.Remove(rule1))
            {
                m_triggeredRulesToSort.Remove(rule1);
            }
        }

        private void AllRulesDeleted(object sender, AllRulesDeletedEventArgs e)
        {
            RemoveRules(e.Document);
        }

        /// <summary>
        /// Called by RuleEvaluate after a run. It drops the container, the runner and both queues;
        /// the queues become null.
        /// </summary>
        public void Clear()
        {
            m_ruleEvalCont = null;
            m_ruleEdRun = null;
            m_triggeredRules?.Clear();
            m_triggeredRulesToSort?.Clear();
            m_triggeredRules = null;
            m_triggeredRulesToSort = null;
        }
    }
    /// <summary>
    /// Used to gather triggered rules for a document with no rule of its own being evaluated.
    /// Dispose ends the logging group and undoes the constructor's handler registration once,
    /// guarded by _disposed.
    /// </summary>
    class TriggeredRuleEval : RuleAndTriggeredEval
    {
        internal override Document MainDocument { get; }
        internal TriggeredRuleEval(Document doc) : base(null, new RuleEditAndRun(doc))
        {
            MainDocument = doc;
            RuleContextLogger.StartRegisteredRuleGroup(false);
            AddRuleGoneHandlers();
        }
        private bool _disposed = false;
        public void Dispose()
        {
            if (!_disposed)
            {
                RemoveRuleGoneHandlers();
                RuleContextLogger.EndRegisteredRuleGroup();
                _disposed = true;
            }
        }
    }
}
