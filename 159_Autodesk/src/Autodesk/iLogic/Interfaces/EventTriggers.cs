using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The events that can run rules.
    /// </summary>
    public enum TriggerEvent
    {
        AfterDocOpen,
        DocClose,
        BeforeDocSave,
        AfterDocSave,
        AfterAnyParamChange,
        PartBodyChanged,
        AfterMaterialChange,
        AfterAnyiPropertyChange,
        AfterDrawingViewsUpdate,
        AfterFeatureSuppressionChange,
        AfterComponentSuppressionChange,
        AfterComponentReplace,
        AfterDocNew,
        AfterModelStateActivated,
        AfterAnyUserParamChange,
        BeforeVaultCheckIn,
    }

    /// <summary>
    /// The document types that global event triggers apply to.
    /// </summary>
    public enum EventTriggerScope
    {
        All,
        Part,
        Assembly,
        Drawing,
    }

    /// <summary>
    /// A rule run by an event: a rule of the document, or an external rule (file).
    /// </summary>
    [ComVisible(true)]
    public interface TriggeredRule
    {
        string RuleName { get; }
        bool IsExternal { get; }
    }

    /// <summary>
    /// The rules, in run order, that one event runs.
    /// </summary>
    [ComVisible(true)]
    public interface RulesOnOneTrigger
    {
        TriggerEvent TriggerEvent { get; }
        int Count { get; }
        TriggeredRule this[int index] { get; set; }
        void Add(TriggeredRule triggeredRule);
        void Insert(int index, TriggeredRule triggeredRule);
        bool Contains(TriggeredRule triggeredRule);
        int RemoveAll(TriggeredRule triggeredRule);
        void RemoveAt(int index);
        bool RemoveDuplicates();
        void ReplaceAll(TriggeredRule[] triggeredRules);
    }

    /// <summary>
    /// The rules of every event for one document or one global scope. The item is an indexed
    /// property (get_Item/set_Item), also reachable through the indexer.
    /// </summary>
    [ComVisible(true)]
    public interface RulesOnAllTriggers
    {
        bool HasAnyRules { get; }
        RulesOnOneTrigger get_Item(TriggerEvent triggerEvent);
        void set_Item(TriggerEvent triggerEvent, RulesOnOneTrigger Value);
        bool HasRulesForTrigger(TriggerEvent triggerEvent);
        bool RemoveRulesForTrigger(TriggerEvent triggerEvent);

        [IndexerName("Trigger")]
        RulesOnOneTrigger this[TriggerEvent triggerEvent]
        {
            get { return get_Item(triggerEvent); }
            set { set_Item(triggerEvent, value); }
        }
    }

    /// <summary>
    /// The event triggers that apply to all documents of a type.
    /// </summary>
    [ComVisible(true)]
    public interface GlobalEventTriggers
    {
        bool HasAnyRules { get; }
        RulesOnAllTriggers get_Item(EventTriggerScope scope);
        void set_Item(EventTriggerScope scope, RulesOnAllTriggers Value);
        bool HasRulesInScope(EventTriggerScope scope);

        [IndexerName("Scope")]
        RulesOnAllTriggers this[EventTriggerScope scope]
        {
            get { return get_Item(scope); }
            set { set_Item(scope, value); }
        }
    }

    /// <summary>
    /// Access to the event triggers of documents and to the global ones.
    /// </summary>
    [ComVisible(true)]
    public interface EventTriggers
    {
        GlobalEventTriggers GlobalEventTriggers { get; }
        TriggeredRule CreateTriggeredRule(string ruleName, bool isExternal);
        RulesOnAllTriggers get_DocumentTriggeredRules(Document document);
        void set_DocumentTriggeredRules(Document document, RulesOnAllTriggers Value);
        string GetTriggerEventValidationFailureForDocument(TriggerEvent triggerEvent, Document document);
        string GetTriggerEventValidationFailureForGlobalScope(TriggerEvent triggerEvent, EventTriggerScope scope);
        string GetTriggeredRuleValidationFailureForDocument(TriggeredRule triggeredRule, Document document);
        string GetTriggeredRuleValidationFailureForGlobalScope(TriggeredRule triggeredRule, EventTriggerScope scope);
    }
}
