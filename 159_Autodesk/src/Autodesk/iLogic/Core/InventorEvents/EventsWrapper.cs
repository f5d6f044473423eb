/*
 * Connects Inventor and iLogic notifications to rule running and to internal subscribers.
 * Model-state activation runs the rules bound to the after-activation event. Document-close and
 * rule-transaction notifications are relayed through static events whose sender is null.
 * Transaction ranges carry a first and a last id, and the undo helpers visit the two ends of a
 * range before scanning an id list for the ids between them. Client operations that disable and
 * restore rule running form a nestable pair that shares a counter and a cached snapshot of both
 * rule-enabled flags.
 */
using System;
using System.Collections.Generic;
using iLogic;
using iLogic.InventorEvents;
using iLogic.RuleStorage;
using Inventor;
using Autodesk.iLogic.Core.EventsFireRules;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.InventorEvents
{
    /// <summary>
    /// This class handles the Inventor event that occurs when a model state is activated,
    /// and runs the rules that are triggered by that event.
    /// </summary>
    internal partial class ModelStateEventsWrapper : DynamicHandler
    {
        private readonly InventorServerObject _server;

        private ModelStateEvents _modelStateEvents;

        public ModelStateEventsWrapper(InventorServerObject server)
        {
            _server = server;
            // The event source is fetched once here; Detach only drops this reference.
            _modelStateEvents = _server.ModelStateEvents;
        }

        private void OnActivateModelState(_Document document, ModelState modelState,
            EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Reported as handled for every timing value, including timings that run no rules.
            handlingCode = HandlingCodeEnum.kEventHandled;

            // Per API docs, this is the only value for beforeOrAfter.
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                // No extra arguments are passed, so the AfterModelStateActivated rules run only
                // with the activated document.
                EventsRuleRunner.RunRules(document, iLogicCentral.Instance, InventorEventCode.AfterModelStateActivated, null);
            }
        }

        public void Detach()
        {
            _modelStateEvents = null;
        }
    }

    /// <summary>
    /// This wrapper class exists to follow the general paradigm in this and other
    /// wrapper classes/methods. OnCloseDocumentWrapper also serves to hook up the
    /// event to the client event sink.
    /// </summary>
    internal static class OnCloseDocumentWrapper
    {
        internal static event EventHandler<CloseDocumentEventArgs> OnCloseDocument;

        internal static bool HasListeners
        {
            // True while at least one handler is subscribed to OnCloseDocument.
            get { return OnCloseDocument != null; }
        }

        internal static void RaiseEvent(Document documentObject, string fullDocumentName,
            EventTimingEnum beforeOrAfter, NameValueMap context, HandlingCodeEnum handlingCode)
        {
            var args = new CloseDocumentEventArgs(documentObject, fullDocumentName,
                beforeOrAfter, context, handlingCode);
            // The sender is null because the class is static; with no subscribers the arguments
            // are built and then discarded.
            OnCloseDocument?.Invoke(null, args);
        }
    }

    public class CloseDocumentEventArgs : EventArgs
    {
        public readonly Document DocumentObject;

        public readonly string FullDocumentName;

        public readonly EventTimingEnum BeforeOrAfter;

        public readonly NameValueMap Context;

        /// <summary>
        /// Unlike the other fields this one is writable, so any handler can change it on the shared
        /// arguments object.
        /// </summary>
        public HandlingCodeEnum HandlingCode;

        public CloseDocumentEventArgs(Document documentObject, string fullDocumentName,
            EventTimingEnum beforeOrAfter, NameValueMap context, HandlingCodeEnum handlingCode)
        {
            DocumentObject = documentObject;
            FullDocumentName = fullDocumentName;
            BeforeOrAfter = beforeOrAfter;
            Context = context;
            HandlingCode = handlingCode;
        }
    }

    /// <summary>
    /// This class provides the ability to subscribe to rule transaction events.
    /// AddRuleTransaction is raised when a rule is added; GeneralRuleTransaction is raised
    /// for other rule commands with a nonzero transaction id.
    /// </summary>
    internal static class RuleTransactionEvents
    {
        internal static event EventHandler<RuleTransactionEventArgs> AddRuleTransaction;
        internal static event EventHandler<RuleTransactionEventArgs> GeneralRuleTransaction;

        internal static void OnAddRuleTransaction(int id)
        {
            // Raised for every id, including 0, unlike OnRuleTransaction.
            AddRuleTransaction?.Invoke(null, new RuleTransactionEventArgs(id, RuleCommand.AddRule));
        }

        internal static void OnRuleTransaction(int id, RuleCommand command)
        {
            // An id of 0 is dropped without raising GeneralRuleTransaction.
            if (id != 0)
            {
                GeneralRuleTransaction?.Invoke(null, new RuleTransactionEventArgs(id, command));
            }
        }
    }

    internal class RuleTransactionEventArgs : EventArgs
    {
        internal int TransactionId { get; }

        internal RuleCommand Command { get; }

        internal RuleTransactionEventArgs(int id, RuleCommand transactionType)
        {
            TransactionId = id;
            Command = transactionType;
        }
    }

    internal class TransactionEventArgs
    {
        public int FirstId { get; }
        public int LastId { get; }

        public TransactionEventArgs(int firstId, int lastId)
        {
            FirstId = firstId;
            LastId = lastId;
        }

        public bool Contains(int id)
        {
            // Both bounds are inclusive, so FirstId 3 and LastId 5 match ids 3, 4 and 5. The
            // non-short-circuit & evaluates both comparisons but gives the same result as &&.
            return (id >= FirstId & id <= LastId);
        }
    }

    internal class TransactionEventUtils
    {
        /// <summary>
        /// Undoes the first id, then the last id if it differs, then each listed id strictly
        /// between them, in list order; listed ids outside the range are ignored. For FirstId 4,
        /// LastId 7 and list {2, 5, 6, 9}, undoAction runs for 4, 7, 5 and 6.
        /// </summary>
        internal static void ApplyUndo(TransactionEventArgs e, Action<int> undoAction,
            Func<IList<int>> idListGetter)
        {
            undoAction.Invoke(e.FirstId);
            if (e.FirstId != e.LastId)
            {
                undoAction.Invoke(e.LastId);
                // Adjacent ids such as 4 and 5 leave nothing between them, so idListGetter is
                // never called.
                if (e.LastId != (e.FirstId + 1)) // Optimization -- no need to check for middles
                {
                    foreach (var id in idListGetter.Invoke())
                    {
                        if (id > e.FirstId && id < e.LastId)
                        {
                            undoAction.Invoke(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries ids in the same order as ApplyUndo but stops at the first one for which applier
        /// returns true. For FirstId 4 and LastId 7, if applier fails on 4 and 7 and succeeds on 5,
        /// id 6 is never tried. When FirstId equals LastId, only that one id is tried.
        /// </summary>
        internal static void ApplyUndoOrRedo(TransactionEventArgs e,
            Func<int, bool> applier, Func<IList<int>> idListGetter)
        {
            if (!applier.Invoke(e.FirstId))
            {
                if (e.FirstId != e.LastId)
                {
                    if (!applier.Invoke(e.LastId))
                    {
                        if (e.LastId != (e.FirstId + 1)) // Optimization -- no need to check for middles
                        {
                            foreach (var id in idListGetter.Invoke())
                            {
                                if ((id > e.FirstId && id < e.LastId) && applier.Invoke(id))
                                {
                                    return;
                                }
                            }
                        }
                        return;
                    }
                    return;
                }
            }
        }
    }

    internal partial class ClientOperationEventsWrapper
    {
        private readonly iLogicCentral _iLogicCentral;
        private readonly InventorServerObject _server;
        private ClientOperationEvents _operationEvents;
        /// <summary>
        /// Number of outstanding disable requests; the flags change only when this goes from 0 to 1
        /// or from 1 back to 0.
        /// </summary>
        private int _disabledStackLevel;
        /// <summary>
        /// Snapshot taken at the outermost disable and read back only when the counter returns to
        /// 0.
        /// </summary>
        private RulesEnabledPair _cachedEnabled;

        private void OnClientOperation(string clientId, string operationName, EventTimingEnum beforeOrAfter,
            NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only before-timing notifications act, and every path leaves handlingCode as
            // kEventNotHandled.
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                if (operationName == "iLogic:DisableRuleRunning")
                {
                    handlingCode = HandlingCodeEnum.kEventNotHandled;
                    _disabledStackLevel++;
                    // Nested disables only add to the count, so the snapshot keeps the state from
                    // before the first disable.
                    if (_disabledStackLevel == 1)
                    {
                        IiLogicAutomation automationApi = _iLogicCentral.ExternalApi;
                        _cachedEnabled = new RulesEnabledPair(automationApi.RulesEnabled, automationApi.RulesOnEventsEnabled);
                        automationApi.RulesEnabled = false;
                        automationApi.RulesOnEventsEnabled = false;
                    }
                }
                else if (operationName == "iLogic:RestoreRuleRunning")
                {
                    handlingCode = HandlingCodeEnum.kEventNotHandled;
                    IiLogicAutomation automationApi = _iLogicCentral.ExternalApi;
                    // The counter is decremented only while positive, so an unmatched restore
                    // leaves it at 0.
                    if (_disabledStackLevel > 0)
                    {
                        _disabledStackLevel--;
                        // Example: disable, disable, restore, restore leaves the flags off until
                        // the second restore, which puts back the saved values.
                        if (_disabledStackLevel == 0)
                        {
                            automationApi.RulesEnabled = _cachedEnabled.RulesEnabled;
                            automationApi.RulesOnEventsEnabled = _cachedEnabled.RulesOnEventsEnabled;
                        }
                    }
                    else
                    {
                        // There is no matching disable request, so make sure rule running
                        // is turned back on.
                        automationApi.RulesEnabled = true;
                        automationApi.RulesOnEventsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Immutable pair holding both rule-enabled flags as they were when rule running was first
        /// disabled.
        /// </summary>
        private class RulesEnabledPair
        {
            internal bool RulesEnabled { get; }

            internal bool RulesOnEventsEnabled { get; }

            internal RulesEnabledPair(bool rulesEnabled, bool rulesOnEventsEnabled)
            {
                RulesEnabled = rulesEnabled;
                RulesOnEventsEnabled = rulesOnEventsEnabled;
            }
        }
    }
}
