/*
 * Wraps a provider's IDbTransaction. Commit, Rollback and IsolationLevel call the transaction
 * returned by the abstract IDbTransaction property. On failure they pass the exception and this
 * transaction to the connection's factory, and throw its replacement if it returns one. Commited
 * and RolledBack are raised only after the wrapped call returns without throwing, and Disposed is
 * raised after Dispose(true). The Wrapper property links this object to the Transaction that wraps
 * it.
 */
using System;
using System.Data;


namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;

    public abstract class CommonTransaction : IDbTransaction
    {
        private readonly CommonConnection connection;
        /// <summary>
        /// Set and read only through Wrapper; no other member of this class uses it.
        /// </summary>
        private Transaction wrapper;

        protected CommonTransaction(CommonConnection connection)
        {
            if(connection==null) throw new ArgumentNullException("connection");
            
            this.connection=connection;
        }

        public event EventHandler<EventArgs> Disposed;

        private void OnDisposed(EventArgs e)
        {
            if (Disposed!=null)
                Disposed(this, e);
        }

        public void Dispose()
        {
            Dispose(true);

            // Raised after Dispose(true) has finished, so handlers run once the subclass has
            // released its resources.
            OnDisposed(EventArgs.Empty);

            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);

        public CommonConnection Connection
        {
            get { return connection; }
        }

        public abstract bool IsDisposed { get; }

        /// <summary>
        /// Gets or sets the managed <see cref="Transaction"/> this class is wrapped in
        /// </summary>
        protected internal Transaction Wrapper
        {
            get { return wrapper; }
            set { wrapper = value; }
        }

        protected internal abstract IDbTransaction IDbTransaction { get; }

        public event EventHandler<EventArgs> Commited;

        protected void OnCommited(EventArgs e)
        {
            if (Commited != null)
                Commited(this, e);
        }

        void IDbTransaction.Commit()
        {
            Commit();
        }

        public virtual void Commit()
        {
            try
            {
                IDbTransaction.Commit();

                // If the provider's commit throws, this line is skipped, so Commited never fires
                // for a failed commit.
                OnCommited(EventArgs.Empty);
            }
            catch(Exception ex)
            {
                System.Exception iex = this.connection.Identifier.Factory.GetSpecificException(ex, this);
                if (iex != null)
                    throw iex;
                throw;
            }
        }

        IDbConnection IDbTransaction.Connection
        {
            // Returns the connection of the wrapped provider transaction, not the
            // CommonConnection, and applies no exception translation.
            get { return IDbTransaction.Connection; }
        }

        IsolationLevel IDbTransaction.IsolationLevel
        {
            get { return IsolationLevel; }
        }

        public virtual IsolationLevel IsolationLevel
        {
            get
            {
                try
                {
                    return IDbTransaction.IsolationLevel;
                }
                catch(Exception ex)
                {
                    System.Exception iex = this.connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (iex != null)
                        throw iex;
                    throw;
                }
            }
        }

        public event EventHandler<EventArgs> RolledBack;

        protected void OnRolledBack(EventArgs e)
        {
            if (RolledBack != null)
                RolledBack(this, e);
        }

        void IDbTransaction.Rollback()
        {
            Rollback();
        }

        public virtual void Rollback()
        {
            try
            {
                IDbTransaction.Rollback();

                // As with Commit, RolledBack fires only when the provider's rollback returns
                // normally.
                OnRolledBack(EventArgs.Empty);
            }
            catch(Exception ex)
            {
                System.Exception iex = this.connection.Identifier.Factory.GetSpecificException(ex, this);
                if (iex != null)
                    throw iex;
                throw;
            }
        }
    }
}
