// Stands in for the feature data access library's SQLite provider ("OSGeo.SQLite"): a connection to
// one SQLite file, SQL commands with parameter values, transactions and creating a data store, all
// handed to the SQLite package (Microsoft.Data.Sqlite). Geometries are stored as FGF blobs in
// columns declared GEOMETRY.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.DataStore;
using OSGeo.FDO.Commands.SQL;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Providers.SQLite
{
    internal partial class SqliteFdoConnection : IConnection
    {
        internal const string ProviderName = "OSGeo.SQLite";

        private SqliteConnection connection;

        public string ConnectionString { get; set; }

        internal SqliteFdoTransaction CurrentTransaction { get; set; }

        public ConnectionState ConnectionState =>
            connection == null ? ConnectionState.ConnectionState_Closed : ConnectionState.ConnectionState_Open;

        public IConnectionCapabilities ConnectionCapabilities => new Capabilities();

        public ICommandCapabilities CommandCapabilities => new Capabilities();

        /// <summary>One connection serves one thread at a time; transactions without save points; parameters.</summary>
        private sealed class Capabilities : IConnectionCapabilities, ICommandCapabilities
        {
            public ThreadCapability ThreadCapability => ThreadCapability.ThreadCapability_PerConnectionThreaded;

            public bool SupportsTransactions() => true;

            // 086 opens a transaction inside another (a feature class and its spatial meta data); 132 lets the inner
            // one share the outer native transaction when save points are offered.
            public bool SupportsSavePoint() => true;

            public bool SupportsParameters() => true;

            public void Dispose()
            {
            }
        }

        internal static string GetProperty(string connectionString, string name)
        {
            foreach (string part in (connectionString ?? string.Empty).Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && string.Equals(part.Substring(0, equals).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return part.Substring(equals + 1).Trim();
            }
            return null;
        }

        internal SqliteConnection Native
        {
            get
            {
                if (connection == null)
                    throw new Common.Exception("The connection is not open.");
                return connection;
            }
        }

        public ConnectionState Open()
        {
            string file = GetProperty(ConnectionString, "File");
            if (string.IsNullOrEmpty(file))
                throw new Common.Exception("The connection string names no 'File'.");
            // ":memory:" names a database that lives in memory for as long as the connection is open.
            bool inMemory = file == ":memory:";
            if (!inMemory && !File.Exists(file))
                throw new Common.Exception("The SQLite file '" + file + "' does not exist.");
            var native = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = inMemory ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite, Pooling = false }.ToString());
            try
            {
                native.Open();
                native.CreateFunction<string, string, long, long, long, long>("nextValue", NextValue);
            }
            catch (SqliteException e)
            {
                native.Dispose();
                throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
            }
            connection = native;
            return ConnectionState;
        }

        /// <summary>
        /// The provider's SQL function nextValue(table, column, value, increment, rowid): stores value +
        /// increment in that column of the row and returns value, within the connection's transaction.
        /// </summary>
        private long NextValue(string table, string column, long value, long increment, long rowid)
        {
            using (SqliteCommand update = connection.CreateCommand())
            {
                update.Transaction = CurrentTransaction?.Native;
                update.CommandText = "update \"" + table.Replace("\"", "\"\"") + "\" set \"" + column.Replace("\"", "\"\"") + "\" = $value where rowid = $rowid";
                update.Parameters.AddWithValue("$value", value + increment);
                update.Parameters.AddWithValue("$rowid", rowid);
                update.ExecuteNonQuery();
            }
            return value;
        }

        public void Close()
        {
            CurrentTransaction?.Rollback();
            connection?.Dispose();
            connection = null;
        }

        public ICommand CreateCommand(CommandType commandType)
        {
            switch (commandType)
            {
                case CommandType.CommandType_SQLCommand:
                    return new SqliteSqlCommand(this);
                case CommandType.CommandType_CreateDataStore:
                    return new SqliteCreateDataStore(this);
                case CommandType.CommandType_GetSpatialContexts:
                    return new SqliteGetSpatialContexts(this);
            }
            ICommand command = null;
            CreateFeatureCommand(commandType, ref command);
            return command ?? throw new Common.Exception("The SQLite provider does not support the command " + commandType + ".");
        }

        /// <summary>Feature commands (insert, update, delete...) that other files of this stand-in add.</summary>
        partial void CreateFeatureCommand(CommandType commandType, ref ICommand command);

        public ITransaction BeginTransaction()
        {
            if (CurrentTransaction != null)
                throw new Common.Exception("A transaction is already active on this connection.");
            CurrentTransaction = new SqliteFdoTransaction(this, Native.BeginTransaction());
            return CurrentTransaction;
        }

        public void Dispose()
        {
            Close();
        }
    }

    internal partial class SqliteFdoTransaction : ITransaction
    {
        private readonly SqliteFdoConnection owner;
        private SqliteTransaction native;

        internal SqliteFdoTransaction(SqliteFdoConnection owner, SqliteTransaction native)
        {
            this.owner = owner;
            this.native = native;
        }

        internal SqliteTransaction Native => native;

        public IConnection Connection => owner;

        public void Commit() => End(true);

        public void Rollback() => End(false);

        private void End(bool commit)
        {
            if (native == null)
                throw new Common.Exception("The transaction has already ended.");
            try
            {
                if (commit) native.Commit(); else native.Rollback();
            }
            catch (SqliteException e)
            {
                throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
            }
            finally
            {
                native.Dispose();
                native = null;
                owner.CurrentTransaction = null;
            }
        }

        public void Dispose()
        {
            if (native != null)
                Rollback();
        }
    }

    internal abstract partial class SqliteCommandBase : ICommand
    {
        protected readonly SqliteFdoConnection owner;

        protected SqliteCommandBase(SqliteFdoConnection owner)
        {
            this.owner = owner;
        }

        public IConnection Connection => owner;

        public ITransaction Transaction { get; set; }

        public ParameterValueCollection ParameterValues { get; } = new ParameterValueCollection();

        public void Dispose()
        {
        }
    }

    internal partial class SqliteSqlCommand : SqliteCommandBase, ISQLCommand
    {
        internal SqliteSqlCommand(SqliteFdoConnection owner) : base(owner)
        {
        }

        public string SQLStatement { get; set; }

        /// <summary>
        /// The fetch size is kept but never passed to SQLite. In FDO it only hints how many rows
        /// each fetch brings, so the rows read are the same.
        /// </summary>
        public int FetchSize { get; set; }

        private SqliteCommand CreateNative()
        {
            SqliteCommand command = owner.Native.CreateCommand();
            command.CommandText = SQLStatement;
            command.Transaction = owner.CurrentTransaction?.Native;
            foreach (ParameterValue parameter in ParameterValues)
                command.Parameters.AddWithValue(parameter.Name, ToNative(parameter.Value));
            return command;
        }

        internal static object ToNative(LiteralValue value)
        {
            if (LiteralValue.HoldsNull(value))
                return DBNull.Value;
            switch (value)
            {
                case StringValue v: return v.String;
                case BooleanValue v: return v.Boolean;
                case ByteValue v: return v.Byte;
                case Int16Value v: return v.Int16;
                case Int32Value v: return v.Int32;
                case Int64Value v: return v.Int64;
                case SingleValue v: return v.Single;
                case DoubleValue v: return v.Double;
                case DecimalValue v: return v.Decimal;
                case DateTimeValue v: return v.DateTime;
                case LOBValue v: return v.Data;
                case GeometryValue v: return v.Geometry;
            }
            throw new Common.Exception("Unsupported parameter value " + value.GetType().Name + ".");
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateNative())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException e)
                {
                    throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
                }
            }
        }

        public ISQLDataReader ExecuteReader()
        {
            SqliteCommand command = CreateNative();
            try
            {
                return new SqliteSqlDataReader(command, command.ExecuteReader());
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
            }
        }
    }

    internal partial class SqliteSqlDataReader : ISQLDataReader
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal SqliteSqlDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        public int GetColumnCount() => reader.FieldCount;

        public string GetColumnName(int index) => reader.GetName(index);

        public int GetColumnIndex(string columnName)
        {
            try
            {
                return reader.GetOrdinal(columnName);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new Common.Exception("The column '" + columnName + "' is not in the result.");
            }
        }

        private string[] declaredTypes;

        /// <summary>
        /// The type a column of the statement is declared with; none for an expression or a pragma's
        /// column. (The reader's own type name gives the current value's storage class for those, which
        /// changes from row to row.)
        /// </summary>
        private string DeclaredType(int index)
        {
            if (declaredTypes == null)
            {
                var types = new string[reader.FieldCount];
                if (raw.sqlite3_prepare_v2(command.Connection.Handle, command.CommandText, out sqlite3_stmt statement) == raw.SQLITE_OK)
                {
                    using (statement)
                    {
                        for (int i = 0; i < types.Length && i < raw.sqlite3_column_count(statement); i++)
                            types[i] = raw.sqlite3_column_decltype(statement, i).utf8_to_string();
                    }
                }
                declaredTypes = types;
            }
            return (index < declaredTypes.Length ? declaredTypes[index] ?? string.Empty : string.Empty).ToUpperInvariant();
        }

        public PropertyType GetPropertyType(string columnName) => GetPropertyType(GetColumnIndex(columnName));

        public PropertyType GetPropertyType(int index) =>
            DeclaredType(index).Contains("GEOMETRY") ? PropertyType.PropertyType_GeometricProperty : PropertyType.PropertyType_DataProperty;

        public DataType GetColumnType(string columnName) => GetColumnType(GetColumnIndex(columnName));

        public DataType GetColumnType(int index)
        {
            string declared = DeclaredType(index);
            if (declared.Contains("BIGINT") || declared == "INTEGER") return DataType.DataType_Int64;
            if (declared.Contains("SMALLINT")) return DataType.DataType_Int16;
            if (declared.Contains("TINYINT") || declared.Contains("BYTE")) return DataType.DataType_Byte;
            if (declared.Contains("BOOL")) return DataType.DataType_Boolean;
            if (declared.Contains("INT")) return DataType.DataType_Int32;
            if (declared.Contains("DOUBLE") || declared.Contains("REAL") || declared.Contains("FLOAT")) return DataType.DataType_Double;
            if (declared.Contains("SINGLE")) return DataType.DataType_Single;
            if (declared.Contains("DECIMAL") || declared.Contains("NUMERIC")) return DataType.DataType_Decimal;
            if (declared.Contains("DATE") || declared.Contains("TIME")) return DataType.DataType_DateTime;
            if (declared.Contains("BLOB") || declared.Contains("GEOMETRY")) return DataType.DataType_BLOB;
            if (declared.Length > 0) return DataType.DataType_String;
            // An expression column has no declared type: the value of the current row decides.
            object value = reader.IsDBNull(index) ? null : reader.GetValue(index);
            switch (value)
            {
                case long _: return DataType.DataType_Int64;
                case double _: return DataType.DataType_Double;
                case byte[] _: return DataType.DataType_BLOB;
                default: return DataType.DataType_String;
            }
        }

        public bool ReadNext() => reader.Read();

        private T Get<T>(int index, Func<int, T> read)
        {
            if (reader.IsDBNull(index))
                throw new Common.Exception("The value of column '" + reader.GetName(index) + "' is null.");
            try
            {
                return read(index);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new Common.Exception(e.Message, 0, e);
            }
        }

        public bool IsNull(string columnName) => reader.IsDBNull(GetColumnIndex(columnName));
        public bool IsNull(int index) => reader.IsDBNull(index);
        public bool GetBoolean(string columnName) => GetBoolean(GetColumnIndex(columnName));
        public bool GetBoolean(int index) => Get(index, reader.GetBoolean);
        public byte GetByte(string columnName) => GetByte(GetColumnIndex(columnName));
        public byte GetByte(int index) => Get(index, reader.GetByte);
        public DateTime GetDateTime(string columnName) => GetDateTime(GetColumnIndex(columnName));
        public DateTime GetDateTime(int index) => Get(index, reader.GetDateTime);
        public double GetDouble(string columnName) => GetDouble(GetColumnIndex(columnName));
        public double GetDouble(int index) => Get(index, reader.GetDouble);
        public short GetInt16(string columnName) => GetInt16(GetColumnIndex(columnName));
        public short GetInt16(int index) => Get(index, reader.GetInt16);
        public int GetInt32(string columnName) => GetInt32(GetColumnIndex(columnName));
        public int GetInt32(int index) => Get(index, reader.GetInt32);
        public long GetInt64(string columnName) => GetInt64(GetColumnIndex(columnName));
        public long GetInt64(int index) => Get(index, reader.GetInt64);
        public float GetSingle(string columnName) => GetSingle(GetColumnIndex(columnName));
        public float GetSingle(int index) => Get(index, reader.GetFloat);
        public string GetString(string columnName) => GetString(GetColumnIndex(columnName));
        public string GetString(int index) => Get(index, reader.GetString);
        public LOBValue GetLOB(string columnName) => GetLOB(GetColumnIndex(columnName));
        public LOBValue GetLOB(int index) => reader.IsDBNull(index) ? new BLOBValue() : new BLOBValue(Get(index, i => (byte[])reader.GetValue(i) ?? new byte[0]));
        public byte[] GetGeometry(string columnName) => GetGeometry(GetColumnIndex(columnName));
        public byte[] GetGeometry(int index) => Get(index, i => (byte[])reader.GetValue(i));

        public void Close()
        {
            reader.Dispose();
            command.Dispose();
        }

        public void Dispose() => Close();
    }

    internal partial class SqliteCreateDataStore : SqliteCommandBase, ICreateDataStore, IDataStorePropertyDictionary
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal SqliteCreateDataStore(SqliteFdoConnection owner) : base(owner)
        {
        }

        public IDataStorePropertyDictionary DataStoreProperties => this;

        public void SetProperty(string name, string value) => properties[name] = value;

        public string GetProperty(string name) => properties.TryGetValue(name, out string value) ? value : null;

        public void Execute()
        {
            string file = GetProperty("File");
            if (string.IsNullOrEmpty(file))
                throw new Common.Exception("The data store properties name no 'File'.");
            if (File.Exists(file))
                throw new Common.Exception("The SQLite file '" + file + "' already exists.");
            using (var native = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false }.ToString()))
            {
                try
                {
                    native.Open();
                    using (SqliteCommand command = native.CreateCommand())
                    {
                        // An empty file is no SQLite database until a page is written.
                        command.CommandText = "PRAGMA user_version = 0; VACUUM;";
                        command.ExecuteNonQuery();
                    }
                }
                catch (SqliteException e)
                {
                    throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
                }
            }
        }
    }
}
