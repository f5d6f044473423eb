/*
 * Starts, ends and aborts Inventor transactions so that a new one is opened only when no
 * identified transaction is running. StartTxn asks InIdentifiedTransaction about the current
 * transaction and returns either the new transaction or null when it joined an existing one. That
 * value goes to EndTxn or AbortTxn, which do nothing on null and clear the caller's reference. For
 * iLogic data edits, the id of the new transaction, or of the outermost ancestor of the current
 * one, is added to the shared TransactionIds collection.
 */
using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic
{
    class TransactionUtil
    {
        // Return if we are in a transaction that has our identifier.
        internal static bool InIdentifiedTransaction(TransactionManager trxManager, out Transaction trx)
        {
            // Reading CurrentTransaction throws when no transaction is active; the catch turns
            // that into false with a null transaction.
            try
            {
                trx = trxManager.CurrentTransaction;
                // A transaction with the display name "Unidentified transaction" counts as not
                // identified, so the method returns false but leaves trx set to it.
                if (trx.DisplayName != "Unidentified transaction")
                {
                    return true;
                }
            }
            catch
            {
                // Not in transaction, get the ActiveTransaction exception, avoid stopping during debug.
                trx = null;
                return false;
            }

            return false;
        }

        internal static bool InIdentifiedTransaction(TransactionManager trxManager)
        {
            Transaction notUsed;
            return InIdentifiedTransaction(trxManager, out notUsed);
        }

        internal static Transaction StartTxn(
            Document doc, string transactionName, bool iLogicDataEdit = false)
        {
            TransactionManager trxManager =
                iLogicCentral.Instance.InventorServerObject.TransactionManager;
            Transaction newTrx = null;
            //-----------------------
            // Only start a new transaction if we are not in one.
            // This works with a certain presumption: Every
            // Command we perform will get debugged before we ship it.
            Transaction trx;
            // An unidentified current transaction also leads here, so a new transaction is started
            // inside it.
            if (!InIdentifiedTransaction(trxManager, out trx))
            {
                newTrx = trxManager.StartTransaction(doc, transactionName);
                if (iLogicDataEdit)
                {
                    iLogicCentral.Instance.TransactionIds.Add(newTrx.Id);
                }
            }
            else if ((trx != null) && (iLogicDataEdit))
            {
                // For a nested transaction the id of the outermost parent is recorded.
                Transaction topTrx = GetTopParentTransaction(trx);
                iLogicCentral.Instance.TransactionIds.Add(topTrx.Id);
            }
            // Null tells the caller it did not open a transaction, so passing it to EndTxn or
            // AbortTxn does nothing.
            return newTrx;
        }

        internal static void AbortTxn(ref Transaction transaction)
        {
            if (transaction != null)
            {
                transaction.Abort();
                transaction = null;
            }
        }

        internal static void EndTxn(ref Transaction transaction, bool abortIfEmpty = false)
        {
            if (transaction == null)
            {
                return;
            }

            // With abortIfEmpty, a transaction that has no child transactions is aborted instead
            // of ended.
            if (abortIfEmpty && transaction.ChildTransactions.Count == 0)
            {
                AbortTxn(ref transaction);
                return;
            }

            transaction.End();
            transaction = null;
        }

        //--------------------------------------------------------------
        // Get the original transaction.
        //
        internal static Transaction GetTopParentTransaction(Transaction trx)
        {
            if (trx == null)
            {
                return null;
            }

            Transaction parent = trx;
            // Follows parent links up to the root; for a transaction nested two deep this returns
            // its grandparent.
            while (parent.HasParentTransaction)
            {
                parent = parent.ParentTransaction;
            }

            return parent;
        }


        internal static string MethodTransactionName(object obj, string methodName)
        {
            // For an object of type Foo and method "Run" the name is "Foo.Run".
            return obj.GetType().Name + "." + methodName;
        }
    }
}
