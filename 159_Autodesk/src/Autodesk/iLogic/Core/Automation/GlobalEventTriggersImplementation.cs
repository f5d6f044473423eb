/*
 * Gives COM access to global event triggers, one set per scope, all held by the
 * GlobalRulesOnEventsManager. Each indexer call builds a fresh GlobalScopeTriggerStore for the
 * scope's document type, and the rule checks read the manager's model directly.
 */
using System.Linq;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Interfaces;
using iLogic;

namespace Autodesk.iLogic.Core.Automation;

[System.Runtime.InteropServices.ComVisible(true)]
public sealed class GlobalEventTriggersImplementation : GlobalEventTriggers
{
    private readonly GlobalRulesOnEventsManager _manager;

    internal GlobalEventTriggersImplementation(GlobalRulesOnEventsManager manager)
    {
        _manager = manager;
    }

    /// <summary>
    /// True when any document type has any event with at least one rule; entries with empty lists
    /// do not count.
    /// </summary>
    public bool HasAnyRules => _manager
                                   .EnsureGlobalRules()
                                   .RulesByDocumentType
                                   .Any(rsoe => rsoe.RulesCollection.Any(roe => roe.Rules.Count > 0));

    public RulesOnAllTriggers get_Item(EventTriggerScope scope)
    {
        return new RulesOnAllTriggersImplementation(NewStore(scope));
    }

    public bool HasRulesInScope(EventTriggerScope scope)
    {
        var docType = EventTriggerConversions.ToDocumentTypes(scope);
        var global = _manager.EnsureGlobalRules();
        // Looks only at the entry for the mapped document type; a missing entry means no rules.
        if (!global.RulesByDocumentType.Contains(docType))
        {
            return false;
        }

        return global.RulesByDocumentType[docType].RulesCollection.Any(roe => roe.Rules.Count > 0);
    }

    public void set_Item(EventTriggerScope scope, RulesOnAllTriggers Value)
    {
        if (Value == null)
        {
            throw new System.ArgumentNullException(nameof(Value));
        }

        var store = NewStore(scope);
        EventTriggerConversions.ReplaceAll(store, Value);
    }

    /// <summary>
    /// The scope is mapped first, so an unknown scope throws before any store exists.
    /// </summary>
    private ITriggerStore NewStore(EventTriggerScope scope)
    {
        var docType = EventTriggerConversions.ToDocumentTypes(scope);
        return new GlobalScopeTriggerStore(_manager, docType);
    }
}
