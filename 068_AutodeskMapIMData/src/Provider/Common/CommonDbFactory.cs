/*
 * Abstract per-provider factory. It creates the wrapped connection, command, parameter, adapter,
 * command builder and update, insert and delete command objects, and it maps raw provider
 * exceptions to specific ones. Each public GetSpecificException overload takes the object that
 * failed, fills an ExceptionData with it and with whatever related objects it can reach, and
 * passes that to the single protected abstract overload that a provider implements. A null result
 * tells callers such as CommonDataReader and CommonTransaction to rethrow the original exception.
 * SetDatabaseExceptionDetails copies connection and command details onto a DatabaseException for
 * that implementation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;

    public abstract class CommonDbFactory
    {
        /// <summary>
        /// Carries the objects known at the point of failure. Fields the calling overload does not
        /// set stay null, so an implementation must check each one before using it.
        /// </summary>
        protected struct ExceptionData
        {
            [CanBeNull]
            public CommonConnection Connection;
            [CanBeNull]
            public CommonCommand Command;
            [CanBeNull]
            public CommonCommandBuilder CommandBuilder;
            [CanBeNull]
            public CommonDataAdapter DataAdapter;
            [CanBeNull]
            public CommonDataParameter DataParameter;
            [CanBeNull]
            public CommonDataParameterCollection ParameterCollection;
            [CanBeNull]
            public CommonDataReader DataReader;
            [CanBeNull]
            public CommonTransaction Transaction;

            /// <summary>
            /// Returns the SQL of the recorded command, or null when no command was recorded.
            /// </summary>
            public string CommandTextOrNull
            {
                get { return (this.Command != null) ? this.Command.CommandText : null; }
            }
        }

        /// <summary>
        /// The one place where a provider maps exceptions. Returning null leaves the original
        /// exception in force. exArgs arrives unchanged from the public overloads.
        /// </summary>
        [CanBeNull]
        protected abstract Exception GetSpecificException([NotNull]Exception ex, ExceptionData data, [NotNull]params object[] exArgs);

        /// <summary>
        /// Creates a connection with the defined identifier.
        /// </summary>
        /// <param name="identifier">the identifier of the connection</param>
        /// <param name="pooling">whether the connection is retrieved from a pool and returned to it if disposed or not</param>
        [NotNull]
        protected internal abstract CommonConnection CreateConnection([NotNull]ConnectionIdentifier identifier, bool pooling);

        [NotNull]
        protected internal abstract CommonCommand CreateCommand([NotNull]string commandText, [NotNull]CommonConnection connection);

        [NotNull]
        protected internal abstract CommonDataParameter CreateDataParameter();

        [NotNull]
        protected internal abstract CommonDataParameter CreateDataParameter([NotNull]DataParameter.ParameterValues values);

        /// <summary>
        /// Each parameter collection is bound to one command; the collection overload of
        /// GetSpecificException reads that command back to reach the connection.
        /// </summary>
        [NotNull]
        protected internal abstract CommonDataParameterCollection CreateDataParameterCollection([NotNull]CommonCommand command);

        [NotNull]
        protected internal abstract CommonDataAdapter CreateDataAdapter([NotNull]string selectCommand, [NotNull]CommonConnection connection);

        [NotNull]
        protected internal abstract CommonDataAdapter CreateDataAdapter([NotNull]CommonCommand selectCommand);

        [NotNull]
        protected internal abstract CommonCommandBuilder CreateCommandBuilder([NotNull]CommonDataAdapter dataAdapter);

        [NotNull]
        protected internal abstract IUpdateCommand CreateUpdateCommand([NotNull]CommonConnection connection);

        [NotNull]
        protected internal abstract IInsertCommand CreateInsertCommand([NotNull]CommonConnection connection);

        [NotNull]
        protected internal abstract IDeleteCommand CreateDeleteCommand([NotNull]CommonConnection connection);

        /// <summary>
        /// Unlike the overloads from the connection one on, this overload is virtual, so a provider
        /// may add command-specific context. The default records the command and its connection.
        /// </summary>
        [CanBeNull]
        public virtual Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonCommand command, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (command == null) throw new ArgumentNullException("command");

            ExceptionData data = new ExceptionData();
            data.Command = command;
            data.Connection = command.Connection;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public virtual Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonCommandBuilder commandBuilder, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (commandBuilder == null) throw new ArgumentNullException("commandBuilder");

            ExceptionData data = new ExceptionData();
            data.CommandBuilder = commandBuilder;
            data.DataAdapter = commandBuilder.DataAdapter;
            // The builder's DataAdapter and that adapter's Connection are read without a null
            // check, so the builder must already have an adapter.
            data.Connection = commandBuilder.DataAdapter.Connection;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonConnection connection, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (connection == null) throw new ArgumentNullException("connection");

            ExceptionData data = new ExceptionData();
            data.Connection = connection;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonDataAdapter dataAdapter, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (dataAdapter == null) throw new ArgumentNullException("dataAdapter");

            ExceptionData data = new ExceptionData();
            data.DataAdapter = dataAdapter;
            data.Connection = dataAdapter.Connection;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonDataParameter dataParameter, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (dataParameter == null) throw new ArgumentNullException("dataParameter");

            ExceptionData data = new ExceptionData();
            // Only the parameter is recorded. No command or connection is derived from it, so
            // Connection stays null and CommandTextOrNull returns null.
            data.DataParameter = dataParameter;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonDataParameterCollection dataParameterCollection, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (dataParameterCollection == null) throw new ArgumentNullException("dataParameterCollection");

            ExceptionData data = new ExceptionData();
            data.ParameterCollection = dataParameterCollection;
            data.Command = dataParameterCollection.Command;
            // The connection is reached through the collection's command, so that command must be
            // set.
            data.Connection = data.Command.Connection;

            return GetSpecificException(ex, data, exArgs);
        }

        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonDataReader dataReader, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (dataReader == null) throw new ArgumentNullException("dataReader");

            ExceptionData data = new ExceptionData();
            data.DataReader = dataReader;
            // CommonDataReader's constructor rejects a null command, so a reader's command is
            // always recorded alongside it.
            data.Command = data.DataReader.Command;
            data.Connection = data.DataReader.Command.Connection;

            return GetSpecificException(ex, data, exArgs);
        }
        [CanBeNull]
        public Exception GetSpecificException([NotNull]Exception ex, [NotNull]CommonTransaction transaction, [NotNull]params object[] exArgs)
        {
            if (ex == null) throw new ArgumentNullException("ex");
            if (transaction == null) throw new ArgumentNullException("transaction");

            ExceptionData data = new ExceptionData();
            data.Transaction = transaction;
            // CommonTransaction's constructor rejects a null connection, so this overload always
            // records one.
            data.Connection = transaction.Connection;

            return GetSpecificException(ex, data, exArgs);
        }

        /// <summary>
        /// Copies the connection identifier's properties onto ex when a connection was recorded.
        /// Copies the command text only when a command was recorded and ex has no command text yet,
        /// so text set earlier is kept.
        /// </summary>
        protected virtual void SetDatabaseExceptionDetails([NotNull]DatabaseException ex, ExceptionData data)
        {
            // The cast to object forces a reference comparison, so any == operator defined on the
            // exception type is bypassed.
            if ((object)ex == null)
                throw new ArgumentNullException("ex");

            if (data.Connection != null)
                ex.SetConnectionProperties(data.Connection.Identifier);

            // only set CommandText if null (i.e. not previously set)
            if (data.Command != null && ex.CommandText == null)
                ex.CommandText = data.Command.CommandText;
        }

        /// <summary>
        /// Marked obsolete with error set to false, so callers still compile with a warning.
        /// </summary>
        [NotNull]
        [System.Obsolete("Made obsolete because Autodesk.Map.IM.Data.Provider.BulkReader is obsolete; see there.", false)]
        protected internal virtual CommonBulkReader CreateBulkReader(BulkReader.OptimizationLevel optimizationLevel, [NotNull]CommonConnection connection, [NotNull]string table, [CanBeNull]string primaryKey, [CanBeNull]Type primaryKeyType)
        {
            // Only connection is checked here; table, primaryKey and primaryKeyType reach
            // CommonBulkReader as given.
            if (connection == null) throw new ArgumentNullException("connection");

            return new CommonBulkReader(optimizationLevel, connection, table, primaryKey, primaryKeyType);
        }

        [NotNull]
        protected internal virtual CommonCommandRewriter CreateCommandRewriter([NotNull]CommonConnection connection)
        {
            // The default ignores the connection and returns a new CommonCommandRewriter on every
            // call; providers can override this.
            return new CommonCommandRewriter();
        }

        #region Delegation Methods

        /// <summary>
        /// <code>IUpdateCommand connection.Connection.CreateUpdateCommand(Connection)</code>
        /// </summary>
        [NotNull]
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public IUpdateCommand CreateUpdateCommand([NotNull]Connection connection)
        {
            // Each delegation overload takes the public Connection, checks it, and passes its
            // CommonConnection to the matching abstract provider method.
            if(connection==null)
                throw new ArgumentNullException("connection");

            return CreateUpdateCommand(connection.CommonConnection);
        }

        /// <summary>
        /// <code>IInsertCommand connection.Connection.CreateInsertCommand(Connection)</code>
        /// </summary>
        [NotNull]
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public IInsertCommand CreateInsertCommand([NotNull]Connection connection)
        {
            if(connection==null)
                throw new ArgumentNullException("connection");

            return CreateInsertCommand(connection.CommonConnection);
        }

        /// <summary>
        /// <code>IDeleteCommand connection.Connection.CreateDeleteCommand(Connection)</code>
        /// </summary>
        [NotNull]
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public IDeleteCommand CreateDeleteCommand([NotNull]Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            return CreateDeleteCommand(connection.CommonConnection);
        }

        #endregion Delegation Methods
    }
}
