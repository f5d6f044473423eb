/*
 * Subscribes wrapper objects to the host's model-state, client-operation and transaction events
 * and detaches them again, skipping any event source that is null. Each AddHandlers is paired with
 * a RemoveHandlers that removes exactly the delegates it attached, so the two calls are meant to
 * alternate. TransactionEventsManager turns the host's undo, redo and delete notifications into
 * its own events carrying the transaction id. It always reports the host event as not handled, so
 * the host carries on with its own processing.
 */
using System;
using Inventor;
using iLogic.InventorEvents;

namespace Autodesk.iLogic.Core.InventorEvents
{
    /// <summary>
    /// Connects the model-state wrapper to the host's model-state events.
    /// </summary>
    internal partial class ModelStateEventsWrapper
    {
        public void AddHandlers()
        {
            if (_modelStateEvents != null)
                _modelStateEvents.OnActivateModelState += OnActivateModelState;
        }

        public void RemoveHandlers()
        {
            if (_modelStateEvents != null)
                _modelStateEvents.OnActivateModelState -= OnActivateModelState;
        }
    }

    /// <summary>
    /// Connects the client-operation wrapper to the host's client operations, by which other
    /// add-ins turn rule running off and on again.
    /// </summary>
    internal partial class ClientOperationEventsWrapper : DynamicHandler
    {
        internal ClientOperationEventsWrapper(iLogicCentral iLogicCentral)
        {
            _iLogicCentral = iLogicCentral;
            _server = iLogicCentral.InventorServerObject;
            // The event source is read once here, so RemoveHandlers detaches from the same object
            // that AddHandlers attached to.
            _operationEvents = _server.ClientOperationEvents;
        }

        public void AddHandlers()
        {
            if (_operationEvents != null)
                _operationEvents.OnClientOperation += OnClientOperation;
        }

        public void RemoveHandlers()
        {
            if (_operationEvents != null)
                _operationEvents.OnClientOperation -= OnClientOperation;
        }
    }

    /// <summary>
    /// Hands on the host's undo, redo and delete of transactions: the transaction id before an
    /// undo or a delete, and as a range of one id after an undo or a redo.
    /// </summary>
    internal class TransactionEventsManager : DynamicHandler
    {
        private readonly TransactionEvents _transactionEvents;

        internal event EventHandler<int> OnBeforeUndo;
        internal event EventHandler<TransactionEventArgs> OnAfterUndo;
        internal event EventHandler<TransactionEventArgs> OnAfterRedo;
        internal event EventHandler<int> OnDelete;

        internal TransactionEventsManager(InventorServerObject server)
        {
            // The null-conditional leaves the field null when the server has no transaction
            // manager; AddHandlers and RemoveHandlers then return at once.
            _transactionEvents = server.TransactionManager?.TransactionEvents;
        }

        public void AddHandlers()
        {
            if (_transactionEvents == null)
                return;
            _transactionEvents.OnUndo += TransactionEvents_OnUndo;
            _transactionEvents.OnRedo += TransactionEvents_OnRedo;
            _transactionEvents.OnDelete += TransactionEvents_OnDelete;
        }

        public void RemoveHandlers()
        {
            if (_transactionEvents == null)
                return;
            _transactionEvents.OnUndo -= TransactionEvents_OnUndo;
            _transactionEvents.OnRedo -= TransactionEvents_OnRedo;
            _transactionEvents.OnDelete -= TransactionEvents_OnDelete;
        }

        private void TransactionEvents_OnUndo(Transaction transactionObject, NameValueMap context,
            EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            // An out parameter must be assigned on every path; kEventNotHandled lets the host go
            // on with the undo.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Before an undo, subscribers get just the id. After it, they get a range whose start
            // and end are both that id, so transaction 42 gives (42, 42). Any other timing is
            // ignored.
            if (beforeOrAfter == EventTimingEnum.kBefore)
                OnBeforeUndo?.Invoke(this, transactionObject.Id);
            else if (beforeOrAfter == EventTimingEnum.kAfter)
                OnAfterUndo?.Invoke(this, new TransactionEventArgs(transactionObject.Id, transactionObject.Id));
        }

        private void TransactionEvents_OnRedo(Transaction transactionObject, NameValueMap context,
            EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the after timing of a redo is passed on; the before timing raises nothing.
            if (beforeOrAfter == EventTimingEnum.kAfter)
                OnAfterRedo?.Invoke(this, new TransactionEventArgs(transactionObject.Id, transactionObject.Id));
        }

        private void TransactionEvents_OnDelete(Transaction transactionObject, NameValueMap context,
            EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the before timing of a delete is passed on.
            if (beforeOrAfter == EventTimingEnum.kBefore)
                OnDelete?.Invoke(this, transactionObject.Id);
        }
    }
}
