using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Inventor;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Runs the global rules on an event (the rules listed for all documents, then those listed for
    /// the document's type), in their listed order: external rules by their file name, the
    /// document's own rules by name.
    /// </summary>
    internal static class GlobalEventsRuleRunner
    {
        internal static void RunRules(Document doc, iLogicCentral central, InventorEventCode eventCode)
        {
            if (doc == null || central.RulesDisabled || !central.CommonSettings.RulesOnEventsEnabled)
                return;

            GlobalRulesOnEvents global = central.GlobalRulesOnEventsManager.EnsureGlobalRules();
            InventorDocumentTypes docType = doc.GetDocumentType();
            foreach (InventorDocumentTypes scope in new[] { InventorDocumentTypes.All, docType })
            {
                if (!global.RulesByDocumentType.Contains(scope) || !global.RulesByDocumentType[scope].RulesCollection.Contains(eventCode))
                    continue;
                foreach (RuleOnEvent ruleOnEvent in global.RulesByDocumentType[scope].RulesCollection[eventCode].Rules)
                {
                    if (ruleOnEvent.Suppressed)
                        continue;
                    ILmiRule rule = EventsRuleRunner.FindRule(ruleOnEvent, doc, central, eventCode);
                    if (rule == null || rule.Suppressed)
                        continue;
                    new RuleVisitorRunner(central, null, doc, true, true).VisitRule(rule, doc);
                }
            }
        }
    }
}
