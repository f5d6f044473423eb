/*
 * Adapts the wrapper's own command, connection and reader objects to the ADO.NET base classes so
 * that DbDataAdapter and DbCommandBuilder can work with them. A command wrapped by
 * CreateCommandWrapper forwards each call to the wrapped command. It exposes that command's
 * connection through a new ConnectionWrapper and returns results as a DataReaderWrapper. The
 * command builder turns an adapter's select into insert, update and delete statements with quoted
 * identifiers and ':p'-numbered parameters. Transactions, and commands created from a connection,
 * are not available through these wrappers.
 */
using System;
using System.Data;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Common
{
    using DbCommand = System.Data.Common.DbCommand;
    using AdoDbConnection = System.Data.Common.DbConnection;
    using AdoDbTransaction = System.Data.Common.DbTransaction;

    /// <summary>
    /// Makes the wrapper's ADO.NET objects: the connection that suits the current feature service
    /// (a direct FDO connection when the service uses one or no service is registered, else a
    /// connection through the service), and data adapters and command builders over its commands.
    /// </summary>
    public class CommonDbProviderFactory : DbProviderFactory
    {
        /// <summary>
        /// Picks the connection type from the feature service registered at the moment of the call,
        /// so calls made before and after a service change can return different types.
        /// </summary>
        public Data.IDbConnection CreateAppropriateConnection()
        {
            IFeatureService service = FeatureServiceManagerFactory.Instance.CurrentFeatureService;
            if (service == null || service.UseFdoConnection)
            {
                return new FdoDbConnection();
            }
            // Reached only when a service is registered and its UseFdoConnection is false.
            return new ADOWrapper.DbConnection();
        }

        /// <summary>
        /// The adapter overrides nothing, so Fill and Update behave as DbDataAdapter's own, running
        /// whatever DbCommand objects the caller assigns.
        /// </summary>
        public override DbDataAdapter CreateDataAdapter() => new CommonDataAdapter();

        /// <summary>
        /// Each call returns a new builder. It can only generate statements once it is attached to
        /// an adapter whose SelectCommand is set.
        /// </summary>
        public override DbCommandBuilder CreateCommandBuilder() => new CommonCommandBuilder();

        public override DbParameter CreateParameter() => new Parameter();

        /// <summary>Wraps a command of the wrapper so that a data adapter can run it.</summary>
        public DbCommand CreateCommandWrapper(System.Data.IDbCommand command)
        {
            // Rejected here so that a null does not surface later as a NullReferenceException
            // inside the first forwarded call.
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            return new CommandWrapper(command);
        }

        private sealed class CommonDataAdapter : DbDataAdapter
        {
        }

        /// <summary>
        /// Builds the insert, update and delete statements of a data adapter from its select command;
        /// parameters are named ":p1", ":p2"...
        /// </summary>
        private sealed class CommonCommandBuilder : DbCommandBuilder
        {
            public CommonCommandBuilder()
            {
                // Identifiers in generated statements are wrapped in double quotes; for example, a
                // column Name becomes "Name".
                QuotePrefix = "\"";
                QuoteSuffix = "\"";
            }

            /// <summary>
            /// Left empty, so parameters keep only what the base builder assigns, and no type is
            /// copied from the schema row.
            /// </summary>
            protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
            {
            }

            /// <summary>
            /// Ordinal-based names: the third parameter of a statement is named :p3.
            /// </summary>
            protected override string GetParameterName(int parameterOrdinal) => ":p" + parameterOrdinal;

            /// <summary>
            /// The named form prefixes the given name, so ID becomes :ID.
            /// </summary>
            protected override string GetParameterName(string parameterName) => ":" + parameterName;

            /// <summary>
            /// The placeholder written into the SQL equals the parameter name. In WHERE "ID" = :p3,
            /// the text and the parameter :p3 line up by name.
            /// </summary>
            protected override string GetParameterPlaceholder(int parameterOrdinal) => ":p" + parameterOrdinal;

            /// <summary>
            /// Left empty, so the builder does not subscribe to the adapter's RowUpdating event.
            /// Update then never asks the builder for commands by itself, so the caller has to
            /// assign GetInsertCommand, GetUpdateCommand and GetDeleteCommand to the adapter.
            /// </summary>
            protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
            {
            }
        }

        /// <summary>An ADO.NET command that hands every call to a command of the wrapper.</summary>
        private sealed class CommandWrapper : DbCommand, IUnderlyingCommandGetter
        {
            private readonly System.Data.IDbCommand command;

            public System.Data.IDbCommand UnderlyingCommand => command;

            public CommandWrapper(System.Data.IDbCommand command)
            {
                this.command = command;
            }

            public override string CommandText
            {
                get { return command.CommandText; }
                set { command.CommandText = value; }
            }

            public override int CommandTimeout
            {
                get { return command.CommandTimeout; }
                set { command.CommandTimeout = value; }
            }

            public override CommandType CommandType
            {
                get { return command.CommandType; }
                set { command.CommandType = value; }
            }

            /// <summary>
            /// Kept only on the wrapper; the wrapped command never sees it.
            /// </summary>
            public override bool DesignTimeVisible { get; set; }

            public override UpdateRowSource UpdatedRowSource
            {
                get { return command.UpdatedRowSource; }
                set { command.UpdatedRowSource = value; }
            }

            // A data adapter fills through its command's connection (and opens it only when it is closed).
            protected override AdoDbConnection DbConnection
            {
                // Builds a new ConnectionWrapper on every read, so two reads give different
                // objects over the same wrapped connection. A null connection stays null.
                get { return command.Connection == null ? null : new ConnectionWrapper(command.Connection); }
                // Assignments are dropped; the connection can only be changed on the wrapped
                // command itself.
                set { }
            }

            /// <summary>
            /// The wrapped command's Parameters has to be a DbParameterCollection, or this cast
            /// throws InvalidCastException. Parameters that the builder or adapter add go straight
            /// into that collection.
            /// </summary>
            protected override DbParameterCollection DbParameterCollection => (DbParameterCollection)command.Parameters;

            protected override AdoDbTransaction DbTransaction
            {
                // Always null, and assignments are dropped, so no transaction is passed through to
                // the wrapped command.
                get { return null; }
                set { }
            }

            public override void Cancel() => command.Cancel();

            public override int ExecuteNonQuery() => command.ExecuteNonQuery();

            public override object ExecuteScalar() => command.ExecuteScalar();

            public override void Prepare() => command.Prepare();

            /// <summary>
            /// Like the collection cast, this assumes the wrapped command creates DbParameter
            /// objects.
            /// </summary>
            protected override DbParameter CreateDbParameter() => (DbParameter)command.CreateParameter();

            /// <summary>
            /// The reader is wrapped so the adapter gets a DbDataReader; the behavior flags reach
            /// the wrapped command unchanged.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
                new DataReaderWrapper(command.ExecuteReader(behavior));

            protected override void Dispose(bool disposing)
            {
                // The wrapped command is disposed together with the wrapper, so it must not be
                // used once the wrapper is disposed.
                if (disposing)
                    command.Dispose();
                base.Dispose(disposing);
            }
        }

        /// <summary>An ADO.NET connection that hands its state, opening and closing to a connection of the wrapper.</summary>
        private sealed class ConnectionWrapper : AdoDbConnection
        {
            private readonly System.Data.IDbConnection connection;

            public ConnectionWrapper(System.Data.IDbConnection connection)
            {
                this.connection = connection;
            }

            public override string ConnectionString
            {
                get { return connection.ConnectionString; }
                set { connection.ConnectionString = value; }
            }

            public override string Database => connection.Database;
            public override string DataSource => connection.Database;
            public override string ServerVersion => string.Empty;
            /// <summary>
            /// State is read live from the wrapped connection, so opening or closing that
            /// connection elsewhere is seen at once.
            /// </summary>
            public override ConnectionState State => connection.State;
            public override void ChangeDatabase(string databaseName) => connection.ChangeDatabase(databaseName);
            public override void Open() => connection.Open();
            public override void Close() => connection.Close();
            /// <summary>
            /// Both of these throw NotSupportedException. Code holding only this wrapper can
            /// therefore neither start a transaction nor create a command from it.
            /// </summary>
            protected override AdoDbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
            protected override DbCommand CreateDbCommand() => throw new NotSupportedException();
        }

        /// <summary>An ADO.NET data reader over a reader of the wrapper.</summary>
        private sealed class DataReaderWrapper : DbDataReader
        {
            private readonly IDataReader reader;

            public DataReaderWrapper(IDataReader reader)
            {
                this.reader = reader;
            }

            public override int Depth => reader.Depth;
            public override int FieldCount => reader.FieldCount;
            public override bool HasRows => true;
            public override bool IsClosed => reader.IsClosed;
            public override int RecordsAffected => reader.RecordsAffected;
            public override object this[int ordinal] => reader[ordinal];
            public override object this[string name] => reader[name];
            public override bool GetBoolean(int ordinal) => reader.GetBoolean(ordinal);
            public override byte GetByte(int ordinal) => reader.GetByte(ordinal);
            public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
            public override char GetChar(int ordinal) => reader.GetChar(ordinal);
            public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
            public override string GetDataTypeName(int ordinal) => reader.GetDataTypeName(ordinal);
            public override DateTime GetDateTime(int ordinal) => reader.GetDateTime(ordinal);
            public override decimal GetDecimal(int ordinal) => reader.GetDecimal(ordinal);
            public override double GetDouble(int ordinal) => reader.GetDouble(ordinal);
            /// <summary>
            /// Enumeration walks the wrapped reader's records through DbEnumerator, advancing that
            /// reader as it goes.
            /// </summary>
            public override System.Collections.IEnumerator GetEnumerator() => new DbEnumerator(reader);
            public override Type GetFieldType(int ordinal) => reader.GetFieldType(ordinal);
            public override float GetFloat(int ordinal) => reader.GetFloat(ordinal);
            public override Guid GetGuid(int ordinal) => reader.GetGuid(ordinal);
            public override short GetInt16(int ordinal) => reader.GetInt16(ordinal);
            public override int GetInt32(int ordinal) => reader.GetInt32(ordinal);
            public override long GetInt64(int ordinal) => reader.GetInt64(ordinal);
            public override string GetName(int ordinal) => reader.GetName(ordinal);
            public override int GetOrdinal(string name) => reader.GetOrdinal(name);
            public override DataTable GetSchemaTable() => reader.GetSchemaTable();
            public override string GetString(int ordinal) => reader.GetString(ordinal);
            public override object GetValue(int ordinal) => reader.GetValue(ordinal);
            public override int GetValues(object[] values) => reader.GetValues(values);
            public override bool IsDBNull(int ordinal) => reader.IsDBNull(ordinal);
            public override bool NextResult() => reader.NextResult();
            public override bool Read() => reader.Read();
            public override void Close() => reader.Close();
        }
    }
}
