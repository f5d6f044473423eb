/*
 * A COM-visible list view over the rules attached to one event code in one trigger store. Nothing
 * is cached: each read calls _store.Load() and finds the event's column through
 * EventTriggerConversions, so every call sees the store's current state. Each edit runs inside
 * _store.Modify, whose lambda finds the column and changes it; the shown stores then prune and
 * save, or skip the save if the lambda throws. Add, Insert and the setter first check the event
 * against the store and check that the rule exists, so a rejected edit never reaches Modify.
 */
namespace Autodesk.iLogic.Core.Automation
{
  using System;
  using System.Linq;
  using System.Runtime.InteropServices;
  using Autodesk.iLogic.Core.EventsFireRules.Model;
  using Autodesk.iLogic.Interfaces;

  [ComVisible(true)]
  public sealed class RulesOnOneTriggerImplementation : RulesOnOneTrigger
  {
    private readonly ITriggerStore _store;
    private readonly global::iLogic.InventorEventCode _eventCode;

    internal RulesOnOneTriggerImplementation(ITriggerStore store, global::iLogic.InventorEventCode eventCode)
    {
      _store = store;
      _eventCode = eventCode;
    }

    public TriggerEvent TriggerEvent => EventTriggerConversions.ToTriggerEvent(_eventCode);

    /// <summary>
    /// A null column means the event has no rules yet, so the count is 0 rather than an exception.
    /// </summary>
    public int Count => EventTriggerConversions.RulesFor(_store.Load(), _eventCode)?.Count ?? 0;

    public TriggeredRule this[int index]
    {
      get
      {
        var collumn = EventTriggerConversions.RulesFor(_store.Load(), _eventCode);
        // The index is checked against a freshly loaded model, and a missing column makes every
        // index out of range.
        if (collumn == null || index < 0 || index >= collumn.Count)
          throw new ArgumentOutOfRangeException(nameof(index));
        return EventTriggerConversions.ToTriggeredRule(collumn[index]);
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException("Value");
        // Validation runs before Modify, so a bad event or an unknown rule fails before any
        // reload, lock or save inside the store.
        EventTriggerValidation.Validate(_eventCode, _store);
        EventTriggerValidation.ValidateRuleExists(value, _store, "Item setter");
        _store.Modify(model =>
        {
          var collumn = EventTriggerConversions.RulesFor(model, _eventCode);
          // The range is checked again against the model loaded inside Modify, because that model
          // may differ from the one a caller counted earlier.
          if (collumn == null || index < 0 || index >= collumn.Count)
            throw new ArgumentOutOfRangeException(nameof(index));
          collumn[index] = EventTriggerConversions.ToRuleOnEvent(value, _store.IsGlobal);
        });
      }
    }

    public void Add(TriggeredRule triggeredRule)
    {
      if (triggeredRule == null)
        throw new ArgumentNullException(nameof(triggeredRule));
      EventTriggerValidation.Validate(_eventCode, _store);
      EventTriggerValidation.ValidateRuleExists(triggeredRule, _store, nameof(Add));

      _store.Modify(model =>
      {
        // RulesForEnsure is used here, not RulesFor, so an event with no column yet can gain its
        // first rule.
        var collumn = EventTriggerConversions.RulesForEnsure(model, _eventCode);
        collumn.Add(EventTriggerConversions.ToRuleOnEvent(triggeredRule, _store.IsGlobal));
      });
    }

    public void Insert(int index, TriggeredRule triggeredRule)
    {
      if (triggeredRule == null)
        throw new ArgumentNullException(nameof(triggeredRule));
      if (index < 0)
        throw new ArgumentOutOfRangeException(nameof(index));
      EventTriggerValidation.Validate(_eventCode, _store);
      EventTriggerValidation.ValidateRuleExists(triggeredRule, _store, nameof(Insert));

      _store.Modify(model =>
      {
        var collumn = EventTriggerConversions.RulesForEnsure(model, _eventCode);
        // An index past the end appends instead of throwing: with 3 rules, an index of 7 inserts
        // at position 3. A negative index was already rejected above.
        var insertAt = index > collumn.Count ? collumn.Count : index;
        collumn.Insert(insertAt, EventTriggerConversions.ToRuleOnEvent(triggeredRule, _store.IsGlobal));
      });
    }

    public bool Contains(TriggeredRule triggeredRule)
    {
      if (triggeredRule == null)
        throw new ArgumentNullException(nameof(triggeredRule));
      var collumn = EventTriggerConversions.RulesFor(_store.Load(), _eventCode);
      if (collumn == null)
        return false;
      // Each stored entry is converted back and compared with the converted rule's Equals, so
      // matching follows that type's equality.
      foreach (var ruleOnEvent in collumn)
      {
        if (EventTriggerConversions.ToTriggeredRule(ruleOnEvent).Equals(triggeredRule))
          return true;
      }
      return false;
    }

    public int RemoveAll(TriggeredRule triggeredRule)
    {
      if (triggeredRule == null)
        throw new ArgumentNullException(nameof(triggeredRule));

      // The count is returned through the value-returning Modify overload.
      return _store.Modify(model =>
      {
        var collumn = EventTriggerConversions.RulesFor(model, _eventCode);
        if (collumn == null)
          return 0;
        var removed = 0;
        // The loop walks backwards so that RemoveAt never shifts an entry that has not been
        // visited yet. For [A, B, A] with A removed: i=2 removes, i=1 keeps, i=0 removes, and 2 is
        // returned.
        for (var i = collumn.Count - 1; i >= 0; i--)
        {
          if (EventTriggerConversions.ToTriggeredRule(collumn[i]).Equals(triggeredRule))
          {
            collumn.RemoveAt(i);
            removed++;
          }
        }
        return removed;
      });
    }

    public void RemoveAt(int index)
    {
      // No event or rule validation here; a bad index throws inside the mutator, so the shown
      // stores skip their save.
      _store.Modify(model =>
      {
        var collumn = EventTriggerConversions.RulesFor(model, _eventCode);
        if (collumn == null || index < 0 || index >= collumn.Count)
          throw new ArgumentOutOfRangeException(nameof(index));
        collumn.RemoveAt(index);
      });
    }

    public bool RemoveDuplicates()
    {
      return _store.Modify(model =>
      {
        var collumn = EventTriggerConversions.RulesFor(model, _eventCode);
        if (collumn == null)
          return false;

        var removed = false;
        var retained = new System.Collections.Generic.List<TriggeredRule>();
        // Keeps the first copy of each rule and drops later equal ones. i only advances when an
        // entry is kept, because RemoveAt moves the next entry into slot i. [A, B, A] becomes [A,
        // B] and returns true.
        for (var i = 0; i < collumn.Count;)
        {
          var current = EventTriggerConversions.ToTriggeredRule(collumn[i]);
          if (retained.Any(s => s.Equals(current)))
          {
            collumn.RemoveAt(i);
            removed = true;
            continue;
          }
          retained.Add(current);
          i++;
        }
        return removed;
      });
    }

    public void ReplaceAll(TriggeredRule[] triggeredRules)
    {
      EventTriggerValidation.Validate(_eventCode, _store);
      // A null array is treated as empty, which just clears the column and leaves it to the
      // store's prune step.
      var rules = triggeredRules ?? new TriggeredRule[0];

      _store.Modify(model =>
      {
        var collumn = EventTriggerConversions.RulesForEnsure(model, _eventCode);
        collumn.Clear();
        foreach (var triggeredRule in rules)
        {
          // A null element throws partway through, after Clear; the exception leaves the mutator,
          // so the shown stores do not save the half-built column.
          if (triggeredRule == null)
            throw new ArgumentNullException(nameof(triggeredRules));
          collumn.Add(EventTriggerConversions.ToRuleOnEvent(triggeredRule, _store.IsGlobal));
        }
      });
    }
  }
}
