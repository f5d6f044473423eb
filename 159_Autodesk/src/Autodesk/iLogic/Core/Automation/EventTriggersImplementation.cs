/*
 * Exposes event triggers through COM: document and global triggers are reached through views over
 * a trigger store, and helper methods report validation messages. Each document call builds a new
 * DocumentTriggerStore over the given document, so nothing is kept per document; only the global
 * triggers object is cached. The validation helpers return a message from EventTriggerValidation
 * rather than throwing, with fixed texts for missing arguments.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.Automation;

[System.Runtime.InteropServices.ComVisible(true)]
public sealed class EventTriggersImplementation : EventTriggers
{
    private readonly iLogicCentral _central;
    /// <summary>
    /// Created on first use of GlobalEventTriggers and reused for the life of this object.
    /// </summary>
    private GlobalEventTriggersImplementation _globalEventTriggers;

    internal EventTriggersImplementation(iLogicCentral central)
    {
        _central = central;
    }

    public GlobalEventTriggers GlobalEventTriggers
    {
        get
        {
            if (_globalEventTriggers == null)
            {
                _globalEventTriggers = new GlobalEventTriggersImplementation(_central.GlobalRulesOnEventsManager);
            }

            return _globalEventTriggers;
        }
    }

    public TriggeredRule CreateTriggeredRule(string ruleName, bool isExternal)
    {
        return new TriggeredRuleImplementation(ruleName, isExternal);
    }

    /// <summary>
    /// The returned object keeps the store and calls Load on each query rather than copying the
    /// rules here.
    /// </summary>
    public RulesOnAllTriggers get_DocumentTriggeredRules(Document document)
    {
        if (document == null)
        {
            throw new System.ArgumentNullException(nameof(document));
        }

        return new RulesOnAllTriggersImplementation(new DocumentTriggerStore(document, _central.InventorServerObject));
    }

    public void set_DocumentTriggeredRules(Document document, RulesOnAllTriggers Value)
    {
        if (document == null)
        {
            throw new System.ArgumentNullException(nameof(document));
        }

        if (Value == null)
        {
            throw new System.ArgumentNullException(nameof(Value));
        }

        var store = new DocumentTriggerStore(document, _central.InventorServerObject);
        // A full replace: triggers with no rules in Value end with no entry in the document.
        EventTriggerConversions.ReplaceAll(store, Value);
    }

    public string GetTriggerEventValidationFailureForDocument(TriggerEvent triggerEvent, Document document)
    {
        if (document == null)
        {
            return "Document is required.";
        }

        // An undefined TriggerEvent value throws here from ToEventCode instead of producing a
        // message.
        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        var store = new DocumentTriggerStore(document, _central.InventorServerObject);
        EventTriggerValidation.TryValidate(eventCode, store, out var message);
        return message;
    }

    public string GetTriggerEventValidationFailureForGlobalScope(TriggerEvent triggerEvent, EventTriggerScope scope)
    {
        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        var docType = EventTriggerConversions.ToDocumentTypes(scope);
        var store = new GlobalScopeTriggerStore(_central.GlobalRulesOnEventsManager, docType);
        EventTriggerValidation.TryValidate(eventCode, store, out var message);
        return message;
    }

    public string GetTriggeredRuleValidationFailureForDocument(TriggeredRule triggeredRule, Document document)
    {
        // If either argument is missing, this fixed message is returned instead of an exception.
        if (triggeredRule == null || document == null)
        {
            return "Rule and document are required.";
        }

        var store = new DocumentTriggerStore(document, _central.InventorServerObject);
        EventTriggerValidation.TryValidateRuleExists(triggeredRule, store, out var message);
        return message;
    }

    public string GetTriggeredRuleValidationFailureForGlobalScope(TriggeredRule triggeredRule, EventTriggerScope scope)
    {
        if (triggeredRule == null)
        {
            return "Rule is required.";
        }

        var docType = EventTriggerConversions.ToDocumentTypes(scope);
        var store = new GlobalScopeTriggerStore(_central.GlobalRulesOnEventsManager, docType);
        EventTriggerValidation.TryValidateRuleExists(triggeredRule, store, out var message);
        return message;
    }
}
