// Stands in for the parametric CAD host's COM API (namespace Inventor): the host's event sources
// that the rule runtime listens to (closing documents, activating model states, client
// operations, undo and redo of transactions), the add-in interface by which the host starts an
// add-in, and the host's usage-statistics channel. Plain interfaces and delegates: the host
// program implements and raises them.
namespace Inventor
{
    public delegate void ApplicationEventsSink_OnCloseDocumentEventHandler(_Document DocumentObject,
        string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface ApplicationEvents
    {
        event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
    }

    public delegate void ModelStateEventsSink_OnActivateModelStateEventHandler(_Document DocumentObject,
        ModelState ModelState, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface ModelStateEvents
    {
        event ModelStateEventsSink_OnActivateModelStateEventHandler OnActivateModelState;
    }

    public partial interface ModelState
    {
        string Name { get; }
    }

    public delegate void ClientOperationEventsSink_OnClientOperationEventHandler(string ClientId,
        string OperationName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial interface ClientOperationEvents
    {
        event ClientOperationEventsSink_OnClientOperationEventHandler OnClientOperation;
    }

    public delegate void TransactionEventsSink_OnUndoEventHandler(Transaction TransactionObject,
        NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);

    public delegate void TransactionEventsSink_OnRedoEventHandler(Transaction TransactionObject,
        NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);

    public delegate void TransactionEventsSink_OnDeleteEventHandler(Transaction TransactionObject,
        NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);

    public partial interface TransactionEvents
    {
        event TransactionEventsSink_OnUndoEventHandler OnUndo;
        event TransactionEventsSink_OnRedoEventHandler OnRedo;
        event TransactionEventsSink_OnDeleteEventHandler OnDelete;
    }

    public partial interface TransactionManager
    {
        TransactionEvents TransactionEvents { get; }
    }

    public partial interface InventorServerObject
    {
        ApplicationEvents ApplicationEvents { get; }
        ModelStateEvents ModelStateEvents { get; }
        ClientOperationEvents ClientOperationEvents { get; }
    }

    public partial interface Application
    {
        bool IsCIPEnabled { get; }
        void WriteCIPWaypoint(string Waypoint);
    }

    /// <summary>
    /// What the host hands an add-in it starts: the host's application object.
    /// </summary>
    public partial interface ApplicationAddInSite
    {
        Application Application { get; }
    }

    /// <summary>
    /// The class that an add-in names for the host to create and start.
    /// </summary>
    public partial interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }
}

namespace Inventor
{
    public partial interface ClientOperationEvents
    {
        /// <summary>
        /// Asks the host to run an add-in's operation on its own thread; the host raises
        /// OnClientOperation before and after it.
        /// </summary>
        void RunClientOperation(string ClientId, string OperationName, NameValueMap Context);
    }
}
