using System;
using Inventor;

namespace iLogic.Utility
{
    /// <summary>
    /// Runs an action on the host's own thread: the host is asked to run this add-in's client
    /// operation, and the action runs when the host announces it.
    /// </summary>
    partial class TriggeredAction
    {
        internal void Run(InventorServerObject server, Action action)
        {
            this.action = action;
            ClientOperationEvents operationEvents = server.ClientOperationEvents;
            operationEvents.OnClientOperation += OperationEvents_OnClientOperation;
            try
            {
                operationEvents.RunClientOperation(ClientId, OperationName, null);
            }
            finally
            {
                operationEvents.OnClientOperation -= OperationEvents_OnClientOperation;
            }
        }
    }
}
