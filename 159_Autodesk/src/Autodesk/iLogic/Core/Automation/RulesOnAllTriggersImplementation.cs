/*
 * Views all triggers of one store, document or global, as the public RulesOnAllTriggers. Reads go
 * through Load on each call and writes through Modify, with trigger values mapped to event codes
 * first. Access to one trigger returns a RulesOnOneTriggerImplementation bound to the same store
 * and event code.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Interfaces;
using iLogic;

namespace Autodesk.iLogic.Core.Automation;

[System.Runtime.InteropServices.ComVisible(true)]
public sealed class RulesOnAllTriggersImplementation : RulesOnAllTriggers
{
    private readonly ITriggerStore _store;

    internal RulesOnAllTriggersImplementation(ITriggerStore store)
    {
        _store = store;
    }

    public bool HasAnyRules => _store
                                   .Load()
                                   .RulesCollection
                                   .Any(roe => roe.Rules.Count > 0);

    public RulesOnOneTrigger get_Item(TriggerEvent triggerEvent)
    {
        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        return new RulesOnOneTriggerImplementation(_store, eventCode);
    }

    public bool HasRulesForTrigger(TriggerEvent triggerEvent)
    {
        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        Collection<RuleOnEvent> rules = EventTriggerConversions.RulesFor(_store.Load(), eventCode);
        return rules != null && rules.Count > 0;
    }

    public void set_Item(TriggerEvent triggerEvent, RulesOnOneTrigger Value)
    {
        if (Value == null)
        {
            throw new System.ArgumentNullException(nameof(Value));
        }

        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        // Validation comes before copying and Modify, so a failure leaves this trigger's stored
        // rules unchanged.
        EventTriggerValidation.Validate(eventCode, _store);

        var incoming = new System.Collections.Generic.List<TriggeredRule>();
        for (int i = 0; i < Value.Count; i++)
        {
            incoming.Add(Value[i]);
        }

        // Replaces only this trigger's list; an empty Value still leaves an empty entry, since
        // RulesForEnsure creates it before the Clear.
        _store.Modify(model =>
        {
            var entries = EventTriggerConversions.RulesForEnsure(model, eventCode);
            entries.Clear();
            foreach (var rule in incoming)
            {
                entries.Add(EventTriggerConversions.ToRuleOnEvent(rule, _store.IsGlobal));
            }
        });
    }

    /// <summary>
    /// Returns false when the trigger has no entry or no rules; otherwise it empties the list,
    /// keeps the entry and returns true.
    /// </summary>
    public bool RemoveRulesForTrigger(TriggerEvent triggerEvent)
    {
        var eventCode = EventTriggerConversions.ToEventCode(triggerEvent);
        return _store.Modify(model =>
        {
            var rules = EventTriggerConversions.RulesFor(model, eventCode);
            if (rules == null || rules.Count == 0)
            {
                return false;
            }

            rules.Clear();
            return true;
        });
    }
}
