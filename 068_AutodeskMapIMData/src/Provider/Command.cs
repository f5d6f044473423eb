using System;
using System.Data;

using JetBrains.Annotations;

using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// Represents a SQL statement to execute against a datastore.
    /// </summary>
    public class Command : IDbCommand, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// </summary>
        /// <param name="commandText">The text query command.</param>
        /// <param name="connection">The connection.</param>
        [DelegationMethod]
        public Command(string commandText, [NotNull] Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // The provider command is created by the factory of the connection's own provider, so
            // the command and the connection always share one provider.
            CommonConnection commonConnection = connection.CommonConnection;
            commonCommand = commonConnection.Identifier.Factory.CreateCommand(commandText, commonConnection);
            this.connection = connection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="connection">The connection.</param>
        [DelegationMethod]
        public Command([NotNull] CommonCommand command, [NotNull] Connection connection)
        {
            // Both arguments are required; the wrapper delegates every member to the command and
            // reports events through the connection.
            if (command == null)
                throw new ArgumentNullException("command");
            
            if (connection == null)
                throw new ArgumentNullException("connection");

            commonCommand = command;
            this.connection = connection;
        }

        internal CommonCommand CommonCommand { get { return commonCommand; } }

        #region Implementation of IDbCommand

        /// <summary>
        /// Gets or sets the number of rows to fetch at a time when getting results with an <see cref="DataReader"/>.
        /// </summary>
        [DelegationMethod]
        public int FetchSize
        {
            get { return commonCommand.FetchSize; }
            set { commonCommand.FetchSize = value; }
        }

        /// <summary>
        /// Attempts to cancel the execution of a <see cref="Command"/>.
        /// </summary>
        [DelegationMethod]
        public void Cancel()
        {
            commonCommand.Cancel();
        }

        [DelegationMethod]
        void IDbCommand.Cancel()
        {
            Cancel();
        }

        /// <summary>
        /// Creates a prepared (or compiled) version of the command on a data source.
        /// </summary>
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public void Prepare()
        {
            commonCommand.Prepare();
        }

        [DelegationMethod]
        void IDbCommand.Prepare()
        {
            Prepare();
        }

        /// <summary>
        /// Sends the Connection to the Target datastore and builds a DataReader.
        /// </summary>
        /// <returns>A DataReader object.</returns>
        [NotNull]
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public DataReader ExecuteReader()
        {
            try
            {
                // The event is raised before the provider executes, so handlers see the command as
                // it is about to run. An exception thrown by a handler is not routed to
                // OnExecutingCommandException unless it is a DatabaseException.
                connection.OnExecutingReader(new CommandExecuteEventArgs(this));
                CommonDataReader reader = commonCommand.ExecuteReader();
                return new DataReader(this, reader);
            }
            catch (DatabaseException e)
            {
                // Only DatabaseException is reported to the connection; other exception types pass
                // straight through without the event. The bare throw keeps the original stack
                // trace after handlers run.
                connection.OnExecutingCommandException(new CommandExecuteExceptionEventArgs(e));
                throw;
            }
        }

        [NotNull]
        [DelegationMethod]
        IDataReader IDbCommand.ExecuteReader()
        {
            return ExecuteReader();
        }

        /// <summary>
        /// Sends the Connection to the Target datastore and builds a DataReader using one of the CommandBehavior values.
        /// </summary>
        /// <param name="behavior">One of the CommandBehavior values.</param>
        /// <returns>A DataReader object.</returns>
        [NotNull]
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public DataReader ExecuteReader(CommandBehavior behavior)
        {
            try
            {
                // Same flow as the parameterless overload, except that behavior is passed to the
                // provider reader.
                connection.OnExecutingReader(new CommandExecuteEventArgs(this));
                CommonDataReader commonDataReader = commonCommand.ExecuteReader(behavior);
                return new DataReader(this, commonDataReader);
            }
            catch (DatabaseException e)
            {
                connection.OnExecutingCommandException(new CommandExecuteExceptionEventArgs(e));
                throw;
            }
        }
        
        [NotNull]
        [DelegationMethod]
        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Executes the query and returns the first column of the first row in the result.
        /// </summary>
        /// <returns>
        /// The first column of the first row in the result.
        /// </returns>
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public object ExecuteScalar()
        {
            try
            {
                // Raises the scalar-specific event; the provider result is returned unchanged,
                // including null.
                connection.OnExecutingScalar(new CommandExecuteEventArgs(this));
                return commonCommand.ExecuteScalar();
            }
            catch (DatabaseException e)
            {
                connection.OnExecutingCommandException(new CommandExecuteExceptionEventArgs(e));
                throw;
            }
        }

        [DelegationMethod]
        object IDbCommand.ExecuteScalar()
        {
            return ExecuteScalar();
        }

        /// <summary>
        /// Executes the command against the datastore.
        /// </summary>
        /// <returns>
        /// The number of rows affected.
        /// </returns>
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public int ExecuteNonQuery()
        {
            try
            {
                // Raises the non-query event before executing; the return value is the provider's
                // affected-row count.
                connection.OnExecutingNonQuery(new CommandExecuteEventArgs(this));
                return commonCommand.ExecuteNonQuery();
            }
            catch (DatabaseException e)
            {
                connection.OnExecutingCommandException(new CommandExecuteExceptionEventArgs(e));
                throw;
            }
        }

        [DelegationMethod]
        int IDbCommand.ExecuteNonQuery()
        {
            return ExecuteNonQuery();
        }

        /// <summary>
        /// Creates the parameter.
        /// </summary>
        [NotNull]
        [DelegationMethod]
        public DataParameter CreateParameter()
        {
            CommonDataParameter commonDataParameter = commonCommand.CreateParameter();
            DataParameter dataParameter = commonDataParameter.Wrapper;
            // Reuses the wrapper already attached to the provider parameter when there is one, and
            // creates a new DataParameter only when it is null.
            if (dataParameter == null)
                dataParameter = new DataParameter(commonDataParameter);
            return dataParameter;
        }

        [DelegationMethod]
        IDbDataParameter IDbCommand.CreateParameter()
        {
            return CreateParameter();
        }

        /// <summary>
        /// Gets or sets a value indicating how the <see cref="CommandText"/> is to be interpreted.
        /// </summary>
        [DelegationMethod]
        public CommandType CommandType
        {
            get { return commonCommand.CommandType; }
            set { commonCommand.CommandType = value; }
        }

        [DelegationMethod]
        CommandType IDbCommand.CommandType
        {
            get { return CommandType; }
            set { CommandType = value; }
        }
        
        /// <summary>
        /// Gets or sets the wait time before terminating an attempt to execute the command.
        /// </summary>
        [DelegationMethod]
        public int CommandTimeout
        {
            get { return commonCommand.CommandTimeout; }
            set { commonCommand.CommandTimeout = value; }
        }

        [DelegationMethod]
        int IDbCommand.CommandTimeout
        {
            get { return CommandTimeout; }
            set { CommandTimeout = value; }
        }

        /// <summary>
        /// Gets the <see cref="Connection"/> used by this instance of the <see cref="Command"/>.
        /// </summary>
        [NotNull]
        [DelegationMethod]
        public Connection Connection
        {
            get { return connection; }
        }

        [NotNull]
        [DelegationMethod]
        IDbConnection IDbCommand.Connection
        {
            get { return Connection; }
            // The connection is fixed at construction, so assigning any other connection through
            // the interface throws. Re-assigning the current connection has no effect.
            set { if (value != Connection) throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets or sets how command results are applied to the DataRow when used by the Update method of a DataAdapter.
        /// </summary>
        [DelegationMethod]
        public UpdateRowSource UpdatedRowSource
        {
            get { return commonCommand.UpdatedRowSource; }
            set { commonCommand.UpdatedRowSource = value; }
        }

        [DelegationMethod]
        UpdateRowSource IDbCommand.UpdatedRowSource
        {
            get { return UpdatedRowSource; }
            set { UpdatedRowSource = value; }
        }

        /// <summary>
        /// Gets or sets the text command to run against the datastore.
        /// </summary>
        [DelegationMethod]
        public string CommandText
        {
            get { return commonCommand.CommandText; }
            set { commonCommand.CommandText = value; }
        }

        [DelegationMethod]
        string IDbCommand.CommandText
        {
            get { return CommandText; }
            set { CommandText = value; }
        }

        /// <summary>
        /// Gets the <see cref="DataParameterCollection"/>.
        /// </summary>
        /// <returns>The parameters of the query command.</returns>
        [NotNull]
        [DelegationMethod]
        public DataParameterCollection Parameters
        {
            get
            {
                CommonDataParameterCollection commonDataParameterCollection = commonCommand.Parameters;
                DataParameterCollection dataParameterCollection = commonDataParameterCollection.Wrapper;
                // A DataParameterCollection is built only when the provider collection has no
                // wrapper yet; otherwise the existing wrapper is returned.
                if (dataParameterCollection == null)
                    dataParameterCollection = new DataParameterCollection(this, commonDataParameterCollection);
                return dataParameterCollection;
            }
        }

        [NotNull]
        [DelegationMethod]
        IDataParameterCollection IDbCommand.Parameters
        {
            get { return Parameters; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Transaction"/> within which the command executes at the datastore.
        /// </summary>
        /// <returns>The <see cref="Transaction"/>.</returns>
        [CanBeNull]
        [DelegationMethod]
        public Transaction Transaction
        {
            get
            {
                CommonTransaction commonTransaction = commonCommand.Transaction;
                // A command with no provider transaction yields null instead of a wrapper.
                if (commonTransaction == null) return null;

                Transaction transaction = commonTransaction.Wrapper;
                // An existing wrapper on the provider transaction is returned as is; otherwise a
                // new Transaction is bound to this command's connection.
                if (transaction == null) transaction = new Transaction(connection, commonTransaction);

                return transaction;
            }
            set
            {
                // Null clears the provider transaction; otherwise the wrapper's underlying
                // provider transaction is handed down.
                commonCommand.Transaction = value == null ? null : value.CommonTransaction;
            }
        }

        [CanBeNull]
        [DelegationMethod]
        IDbTransaction IDbCommand.Transaction
        {
            get { return Transaction; }
            set
            {
                var transaction = value as Transaction;
                // Through the interface, only this library's Transaction wrapper is accepted.
                // Foreign IDbTransaction implementations are rejected here; null clears the
                // transaction.
                if (value != null && transaction == null)
                    throw new ArgumentException(Resources.ExceptionTextInvalidTransactionType, "value");
                Transaction = transaction;
            }
        }

        #endregion

        /// <summary>
        /// Performs this batch execute.
        /// </summary>
        /// <param name="iters">The iters.</param>
        [BlameCallerForException(typeof(DatabaseException))]
        [DelegationMethod]
        public int ExecuteArray(int iters)
        {
            try
            {
                // The array-execute event fires before the batch of iters executions, and failures
                // are reported the same way as for the other execute methods.
                connection.OnExecutingArray(new CommandExecuteEventArgs(this));
                return commonCommand.ExecuteArray(iters);
            }
            catch (DatabaseException e)
            {
                connection.OnExecutingCommandException(new CommandExecuteExceptionEventArgs(e));
                throw;
            }
        }
        
        /// <summary>
        /// Validates the white space in the command text.
        /// </summary>
        [DelegationMethod]
        public void FixWhiteSpaceInCommandText()
        {
            commonCommand.FixWhiteSpaceInCommandText();
        }

        #region Implementation of IDisposable

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        [DelegationMethod]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Reads the field once so the disposed check and the compare-exchange both work on the
            // same instance even if another thread swaps the field in between.
            CommonCommand orig = commonCommand;
            // Repeated Dispose calls return here once the wrapped command reports itself disposed;
            // after the swap below, the field holds the DisposedCommand, and this check reads its
            // IsDisposed.
            if (orig.IsDisposed) return;

            if (disposing && ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref commonCommand, new DisposedCommand(orig), orig), orig))
                orig.Dispose();
        }

        #endregion

        #region Private serialized fields

        /// <summary>
        /// Readonly; every wrapper this command creates is bound to this connection, and the
        /// interface setter refuses any other.
        /// </summary>
        [NotNull] private readonly Connection connection;
        /// <summary>
        /// Not readonly, because Dispose replaces it with a DisposedCommand through
        /// Interlocked.CompareExchange.
        /// </summary>
        [NotNull] private Common.CommonCommand commonCommand;
        #endregion
    }
}
