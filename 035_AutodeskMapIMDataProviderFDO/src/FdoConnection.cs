/*
 * Connects the common data provider layer to FDO through a wrapped ADO-style connection. The
 * constructor picks provider-specific helpers and creates the wrapped connection. Open builds an
 * FDO connection string from the connection identifier and opens it, and Close clears that string
 * again. BeginTransaction stores a single current FdoTransaction, which Transaction returns. Most
 * operations pass any failure to the identifier's factory to get a more specific exception. SQLite
 * connections are also tracked in a static weak list, so they can be disposed when the host
 * process is forcibly killed.
 */
using System;
using System.Data;
using System.Threading;
using System.Text;
using System.Globalization;

using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Data.DAL.Sys;

using DataConnection = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbConnection;
using DataCommand = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    internal class FdoConnection : CommonConnection
    {
        /// <summary>
        /// Marked obsolete with the error flag set, so any code that references this constant fails
        /// to compile; MaxUserNameLength below still reads it.
        /// </summary>
        [System.Obsolete("Use the validation framework in Tools instead (Autodesk.Map.IM.Tools.Validation.ValidationFactory.Instance.Validate(value, ValidationTarget.DocumentName, out exceptions))", true)]
        internal const int MaxNameLength = 22;

        #region Fields
        /// <summary>
        /// Stays 0 until Dispose runs, then becomes 1; it is switched with Interlocked so disposal
        /// happens only once.
        /// </summary>
        private int isDisposed;
        /// <summary>
        /// Current transaction; it is volatile so that Transaction reads outside transactionLock
        /// see the latest value written by BeginTransaction or ResetTransaction.
        /// </summary>
        private volatile FdoTransaction transaction;
        /// <summary>
        /// Provider-specific helper chosen for this connection, used to create and drop users.
        /// </summary>
        private readonly IFdoProviderSpecifics providerSpecifics;
        /// <summary>
        /// Cached result of GetServerVersion; null means not yet queried, and empty means queried
        /// but no version was found.
        /// </summary>
        private string serverVersion;
        /// <summary>
        /// Wrapped connection that does the actual work; Dispose sets it to null.
        /// </summary>
        private DataConnection adoFdoConnection;
        /// <summary>
        /// Serializes BeginTransaction, so two threads cannot start transactions at the same time.
        /// </summary>
        private readonly object transactionLock = new object();
        #endregion

        #region Construction
        internal FdoConnection(ConnectionIdentifier identifier, bool pooling) : base(identifier)
        {
            try
            {
                this.ConnectionIdentifier = identifier;

                // ConnectionIdentifier is assigned first, so it is already set when this
                // connection is passed to the specifics factory.
                this.providerSpecifics = FdoProviderSpecificsFactory.GetInstance(this);

                this.adoFdoConnection = new ADOWrapper.Common.CommonDbProviderFactory().CreateAppropriateConnection();

                // The factory type is checked after the other objects are created; a mismatch
                // throws ArgumentException, which also goes through the translation in the catch
                // below.
                var factory = identifier.Factory as FdoDbFactory;

                if (factory == null)
                {
                    throw new ArgumentException("CommonDbFactory has to be of type FdoDbFactory for an FdoConnection");
                }
            }
            catch (System.Exception ex)
            {
                // The same pattern is used throughout: a translated exception replaces the
                // original; otherwise throw rethrows the original with its stack trace.
                System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }
        #endregion

        #region CommonConnection Members
        protected override void Dispose(bool disposing)
        {
            // Only the first Dispose call proceeds; repeated calls return without touching the
            // connection.
            if (Interlocked.CompareExchange(ref this.isDisposed, 1, 0) != 0)
            {
                return;
            }

            if (disposing)
            {
                // An open connection is closed before it is disposed; afterwards the field is
                // null, so AdoNetConnection returns null.
                if (this.AdoNetConnection.State == ConnectionState.Open)
                {
                    this.AdoNetConnection.Close();
                }
                this.AdoNetConnection.Dispose();

                this.adoFdoConnection = null;
            }
        }

        #region Properties
        #region IsDisposed
        public override bool IsDisposed
        {
            get { return this.isDisposed != 0; }
        }
        #endregion

        #region IDbConnection
        public override System.Data.IDbConnection IDbConnection
        {
            get { return this.AdoNetConnection; }
        }
        #endregion

        #region Transaction
        public override CommonTransaction Transaction
        {
            get { return this.transaction; }
        }
        #endregion

        #region Pooling
        public override bool Pooling { get; set; }
        #endregion

        #region MaxUserNameLength
        [Obsolete("Use the validation framework in Tools instead (Autodesk.Map.IM.Tools.Validation.ValidationFactory.Validate(value, ValidationTarget.DocumentName, out exceptions))", true)]
        public override int MaxUserNameLength
        {
            get
            {
                // Also obsolete with the error flag set, so callers that reference this property
                // get a compile error.
                return MaxNameLength;
            }
        }
        #endregion


        #region ServerVersion
        public override string ServerVersion
        {
            get
            {
                try
                {
                    // Errors from the version query are translated the same way as in other
                    // connection operations.
                    return this.GetServerVersion();
                }
                catch (System.Exception ex)
                {
                    System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                    if (specEx != null)
                    {
                        throw specEx;
                    }
                    throw;
                }
            }
        }
        #endregion

        #region Database
        public override string Database
        {
            // Returns the identifier's database type string, the same value that Open compares
            // with "SQLite".
            get { return base.Identifier.DatabaseType; }
        }
        #endregion

        #region FeatureSource
        public override string FeatureSource
        {
            get { return AdoNetConnection.FeatureSource; }
        }
        #endregion

        #endregion

        #region Methods
        #region CreateUser

        /// <summary>
        /// Many tasks in FWS are delegated to the provider specific classes
        /// </summary>
        /// <param name="dbaConnection"></param>
        /// <param name="databaseSettings"></param>
        public override void CreateUser( CommonConnection dbaConnection, IDatabaseSettings databaseSettings )
        {
            try
            {
                // The work is delegated to the provider-specific helper; this method adds only
                // exception translation.
                this.providerSpecifics.CreateUser( dbaConnection, databaseSettings );
            }
            catch ( System.Exception ex )
            {
                System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }
        #endregion

        #region DropUser
        public override void DropUser( CommonConnection dbaConnection)
        {
            try
            {
               this.providerSpecifics.DropUser( dbaConnection);
            }
            catch (System.Exception ex)
            {
                System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }
        #endregion

        #region ExistsUser
        /// <summary>
        /// This method will only work for Oracle, use IDatabaseInfo.UserExists
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [Obsolete("Use IDatabaseInfo.UserExists instead. This method will only work for Oracle", false)]
        public override bool ExistsUser(string userName)
        {
            // Null and empty names both throw ArgumentNullException.
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }

            // The name is upper-cased before it is compared with all_users, and single quotes are
            // doubled, so A'b becomes A''B and stays inside the SQL string literal.
            string escapedUserName = userName.ToUpper(CultureInfo.CurrentCulture).Replace("'", "''");
            string commandText = string.Format(CultureInfo.CurrentCulture, "SELECT username FROM all_users WHERE username='{0}'", escapedUserName);
            using (FdoCommand command = new FdoCommand(commandText, this))
            {
                object result = command.ExecuteScalar();
                // Any non-null scalar means a matching row exists; ExecuteScalar returns null when
                // the query yields no row.
                return (result != null);
            }
        }
        #endregion

        #region BeginTransaction
        public override CommonTransaction BeginTransaction( IsolationLevel il )
        {
            // The lock covers both starting the wrapped transaction and storing it in the field.
            lock (transactionLock)
            {
                FdoTransaction _transaction = null;
                try
                {
                    System.Data.IDbTransaction adoNetTransaction;
                    // Unspecified uses the parameterless overload, so the wrapped connection
                    // applies its own default isolation level.
                    if (System.Data.IsolationLevel.Unspecified == il)
                    {
                        adoNetTransaction = this.AdoNetConnection.BeginTransaction();
                    }
                    else
                    {
                        adoNetTransaction = this.AdoNetConnection.BeginTransaction( il);
                    }
                    // The new transaction replaces any previous one stored here; Transaction
                    // returns it until ResetTransaction clears the field.
                    this.transaction = new FdoTransaction(this, adoNetTransaction );
                    _transaction = this.transaction;
                    return _transaction;
                }
                catch (System.Exception ex)
                {
                    if (_transaction != null)
                    {
                        _transaction.Dispose();
                    }

                    System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                    if (specEx != null)
                    {
                        throw specEx;
                    }
                    throw;
                }
            }
        }

        public override CommonTransaction BeginTransaction()
        {
            // Passes Unspecified, which selects the parameterless overload above.
            return BeginTransaction(IsolationLevel.Unspecified);
        }
        #endregion

        #region Open
        public override void Open()
        {
            try
            {
                // The connection string is rebuilt from the identifier on every Open, because
                // Close clears it.
                this.adoFdoConnection.ConnectionString = this.BuildFdoConnectionString();
                // Only SQLite connections are registered for cleanup on forced termination, and
                // they are registered before they are opened.
                if (string.Equals("SQLite", this.Identifier.DatabaseType, StringComparison.Ordinal))
                {
                    AddItemToDispose(this.adoFdoConnection);
                }
                this.adoFdoConnection.Open();
            }
            catch (System.Exception ex)
            {
                System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }
        #endregion

        #region CreateCommand
        public override CommonCommand CreateCommand()
        {
            try
            {
                // The command starts with empty text; the caller sets CommandText before executing
                // it.
                FdoCommand command = new FdoCommand(string.Empty, this);
                return command;
            }
            catch (System.Exception ex)
            {
                System.Exception specEx = base.Identifier.Factory.GetSpecificException(ex, this);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }
        #endregion

        #region Close
        public override void Close()
        {
            base.Close();
            // The string is cleared after the base close, so the next Open has to rebuild it.
            adoFdoConnection.ConnectionString = null;
        }
        #endregion

        #endregion
        #endregion

        #region Properties
        internal ConnectionIdentifier ConnectionIdentifier { get; set; }

        #region AdoNetConnection
        internal DataConnection AdoNetConnection
        {
            get { return this.adoFdoConnection; }
        }
        #endregion
        #endregion

        #region Methods
        #region BuildFdoConnectionString
        /// <summary>
        /// Replace the current FDO connection string with this provider's connection string.
        /// </summary>
        /// <remarks>
        /// This is necessary s that the generic Fdo Connection can be used to work with various providers.
        /// </remarks>
        internal string BuildFdoConnectionString()
        {
            // Example: the properties (File, a.sqlite) and (ReadOnly, FALSE) produce
            // "File=a.sqlite;ReadOnly=FALSE"; values are appended as they are, without quoting or
            // escaping.
            var connectionProperties = this.ConnectionIdentifier.BuildFdoConnectionProperties();

            // With no properties the loop below would index past the end, so an empty string is
            // returned first.
            if (connectionProperties.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; ; i++)
            {
                sb.Append(connectionProperties[i].Key);
                sb.Append('=');
                sb.Append(connectionProperties[i].Value);

                // The separator is added only between pairs, so the string never ends with a
                // semicolon.
                if (i == connectionProperties.Length - 1)
                {
                    break;
                }
                sb.Append(';');
            }

            return sb.ToString();
        }
        #endregion
        #region ResetTransaction
        /// <summary>
        /// Only clears the reference; it neither disposes nor rolls back the transaction.
        /// </summary>
        internal void ResetTransaction()
        {
            this.transaction = null;
        }
        #endregion


        #region GetServerVersion
        internal string GetServerVersion()
        {
            // The database is queried once per connection; after that the cached string is reused,
            // even when the result was empty.
            if (this.serverVersion == null)
            {
                IDatabaseInfo info = Factory.GetInstance(Connection).CreateDatabaseInfo(Connection);
                // The lambda lets the database info run its own SQL: each row is read into an
                // object array, and all rows are returned as a list.
                IDatabaseVersion ugcVersion = info.GetDatabaseVersion(
                    sql =>
                    {
                        var result = new System.Collections.Generic.List<object[]>();
                        // The command runs directly on the wrapped connection, not through
                        // FdoCommand, so its errors are not translated here.
                        var command = this.AdoNetConnection.CreateCommand();
                        command.CommandText = sql;

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var values = new object[reader.FieldCount];
                                reader.GetValues(values);
                                result.Add(values);
                            }
                        }

                        return result;
                    });

#pragma warning disable SA1009
                // A missing version object or a null version string is stored as empty, so the
                // version is not queried again.
                this.serverVersion = ugcVersion != null ? ugcVersion.FullVersionString ?? string.Empty : string.Empty;
#pragma warning restore SA1009
            }

            // An empty cached value is returned to callers as null.
            return this.serverVersion.Length == 0 ? null : this.serverVersion;
        }
        #endregion
        #endregion

        #region Clean up when Autocad forcefully terminates
        /// <summary>
        /// Weak references still let registered connections be garbage collected; ProcessKill
        /// disposes only the ones still alive.
        /// </summary>
        static readonly LinkedList<WeakReference> itemsToDispose = new LinkedList<WeakReference>();

        /// <summary>
        /// Save Items to dispose when Autocad forcfully termminates.
        /// </summary>
        /// <param name="item"></param>
        private static void AddItemToDispose(IDisposable item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            lock (itemsToDispose)
            {
                // Dead references are pruned on every registration, which keeps the list from
                // growing.
                for (LinkedList<WeakReference>.Node node = itemsToDispose.Head; node != null; node = node.Next)
                {
                    if (!node.Item.IsAlive)
                    {
                        node.Remove();
                    }
                }
                itemsToDispose.Add(new WeakReference(item));
            }
        }

        /// <summary>
        /// Disposes the registered items when Autocad forcfully terminates without disposing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ProcessKill(object sender, EventArgs e)
        {
            lock (itemsToDispose)
            {
                for (LinkedList<WeakReference>.Node node = itemsToDispose.Head; node != null; node = node.Next)
                {
                    // Each item is disposed inside its own try, so one failing Dispose does not
                    // stop the others; errors are ignored.
                    try
                    {
                        WeakReference reference = node.Item;
                        IDisposable disposable = reference.Target as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    // Every node is removed after it is handled, so a second kill event finds an
                    // empty list.
                    node.Remove();
                }
            }
        }

        static FdoConnection()
        {
            // Subscribes once per application domain when the type is first used, so all
            // connections share one handler.
            Dialog.ProcessKill += new EventHandler(ProcessKill);
        }


        #endregion
    }
}
