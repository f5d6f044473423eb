/*
 * Adapts an FDO connection to the ADO.NET command interface. Callers set CommandText, CommandType
 * and Parameters on an open FdoDbConnection, then call an Execute method, which checks the
 * connection is open, takes the lock the connection picks from the provider's thread capability,
 * and runs the statement. When the provider reports parameter support, a provider-specific FDO
 * parameter command runs the statement and output values are copied back into the parameters
 * afterwards. Otherwise each parameter is written into CommandText as a SQL literal and a plain
 * FDO SQL command runs. FDO exceptions are rethrown as AdoNetWrapperException with the native
 * error code, statement and provider name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SQL;
using OSGeo.FDO.Expression;
using CommandType = System.Data.CommandType;
using FdoCommandType = OSGeo.FDO.Commands.CommandType;
using FdoException = OSGeo.FDO.Common.Exception;
using ICommand = OSGeo.FDO.Commands.ICommand;
using IDataReader = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDataReader;
using IDbCommand = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Fdo
{
    /// <summary>
    /// DbCommand implementation over ISQLCommand.
    /// </summary>
    internal class FdoDbCommand : IDbCommand, IFetchSize
    {
        #region static
        /// <summary>
        /// Rows per fetch passed to FDO readers unless FetchSize is changed; non-query execution
        /// does not use it.
        /// </summary>
        private const int DefaultFetchSize = 10;
        #endregion

        #region construction/destruction
        /// <summary>
        /// Leaves the connection null, so Connection must be set before any Execute call, because
        /// each of them dereferences it straight away.
        /// </summary>
        internal FdoDbCommand()
        {
        }

        internal FdoDbCommand(FdoDbConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            _connection = connection;
        }

        /// <summary>
        /// Only marks the command disposed and suppresses finalization; the connection and
        /// parameters are left untouched, and the flag is not checked by any other member.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IDbCommand
        /// <summary>
        /// Gets or sets the SQL statement to execute at the data source.
        /// </summary>
        public string CommandText
        {
            get { return _commandText; }
            set { _commandText = value; }
        }

        /// <summary>
        /// Gets or sets the wait time before terminating the attempt
        /// to execute a command and generating an error.
        /// </summary>
        /// <returns>The time in seconds to wait for the command to execute.</returns>
        public int CommandTimeout
        {
            // The timeout is fixed: reads always return Int32.MaxValue and the setter discards its
            // value.
            get
            {
                return Int32.MaxValue;
            }
            set
            {
            }
        }

        /// <summary>
        /// Indicates or specifies how the <see cref="CommandText"/> property is interpreted.
        /// </summary>
        public CommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="FdoDbConnection"/> 
        /// used by an instance of the <see cref="FdoDbCommand"/>.
        /// </summary>
        public FdoDbConnection Connection
        {
            get { return _connection; }
            set
            {
                // Null is rejected here with ArgumentNullException, before the type check below.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                var connection = value as FdoDbConnection;
                if (connection == null)
                {
                    throw new ArgumentException("Wrong connection type");
                }

                _connection = connection;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Data.IDbConnection"/> 
        /// used by an instance of the <see cref="System.Data.IDbCommand"/>.
        /// </summary>
        System.Data.IDbConnection System.Data.IDbCommand.Connection
        {
            get { return Connection; }
            // A value of another connection type fails at this cast with InvalidCastException;
            // null passes the cast and is rejected by the setter.
            set { Connection = (FdoDbConnection)value; }
        }

        /// <summary>
        /// The parameters of the SQL statement or stored procedure.
        /// </summary>
        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The parameters of the SQL statement or stored procedure.
        /// </summary>
        System.Data.IDataParameterCollection System.Data.IDbCommand.Parameters
        {
            get { return Parameters; }
        }

        /// <summary>
        /// The <see cref="System.Data.IDbTransaction"/>
        /// on which a command will be performed.
        /// </summary>
        public IDbTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating how the results of the query are to be applied to the row being updated.
        /// </summary>
        public UpdateRowSource UpdatedRowSource
        {
            // Fixed at None; assigned values are ignored.
            get { return UpdateRowSource.None; }
            set { }
        }

        /// <summary>
        /// Attempts to cancel the execution of a command.
        /// </summary>
        public void Cancel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates a new instance of a <see cref="IDbDataParameter"/> object.
        /// </summary>
        /// <returns>An <see cref="IDbDataParameter"/> object.</returns>
        public IDbDataParameter CreateParameter()
        {
            return new Parameter();
        }

        /// <summary>
        /// Executes a SQL statement against the <see cref="FdoDbConnection"/>.
        /// </summary>
        /// <returns>The number of rows affected or -1 if not supported.</returns>
        public int ExecuteNonQuery()
        {
            // Throws InvalidOperationException unless the connection state is Open, so nothing is
            // locked or created for a closed connection.
            _connection.ValidateConnection();

            // The guard is a global lock, a per-connection lock or a reader-writer lock depending
            // on the provider's thread capability, or null for fully multithreaded providers;
            // disposing it at the end of the using releases the lock, and a null guard is skipped
            // by using.
            using (_connection.LockCommand(this))
            {
                try
                {
                    // With native parameter support the statement and Parameters go to FDO
                    // unchanged; the boxed int returned for a non-query is unboxed here.
                    if (_connection.SupportsParameters)
                    {
                        bool isStoredProcedure = _commandType == CommandType.StoredProcedure;
                        // Call parameterized API over FDO
                        return (int)ExecuteSqlWithParameterOverFdo(false, isStoredProcedure);
                    }
                    
                    // Without native support, parameter values are written into CommandText as
                    // literals first, so the FDO command below sees only the final text.
                    if (Parameters.Count > 0)
                    {
                        ResolveParameters();
                    }

                    var connection = _connection.FdoConnection;
                    using (var sql = (ISQLCommand)connection.CreateCommand(FdoCommandType.CommandType_SQLCommand))
                    {
                        sql.SQLStatement = CommandText;
                        return sql.ExecuteNonQuery();
                    }
                }
                catch (FdoException fdoException)
                {
                    // Reports _commandText, which on this path already has the parameter values
                    // written into it.
                    throw new AdoNetWrapperException(
                        fdoException.GetNativeErrorCode(), 
                        _commandText,
                        _connection.ProviderName,
                        fdoException.Message, 
                        fdoException);
                }
            }
        }

        public IDataReader ExecuteReader()
        {
            _connection.ValidateConnection();

            using (_connection.LockCommand(this))
            {
                try
                {
                    // Unlike ExecuteNonQuery, this path always passes false for the
                    // stored-procedure flag, and no output parameters are copied back for a query.
                    if (_connection.SupportsParameters)
                    {
                        var reader = (ISQLDataReader)ExecuteSqlWithParameterOverFdo(true, false);
                        return new FdoDataReader(this, reader, _connection.IsSqliteConnection);
                    }

                    if (Parameters.Count > 0)
                    {
                        ResolveParameters();
                    }

                    var connection = _connection.FdoConnection;
                    using (var sql = (ISQLCommand)connection.CreateCommand(FdoCommandType.CommandType_SQLCommand))
                    {
                        // FetchSize must be set before ExecuteReader so the FDO reader uses it.
                        sql.FetchSize = FetchSize;
                        sql.SQLStatement = CommandText;
                        var reader = sql.ExecuteReader();
                        return new FdoDataReader(this, reader, _connection.IsSqliteConnection);
                    }
                }
                catch (FdoException fdoException)
                {
                    throw new AdoNetWrapperException(
                        fdoException.GetNativeErrorCode(), 
                        _commandText,
                        _connection.ProviderName,
                        fdoException.Message,
                        fdoException);
                }
            }
        }

        [DelegationMethod]
        System.Data.IDataReader System.Data.IDbCommand.ExecuteReader()
        {
            return ExecuteReader();
        }

        /// <summary>
        /// The behavior argument is ignored; the result is the same as the parameterless overload.
        /// </summary>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            return ExecuteReader();
        }

        [DelegationMethod]
        System.Data.IDataReader System.Data.IDbCommand.ExecuteReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row
        /// in the result set returned by the query. Extra columns or rows are ignored.
        /// </summary>
        public object ExecuteScalar()
        {
            // Goes through ExecuteReader, so the open-connection check, locking and parameter
            // handling all apply. Example: a result whose first row holds 42 in column 0 returns
            // 42, while no rows or a database null returns null rather than DBNull.Value.
            using (System.Data.IDataReader reader = ExecuteReader())
            {
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    return reader.GetValue(0);
                }

                return null;
            }
        }

        /// <summary>
        /// Does nothing; statements are only built when an Execute method runs.
        /// </summary>
        public void Prepare()
        {
        }

        /// <summary>
        /// Reads every DATA_MODEL_CODE value from TB_DATAMODELCODE through a plain FDO SQL command,
        /// ignoring CommandText and Parameters. Returns null when FDO throws, and an empty list
        /// when the query succeeds but has no rows, so callers can tell the two apart.
        /// </summary>
        public List<string> ReadDocumentModelCodes()
        {
            _connection.ValidateConnection();
            using (_connection.LockCommand(this))
            {
                try
                {
                    var connection = _connection.FdoConnection;
                    using (var sql = (ISQLCommand)connection.CreateCommand(FdoCommandType.CommandType_SQLCommand))
                    {
                        sql.SQLStatement = "SELECT DATA_MODEL_CODE FROM TB_DATAMODELCODE";
                        using (var reader = sql.ExecuteReader())
                        {
                            var ret = new List<string>();
                            // ReadNext advances the FDO reader and returns false after the last
                            // row; each code is read as a string from column 0.
                            while (reader.ReadNext())
                            {
                                string code = reader.GetString(0);
                                ret.Add(code);
                            }
                            return ret;
                        }
                    }
                }
                catch (FdoException)
                {
                    return null;
                }
            } // lock
        }
        #endregion

        #region IFetchSize
        /// <summary>
        /// Part of IFetchSize; only the reader paths pass this value to FDO.
        /// </summary>
        public int FetchSize
        {
            get { return _fetchSize; }
            set { _fetchSize = value; }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds a provider-specific FDO parameter command from this command's state and runs it.
        /// For a query it returns the raw ISQLDataReader, which the caller wraps. For a non-query
        /// it returns the boxed affected-row count, after output parameters have been copied back.
        /// The isStoredProcedure argument is accepted but not read here.
        /// </summary>
        private object ExecuteSqlWithParameterOverFdo(bool isQuery, bool isStoredProcedure)
        {
            try
            {
                ProviderSpecifics providerSpecifics = ProviderSpecifics.Create(_connection.ProviderName);
                var connection = _connection.FdoConnection;
                using (var sql = providerSpecifics.CreateFdoParameterCommand(this))
                {
                    try
                    {
                        if (isQuery)
                        {
                            // The fetch size has to be set before ExecuteReader for the FDO reader
                            // to use it.
                            sql.FetchSize = FetchSize;
                            return sql.ExecuteReader();
                        }
                        else
                        {
                            int ret = sql.ExecuteNonQuery();
                            // Output values are read from the FDO command's parameter collection,
                            // so this must run after execution and before the using disposes that
                            // command.
                            WriteBackBindParameters(sql);
                            return ret;
                        }
                    }
                    catch (FdoException fdoException)
                    {
                        // Reports the statement actually sent to FDO, which the provider-specific
                        // command may have rewritten from CommandText.
                        throw new AdoNetWrapperException(
                            fdoException.GetNativeErrorCode(), 
                            sql.SQLStatement,
                            _connection.ProviderName,
                            fdoException.Message, 
                            fdoException);
                    }
                }
            }
            catch (FdoException fdoException)
            {
                // Catches failures while creating the provider-specific command, before any
                // statement exists, so the original CommandText is reported.
                throw new AdoNetWrapperException(
                    fdoException.GetNativeErrorCode(), 
                    _commandText,
                    _connection.ProviderName,
                    fdoException.Message, 
                    fdoException);
            }
        }

        /// <summary>
        /// Copies values from the FDO parameter collection back into every parameter whose
        /// Direction is not Input, matching by name. FDO values reported as null set the parameter
        /// to null, while typed values whose IsNull() is true leave the parameter unchanged.
        /// </summary>
        private void WriteBackBindParameters(ISQLCommand sql)
        {
            var bindParams = new List<IDataParameter>();
            foreach (IDataParameter parameter in _parameters)
            {
                if (parameter.Direction != System.Data.ParameterDirection.Input)
                {
                    bindParams.Add(parameter);
                }
            }
            // When every parameter is input-only there is nothing to update, so the FDO collection
            // is never read.
            if (bindParams.Count == 0)
            {
                return;
            }

            using (var pvc = sql.ParameterValues)
            {
                for (int i = 0; i < pvc.Count; i++)
                {
                    using (var pv = sql.ParameterValues[i])
                    {
                        IDataParameter bindParam = null;
                        foreach (var parameter in bindParams)
                        {
                            // A name matches exactly, or after dropping a leading ':'. Example:
                            // ParameterName ":ID" matches an FDO parameter named "ID".
                            if (string.Equals(parameter.ParameterName, pv.Name, StringComparison.Ordinal) ||
                                (parameter.ParameterName[0] == ':' &&
                                string.Equals(parameter.ParameterName.Substring(1), pv.Name, StringComparison.Ordinal)))
                            {
                                bindParam = parameter;
                                break;
                            }
                        }
                        // FDO parameters with no matching output parameter are skipped.
                        if (bindParam == null)
                            continue;

                        using (var lv = pv.Value)
                        {
                            // A missing FDO value clears the parameter to null; the typed branches
                            // below instead keep the old value when IsNull() is true.
                            if (lv == null)
                            {
                                bindParam.Value = null;
                            }
                            else if (lv is StringValue)
                            {
                                var value = (StringValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.String;
                            }
                            else if (lv is ByteValue)
                            {
                                var value = (ByteValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Byte;
                            }
                            else if (lv is Int16Value)
                            {
                                var value = (Int16Value)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Int16;
                            }
                            else if (lv is Int32Value)
                            {
                                var value = (Int32Value)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Int32;
                            }
                            else if (lv is Int64Value)
                            {
                                var value = (Int64Value)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Int64;
                            }
                            else if (lv is SingleValue)
                            {
                                var value = (SingleValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Single;
                            }
                            else if (lv is DoubleValue)
                            {
                                var value = (DoubleValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Double;
                            }
                            else if (lv is DecimalValue)
                            {
                                var value = (DecimalValue)lv;
                                if (value.IsNull())
                                    continue;
                                // The FDO decimal value is converted into a System.Decimal before
                                // it is stored.
                                bindParam.Value = new decimal(value.Decimal);
                            }
                            else if (lv is DateTimeValue)
                            {
                                var value = (DateTimeValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.DateTime;
                            }
                            else if (lv is GeometryValue)
                            {
                                var value = (GeometryValue)lv;
                                if (value.IsNull())
                                    continue;
                                // The FDO geometry value is converted through
                                // FgfGeometryConverter, so the parameter gets the converter's
                                // geometry object rather than the raw FDO value.
                                bindParam.Value = FgfGeometryConverter.BuildGeometry(value.Geometry);
                            }
                            else if (lv is BooleanValue)
                            {
                                var value = (BooleanValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Boolean;
                            }
                            else if (lv is BLOBValue)
                            {
                                var value = (BLOBValue)lv;
                                if (value.IsNull())
                                    continue;
                                bindParam.Value = value.Data;
                            }
                            else
                            {
                                // Any FDO value type not listed above stops the write-back with
                                // NotImplementedException, naming the runtime type.
                                throw new NotImplementedException("Unknown parameter value: " + lv.GetType().Name);
                            }
                        } // using
                    } // using
                } // for
            } // using
        }

        /// <summary>
        /// Writes each parameter into CommandText as a SQL literal, in collection order. Each
        /// result is stored back into CommandText, so afterwards the property holds the literals
        /// instead of the placeholders.
        /// </summary>
        private void ResolveParameters()
        {
            foreach (IDataParameter param in _parameters)
            {
                string valueString;
                if (param.Value == DBNull.Value || param.Value == null)
                {
                    // Null and DBNull both become the unquoted keyword NULL, and the string branch
                    // below leaves it unquoted.
                    valueString = "NULL";
                }
                else
                {
                    valueString = param.Value.ToString();
                }

                string bindName = param.ParameterName;
                // Stored names may carry the ':' prefix; it is removed so the pattern below can
                // add it back exactly once.
                if (bindName.StartsWith(":", StringComparison.Ordinal))
                {
                    bindName = bindName.Substring(1, bindName.Length - 1);
                }

                if (param.DbType == DbType.String)
                {
                    if (param.Value != DBNull.Value && param.Value != null)
                    {
                        // Embedded quotes are doubled before the value is wrapped. Example:
                        // O'Brien becomes 'O''Brien'.
                        valueString = "'" + valueString.Replace("'", "''") + "'";
                    }

                    // The pattern matches ':' plus the whole name, so with name id the text ":id"
                    // is replaced but ":idx" is not. '$' is doubled because Regex.Replace reads
                    // '$' in a replacement as a group reference.
                    CommandText = System.Text.RegularExpressions.Regex.Replace(
                        CommandText,
                        @":\b" + bindName + @"\b", valueString.Replace("$", "$$"));
                }
                else if (param.DbType == DbType.Object)
                {
                    // The object branch accepts only byte arrays; a null or DBNull value also
                    // fails this test and throws.
                    if (!(param.Value is byte[]))
                    {
                        throw new NotImplementedException("non byte[]");
                    }

                    // Builds a hex blob literal two lowercase digits per byte. Example: bytes 0x0A
                    // and 0xFF give x'0aff'.
                    var hex = new System.Text.StringBuilder();
                    hex.Append("x'");
                    foreach (byte value in (byte[])param.Value)
                    {
                        // The high nibble goes first, then the low nibble at the next step, so
                        // each byte keeps its order in the text.
                        int part = (value >> 4) & 0xF;
                        hex.Append("0123456789abcdef"[part]);

                        part = value & 0xF;
                        hex.Append("0123456789abcdef"[part]);
                    }
                    hex.Append('\'');

                    string hexBlob = hex.ToString();
                    // Hex output contains no '$', so unlike the other branches the replacement is
                    // not escaped.
                    CommandText = System.Text.RegularExpressions.Regex.Replace(
                        CommandText,
                        @":\b" + bindName + @"\b", hexBlob);
                }
                else
                {
                    // Numbers are written in the invariant culture and any other value but bytes is
                    // quoted, as DbCommand does; '$' is doubled as above.
                    if (param.Value != DBNull.Value && param.Value != null && !(param.Value is byte[]))
                    {
                        valueString = DbCommand.FormatNonStringValue(param.Value);
                    }

                    CommandText = System.Text.RegularExpressions.Regex.Replace(
                        CommandText,
                        @":\b" + bindName + @"\b", valueString.Replace("$", "$$"));
                }
            }
        }
        #endregion

        /// <summary>
        /// Created once with the command and never replaced, so the objects returned by Parameters
        /// stay valid for its whole life.
        /// </summary>
        private readonly ParameterCollection _parameters = new ParameterCollection();
        private string _commandText;
        /// <summary>
        /// Text unless changed; only ExecuteNonQuery on the native-parameter path reads it.
        /// </summary>
        private CommandType _commandType = CommandType.Text;
        private int _fetchSize = DefaultFetchSize;
        /// <summary>
        /// Null after the parameterless constructor; every Execute method and
        /// ReadDocumentModelCodes need it set first.
        /// </summary>
        private FdoDbConnection _connection;
        private IDbTransaction _transaction;
        private bool _disposed;
    }
}
