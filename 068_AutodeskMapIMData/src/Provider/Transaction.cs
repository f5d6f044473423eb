/*
 * Wraps a provider transaction so callers see the connection's own transaction type. Commit,
 * Rollback and Dispose pass straight through to the wrapped transaction. The constructor links the
 * two both ways and re-raises the wrapped transaction's commit, rollback and dispose events with
 * the wrapper as sender. The wrapper keeps no state beyond its two references, so its disposed
 * state and isolation level are read live from the wrapped object.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider.Common;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// A database transaction of a <see cref="Connection"/>; wraps the provider's
    /// <see cref="CommonTransaction"/> and passes on its events with itself as sender.
    /// </summary>
    public class Transaction : IDbTransaction
    {
        private readonly Connection connection;
        private readonly CommonTransaction commonTransaction;

        internal Transaction([NotNull] Connection connection, [NotNull] CommonTransaction commonTransaction)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (commonTransaction == null) throw new ArgumentNullException("commonTransaction");
            this.connection = connection;
            this.commonTransaction = commonTransaction;
            // The back link lets code that holds only the provider transaction reach the wrapper
            // it belongs to.
            commonTransaction.Wrapper = this;
            // Each handler reads the wrapper's event at the moment the inner event fires, so
            // subscribers added after construction are still reached; with no subscriber nothing
            // is raised.
            commonTransaction.Commited += (s, e) => { if (Commited != null) Commited(this, e); };
            commonTransaction.RolledBack += (s, e) => { if (RolledBack != null) RolledBack(this, e); };
            commonTransaction.Disposed += (s, e) => { if (Disposed != null) Disposed(this, e); };
        }

        public event EventHandler<EventArgs> Commited;

        public event EventHandler<EventArgs> RolledBack;

        public event EventHandler<EventArgs> Disposed;

        [NotNull]
        public Connection Connection
        {
            get { return connection; }
        }

        IDbConnection IDbTransaction.Connection
        {
            get { return connection; }
        }

        internal CommonTransaction CommonTransaction
        {
            get { return commonTransaction; }
        }

        public bool IsDisposed
        {
            get { return commonTransaction.IsDisposed; }
        }

        public IsolationLevel IsolationLevel
        {
            get { return commonTransaction.IsolationLevel; }
        }

        public void Commit()
        {
            commonTransaction.Commit();
        }

        public void Rollback()
        {
            commonTransaction.Rollback();
        }

        public void Dispose()
        {
            commonTransaction.Dispose();
        }
    }
}
