/*
 * Wraps an MgTransaction so that a transaction with no parent commits, rolls back and disposes the
 * underlying transaction itself, while a nested one works through a savepoint set on it. The
 * constructor that receives an MgTransaction records the savepoint name returned by AddSavePoint.
 * Commit and rollback of a nested transaction first check that it can still be reached from the
 * connection's current transaction by walking parents, so a nested one cannot act after its outer
 * transaction has ended. Dispose unregisters the transaction from the connection.
 */
using System;
using System.Data;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.MisaLor
{
    /// <summary>
    /// Implements IDbTransaction
    /// </summary>
    internal class MisaLorDbTransaction : DbTransaction
    {
        /// <summary>
        /// Savepoint name returned by AddSavePoint; it stays null when the constructor without an
        /// MgTransaction is used.
        /// </summary>
        private string transactionId;
        private const string transactionIdPrefix = "MgNestedTran";

        /// <summary>
        /// ctor
        /// </summary>
        public MisaLorDbTransaction(DbConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// ctor
        /// </summary>
        public MisaLorDbTransaction(DbConnection conn, OSGeo.MisaLor.MgTransaction trans)
            : base(conn, trans)
        {
            // The savepoint is taken at construction, so a later nested rollback undoes only work
            // done after this point.
            this.transactionId = trans.AddSavePoint(transactionIdPrefix);
        }

        #region Transaction Methods
        /// <summary>
        /// Commit the transaction
        /// </summary>
        protected override void CommitImpl()
        {
            if (this.parent == null)
            {
                try
                {
                    this.transaction.Commit();
                }
                finally
                {
                    // Disposing in finally releases the underlying transaction even when Commit
                    // throws.
                    transaction.Dispose();
                }
            }
            else
            {
                DbConnection dbconn = Connection as DbConnection;
                    
                // Once the outer transaction has ended, this one is no longer in the parent chain
                // of the current transaction, and its savepoint must not be touched.
                if (!TransactionExits(this, dbconn.CurrentTransaction))
                {
                    throw new InvalidOperationException("Try to commit a nested transaction while its outer transaction has been rolled back/commited!");
                }
                // Without release support the savepoint is left in place; the nested work remains
                // part of the outer transaction either way.
                if (dbconn.SupportsReleaseSavePoint)
                {
                    transaction.ReleaseSavePoint(this.transactionId);
                }
            }
        }

        /// <summary>
        /// RollBack the transaction
        /// </summary>
        protected override void RollbackImpl()
        {
            if (this.parent == null)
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
            else 
            {
                DbConnection dbconn = Connection as DbConnection;

                if (!TransactionExits(this, dbconn.CurrentTransaction))
                {
                    throw new InvalidOperationException("Try to roll back a nested transaction while its outer transaction has been rolled back/committed!");
                }
                // Only work after the savepoint is undone; the underlying transaction stays open
                // for the outer transaction.
                transaction.Rollback(this.transactionId);
            }
        }

        /// <summary>
        /// Dispose the transaction
        /// </summary>
        protected override void DisposeImpl()
        {
            // Clearing the field below makes a second dispose do nothing.
            if (this.transaction != null)
            {
                // A nested transaction only drops its reference, leaving the underlying
                // transaction to the transaction with no parent.
                if (this.parent == null)
                {
                    this.transaction.Dispose();
                }
                ((IRemoveTransaction)Connection).RemoveTransaction(this);
                this.transaction = null;
            }
        }

        /// <summary>
        /// If transaction exits in the currenttransaction
        /// </summary>
        private bool TransactionExits(IDbTransaction transaction, IDbTransaction currentTransaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");    
            }

            if (currentTransaction == null)
            {
                return false;
            }

            // Walks from the current transaction up through its parents. The search stops at the
            // first ancestor that is not a MisaLorDbTransaction.
            for (MisaLorDbTransaction conn = currentTransaction as MisaLorDbTransaction; conn != null; conn = conn.Parent as MisaLorDbTransaction)
            {
                // Reference comparison, so only this exact instance counts as found.
                if (conn == (object)transaction)
                {
                    return true;
                }
            } 
            return false;    
        }
        #endregion
    }
}
