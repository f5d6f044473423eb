/*
 * Wraps an ADO-style transaction for the FDO provider so that commit, rollback and disposal go
 * through the common transaction base. Commit and Rollback each raise an internal event first,
 * forward to the wrapped transaction if one is present, clear the rollback flag, notify the base
 * and then dispose. Disposing before either call triggers a rollback, and disposal releases the
 * wrapped transaction and resets the connection's transaction. Nested-state and Mg-based
 * transaction queries are forwarded when the wrapped transaction supports them.
 */
using System;
using System.Data;
using System.Threading;
using Autodesk.Map.IM.Data.Provider.Common;
using log4net;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    internal class FdoTransaction : CommonTransaction, IFeatureServiceBasedDbTransaction
    {
        readonly IDbTransaction fdoAdoTransaction;
        /// <summary>
        /// Starts true so that a transaction disposed before Commit or Rollback is rolled back;
        /// both methods clear it before disposing so Dispose does not roll back a second time.
        /// </summary>
        private bool rollbackNeededOnDispose;
        internal FdoTransaction(CommonConnection connection, IDbTransaction transaction)
            : base(connection)
        {
            this.fdoAdoTransaction = transaction;
            this.rollbackNeededOnDispose = true;
        }

        public override void Commit()
        {
            if (Committing != null)
            {
                Committing();
            }

            if (this.fdoAdoTransaction != null)
            {
                this.fdoAdoTransaction.Commit();
            }
            this.rollbackNeededOnDispose = false;
            this.OnCommited(EventArgs.Empty);
            // The flag is already false here, so Dispose only releases the wrapped transaction.
            this.Dispose();
        }

        public override void Rollback()
        {
            if (RollingBack != null)
            {
                RollingBack();
            }

            if (this.fdoAdoTransaction != null)
            {
                this.fdoAdoTransaction.Rollback();
            }
            this.rollbackNeededOnDispose = false;
            this.OnRolledBack(EventArgs.Empty);
            this.Dispose();
        }
        #region IDisposable Members

        /// <summary>
        /// 0 until the first Dispose call, then 1; it is set atomically so only one caller runs the
        /// cleanup.
        /// </summary>
        private int isDisposed = 0;

        protected override void Dispose(bool disposing)
        {
            // CompareExchange swaps 0 for 1 and returns the old value, so any later or concurrent
            // call sees 1 and returns. This also ends recursion: the Rollback below calls Dispose
            // again, which returns here at once.
            if(Interlocked.CompareExchange(ref isDisposed, 1, 0)!=0) return;

            if (disposing)
            {
                try
                {
                    if (this.rollbackNeededOnDispose)
                    {
                        Rollback();
                    }
                }
                catch (System.Exception exception)
                {
                    // Rollback errors are logged, not rethrown, so the finally block still
                    // releases the wrapped transaction.
                    LogManager.GetLogger(GetType()).Error("Error while disposing object.", exception);
                }
                finally
                {
                    if (fdoAdoTransaction != null)
                    {
                        // Runs even if the rollback failed; the cast requires the owning
                        // connection to be an FdoConnection.
                        this.fdoAdoTransaction.Dispose();
                        ((FdoConnection)Connection).ResetTransaction();
                    }
                }
            }
        }

        public override bool IsDisposed
        {
            get
            {
                return isDisposed != 0;
            }
        }

        #endregion
        internal event Action Committing;

        internal event Action RollingBack;
        #region IFdoTransaction Members

        public bool IsNestedTransaction
        {
            get
            {
                IFeatureServiceBasedDbTransaction tran = fdoAdoTransaction as IFeatureServiceBasedDbTransaction;
                // A wrapped transaction that lacks the interface, or a null one, counts as not
                // nested.
                if (tran == null) return false;
                return tran.IsNestedTransaction;
            }
        }

        public IMgBasedTransaction MgBasedTransaction
        {
            get
            {
                IFeatureServiceBasedDbTransaction tran = fdoAdoTransaction as IFeatureServiceBasedDbTransaction;
                if (tran == null) return null;
                return tran.MgBasedTransaction;
            }
        }

        #endregion

        internal IDbTransaction GetIDbTransaction()
        {
            // Returns the wrapped transaction through the overridden property below, which can be
            // null.
            return IDbTransaction;
        }

        protected override System.Data.IDbTransaction IDbTransaction
        {
            get
            {
                return fdoAdoTransaction;
            }
        }
    }
}
