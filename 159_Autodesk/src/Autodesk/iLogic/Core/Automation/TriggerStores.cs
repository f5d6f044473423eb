/*
 * Provides the two ITriggerStore implementations and the checks used before editing them. Both
 * stores' Modify methods build or reload a model, run the caller's mutator, call
 * PruneEmptyTriggers, save, and return the mutator's result; an exception from the mutator skips
 * the save. The global store also checks write permission first, locks the rules map, and reloads
 * it from disk, releasing the lock in finally. EventTriggerValidation rejects document types of
 * None, events not allowed for the store's document types, per-document-only events and internal
 * rules at global scope, and external rules that cannot be found or have an unsupported extension.
 */
namespace Autodesk.iLogic.Core.Automation
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using Autodesk.iLogic.Core.EventsFireRules.Model;
  using Autodesk.iLogic.Interfaces;
  using Inventor;
  using global::iLogic;

  /// <summary>
  /// Shared plumbing for the two rule-on-event stores:
  /// defines <see cref="ITriggerStore.Modify(Action{RulesOnEvents})"/> in terms of the value-returning overload.
  /// </summary>
  internal abstract class TriggerStoreBase : ITriggerStore
  {
    public abstract InventorDocumentTypes DocumentTypes { get; }

    public abstract bool IsGlobal { get; }

    public abstract Document Document { get; }

    public abstract RulesOnEvents Load();

    public abstract TResult Modify<TResult>(Func<RulesOnEvents, TResult> mutator);

    /// <summary>
    /// Wraps the action in a Func that returns null, so each subclass writes its load, prune and
    /// save sequence only once.
    /// </summary>
    public void Modify(Action<RulesOnEvents> mutator)
    {
      Modify(model =>
      {
        mutator(model);
        return (object)null;
      });
    }
  }

  /// <summary>
  /// Rules-on-events model scoped to a single document (loaded from and saved to the document).
  /// </summary>
  internal sealed class DocumentTriggerStore : TriggerStoreBase
  {
    private readonly Document _doc;
    private readonly InventorServerObject _server;

    internal DocumentTriggerStore(Document doc, InventorServerObject server)
    {
      _doc = doc ?? throw new ArgumentNullException(nameof(doc));
      _server = server;
    }

    public override bool IsGlobal => false;

    public override Document Document => _doc;

    public override InventorDocumentTypes DocumentTypes => _doc.GetDocumentType();

    /// <summary>
    /// Each call builds a new model from the document. Changes made to it are not written back,
    /// because only Modify saves.
    /// </summary>
    public override RulesOnEvents Load()
    {
      return new RulesOnEventsInDocument(_doc, _server);
    }

    public override TResult Modify<TResult>(Func<RulesOnEvents, TResult> mutator)
    {
      // The model is read from the document again rather than reused, so the mutator starts from
      // the document's current contents.
      var model = new RulesOnEventsInDocument(_doc, _server);
      var result = mutator(model);
      // Pruning runs before the save, so events the mutator left empty are not written to the
      // document.
      EventTriggerConversions.PruneEmptyTriggers(model);
      model.SaveToDocument(_doc);
      return result;
    }
  }

  /// <summary>
  /// Rules-on-events scoped to one global document-type scope
  /// (<c>RulesByDocumentType[scopeTypes]</c> in the global rules). Adds a missing scope on modify;
  /// removes an emptied scope.
  /// </summary>
  internal sealed class GlobalScopeTriggerStore : TriggerStoreBase
  {
    private readonly GlobalRulesOnEventsManager _manager;
    private readonly InventorDocumentTypes _scopeTypes;

    internal GlobalScopeTriggerStore(GlobalRulesOnEventsManager manager, InventorDocumentTypes scopeTypes)
    {
      _manager = manager;
      _scopeTypes = scopeTypes;
    }

    public override bool IsGlobal => true;

    /// <summary>
    /// There is no document at global scope. ValidateInternalRuleExists rejects the rule before it
    /// would use this value, and ValidateExternalRuleExists picks its error message based on it.
    /// </summary>
    public override Document Document => null;

    public override InventorDocumentTypes DocumentTypes => _scopeTypes;

    public override RulesOnEvents Load()
    {
      // Reading never creates a scope. A missing scope yields a new empty RulesOnEvents that is
      // not added to the global rules.
      var global = _manager.EnsureGlobalRules();
      if (global.RulesByDocumentType.Contains(_scopeTypes))
        return global.RulesByDocumentType[_scopeTypes];
      return new RulesOnEvents(_scopeTypes);
    }

    public override TResult Modify<TResult>(Func<RulesOnEvents, TResult> mutator)
    {
      // Check write permission first.
      var status = _manager.CanModifyRulesMap();
      // The failures are reported in order: no folder defined, then a lock held by another user,
      // then plain lack of write permission.
      if (status.PathIsUndefined)
        throw new InvalidOperationException(Resources.ExceptionMsgs.GlobalTriggersFolderUndefined);
      if (!status.HaveWritePermission)
      {
        if (status.LockHolder != null)
          throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.GlobalTriggersLockedByAnotherUser, status.LockHolder.UserName, status.LockHolder.MachineName));
        throw new InvalidOperationException(string.Format(Resources.ExceptionMsgs.GlobalTriggersNoWritePermission, status.FilePath));
      }

      // The reload happens under the lock, so changes written by others since the last read are
      // edited rather than saved over. The finally releases the lock even if the mutator or the
      // save throws.
      _manager.ApplyRulesMapLock(true);
      try
      {
        _manager.ReloadFromDisk();
        var global = _manager.EnsureGlobalRules();
        var scopeModel = GetOrCreateScope(global, _scopeTypes);
        var result = mutator(scopeModel);
        EventTriggerConversions.PruneEmptyTriggers(scopeModel);
        // A scope emptied by the edit is removed from the global rules rather than saved as an
        // empty entry.
        if (scopeModel.RulesCollection.Count == 0 && global.RulesByDocumentType.Contains(_scopeTypes))
          global.RulesByDocumentType.Remove(_scopeTypes);
        _manager.SaveGlobalRules(global);
        return result;
      }
      finally
      {
        _manager.ApplyRulesMapLock(false);
      }
    }

    private static RulesOnEvents GetOrCreateScope(GlobalRulesOnEvents global, InventorDocumentTypes scopeTypes)
    {
      // GetOrCreateScope adds the scope through global.Add and then reads it back from
      // RulesByDocumentType.
      if (!global.RulesByDocumentType.Contains(scopeTypes))
        global.Add(new RulesOnEvents(scopeTypes));
      return global.RulesByDocumentType[scopeTypes];
    }
  }

  /// <summary>
  /// Shared validation for the Automation trigger API: event support, per-event allowed document types,
  /// the per-document-only events disabled at global scope, and rule existence at edit time.
  /// </summary>
  internal static class EventTriggerValidation
  {
    internal static bool TryValidate(InventorEventCode eventCode, ITriggerStore store)
    {
      string failureMessage;
      return TryValidate(eventCode, store, out failureMessage);
    }

    internal static bool TryValidate(InventorEventCode eventCode, ITriggerStore store, out string failureMessage)
    {
      failureMessage = null;
      // Only ArgumentException, the type Validate throws, becomes false plus a message; any other
      // exception still propagates.
      try
      {
        Validate(eventCode, store);
        return true;
      }
      catch (ArgumentException ex)
      {
        failureMessage = ex.Message;
        return false;
      }
    }

    internal static bool TryValidateRuleExists(TriggeredRule rule, ITriggerStore store)
    {
      string failureMessage;
      return TryValidateRuleExists(rule, store, out failureMessage);
    }

    internal static bool TryValidateRuleExists(TriggeredRule rule, ITriggerStore store, out string failureMessage)
    {
      failureMessage = null;
      try
      {
        // "Validate" is passed as the caller name that appears in the not-found messages.
        ValidateRuleExists(rule, store, "Validate");
        return true;
      }
      catch (ArgumentException ex)
      {
        failureMessage = ex.Message;
        return false;
      }
    }

    internal static void Validate(InventorEventCode eventCode, ITriggerStore store)
    {
      if (store.DocumentTypes == InventorDocumentTypes.None)
        throw new ArgumentException(Resources.ExceptionMsgs.TriggerEventDocumentTypeNotSupported);

      // Every document type of the store must be allowed for the event. If the store covers A|B
      // and the event allows only A, the AND gives A, which is not A|B, so the event is rejected.
      if ((eventCode.AllowedDocumentTypes() & store.DocumentTypes) != store.DocumentTypes)
      {
        if (store.IsGlobal)
          throw new ArgumentException(string.Format(Resources.ExceptionMsgs.TriggerEventNotAllowedForGlobalScope, eventCode, store.DocumentTypes));
        throw new ArgumentException(string.Format(Resources.ExceptionMsgs.TriggerEventNotAllowedForDocumentType, eventCode, store.DocumentTypes));
      }

      if (store.IsGlobal && PerDocumentOnly.Contains(eventCode))
        throw new ArgumentException(string.Format(Resources.ExceptionMsgs.TriggerEventNotSupportedGlobally, eventCode));
    }

    internal static void ValidateRuleExists(TriggeredRule rule, ITriggerStore store, string caller)
    {
      if (rule.IsExternal)
        ValidateExternalRuleExists(rule.RuleName, store, caller);
      else
        ValidateInternalRuleExists(rule.RuleName, store, caller);
    }

    private static void ValidateInternalRuleExists(string ruleName, ITriggerStore store, string caller)
    {
      // Internal rules live inside one document, so a global store rejects them outright. In a
      // document store the name match ignores case.
      if (store.IsGlobal)
        throw new ArgumentException(string.Format(Resources.ExceptionMsgs.TriggerEventInternalRuleNotAllowedGlobally, ruleName));

      var doc = store.Document;
      if (!new RulesInDocumentSource(doc).Rules.Any(r => string.Equals(r.Name, ruleName, StringComparison.OrdinalIgnoreCase)))
        throw new ArgumentException(string.Format(Resources.ExceptionMsgs.RunRuleCannotFindTheRuleInDocument, caller, ruleName, doc.DisplayNameExt()));
    }

    private static void ValidateExternalRuleExists(string ruleName, ITriggerStore store, string caller)
    {
      var doc = store.Document;
      // The document may be null here for a global store, and a null result picks the message with
      // or without a document name.
      var externalRule = iLogicCentral.Instance.ExternalRules.FindOrAddRuleByPartialPath(ruleName, doc, iLogicCentral.Instance.InventorServerObject);
      if (externalRule == null)
      {
        throw new ArgumentException(doc != null
          ? ExternalRuleManager.CannotFindRuleFileFromDocumentMessage(caller, ruleName, doc)
          : ExternalRuleManager.CannotFindRuleFileMessage(caller, ruleName));
      }

      // The extension match ignores case, so ".VB" is accepted the same as ".vb".
      var extension = Path.GetExtension(externalRule.FileName);
      if (!IsSupportedExternalRuleExtension(extension))
        throw new ArgumentException(string.Format(Resources.ExceptionMsgs.TriggerEventExternalRuleExtensionNotSupported, ruleName, externalRule.FileName));
    }

    private static bool IsSupportedExternalRuleExtension(string extension)
    {
      return string.Equals(extension, ".iLogicVb", StringComparison.OrdinalIgnoreCase)
        || string.Equals(extension, ".vb", StringComparison.OrdinalIgnoreCase)
        || string.Equals(extension, ".txt", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// These events are rejected only when the store is global; document stores may use them.
    /// </summary>
    private static readonly HashSet<global::iLogic.InventorEventCode> PerDocumentOnly = new HashSet<global::iLogic.InventorEventCode>
    {
      global::iLogic.InventorEventCode.AfterAnyiPropertyChange,
      global::iLogic.InventorEventCode.PartBodyChanged,
      global::iLogic.InventorEventCode.AfterComponentSuppressionChange,
      global::iLogic.InventorEventCode.AfterComponentReplace,
      global::iLogic.InventorEventCode.AfterDrawingViewsUpdate
    };
  }
}
