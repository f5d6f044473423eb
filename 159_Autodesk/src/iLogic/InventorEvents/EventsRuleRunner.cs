using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core.LogWrapper;
using Inventor;
using iLogic.RuleStorage;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Runs the rules that a document lists for an event of the host, in their listed order:
    /// the document's own rules by name, external rules by their file name.
    /// </summary>
    internal static class EventsRuleRunner
    {
        /// <summary>
        /// True while the rule runner changes a document's properties itself; such changes run
        /// no property-change rules.
        /// </summary>
        internal static bool DoingInternalPropertyChange { get; set; }

        /// <summary>
        /// True when the document lists rules for the event.
        /// </summary>
        internal static bool HasRulesForEvent(_Document documentObject, InventorEventCode eventCode)
        {
            var doc = documentObject as Document;
            if (doc == null)
                return false;
            var rulesCollection = new EventsRulesStorage(doc).Load().RulesCollection;
            return rulesCollection.Contains(eventCode) && rulesCollection[eventCode].Rules.Count > 0;
        }

        /// <summary>
        /// The document's own rules on a document event (new, open, close): those that the
        /// document lists for it.
        /// </summary>
        internal static void RunInternalRules(_Document documentObject, iLogicCentral central, InventorEventCode eventCode)
        {
            RunRules(documentObject, central, eventCode);
        }

        /// <summary>
        /// The rule listed for an event: a rule of the document by its name, an external rule by
        /// its file name; null (and a warning in the log) when there is none.
        /// </summary>
        internal static ILmiRule FindRule(RuleOnEvent ruleOnEvent, Document doc, iLogicCentral central, InventorEventCode eventCode)
        {
            ILmiRule rule = ruleOnEvent.IsInternal
                ? new DocumentRuleList(doc).GetRuleByName(ruleOnEvent.RuleName)
                : central.ExternalRules.FindOrAddRuleByPartialPath(ruleOnEvent.RuleName, doc, central.InventorServerObject);
            if (rule == null)
                LoggerFactory.Logger.Warn("{0}: {1} ({2})", eventCode, ruleOnEvent.RuleName, CadDocUtil.DisplayNameExt(doc));
            return rule;
        }

        /// <param name="alreadyDone">Names of the rules that have already run for the change
        ///   that raised the event; they are skipped, and the rules run here are added.</param>
        internal static void RunRules(_Document documentObject, iLogicCentral central, InventorEventCode eventCode,
            HashSet<string> alreadyDone = null)
        {
            var doc = documentObject as Document;
            if (doc == null || central.RulesDisabled || !central.CommonSettings.RulesOnEventsEnabled)
                return;

            var rulesOnEvents = new EventsRulesStorage(doc).Load();
            if (!rulesOnEvents.RulesCollection.Contains(eventCode))
                return;

            InventorDocumentTypes docType = doc.GetDocumentType();
            central.CIP.Listen(eventCode, docType);
            RuleContextLogger.EnterEventRun(doc, eventCode, docType);
            try
            {
                foreach (var ruleOnEvent in rulesOnEvents.RulesCollection[eventCode].Rules)
                {
                    string name = ruleOnEvent.IsInternal ? ruleOnEvent.RuleName : EventsRulesStorage.FilePrefix + ruleOnEvent.RuleName;
                    if (ruleOnEvent.Suppressed || (alreadyDone != null && alreadyDone.Contains(name)))
                        continue;

                    ILmiRule rule = FindRule(ruleOnEvent, doc, central, eventCode);
                    if (rule == null || rule.Suppressed)
                        continue;

                    alreadyDone?.Add(name);
                    var runner = new RuleVisitorRunner(central, null, doc, true, true);
                    runner.VisitRule(rule, doc);
                }
            }
            finally
            {
                RuleContextLogger.ExitCurrentContext();
                central.CIP.StopListening();
            }
        }
    }
}
