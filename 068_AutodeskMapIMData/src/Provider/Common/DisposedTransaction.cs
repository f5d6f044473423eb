/*
 * Replaces a transaction while keeping its connection. The wrapped-transaction getter throws
 * ObjectDisposedException, which Commit, Rollback and IsolationLevel pass through the connection's
 * factory.
 */
using System;
using System.Data;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    internal class DisposedTransaction : CommonTransaction
    {
        public DisposedTransaction(CommonTransaction transactionToReplace)
            :base(transactionToReplace.Connection)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        public override bool IsDisposed
        {
            get { return true; }
        }

        protected internal override IDbTransaction IDbTransaction
        {
            get { throw new ObjectDisposedException("Transaction"); }
        }
    }
}
