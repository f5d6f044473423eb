using System.Collections.Generic;
using Autodesk.iLogic.Core.InventorEvents;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Set of transaction ids; duplicates collapse to a single entry.
    /// </summary>
    class TransactionIdCollection
    {
        readonly HashSet<int> transactionIds = new HashSet<int>();

        internal void Add(int id)
        {
            transactionIds.Add(id);
        }

        internal bool Contains(int id)
        {
            return transactionIds.Contains(id);
        }

        internal bool ContainsIdInRange(TransactionEventArgs eventArgs)
        {
            // The collection uses the first id of a consolidated transaction.
            if (transactionIds.Contains(eventArgs.FirstId))
            {
                return true;
            }

            // A single-id range has just been checked.
            if (eventArgs.FirstId == eventArgs.LastId)
            {
                return false;
            }

            if (transactionIds.Contains(eventArgs.LastId))
            {
                return true;
            }

            // Adjacent ids leave no interior to scan. Example: First 5, Last 6 checks only 5 and
            // 6.
            if (eventArgs.LastId == eventArgs.FirstId + 1)
            {
                return false;
            }

            // In theory if the transactions were consolidated, we should never get here
            // but to be safe we will check.
            foreach (int firstId in transactionIds)
            {
                // Bounds are exclusive because both ends were checked above. Example: range 5..9
                // matches a stored 7.
                if (firstId > eventArgs.FirstId && firstId < eventArgs.LastId)
                {
                    return true;
                }
            }

            return false;
        }

        internal void Remove(int id)
        {
            transactionIds.Remove(id);
        }
    }
}
