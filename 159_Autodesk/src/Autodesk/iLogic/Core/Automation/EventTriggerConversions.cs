/*
 * Maps between the public trigger enums and the internal event codes and document types, and edits
 * the rules-on-events model that trigger stores hold. The two event switches mirror each other, so
 * a value added to one must be added to the other, and unknown values throw ArgumentException.
 * ReplaceAll ties the pieces together: it turns a public RulesOnAllTriggers into event codes and
 * rule entries, then writes them into a store inside one Modify call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using iLogic;

namespace Autodesk.iLogic.Core.Automation;

internal static class EventTriggerConversions
{
    internal static InventorEventCode ToEventCode(TriggerEvent triggerEvent)
    {
        return triggerEvent switch
        {
            TriggerEvent.AfterDocOpen => InventorEventCode.AfterDocOpen,
            TriggerEvent.DocClose => InventorEventCode.DocClose,
            TriggerEvent.BeforeDocSave => InventorEventCode.BeforeDocSave,
            TriggerEvent.AfterDocSave => InventorEventCode.AfterDocSave,
            TriggerEvent.AfterAnyParamChange => InventorEventCode.AfterAnyParamChange,
            TriggerEvent.PartBodyChanged => InventorEventCode.PartBodyChanged,
            TriggerEvent.AfterMaterialChange => InventorEventCode.AfterMaterialChange,
            TriggerEvent.AfterAnyiPropertyChange => InventorEventCode.AfterAnyiPropertyChange,
            TriggerEvent.AfterDrawingViewsUpdate => InventorEventCode.AfterDrawingViewsUpdate,
            TriggerEvent.AfterFeatureSuppressionChange => InventorEventCode.AfterFeatureSuppressionChange,
            TriggerEvent.AfterComponentSuppressionChange => InventorEventCode.AfterComponentSuppressionChange,
            TriggerEvent.AfterComponentReplace => InventorEventCode.AfterComponentReplace,
            TriggerEvent.AfterDocNew => InventorEventCode.AfterDocNew,
            TriggerEvent.AfterModelStateActivated => InventorEventCode.AfterModelStateActivated,
            TriggerEvent.AfterAnyUserParamChange => InventorEventCode.AfterAnyUserParamChange,
            TriggerEvent.BeforeVaultCheckIn => InventorEventCode.BeforeVaultCheckIn,
            _ => throw new ArgumentException(string.Format(ExceptionMsgs.UnknownTriggerEventValue, triggerEvent))
        };
    }

    internal static TriggerEvent ToTriggerEvent(InventorEventCode eventCode)
    {
        return eventCode switch
        {
            InventorEventCode.AfterDocOpen => TriggerEvent.AfterDocOpen,
            InventorEventCode.DocClose => TriggerEvent.DocClose,
            InventorEventCode.BeforeDocSave => TriggerEvent.BeforeDocSave,
            InventorEventCode.AfterDocSave => TriggerEvent.AfterDocSave,
            InventorEventCode.AfterAnyParamChange => TriggerEvent.AfterAnyParamChange,
            InventorEventCode.PartBodyChanged => TriggerEvent.PartBodyChanged,
            InventorEventCode.AfterMaterialChange => TriggerEvent.AfterMaterialChange,
            InventorEventCode.AfterAnyiPropertyChange => TriggerEvent.AfterAnyiPropertyChange,
            InventorEventCode.AfterDrawingViewsUpdate => TriggerEvent.AfterDrawingViewsUpdate,
            InventorEventCode.AfterFeatureSuppressionChange => TriggerEvent.AfterFeatureSuppressionChange,
            InventorEventCode.AfterComponentSuppressionChange => TriggerEvent.AfterComponentSuppressionChange,
            InventorEventCode.AfterComponentReplace => TriggerEvent.AfterComponentReplace,
            InventorEventCode.AfterDocNew => TriggerEvent.AfterDocNew,
            InventorEventCode.AfterModelStateActivated => TriggerEvent.AfterModelStateActivated,
            InventorEventCode.AfterAnyUserParamChange => TriggerEvent.AfterAnyUserParamChange,
            InventorEventCode.BeforeVaultCheckIn => TriggerEvent.BeforeVaultCheckIn,
            _ => throw new ArgumentException(string.Format(ExceptionMsgs.UnknownTriggerEventValue, eventCode))
        };
    }

    internal static InventorDocumentTypes ToDocumentTypes(EventTriggerScope scope)
    {
        return scope switch
        {
            EventTriggerScope.All => InventorDocumentTypes.All,
            EventTriggerScope.Part => InventorDocumentTypes.Part,
            EventTriggerScope.Assembly => InventorDocumentTypes.Assembly,
            EventTriggerScope.Drawing => InventorDocumentTypes.Drawing,
            _ => throw new ArgumentException(string.Format(ExceptionMsgs.UnknownEventTriggerScopeValue, scope))
        };
    }

    /// <summary>
    /// IsExternal on the public side is the inverse of IsInternal in the model.
    /// </summary>
    internal static TriggeredRule ToTriggeredRule(RuleOnEvent rule)
    {
        return new TriggeredRuleImplementation(rule.RuleName, !rule.IsInternal);
    }

    /// <summary>
    /// Rules in a global store are never internal, whatever IsExternal says; in a document store an
    /// external rule gets isInternal false and a non-external one true.
    /// </summary>
    internal static RuleOnEvent ToRuleOnEvent(TriggeredRule rule, bool isGlobal)
    {
        bool isInternal = !isGlobal && !rule.IsExternal;
        return new RuleOnEvent(rule.RuleName, isInternal, false);
    }

    /// <summary>
    /// Returns null, not an empty collection, when the event has no entry, so callers must check
    /// for null; otherwise the model's own list is returned, so changing it edits the model.
    /// </summary>
    internal static Collection<RuleOnEvent> RulesFor(RulesOnEvents model, InventorEventCode eventCode)
    {
        if (!model.RulesCollection.Contains(eventCode))
        {
            return null;
        }

        return model.RulesCollection[eventCode].Rules;
    }

    /// <summary>
    /// Adds an empty entry for the event when one is missing, so the result is never null; a caller
    /// that then adds nothing leaves an empty entry behind.
    /// </summary>
    internal static Collection<RuleOnEvent> RulesForEnsure(RulesOnEvents model, InventorEventCode eventCode)
    {
        if (!model.RulesCollection.Contains(eventCode))
        {
            model.RulesCollection.Add(new RulesOnEvent(eventCode));
        }

        return model.RulesCollection[eventCode].Rules;
    }

    internal static void PruneEmptyTriggers(RulesOnEvents model)
    {
        // Walks backwards so RemoveAt only shifts entries already visited; walking forward would
        // skip the entry after each removal.
        for (int i = model.RulesCollection.Count - 1; i >= 0; i--)
        {
            if (model.RulesCollection[i].Rules.Count == 0)
            {
                model.RulesCollection.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Replaces every trigger in the store with the contents of value. Triggers for which value
    /// reports no rules are skipped, so after the Clear below they have no entry at all.
    /// </summary>
    internal static void ReplaceAll(ITriggerStore store, RulesOnAllTriggers value)
    {
        // Capture and validate the incoming setter data before touching the store.
        var incoming = new List<KeyValuePair<InventorEventCode, List<TriggeredRule>>>();
        foreach (var triggerEvent in (TriggerEvent[])Enum.GetValues(typeof(TriggerEvent)))
        {
            if (!value.HasRulesForTrigger(triggerEvent))
            {
                continue;
            }

            var eventCode = ToEventCode(triggerEvent);
            // If this throws for, say, the third trigger with rules, the store keeps its earlier
            // contents, because Modify has not run yet.
            EventTriggerValidation.Validate(eventCode, store);

            RulesOnOneTrigger oneTrigger = value[triggerEvent];
            var rules = new List<TriggeredRule>();
            // Copies by index into a plain list, so Modify below works only from these copies.
            for (int i = 0; i < oneTrigger.Count; i++)
            {
                rules.Add(oneTrigger[i]);
            }

            incoming.Add(new KeyValuePair<InventorEventCode, List<TriggeredRule>>(eventCode, rules));
        }

        store.Modify(model =>
        {
            // Clearing first makes this a full replace: an event absent from incoming ends with no
            // entry, and each present event gets a freshly built list.
            model.RulesCollection.Clear();
            foreach (var pair in incoming)
            {
                var entries = RulesForEnsure(model, pair.Key);
                foreach (var rule in pair.Value)
                {
                    entries.Add(ToRuleOnEvent(rule, store.IsGlobal));
                }
            }
        });
    }
}
