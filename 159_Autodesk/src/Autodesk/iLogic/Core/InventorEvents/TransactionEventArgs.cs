using System;

namespace Autodesk.iLogic.Core.InventorEvents
{
    /// <summary>
    /// An undo or redo of the host's transactions: the ids of the first and last transaction it
    /// covers.
    /// </summary>
    internal class TransactionEventArgs : EventArgs
    {
        internal TransactionEventArgs(int firstId, int lastId)
        {
            FirstId = firstId;
            LastId = lastId;
        }

        internal int FirstId { get; }

        internal int LastId { get; }
    }
}
