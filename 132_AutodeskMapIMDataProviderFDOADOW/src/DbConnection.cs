/*
 * Exposes a feature-service feature source through ADO-style connection members. Open parses the
 * connection string into a provider name and name/value parameters, gets a fresh unique resource
 * identifier, asks the FeatureServiceManagerFactory singleton to open the source, and captures its
 * current feature service. Provider capabilities are looked up lazily and cached until Close
 * clears them, and Open always calls Close first. Transactions form a chain: currentTransaction is
 * the innermost one, each wrapper points outward through Parent, and RemoveTransaction unwinds it.
 * LockConnection and LockCommand pick a lock from the provider's thread capability, using one
 * lazily created lock object per connection.
 */
using System;
using System.Collections;
using System.Data;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.MisaLor;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Exception;
using IConnection = System.Data.IDbConnection;
using IDbConnection = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbConnection;
using IDbCommand = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;
using System.Threading;
using OSGeo.MisaLor;
using OSGeo.MisaLor.Schema;
using JetBrains.Annotations;
using log4net;
using System.Reflection;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    internal class DbConnection : IDbConnection, IConnectionFeatureSource, IRemoveTransaction, IFeatureServiceBasedDbConnection
    {
        #region Variables

        //enum as in FdoThreadCapability
        enum FdoThreadCapability
        {
            /// <summary>
            /// The cast in ThreadCapability turns the provider's integer straight into this enum,
            /// so these numeric values must stay equal to the provider's own numbering.
            /// </summary>
            ThreadCapability_SingleThreaded = 0,
            ThreadCapability_PerConnectionThreaded = 1,
            ThreadCapability_PerCommandThreaded = 2,
            ThreadCapability_MultiThreaded = 3
        }

        private static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType ?? typeof(DbConnection));

        private string connectionString;
        private MgResourceIdentifier featureSourceResourceId;
        private string featureSourceResoureIdString;
        private bool disposed;
        private ConnectionState connectionState;
        /// <summary>
        /// For these caches, null means the provider has not yet been asked; Close resets them so
        /// that a reopened connection with another provider asks again.
        /// </summary>
        private bool? supportsParameters;
        private bool? supportsTransactions;
        private bool? supportsSavePoint;
        private FdoThreadCapability? threadCapability;
        /// <summary>
        /// Holds either a plain object or a ReaderWriterLockSlim, whichever kind is requested
        /// first; it is installed once with Interlocked.CompareExchange, and Close sets it back to
        /// null.
        /// </summary>
        private volatile object lockObject;
        private string providerName;

        /// <summary>
        /// The innermost open transaction, or null; older transactions are reached through each
        /// wrapper's Parent.
        /// </summary>
        private IDbTransaction currentTransaction;
        private IFeatureService connFeatureService;
        private IUndoBlock undoBlock;

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when dispose
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (this.disposed)
                return;
            // Close and the undo block are managed objects, so they are touched only on an
            // explicit Dispose; the finalizer path just marks the instance disposed.
            if (disposing)
            {
                this.Close();
                if (this.undoBlock != null)
                {
                    this.undoBlock.Dispose();
                    this.undoBlock = null;
                }
            }

            // Note disposing has been done.
            this.disposed = true;
        }

        /// <summary>
        /// Release resources
        /// </summary>
        ~DbConnection()
        {
            this.Dispose(false);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DbConnection()
        {
            connectionState = ConnectionState.Closed;
        }

        /// <summary>
        /// Constructor with a connection string
        /// </summary>
        /// <param name="connectionString"></param>
        public DbConnection(string connectionString)
        {
            // connectionState keeps its default value, ConnectionState.Closed (0), so this starts
            // in the same state as the parameterless constructor.
            this.connectionString = connectionString;
        }

        #endregion

        #region IDbConnection Members

        /// <summary>
        /// IDbConnection.ConnectionString
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.connectionString;
            }
            set
            {
                this.connectionString = value;
            }
        }

        /// <summary>
        /// IDbConnection.ConnectionTimeout
        /// </summary>
        public int ConnectionTimeout
        {
            get
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        /// IDbConnection.Database
        /// </summary>
        public string Database
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// IDbConnection.FeatureSource
        /// </summary>
        public string FeatureSource
        {
            get
            {
                // Before Open, or after Close, there is no identifier and the result is empty;
                // otherwise it is the string cached at Open time.
                if (null == this.FeatureSourceResourceId)
                    return string.Empty;
                return this.featureSourceResoureIdString;
            }
        }

        /// <summary>
        /// IDbConnection.State
        /// </summary>
        public ConnectionState State
        {
            get
            {
                return this.connectionState;
            }
        }

        /// <summary>
        /// IDbConnection.BeginTransaction
        /// </summary>
        /// <remarks>not thread safe</remarks>
        /// <returns></returns>
        public IDbTransaction BeginTransaction()
        {
            // Throws InvalidOperationException unless State is Open.
            ValidateConnection();

            // For providers without transactions, this returns a DbTransaction with no
            // MgTransaction and does not make it current; its Commit and Rollback then take no
            // lock, skip RemoveTransaction and only raise their events.
            if (!this.SupportsTransactions)
                return new DbTransaction(this);

            using (MultiThreadingLock.LockGlobal())
            {
                // A translated identifier is obtained on each call, and it is disposed once the
                // transaction has been started.
                MgResourceIdentifier translated = this.FeatureSourceResourceIdTranslated;
                MgTransaction mgTransaction;
                // On MisaLor, an inner transaction reuses the outer MgTransaction. Each call
                // still pushes a new wrapper, so RemoveTransaction can unwind the chain.
                if (FeatureServiceManagerFactory.Instance.CurrentFeatureServiceType == FeatureServiceType.MisaLor)
                {
                    //nested transactions are not supported by misalor server.
                    //Current solution is to re-use the existed transaction in current context. 
                    if (currentTransaction == null)
                    {
                        mgTransaction = connFeatureService.FeatureService.BeginTransaction(translated);
                    }
                    else
                    {
                        MisaLorDbTransaction mgTransactionCache = currentTransaction as MisaLorDbTransaction;
                        mgTransaction = mgTransactionCache.MgBasedTransaction.MgTransaction;
                    }
                    this.currentTransaction = new MisaLorDbTransaction(this, mgTransaction);
                }
                else
                {
                    mgTransaction = connFeatureService.FeatureService.BeginTransaction(translated);
                    // DbTransaction's constructor reads CurrentTransaction as its parent before
                    // this assignment replaces it, so the new wrapper is pushed on top of the
                    // chain.
                    this.currentTransaction = new DbTransaction(this, mgTransaction);
                }
                translated.Dispose();
                return this.currentTransaction;
            }
        }

        /// <summary>
        /// IDbConnection.BeginTransaction
        /// </summary>
        /// <param name="il"></param>
        /// <returns></returns>
        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            //not supported in fdo
            return this.BeginTransaction();
        }

        /// <summary>
        /// IDbConnection.ChangeDatabase
        /// </summary>
        /// <param name="databaseName"></param>
        public void ChangeDatabase(string databaseName)
        {
            //not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// IDbConnection.Close
        /// </summary>
        public void Close()
        {
            // This must run while connectionState is still Open and before the identifier is
            // disposed, because CloseFeatureSource checks both.
            CloseFeatureSource();
            providerName = null;
            supportsParameters = null;
            threadCapability = null;
            lockObject = null;
            supportsSavePoint = null;
            supportsTransactions = null;
            // The chain is dropped without commit or rollback; wrappers still held by callers keep
            // their own MgTransaction.
            currentTransaction = null;
            if (null != featureSourceResourceId)
            {
                featureSourceResourceId.Dispose();
                featureSourceResourceId = null;
                featureSourceResoureIdString = null;
            }
            connectionState = ConnectionState.Closed;
        }

        /// <summary>
        /// IDbConnection.CreateCommand
        /// </summary>
        /// <returns></returns>
        /// <remarks>not thread safe</remarks>
        public IDbCommand CreateCommand()
        {
            return new DbCommand(this);
        }

        /// <summary>
        /// IDbConnection.CreateCommand
        /// </summary>
        /// <returns></returns>
        /// <remarks>not thread safe</remarks>
        [DelegationMethod]
        System.Data.IDbCommand IConnection.CreateCommand()
        {
            return CreateCommand();
        }

        /// <summary>
        /// IDbConnection.Open
        /// </summary>
        public void Open()
        {
            // Reopening first releases any earlier feature source and clears all cached
            // capabilities and the lock object.
            Close();

            ArrayList connectionParams;
            string connectionName;
            bool opened = ParseConnectionString(connectionString,
                                                out connectionParams,
                                                out connectionName);
            // If the connection string is malformed, Open returns without an exception, leaving
            // State as Closed and providerName null.
            if (!opened)
                return;
            providerName = connectionName;

            if (null != featureSourceResourceId)
                featureSourceResourceId.Dispose();

            // Each Open names its feature source with a new unique identifier; FeatureSource and
            // FeatureSourceResourceIdTranslated build on this value.
            featureSourceResourceId = FeatureServiceManagerFactory.Instance.GetUniqueIdentifier();

            featureSourceResoureIdString = this.featureSourceResourceId.ToString();

            opened = FeatureServiceManagerFactory.Instance.OpenFeatureSourceConnection(this.featureSourceResourceId,
                                                                                   this.providerName,
                                                                                   connectionParams);
            // If the open fails, State stays Closed, so ValidateConnection rejects
            // BeginTransaction, although the identifier and the feature service are still kept.
            if (opened)
            {
                connectionState = ConnectionState.Open;
            }

            // Captured on every Open, whether or not it succeeded; BeginTransaction and
            // FeatureSourceResourceIdTranslated go through it.
            connFeatureService = FeatureServiceManagerFactory.Instance.CurrentFeatureService;
        }

        #endregion

        #region IConnectionFeatureSource Members

        /// <summary>
        /// IConnectionFeatureSource.FeatureSourceResourceId
        /// </summary>
        public MgResourceIdentifier FeatureSourceResourceId
        {
            get
            {
                return this.featureSourceResourceId;
            }
        }

        public bool IsSqliteConnection
        {
            get
            {
                // A case-sensitive substring test on the whole connection string, so
                // "Provider=OSGeo.SQLite.4.2" matches, and so does the text appearing in any
                // parameter value.
                return ConnectionString.Contains(DbConstants.SqliteProviderName);
            }
        }

        #endregion

        #region IRemoveTransaction Members
        /// <summary>
        /// IRemoveTransaction.RemoveTransaction
        /// </summary>
        /// <param name="transaction"></param>
        public void RemoveTransaction(IDbTransaction transaction)
        {
            // Only a transaction that belongs to this very connection instance is accepted.
            if (transaction == null
                || transaction.Connection == null
                || (!ReferenceEquals(transaction.Connection, this)))
            {
                throw new ArgumentException("transaction");
            }

            if (currentTransaction == null)
                return;

            // The loop walks outward from the innermost transaction until it meets the given one.
            // For the chain C→B→A, with C innermost, removing B makes A current, so C is dropped
            // as well. If the transaction is not found, or the current one is not a DbTransaction,
            // nothing changes.
            var trans = currentTransaction as DbTransaction;
            while (!ReferenceEquals(transaction, trans) && trans != null)
                trans = trans.Parent as DbTransaction;

            if (trans != null)
                currentTransaction = trans.Parent;
        }

        
        #endregion

        #region IFeatureSourceBased Members

        /// <summary>
        /// Provide connection-level protocol to get underlying transaction.
        /// </summary>
        /// <remarks>
        /// Null value will be returned if there is no current transaction.
        /// </remarks>
        public IFeatureServiceBasedDbTransaction FeatureSourceBasedTransaction
        {
            get
            {
                // A direct cast: with no current transaction this returns null.
                return (IFeatureServiceBasedDbTransaction)currentTransaction;
            }
        }

        /// <summary>
        /// Begin a transaction for following update operations
        /// </summary>
        public IFeatureServiceBasedDbTransaction BeginFeatureSourceBasedTransaction()
        {
            return (IFeatureServiceBasedDbTransaction)this.BeginTransaction();
        }

        #endregion

        #region properties

        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
        }

        internal bool SupportsTransactions
        {
            get
            {
                // Each capability is asked of the provider named by providerName at the first read
                // after Open, then cached.
                if (!this.supportsTransactions.HasValue)
                    this.supportsTransactions = FeatureServiceManagerFactory.Instance.SupportTransaction(this.providerName);

                return this.supportsTransactions.Value;
            }
        }

        private FdoThreadCapability ThreadCapability
        {
            get
            {
                if (!this.threadCapability.HasValue)
                    this.threadCapability = (FdoThreadCapability)FeatureServiceManagerFactory.Instance.ThreadCapability(this.providerName);

                return this.threadCapability.Value;
            }
        }

        internal bool SupportsParameters
        {
            get
            {
                if (!this.supportsParameters.HasValue)
                    this.supportsParameters = FeatureServiceManagerFactory.Instance.SupportsParameters(this.providerName);

                return this.supportsParameters.Value;
            }
        }

        internal bool SupportsSavePoint
        {
            get
            {
                if (!this.supportsSavePoint.HasValue)
                    this.supportsSavePoint = FeatureServiceManagerFactory.Instance.SupportsSavePoint(this.providerName);

                return this.supportsSavePoint.Value;
            }
        }

        internal bool SupportsReleaseSavePoint
        {
            get
            {
                // True only when savepoints are supported and the provider name contains the
                // SQLite provider name, ignoring case. For example, "OSGeo.SQLite.4.2" gives
                // IndexOf 0, so the result is true if savepoints are supported; "OSGeo.SDF" gives
                // -1, so it is false.
                return SupportsSavePoint && !(providerName.IndexOf(DbConstants.SqliteProviderName, StringComparison.InvariantCultureIgnoreCase) < 0);
            }
        }

        #endregion properties

        #region public methods

        internal void ValidateConnection()
        {
            if (ConnectionState.Open != this.State)
            {
                throw new InvalidOperationException("Connection is not open");
            }
        }

        internal MgResourceIdentifier FeatureSourceResourceIdTranslated
        {
            get
            {
                // Null before the first Open; BeginTransaction disposes the value it gets from
                // here.
                if (null != connFeatureService)
                {
                    return connFeatureService.GetTranslatedFeatureSourceIdentifer(featureSourceResoureIdString);
                }
                return null;
            }
        }

        internal IDbTransaction CurrentTransaction
        {
            get
            {
                return currentTransaction;
            }
        }

        #endregion

        #region internal methods

        [CanBeNull]
        internal MultiThreadingLock LockConnection()
        {
            // Single-threaded providers share the global lock, per-connection providers lock this
            // connection's plain object, and per-command providers use its reader-writer lock.
            // Multi-threaded providers get null, which callers must accept.
            switch (ThreadCapability)
            {
                case FdoThreadCapability.ThreadCapability_SingleThreaded:
                    return MultiThreadingLock.LockGlobal();
                case FdoThreadCapability.ThreadCapability_PerConnectionThreaded:
                    return MultiThreadingLock.LockConnection(GetSimpleLock());
                case FdoThreadCapability.ThreadCapability_PerCommandThreaded:
                    return MultiThreadingLock.LockConnection(GetReaderWriterLock());
                case FdoThreadCapability.ThreadCapability_MultiThreaded:
                    return null;
                default:
                    throw new NotImplementedException();
            }
        }

        [CanBeNull]
        internal MultiThreadingLock LockCommand([NotNull] DbCommand command)
        {
            // This differs from LockConnection only for per-command providers, where the command
            // is passed along with the reader-writer lock.
            switch (ThreadCapability)
            {
                case FdoThreadCapability.ThreadCapability_SingleThreaded:
                    return MultiThreadingLock.LockGlobal();
                case FdoThreadCapability.ThreadCapability_PerConnectionThreaded:
                    return MultiThreadingLock.LockConnection(GetSimpleLock());
                case FdoThreadCapability.ThreadCapability_PerCommandThreaded:
                    return MultiThreadingLock.LockCommand(GetReaderWriterLock(), command);
                case FdoThreadCapability.ThreadCapability_MultiThreaded:
                    return null;
                default:
                    throw new NotImplementedException();
            }
        }

        [NotNull]
        private object GetSimpleLock()
        {
            // This is a lock-free lazy start: CompareExchange installs newLock only if the slot is
            // still null, and it returns the earlier value, so null means this thread's lock won
            // the race.
            object tempLockObj = lockObject;
            if (tempLockObj == null)
            {
                object newLock = new object();
                tempLockObj = Interlocked.CompareExchange(ref lockObject, newLock, null);
                if (tempLockObj == null)
                    tempLockObj = newLock;
            }

            // The slot keeps one kind of lock until Close. ThreadCapability is cached for the same
            // period, so one connection asks for only one kind, and a mismatch throws.
            if (tempLockObj is ReaderWriterLockSlim)
            {
                throw new InvalidOperationException();
            }

            return tempLockObj;
        }

        [NotNull]
        private ReaderWriterLockSlim GetReaderWriterLock()
        {
            object tempLockObj = lockObject;
            if (tempLockObj == null)
            {
                object newLock = new ReaderWriterLockSlim();
                tempLockObj = Interlocked.CompareExchange(ref lockObject, newLock, null);
                if (tempLockObj == null)
                    tempLockObj = newLock;
            }

            if (!(tempLockObj is ReaderWriterLockSlim))
            {
                throw new InvalidOperationException();
            }

            return (ReaderWriterLockSlim) tempLockObj;
        }

        #endregion internal methods

        #region private methods

        /// <summary>
        /// Every non-empty ';'-separated part must contain an '='; it splits at the first one, so
        /// a value may contain '='. Otherwise the whole string is rejected. The
        /// "Provider" key is case-sensitive. For example, "Provider=OSGeo.SQLite;File=a.sqlite"
        /// gives the provider "OSGeo.SQLite" and one parameter File=a.sqlite. A null string throws.
        /// </summary>
        private static bool ParseConnectionString(string connectionSting, out ArrayList connParams, out string providerName)
        {
            // Both outputs are set first, so they are defined even when the method returns false.
            connParams = new ArrayList();
            providerName = string.Empty;

            // Empty entries are dropped, so ";;" and a trailing ';' are allowed, and an empty
            // string yields true with an empty provider. Parts are not trimmed, so " Provider=X"
            // becomes a parameter whose key is " Provider".
            string[] parts = connectionSting.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                string[] pair = part.Split(new Char[] { '=' }, 2);
                if (pair.Length == 2)
                {
                    // If Provider appears more than once, the last value wins; an empty value such
                    // as "File=" is still accepted.
                    if (pair[0] == "Provider")
                    {
                        providerName = pair[1];
                    }
                    else
                    {
                        OSGeo.MisaLor.Schema.FeatureSource.NameValuePairType param = new OSGeo.MisaLor.Schema.FeatureSource.NameValuePairType();
                        param.Name = pair[0];
                        param.Value = pair[1];
                        connParams.Add(param);
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Close a feature source connection.
        /// </summary>
        private void CloseFeatureSource()
        {
            // Acts only while Open, so repeated Close calls, or Close after a failed Open, never
            // ask the factory to close the source.
            if (ConnectionState.Open == this.connectionState)
            {
                if (null != featureSourceResourceId)
                    FeatureServiceManagerFactory.Instance.CloseFeatureSourceConnection(featureSourceResourceId);

                connectionState = ConnectionState.Closed;
            }
        }

        #endregion private methods
    }
}
