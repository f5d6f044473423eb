using System;
using System.Data;
using OSGeo.FDO.Connections;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo
{
    /// <summary>
    /// A transaction on an FDO connection. A nested transaction shares its parent's native
    /// transaction: only the outermost one commits or rolls it back. Without a native transaction
    /// (the provider has none) commit and rollback do nothing.
    /// </summary>
    internal class FdoDbTransaction : IDbTransaction
    {
        private readonly FdoDbConnection connection;
        private readonly IDbTransaction parent;
        private ITransaction transaction;
        private bool disposed;

        public FdoDbTransaction(FdoDbConnection conn)
        {
            connection = conn;
        }

        public FdoDbTransaction(FdoDbConnection conn, ITransaction trans)
        {
            connection = conn;
            transaction = trans;
            parent = conn.CurrentTransaction;
        }

        public ITransaction FdoTransaction => transaction;

        public IDbTransaction Parent => parent;

        public IDbConnection Connection => connection;

        public IsolationLevel IsolationLevel => IsolationLevel.Unspecified;

        private bool OwnsNativeTransaction =>
            !(parent is FdoDbTransaction outer) || !ReferenceEquals(outer.FdoTransaction, transaction);

        public void Commit() => End(true);

        public void Rollback() => End(false);

        private void End(bool commit)
        {
            if (transaction == null)
                return;
            using (connection.LockConnection())
            {
                try
                {
                    if (OwnsNativeTransaction && connection.TransactionExits(this))
                    {
                        if (commit)
                            transaction.Commit();
                        else
                            transaction.Rollback();
                    }
                }
                finally
                {
                    if (OwnsNativeTransaction)
                        transaction.Dispose();
                    ((IRemoveTransaction)connection).RemoveTransaction(this);
                    transaction = null;
                }
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            // A transaction neither committed nor rolled back is rolled back.
            if (transaction != null)
                Rollback();
        }
    }
}
