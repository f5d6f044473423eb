using System;
using System.Data;
using OSGeo.MisaLor;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// Exposes the MgTransaction behind a transaction wrapper. The value may be null.
    /// </summary>
    internal class MgBasedTransaction : IMgBasedTransaction
    {
        private readonly MgTransaction mgTransaction;

        public MgBasedTransaction(MgTransaction mgTransaction)
        {
            this.mgTransaction = mgTransaction;
        }

        public MgTransaction MgTransaction
        {
            get { return mgTransaction; }
        }
    }
    /// <summary>
    /// IDbTransaction object
    /// </summary>
    internal class DbTransaction : IFeatureServiceBasedDbTransaction
    {
        #region member variables

        private readonly DbConnection connection;
        /// <summary>
        /// Null when the provider has no transactions, or once the transaction has been committed,
        /// rolled back or disposed.
        /// </summary>
        protected MgTransaction transaction;
        bool commited = false;
        bool rollbacked = false;
        bool disposed = false;

        /// <summary>
        /// Set only when an MgTransaction exists. It is the transaction that was current when this
        /// one began.
        /// </summary>
        protected IDbTransaction parent;        // the enclosing transaction of the connection.
        #endregion member variables

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn"></param>
        public DbTransaction(DbConnection conn)
        {
            connection = conn;
            transaction = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="trans"></param>
        public DbTransaction(DbConnection conn, MgTransaction trans)
        {
            connection = conn;
            transaction = trans;

            DbConnection c = conn;
            parent = c.CurrentTransaction;
        }
        #endregion constructors

        #region public methods
        /// <summary>
        /// Commit a transaction
        /// </summary>
        public void Commit()
        {
            // Without an MgTransaction, Commit only raises Committed.
            if (transaction != null)
            {
                using (MultiThreadingLock.LockGlobal())
                {
                    // The transaction is removed from the connection only after a successful
                    // commit. Rollback removes it even when the rollback fails.
                    CommitImpl();
                    //There could be a circular reference wherein
                    //the transaction will try to call its connection
                    // and the connection will try to call it's Dispose method, and
                    // the transaction again.
                    ((IRemoveTransaction)Connection).RemoveTransaction(this);
                    transaction = null;
                    commited = true;
                }
            }
            OnCommitted(EventArgs.Empty);
        }

        /// <summary>
        /// IDbTransaction.Connection
        /// </summary>
        public IDbConnection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// IDbTransaction.IsolationLevel
        /// </summary>
        public IsolationLevel IsolationLevel
        {
            get
            {
                // Not Supported, so returns unspecified
                return IsolationLevel.Unspecified;
            }
        }

        /// <summary>
        /// Parent transaction
        /// </summary>
        public IDbTransaction Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Rollback an transaction
        /// </summary>
        public void Rollback()
        {
            if (transaction != null)
            {
                using (MultiThreadingLock.LockGlobal())
                {
                    try
                    {
                        RollbackImpl();
                    }
                    finally
                    {
                        //There could be a circular reference wherein
                        //the transaction will try to call its connection
                        // and the connection will try to call it's Dispose method, and
                        // the transaction again.
                        ((IRemoveTransaction)Connection).RemoveTransaction(this);
                        transaction = null;
                        rollbacked = true;
                    }
                }
            }
            OnRolledback(EventArgs.Empty);
        }

        #endregion

        #region internal methods

        protected virtual void CommitImpl()
        {
            try
            {
                transaction.Commit();
            }
            finally
            {
                // The MgTransaction is disposed whether the commit succeeds or throws.
                transaction.Dispose();
            }
        }

        protected virtual void RollbackImpl()
        {
            try
            {
                transaction.Rollback();
            }
            finally
            {
                transaction.Dispose();
            }
        }

        protected virtual void DisposeImpl()
        {
            if (transaction != null)
            {
                // After Commit or Rollback the field is null, so disposing then does not touch the
                // connection.
                transaction.Dispose();

                ((IRemoveTransaction)Connection).RemoveTransaction(this);
                transaction = null;
            }
        }

        public IMgBasedTransaction MgBasedTransaction
        {
            // A new wrapper is made on each access. It holds null after the transaction ends.
            get { return new MgBasedTransaction(transaction); }
        }

        public bool IsNestedTransaction
        {
            get { return FeatureServiceManagerFactory.Instance.CurrentFeatureService.IsNestedTransaction(transaction); }
        }

        #endregion

        #region IDisposable impl
        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // disposed is set only when DisposeImpl succeeds, but Disposed is raised on every
            // attempt.
            if (disposed)
                return;

            try
            {
                DisposeImpl();

                disposed = true;
            }
            finally
            {
                OnDisposed(EventArgs.Empty);
            }

            GC.SuppressFinalize(this);
        }

        #region events

        #region public events

        /// <summary>
        /// Raised when the transaction is rolled back
        /// </summary>
        public event EventHandler Rolledback;

        /// <summary>
        /// Raised when the transaction is committed
        /// </summary>
        public event EventHandler Committed;

        /// <summary>
        /// Raised when the transaction is disposed
        /// </summary>
        public event EventHandler Disposed;

        #endregion public events

        #region event helpers

        /// <summary>
        /// Raise Rolledback event
        /// </summary>
        /// <param name="e"></param>
        private void OnRolledback(EventArgs e)
        {
            if (Rolledback != null)
            {
                Rolledback(this, e);
            }
        }

        /// <summary>
        /// Raise Committed event
        /// </summary>
        /// <param name="e"></param>
        private void OnCommitted(EventArgs e)
        {
            if (Committed != null)
            {
                Committed(this, e);
            }
        }

        /// <summary>
        /// Raise Disposed event
        /// </summary>
        /// <param name="e"></param>
        private void OnDisposed(EventArgs e)
        {
            if (Disposed != null)
            {
                Disposed(this, e);
            }
        }

        #endregion event helpers

        #endregion events

        #endregion
    }
}
