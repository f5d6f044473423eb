// Test scaffolding: an SQLite connection identifier whose provider layer talks straight to a file
// through the served ADO.NET package (Microsoft.Data.Sqlite over Debian's libsqlite3), standing in
// for the feature data access provider (035 over 132) that the program opens SQLite files with.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Map.IM.Data.DAL.SqLite.Spatial;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception.DbException;
using Microsoft.Data.Sqlite;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Tests
{
    /// <summary>
    /// Identifies a database by its file name alone: equality and hashing use FileName, Clone
    /// copies only the name, and Clear empties it. The provider objects all come from one factory
    /// that every instance shares.
    /// </summary>
    public class SqliteFile : ConnectionIdentifier.SQLite
    {
        /// <summary>
        /// Static, so every SqliteFile hands out the same factory instance.
        /// </summary>
        private static readonly SqliteFactory factory = new SqliteFactory();

        public static SqliteFile CreateNew()
        {
            // A new GUID in N format makes the name unique on every call. Microsoft.Data.Sqlite
            // creates the file when a connection first opens it.
            var path = Path.Combine(Path.GetTempPath(), "dal-sqlite-" + Guid.NewGuid().ToString("N") + ".idm");
            return new SqliteFile { FileName = path };
        }

        public override CommonDbFactory Factory => factory;
        public override string LocalizedConnectionType => "SQLite";
        public override string FdoProviderName => "OSGeo.SQLite";
        public override string FdoSchemaName => "Default";
        /// <summary>
        /// Only the File property is written for the feature provider. LoadFdoConnectionProperties
        /// ignores what it is given, so FileName is not changed by loading properties back.
        /// </summary>
        public override KeyValuePair<string, string>[] BuildFdoConnectionProperties() =>
            new[] { new KeyValuePair<string, string>("File", FileName) };
        public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<string, string>> namesAndValues) { }
        public override ConnectionIdentifier Clone() => new SqliteFile { FileName = FileName };
        public override void Clear() => FileName = string.Empty;
        public override bool Equals(object obj) => obj is SqliteFile other && other.FileName == FileName;
        /// <summary>
        /// A null name hashes like the empty string, so GetHashCode works before FileName is set.
        /// </summary>
        public override int GetHashCode() => (FileName ?? string.Empty).GetHashCode();
    }

    /// <summary>
    /// Builds the wrappers below for connections, commands and parameters. Data adapters and
    /// command builders throw NotSupportedException, and the insert, update and delete slots each
    /// get a NoPreparedCommand.
    /// </summary>
    internal class SqliteFactory : CommonDbFactory
    {
        /// <summary>
        /// Turns a SqliteException into the DAL's exception types, checked in order: error code 19
        /// first, then the message text for a missing table or column, and otherwise a general
        /// invalid-statement exception. Any other exception yields null, and
        /// SqliteCmd.ExecuteReader then rethrows the original.
        /// </summary>
        protected override System.Exception GetSpecificException(System.Exception ex, ExceptionData data, params object[] exArgs)
        {
            var sqlite = ex as SqliteException;
            if (sqlite == null) return null;
            // Only the unique-constraint exception receives the command text. A command without
            // text gives an empty string.
            string text = data.CommandTextOrNull ?? string.Empty;
            // Lower-casing lets the substring checks match however SQLite capitalises the message.
            string message = sqlite.Message.ToLowerInvariant();
            // The code check comes before the message checks, so an error with code 19 maps to the
            // unique-constraint exception whatever its text says.
            if (sqlite.SqliteErrorCode == 19) return new UniqueConstraintViolatedException(sqlite.Message, sqlite, text);
            if (message.Contains("no such table")) return new TableViewNotExistsException(sqlite.Message, sqlite);
            if (message.Contains("no such column")) return new MissingOrInvalidColumnNameException(sqlite.Message, sqlite);
            return new InvalidSqlStatementException(sqlite.Message, sqlite);
        }

        protected override CommonConnection CreateConnection(ConnectionIdentifier identifier, bool pooling) =>
            new SqliteConn(identifier);
        protected override CommonCommand CreateCommand(string commandText, CommonConnection connection) =>
            new SqliteCmd((SqliteConn)connection, commandText);
        protected override CommonDataParameter CreateDataParameter() => new SqliteParam(this, new SqliteParameter());
        protected override CommonDataParameter CreateDataParameter(DataParameter.ParameterValues values)
        {
            // The DAL type is stored in the wrapper's own field, which the DbDataType property
            // returns. The parameterless overload above leaves that field at Other.
            var p = new SqliteParam(this, new SqliteParameter()) { dbDataType = values.DbDataType };
            p.ParameterName = values.ParameterName;
            p.Direction = values.Direction;
            p.Value = values.Value;
            return p;
        }
        protected override CommonDataParameterCollection CreateDataParameterCollection(CommonCommand command) =>
            new SqliteParams((SqliteCmd)command);
        protected override CommonDataAdapter CreateDataAdapter(string selectCommand, CommonConnection connection) => throw new NotSupportedException();
        protected override CommonDataAdapter CreateDataAdapter(CommonCommand selectCommand) => throw new NotSupportedException();
        protected override CommonCommandBuilder CreateCommandBuilder(CommonDataAdapter dataAdapter) => throw new NotSupportedException();
        /// <summary>
        /// NoPreparedCommand answers CanExecute with false for every table. Its other members throw
        /// NotSupportedException.
        /// </summary>
        protected override IUpdateCommand CreateUpdateCommand(CommonConnection connection) => new NoPreparedCommand();
        protected override IInsertCommand CreateInsertCommand(CommonConnection connection) => new NoPreparedCommand();
        protected override IDeleteCommand CreateDeleteCommand(CommonConnection connection) => new NoPreparedCommand();
    }

    /// <summary>No prepared commands: tables fall back to the SQL the DAL's builder writes.</summary>
    internal class NoPreparedCommand : IInsertCommand, IUpdateCommand, IDeleteCommand
    {
        /// <summary>
        /// False for every table. The members below throw if they are called anyway.
        /// </summary>
        public bool CanExecute(DAL.Schema.Common.CommonTable table) => false;
        public void PrepareInsert(DAL.Schema.Common.CommonTable table) => throw new NotSupportedException();
        public long Execute(DAL.Schema.Common.CommonTable table, DAL.Schema.IAttribute[] attributes, object[] values) => throw new NotSupportedException();
        public long ExecuteBulk(DAL.Schema.Common.CommonTable table, DAL.Schema.IAttribute[] attributes, object[][] values) => throw new NotSupportedException();
        public long Execute(DAL.Schema.Common.CommonTable table, DAL.Schema.IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters) => throw new NotSupportedException();
        public long ExecuteBulk(DAL.Schema.Common.CommonTable table, DAL.Schema.IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters) => throw new NotSupportedException();
        public long Execute(DAL.Schema.Common.CommonTable table, string condition, ICollection<DataParameter> parameters) => throw new NotSupportedException();
        public long ExecuteBulk(DAL.Schema.Common.CommonTable table, string condition, ICollection<DataParameter> parameters) => throw new NotSupportedException();
        public void Dispose() { }
    }

    /// <summary>
    /// Wraps one SqliteConnection on the identifier's file and keeps in Current the transaction
    /// that its commands must join. SqliteTx clears Current when that transaction finishes.
    /// </summary>
    internal class SqliteConn : CommonConnection
    {
        private readonly SqliteConnection inner;
        /// <summary>
        /// Set by BeginTransaction and cleared by SqliteTx on commit, rollback or dispose.
        /// Microsoft.Data.Sqlite refuses to run a command during a pending transaction unless the
        /// command names it, so commands and nextValue read this field.
        /// </summary>
        internal SqliteTx Current;
        private bool disposed;

        public SqliteConn(ConnectionIdentifier identifier) : base(identifier)
        {
            // The identifier has to be a ConnectionIdentifier.SQLite. Its FileName becomes the
            // data source, with no other connection-string options.
            inner = new SqliteConnection("Data Source=" + ((ConnectionIdentifier.SQLite)identifier).FileName);
        }

        internal SqliteConnection Inner => inner;
        /// <summary>
        /// Sets the flag that IsDisposed reports and disposes the inner connection.
        /// </summary>
        protected override void Dispose(bool disposing) { disposed = true; inner.Dispose(); }
        public override bool IsDisposed => disposed;
        public override IDbConnection IDbConnection => inner;
        public override CommonTransaction Transaction => Current;
        public override bool Pooling { get; set; }
        public override string ServerVersion => inner.ServerVersion;
        public override int MaxUserNameLength => 0;
        public override void CreateUser(CommonConnection dbaConnection, DAL.Sys.IDatabaseSettings databaseSettings) => throw new NotSupportedException();
        public override void DropUser(CommonConnection dbaConnection) => throw new NotSupportedException();
        public override bool ExistsUser(string userName) => false;
        /// <summary>
        /// The isolation level is dropped, and the transaction starts as the parameterless overload
        /// starts it.
        /// </summary>
        public override CommonTransaction BeginTransaction(IsolationLevel il) => BeginTransaction();
        /// <summary>
        /// The new transaction becomes Current, which every command on this connection joins from
        /// then on.
        /// </summary>
        public override CommonTransaction BeginTransaction() => Current = new SqliteTx(this, inner.BeginTransaction());
        public override CommonCommand CreateCommand() => new SqliteCmd(this, string.Empty);
        public override string FeatureSource => null;
        /// <summary>
        /// Opens the inner connection and registers nextValue on it. The function exists only on
        /// connections opened through this method.
        /// </summary>
        public override void Open()
        {
            inner.Open();
            // the feature provider's nextValue(table, column, value, increment, rowid): returns value
            // and stores value + increment in that row
            inner.CreateFunction("nextValue", (string table, string column, long value, long increment, long rowid) =>
            {
                using (var update = inner.CreateCommand())
                {
                    // Joins the open transaction, for the reason given at Current.
                    update.Transaction = Current == null ? null : Current.Inner;
                    // Table and column go into the text as given, while the new value and the row
                    // id are bound as parameters. For value 10 and increment 1, the row is set to
                    // 11 and 10 is returned.
                    update.CommandText = "update " + table + " set " + column + " = $value where rowid = $rowid";
                    update.Parameters.AddWithValue("$value", value + increment);
                    update.Parameters.AddWithValue("$rowid", rowid);
                    update.ExecuteNonQuery();
                }
                return value;
            });
        }
    }

    /// <summary>
    /// Wraps a SqliteTransaction. On commit, rollback or dispose it unbinds itself from its
    /// connection, but only while it is still that connection's Current.
    /// </summary>
    internal class SqliteTx : CommonTransaction
    {
        private readonly SqliteTransaction inner;
        private bool disposed;

        public SqliteTx(SqliteConn connection, SqliteTransaction inner) : base(connection) { this.inner = inner; }
        internal SqliteTransaction Inner => inner;
        protected override void Dispose(bool disposing)
        {
            disposed = true;
            inner.Dispose();
            var conn = (SqliteConn)Connection;
            // The check stops an older, finished transaction from clearing a newer one that has
            // since become Current.
            if (conn.Current == this) conn.Current = null;
        }
        public override bool IsDisposed => disposed;
        protected override IDbTransaction IDbTransaction => inner;

        // a finished transaction no longer binds the connection's commands (the program commits
        // without disposing, which other providers accept)
        public override void Commit() { base.Commit(); Release(); }
        public override void Rollback() { base.Rollback(); Release(); }
        private void Release()
        {
            var conn = (SqliteConn)Connection;
            if (conn.Current == this) conn.Current = null;
        }
    }

    /// <summary>
    /// Wraps a SqliteCommand created on the connection's inner connection. Every read of IDbCommand
    /// first binds the inner command to the connection's current transaction.
    /// </summary>
    internal class SqliteCmd : CommonCommand
    {
        private readonly SqliteConn connection;
        private readonly SqliteCommand inner;
        private bool disposed;

        public SqliteCmd(SqliteConn connection, string text) : base(connection)
        {
            this.connection = connection;
            inner = connection.Inner.CreateCommand();
            inner.CommandText = text;
        }

        internal SqliteCommand Inner => inner;
        protected override void Dispose(bool disposing) { disposed = true; inner.Dispose(); }
        public override bool IsDisposed => disposed;

        protected override IDbCommand IDbCommand
        {
            get
            {
                // Binding on every access picks up a transaction begun or ended after the command
                // was created, and sets null when none is open.
                inner.Transaction = connection.Current == null ? null : connection.Current.Inner;
                return inner;
            }
        }

        /// <summary>
        /// The behavior argument is dropped, so the reader always opens with default behavior.
        /// </summary>
        public override CommonDataReader ExecuteReader(CommandBehavior behavior) => ExecuteReader();

        public override CommonDataReader ExecuteReader()
        {
            try
            {
                PrepareParameters();
                // Going through the IDbCommand getter binds the transaction just before the
                // statement runs.
                return new SqliteReader(this, (SqliteDataReader)((SqliteCommand)IDbCommand).ExecuteReader());
            }
            catch (System.Exception ex)
            {
                // Errors are translated by the identifier's factory. When it returns null, as
                // SqliteFactory does for anything but a SqliteException, the original is rethrown
                // with its stack.
                var specific = connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specific != null) throw specific;
                throw;
            }
        }

        /// <summary>
        /// The transaction always comes from the connection, and setting it does nothing, so a
        /// command runs in whatever transaction the connection holds.
        /// </summary>
        public override CommonTransaction Transaction { get => connection.Current; set { } }
    }

    /// <summary>
    /// Exposes the inner command's parameter collection, so parameters added here are the ones
    /// SQLite binds.
    /// </summary>
    internal class SqliteParams : CommonDataParameterCollection
    {
        private readonly SqliteCmd command;
        public SqliteParams(SqliteCmd command) : base(command) { this.command = command; }
        protected override IDataParameterCollection IDbDataParameterCollection => command.Inner.Parameters;
    }

    internal class SqliteParam : CommonDataParameter
    {
        private readonly CommonDbFactory factory;
        private readonly SqliteParameter inner;
        /// <summary>
        /// Stays Other unless the factory copies a type from ParameterValues.
        /// </summary>
        internal DbDataType dbDataType = DbDataType.Other;

        public SqliteParam(CommonDbFactory factory, SqliteParameter inner) : base(factory) { this.factory = factory; this.inner = inner; }
        protected override IDbDataParameter IDbDataParameter => inner;
        protected override DbDataType DbDataType => dbDataType;

        /// <summary>
        /// Rewrites the inner value before execution. Null becomes DBNull. Geometry database values
        /// become their FGF bytes, or DBNull when they hold no geometry. A plain geometry is
        /// encoded to FGF bytes through SqLiteFgfGeomFactory. Any other value is left as it is.
        /// </summary>
        protected override void PrepareValue(CommonConnection connection)
        {
            object value = inner.Value;
            if (value == null) inner.Value = DBNull.Value;
            else if (value is Graphic.DatabaseValues dv) inner.Value = dv.IsNullGeometry ? (object)DBNull.Value : dv.BuildFgfGeometry();
            else if (value is Graphic.Geometry g) inner.Value = SqLiteFgfGeomFactory.Instance.CreateDatabaseValues(null, 2, g).BuildFgfGeometry();
        }

        /// <summary>
        /// Nothing to convert back for output values.
        /// </summary>
        protected override void ConvertOutValue(CommonConnection connection) { }
        /// <summary>
        /// Copies name, value, direction and DAL type into a new inner parameter.
        /// </summary>
        public override CommonDataParameter Clone() =>
            new SqliteParam(factory, new SqliteParameter(inner.ParameterName, inner.Value) { Direction = inner.Direction }) { dbDataType = dbDataType };
    }

    /// <summary>
    /// Wraps a SqliteDataReader and adapts strings, geometries and field information to the DAL's
    /// reader.
    /// </summary>
    internal class SqliteReader : CommonDataReader
    {
        private readonly SqliteDataReader inner;
        private bool disposed;

        public SqliteReader(SqliteCmd command, SqliteDataReader inner) : base(command) { this.inner = inner; }
        protected override void Dispose(bool disposing) { disposed = true; inner.Dispose(); }
        public override bool IsDisposed => disposed;
        protected override IDataReader IDataReader => inner;

        /// <summary>NULL reads as a null string, as the program's provider gives it.</summary>
        public override string GetString(int i) => inner.IsDBNull(i) ? null : Convert.ToString(inner.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// A NULL column gives values without bytes. Any other value has to be a byte array, or the
        /// cast throws. GetGeometry builds the shape from these values, and the geometry test shows
        /// NULL coming back as null.
        /// </summary>
        public override Graphic.DatabaseValues GetDatabaseValues(int i) =>
            new SqLiteFgfDatabaseValues(inner.IsDBNull(i) ? null : (byte[])inner.GetValue(i));

        public override Graphic.Geometry GetGeometry(int i) => GetDatabaseValues(i).BuildGeometry();

        public override DataReader.FieldInformation[] GetFieldInformation()
        {
            // Each column reports its name, SQLite's declared type name and its CLR type, with the
            // remaining arguments fixed at null and true.
            var result = new DataReader.FieldInformation[inner.FieldCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new DataReader.FieldInformation(inner.GetName(i), null, null, null, null, true,
                    inner.GetDataTypeName(i), inner.GetFieldType(i));
            }
            return result;
        }
    }
}
