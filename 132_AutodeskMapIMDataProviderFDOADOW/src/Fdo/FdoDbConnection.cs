using System;
using System.Collections;
using System.Data;
using System.Threading;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.MisaLor;
using ConnectionState = OSGeo.FDO.Connections.ConnectionState;
using FdoException = OSGeo.FDO.Common.Exception;
using IDbCommand = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;
using IDbConnection = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbConnection;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo
{
    /// <summary>
    /// DbConnection implementation over IConnection.
    /// </summary>
    internal class FdoDbConnection : IDbConnection, IConnectionFeatureSource, IRemoveTransaction, IFdoBasedDbConnection
    {
        /// <summary>
        /// Shared by every instance and incremented without synchronization; each instance takes
        /// the next number as its id.
        /// </summary>
        private static int connectionIdCounter = 1;

        /// <summary>
        /// The id is exposed as FeatureSource, so it separates connections only in the text form of
        /// this counter.
        /// </summary>
        private int connectionId = connectionIdCounter++;
        private string connectionString;
        private bool disposed;
        private System.Data.ConnectionState connectionState;

        /// <summary>
        /// Capability flags are cached per open connection. Open fills them in, Close clears them,
        /// and the properties below reload them on demand.
        /// </summary>
        private bool? supportsParameters;
        private bool? supportsTransactions;
        private bool? supportsSavePoint;
        private ThreadCapability? threadCapability;

        /// <summary>
        /// Lazily-allocated synchronization object. It should not be accessed directly, use <see cref="GetSimpleLock"/>
        /// or <see cref="GetReaderWriterLock"/> methods to query the object.
        /// </summary>
        private volatile object lockObject;

        private string providerName;
        private IDbTransaction currentTransaction;
        private IConnection fdoConnection;

        public FdoDbConnection()
        {
            connectionState = System.Data.ConnectionState.Closed;
        }

        /// <summary>
        /// Leaves connectionState at its default value, which is Closed.
        /// </summary>
        public FdoDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        #region IDbConnection
        /// <summary>
        /// Closes the connection and clean up all resources.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            // Closes the native connection before marking this object disposed, so Dispose can be
            // called repeatedly.
            Close();

            disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets or sets the string used to open the
        /// <see cref="IDbConnection"/>.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// Gets the number of seconds to wait while attempting
        /// to connect to a data source before terminating the
        /// attempt and generating an error.
        /// </summary>
        public int ConnectionTimeout
        {
            get
            {
                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Gets the name of the current database or the database
        /// that will be used after a connection is opened.
        /// </summary>
        public string Database
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The per-instance connection id in text form, not a resource path.
        /// </summary>
        public string FeatureSource
        {
            get { return connectionId.ToString(); }
        }

        /// <summary>
        /// Gets the current state of the connection.
        /// </summary>
        public System.Data.ConnectionState State
        {
            get { return connectionState; }
        }

        /// <summary>
        /// Begins a database transaction.
        /// </summary>
        /// <returns>
        /// An <see cref="IDbTransaction"/> object representing
        /// the new transaction.
        /// </returns>
        public IDbTransaction BeginTransaction()
        {
            // Without provider transaction support, a transaction object without a native
            // transaction is returned and currentTransaction is not changed.
            ValidateConnection();
            if (!SupportsTransactions)
            {
                return new FdoDbTransaction(this);
            }

            using (LockConnection())
            {
                // currentTransaction is the innermost transaction of a stack linked through
                // Parent.
                var parent = currentTransaction as FdoDbTransaction;
                if (parent == null)
                {
                    ITransaction fdoTransaction = fdoConnection.BeginTransaction();
                    currentTransaction = new FdoDbTransaction(this, fdoTransaction);
                }
                else
                {
                    // nested transaction
                    if (!this.SupportsSavePoint)
                    {
                        throw new NotSupportedException("Nested transactions are not supported");
                    }

                    // A nested transaction reuses its parent's native FDO transaction, so all
                    // levels commit or roll back on that one native object.
                    currentTransaction = new FdoDbTransaction(this, parent.FdoTransaction);
                }
                return currentTransaction;
            }
        }

        /// <summary>
        /// Begins a database transaction with the specified
        /// <see cref="IsolationLevel"/> value.
        /// </summary>
        /// <param name="il">
        /// One of the <see cref="IsolationLevel"/> values.
        /// </param>
        /// <returns>
        /// An <see cref="IDbTransaction"/> object representing
        /// the new transaction.
        /// </returns>
        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return BeginTransaction();
        }

        /// <summary>
        /// Changes the current database for an open Connection object.
        /// </summary>
        public void ChangeDatabase(string databaseName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes the connection to the database.
        /// </summary>
        public void Close()
        {
            // Cached capabilities are cleared first, so a reopen against another provider queries
            // them again.
            providerName = null;
            supportsParameters = null;
            threadCapability = null;
            supportsSavePoint = null;
            supportsTransactions = null;
            currentTransaction = null;

            if (fdoConnection != null)
            {
                // The native connection is closed only when it is open, but it is always disposed.
                if (fdoConnection.ConnectionState == ConnectionState.ConnectionState_Open)
                {
                    fdoConnection.Close();
                }

                fdoConnection.Dispose();
            }

            fdoConnection = null;

            connectionState = System.Data.ConnectionState.Closed;
        }

        /// <summary>
        /// Creates and returns a <see cref="IDbCommand"/> object associated with
        /// the <see cref="IDbConnection"/>.
        /// </summary>
        /// <returns>A <see cref="IDbCommand"/> object.</returns>
        public IDbCommand CreateCommand()
        {
            return new FdoDbCommand(this);
        }

        /// <summary>
        /// Creates and returns a <see cref="System.Data.IDbCommand"/> object associated with
        /// the <see cref="System.Data.IDbConnection"/>.
        /// </summary>
        /// <returns>A <see cref="System.Data.IDbCommand"/> object.</returns>
        [DelegationMethod]
        System.Data.IDbCommand System.Data.IDbConnection.CreateCommand()
        {
            return CreateCommand();
        }

        /// <summary>
        /// Opens a database connection with the settings specified by the
        /// <see cref="ConnectionString"/> property of the provider-specific Connection object.
        /// </summary>
        public void Open()
        {
            // Open always starts by closing any existing native connection, so calling Open twice
            // reconnects.
            Close();

            ArrayList ntvp;
            string provider;
            bool ok = ParseConnectionString(connectionString, out ntvp, out provider);
            // A malformed connection string returns silently and leaves State as Closed, so
            // callers see the failure only when ValidateConnection throws.
            if (!ok)
            {
                return;
            }

            providerName = provider;

            // The standalone executing path is set before the FDO connection manager is obtained.
            DbCreateDataStore.SetStandaloneExecutingPath();
            var fdoConnectionManager = OSGeo.FDO.ClientServices.FeatureAccessManager.GetConnectionManager();
            string ntvpString = "";
            foreach (OSGeo.MisaLor.Schema.FeatureSource.NameValuePairType nvp in ntvp)
            {
                // Rebuilds a "Name=Value;" string without Provider, so "Provider=X;File=a.db"
                // becomes "File=a.db;".
                ntvpString += nvp.Name + "=" + nvp.Value + ";";
            }

            IConnection conn = fdoConnectionManager.CreateConnection(providerName);
            ConnectionState state;

            try
            {
                conn.ConnectionString = ntvpString;
                state = conn.Open();
            }
            catch (FdoException fdoException)
            {
                // The new native connection is disposed on failure, so nothing is left half-open.
                conn.Dispose();

                throw new AdoNetWrapperException(
                    fdoException.GetNativeErrorCode(),
                    "",
                    ProviderName,
                    fdoException.Message, 
                    fdoException);
            }
            // When Open returns any state other than Open, the native connection is disposed and
            // this object stays Closed without an exception.
            if (state == ConnectionState.ConnectionState_Open)
            {
                connectionState = System.Data.ConnectionState.Open;

                fdoConnection = conn;

                // Capabilities are read right after the connection opens, so the lazy properties
                // below use cached values.
                using (var caps = conn.ConnectionCapabilities)
                {
                    supportsTransactions = caps.SupportsTransactions();
                    supportsSavePoint = caps.SupportsSavePoint();
                    threadCapability = caps.ThreadCapability;
                }

                using (var cmdCaps = conn.CommandCapabilities)
                {
                    supportsParameters = cmdCaps.SupportsParameters();
                }
            }
            else
            {
                conn.Dispose();
            }
        }

        public MgResourceIdentifier FeatureSourceResourceId
        {
            get
            {
                return null;
            }
        }

        public bool IsSqliteConnection
        {
            // A substring test on the raw connection string, so the provider name matches anywhere
            // in it. It throws if ConnectionString is null.
            get { return ConnectionString.Contains(DbConstants.SqliteProviderName); }
        }

        #endregion

        #region IRemoveTransaction implementation
        /// <summary>
        /// Removes specified transaction from the stack of current transactions.
        /// </summary>
        public void RemoveTransaction(IDbTransaction transaction)
        {
            // The transaction must belong to this connection.
            if (transaction == null ||
                transaction.Connection == null ||
                transaction.Connection != this)
            {
                throw new ArgumentException("transaction");
            }

            if (currentTransaction == null)
            {
                return;
            }

            var trans = currentTransaction as FdoDbTransaction;
            // Walks up from the innermost transaction. If the given transaction is not in the
            // chain, the loop ends with trans null and the stack is left unchanged.
            while (transaction != trans)
            {
                if (trans == null)
                    break;

                trans = trans.Parent as FdoDbTransaction;
            }
            if (trans != null)
            {
                // Removing a transaction also removes every transaction nested inside it, because
                // the stack is cut back to its parent.
                currentTransaction = trans.Parent;
            }
        }
        #endregion

        #region IFdoBasedDbConnection implementation
        public IConnection FdoConnection
        {
            get { return fdoConnection; }
        }

        public string ProviderName
        {
            get { return providerName; }
        }

        public IDbTransaction CurrentTransaction
        {
            get { return currentTransaction; }
        }

        /// <summary>
        /// Loads the value from FdoConnection on first use. While the connection is closed,
        /// FdoConnection is null and reading this throws NullReferenceException.
        /// </summary>
        internal bool SupportsTransactions
        {
            get
            {
                if (!supportsTransactions.HasValue)
                {
                    using (var connCaps = FdoConnection.ConnectionCapabilities)
                    {
                        supportsTransactions = connCaps.SupportsTransactions();
                    }
                }

                return supportsTransactions.Value;
            }
        }

        internal ThreadCapability ThreadCapability
        {
            get
            {
                if (!threadCapability.HasValue)
                {
                    using (var connCaps = FdoConnection.ConnectionCapabilities)
                    {
                        threadCapability = connCaps.ThreadCapability;
                    }
                }

                return threadCapability.Value;
            }
        }

        internal bool SupportsSavePoint
        {
            get
            {
                if (!supportsSavePoint.HasValue)
                {
                    using (var connCaps = FdoConnection.ConnectionCapabilities)
                    {
                        supportsSavePoint = connCaps.SupportsSavePoint();
                    }
                }
                return supportsSavePoint.Value;
            }
        }

        internal bool SupportsParameters
        {
            get
            {
                if (!supportsParameters.HasValue)
                {
                    using (var conCmdnCaps = FdoConnection.CommandCapabilities)
                    {
                        supportsParameters = conCmdnCaps.SupportsParameters();
                    }
                }
                return supportsParameters.Value;
            }
        }

        /// <summary>
        /// Same value as SupportsSavePoint.
        /// </summary>
        internal bool SupportsReleaseSavePoint
        {
            get
            {
                if (!SupportsSavePoint)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region internals
        /// <summary>
        /// Validates the connection object.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// The connection has not been opened.
        /// </exception>
        internal void ValidateConnection()
        {
            if (System.Data.ConnectionState.Open != State)
            {
                throw new InvalidOperationException("Connection is not open");
            }
        }

        internal IDbTransaction GetCurrentTransaction()
        {
            return currentTransaction;
        }

        /// <summary>
        /// Returns true when the transaction is somewhere on the current stack, either innermost or
        /// an ancestor.
        /// </summary>
        internal bool TransactionExits(FdoDbTransaction transaction)
        {
            if (transaction == null ||
                transaction.Connection == null ||
                transaction.Connection != this)
            {
                throw new ArgumentException("transaction");
            }

            var trans = currentTransaction as FdoDbTransaction;
            while (trans != null)
            {
                if (transaction == trans)
                    return true;

                trans = trans.Parent as FdoDbTransaction;
            }

            return false;
        }

        /// <summary>
        /// Locks the connection if FDO provider require locking for connection object (like SQLite) and
        /// returns the guard object which must be disposed after critical block is exited. In case of locking
        /// is not implemented at provider level the function returns null, which is safe to dispose.
        /// </summary>
        [CanBeNull]
        internal MultiThreadingLock LockConnection()
        {
            // https://trac.osgeo.org/fdo/wiki/FdoProviderThreadSafety

            switch (ThreadCapability)
            {
                case ThreadCapability.ThreadCapability_SingleThreaded:
                    // A single-threaded provider takes a global lock shared by every connection.
                    return MultiThreadingLock.LockGlobal();

                case ThreadCapability.ThreadCapability_PerConnectionThreaded:
                    return MultiThreadingLock.LockConnection(GetSimpleLock());

                case ThreadCapability.ThreadCapability_PerCommandThreaded:
                    // A per-command provider uses the reader-writer lock here, through the
                    // connection-level locking path.
                    return MultiThreadingLock.LockConnection(GetReaderWriterLock());

                case ThreadCapability.ThreadCapability_MultiThreaded:
                    return null;

                default:
                    throw new NotImplementedException();
            }
        }
        
        /// <summary>
        /// Locks the connection if FDO provider require locking for command object (like SQLite) and
        /// returns the guard object which must be disposed after critical block is exited. In case of locking
        /// is not implemented at provider level the function returns null, which is safe to dispose.
        /// </summary>
        [CanBeNull]
        internal MultiThreadingLock LockCommand([NotNull] FdoDbCommand command)
        {
            switch (ThreadCapability)
            {
                case ThreadCapability.ThreadCapability_SingleThreaded:
                    return MultiThreadingLock.LockGlobal();

                case ThreadCapability.ThreadCapability_PerConnectionThreaded:
                    return MultiThreadingLock.LockConnection(GetSimpleLock());

                case ThreadCapability.ThreadCapability_PerCommandThreaded:
                    // Only this case passes the command, so the per-command lock can depend on the
                    // command.
                    return MultiThreadingLock.LockCommand(GetReaderWriterLock(), command);

                case ThreadCapability.ThreadCapability_MultiThreaded:
                    return null;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the <see cref="object"/> instance used for simple locking (<see cref="ThreadCapability.ThreadCapability_PerConnectionThreaded"/>)  of the connection.
        /// </summary>
        /// <remarks>
        /// This instance cannot be used for read-write locking (<see cref="ThreadCapability.ThreadCapability_PerCommandThreaded"/>).
        /// In this case the reader-writer lock instance should be requested using <see cref="GetReaderWriterLock"/> method,
        /// too avoid <see cref="InvalidOperationException"/>.
        /// </remarks>
        /// <exception cref="InvalidOperationException"><see cref="GetSimpleLock"/> was called before <see cref="GetReaderWriterLock"/></exception>
        [NotNull]
        private object GetSimpleLock()
        {
            // lockObject is created once without a lock. Whichever thread wins CompareExchange
            // fixes its type, plain object or ReaderWriterLockSlim, for the life of the
            // connection.
            var localLockObject = lockObject;
            if (localLockObject == null)
            {
                var newLockObject = new object();
                localLockObject = Interlocked.CompareExchange(ref lockObject, newLockObject, null);
                if (localLockObject == null)
                {
                    localLockObject = newLockObject;
                }
            }

            // One field serves both lock kinds, so asking for the other kind after the first has
            // been created throws.
            if (localLockObject is ReaderWriterLockSlim)
            {
                throw new InvalidOperationException();
            }

            return localLockObject;
        }

        /// <summary>
        /// Returns the <see cref="ReaderWriterLockSlim"/> instance for the connection when read-write lock for FDO connection
        /// must be used (<see cref="ThreadCapability.ThreadCapability_PerCommandThreaded"/>).
        /// </summary>
        /// <remarks>
        /// This instance cannot be used for simple lock (<see cref="ThreadCapability.ThreadCapability_PerConnectionThreaded"/>).
        /// In this case the simple lock instance should be requested using <see cref="GetSimpleLock"/> method,
        /// too avoid <see cref="InvalidOperationException"/>.
        /// </remarks>
        /// <exception cref="InvalidOperationException"><see cref="GetReaderWriterLock"/> was called before <see cref="GetSimpleLock"/></exception>
        [NotNull]
        private ReaderWriterLockSlim GetReaderWriterLock()
        {
            var localLockObject = lockObject;
            if (localLockObject == null)
            {
                var newLockObject = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
                localLockObject = Interlocked.CompareExchange(ref lockObject, newLockObject, null);
                if (localLockObject == null)
                {
                    localLockObject = newLockObject;
                }
            }

            if (!(localLockObject is ReaderWriterLockSlim))
            {
                throw new InvalidOperationException();
            }

            return (ReaderWriterLockSlim)localLockObject;
        }

        private static bool ParseConnectionString(string connectionSting, out ArrayList connParams, out string providerName)
        {
            connParams = new ArrayList();
            providerName = string.Empty;

            // Splits on ';' and then on the first '=', so a value may contain '='. Empty parts,
            // such as the one left by a trailing ';', are skipped.
            string[] nv = connectionSting.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in nv)
            {
                string[] p = part.Split(new Char[] { '=' }, 2);
                if (p.Length == 2)
                {
                    // The key match is case-sensitive; "provider=X" is passed on as an ordinary
                    // parameter and leaves providerName empty.
                    if (p[0] == "Provider")
                    {
                        providerName = p[1];
                    }
                    else
                    {
                        OSGeo.MisaLor.Schema.FeatureSource.NameValuePairType param = new OSGeo.MisaLor.Schema.FeatureSource.NameValuePairType();
                        param.Name = p[0];
                        param.Value = p[1];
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
        #endregion
    }
}
