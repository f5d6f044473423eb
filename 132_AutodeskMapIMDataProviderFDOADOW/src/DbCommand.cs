using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// The Command class represent and .Net Managde Wrapper for MgSqlCommand
    /// </summary>
    internal class DbCommand : Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand, IDbCommand, IDisposable
    {
        /// <summary>
        /// indicate is Dispose method has already been called 
        /// </summary>
        private bool disposed;
        /// <summary>
        /// holds the sql statement associated with this command instance
        /// </summary>
        private string commandText;
        /// <summary>
        /// held the connection associated with the this command instance
        /// </summary>
        private DbConnection connection;
        /// <summary>
        /// the parameter collection that is binded to this command. The parameters in the collection will be
        /// binded to question mark in the sql query.
        /// </summary>
        private ParameterCollection parameters = new ParameterCollection();
        /// <summary>
        /// the transaction that will be used while executing command
        /// </summary>
        private System.Data.IDbTransaction transaction;
        /// <summary>
        /// It shall only be used through out the commmand such that no nested calls are causing dead-locks.
        /// </summary>
        private IFeatureService cmdFeatureService;
        /// <summary>
        /// Indicates or sets a value how a command text shall be interpreted, an sql query or a storedprocedure.
        /// </summary>
        private CommandType commandType = CommandType.Text;

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        internal DbCommand()
            : base()
        {
        }

        /// <summary>
        /// Constructor with notnull connection
        /// </summary>
        /// <param name="connection">not null connection</param>
        internal DbCommand(DbConnection connection)
            : base()
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
            // The feature service is captured once per command so that later calls reuse it
            // instead of asking the factory again while a lock is held.
            cmdFeatureService = FeatureServiceManagerFactory.Instance.CurrentFeatureService;
        }
        #endregion

        /// <summary>
        /// Releases the resources held by this object
        /// </summary>
        public void Dispose()
        {
            // Repeated calls are ignored; nothing besides the flag is released here.
            if (disposed) return;

            disposed = true;
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Gets or sets the SQL command to execute.
        /// </summary>
        public string CommandText
        {
            get
            {
                return commandText;
            }
            set
            {
                commandText = value;
            }

        }
        /// <summary>
        /// Gets or sets the time to wait while trying to executing the command, before terminating the attempt and generating an error
        /// </summary>
        public int CommandTimeout
        {
            get
            {
                // The timeout is fixed at Int32.MaxValue and the setter discards any value.
                return Int32.MaxValue;
            }
            set
            {

            }
        }
        /// <summary>
        /// Get or sets a value indicating how the CommandText property is to be interpreted
        /// </summary>
        public CommandType CommandType
        {
            get
            {
                return commandType;
            }
            set
            {
                commandType = value;
            }
        }


        /// <summary>
        /// Gets or sets the IDbConnection used by this Command instance
        /// </summary>
        public DbConnection Connection
        {
            get
            {
                return connection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Both null checks throw before assignment, so a command's connection can never be
                // reset to null through this setter.
                DbConnection connection = value;
                if (connection == null)
                {
                    throw new ArgumentException("Wrong connection type");
                }

                this.connection = connection;
            }
        }

        IDbConnection System.Data.IDbCommand.Connection
        {
            get
            {
                return Connection;
            }
            set
            {
                // The cast throws InvalidCastException for any IDbConnection that is not this
                // wrapper's DbConnection.
                Connection = (DbConnection)value;
            }
        }


        /// <summary>
        /// Gets the IDataParameter collection.
        /// </summary>
        public ParameterCollection Parameters
        {
            get
            {
                return parameters;
            }
        }

        IDataParameterCollection System.Data.IDbCommand.Parameters
        {
            get
            {
                return Parameters;
            }
        }

        /// <summary>
        /// Gets or sets the transaction within which the command object of a .NET Data Provider executes. 
        /// </summary>
        public System.Data.IDbTransaction Transaction 
        { 
            get
            {
                return transaction;
            }
            set
            {
                transaction = value;
            }
        }
        /// <summary>
        /// Gets or sets how command results are applied to the DataRow when used by the Update method of the DbDataAdapter
        /// </summary>
        public System.Data.UpdateRowSource UpdatedRowSource 
        { 
            get 
            { 
                return System.Data.UpdateRowSource.None;
            } 
            set 
            {
                
            }
        }

        /// <summary>
        /// Attempts to cancels the execution of an IDbCommand
        /// </summary>
        public void Cancel()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Creates a new instance of an System.Data.IDbDataParameter
        /// </summary>
        public System.Data.IDbDataParameter CreateParameter()
        {
            return new Parameter();
        }
        /// <summary>
        /// Executes a SQL statement against the connection and returns the number of rows affected
        /// </summary>
        /// <returns>The number of rows affected</returns>
        public int ExecuteNonQuery()
        {
            // The connection is validated before taking the command lock, so an invalid connection
            // fails without locking.
            connection.ValidateConnection();

            // don't lock the prepareparameterquery for not calling it twice, unfortunately we lock everything
            using (MultiThreadingLock threadLock = connection.LockCommand(this))
            {
                MgParameterCollection mgParameters = null;
                MgResourceIdentifier mgFeatureSourceIdentifier = null;

                try
                {
                    string query;

                    // With binding support the provider builds both the query and the MisaLor
                    // parameter collection; otherwise values are inlined into the text.
                    if (connection.SupportsParameters)
                    {
                        ProviderSpecifics providerSpecifics = ProviderSpecifics.Create(connection.ProviderName);
                        query = providerSpecifics.CreateMgParameterQuery(this, out mgParameters);
                    }
                    else
                    {
                        // when the provider does not support parameter binding, we will replace the parameter place holder ':paramName' by explicit value
                        if (CommandType == CommandType.StoredProcedure)
                        {
                            // Stored procedures without binding are handled fully in the helper,
                            // which also fills any return value parameter.
                            return ExecuteStoredProcuedureWithoutParameterBinding();
                        }
                        else if (Parameters.Count > 0)
                        {
                            query = ResolveParameters();
                        }
                        else
                        {
                            query = commandText;
                        }
                    }

                    mgFeatureSourceIdentifier = connection.FeatureSourceResourceIdTranslated;
                    // This path uses the factory's current FeatureService rather than the one
                    // captured in the constructor.
                    int ret = FeatureServiceManagerFactory.Instance.FeatureService.ExecuteSqlNonQuery(mgFeatureSourceIdentifier, query, mgParameters, MgTransaction);
                    // Output values are copied back before the finally block disposes the MisaLor
                    // parameter collection.
                    WriteBackMgBindParameters(mgParameters);
                    return ret;
                }
                catch (MgFdoException fdoEx)
                {
                    // FDO errors keep their native error code, together with the command text and
                    // provider name, for the caller.
                    throw new AdoNetWrapperException(fdoEx.GetNativeErrorCode(), commandText, connection.ProviderName, fdoEx.Message, fdoEx);
                }
                catch (MgException mgEx)
                {
                    throw new AdoNetWrapperException(commandText, connection.ProviderName, mgEx.Message, mgEx);
                }

                finally
                {
                    if (mgParameters != null)
                    {
                        mgParameters.Dispose();
                    }

                    if (null != mgFeatureSourceIdentifier)
                    {
                        mgFeatureSourceIdentifier.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Executes the CommandText against the Connection, and builds an IDataReader.
        /// </summary>
        /// <returns>An System.Data.IDataReader object</returns>
        public Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDataReader ExecuteReader()
        {
            connection.ValidateConnection();

            using (MultiThreadingLock threadLock = connection.LockCommand(this))
            {
                MgParameterCollection mgParameters = null;
                MgResourceIdentifier mgFeatureSourceIdentifier = null;

                try
                {
                    // MisaLor API does not support the parameter binding in a query string, only supported in CreateSQLCommand
                    // so we need to provide a workaround since ADO.Net does support it.
                    // return the command text after prepare the parameters
                    if (connection.SupportsParameters)
                    {
                        // asume that all other providers supports parameter binding
                        ProviderSpecifics providerSpecifics = ProviderSpecifics.Create(connection.ProviderName);
                        // The rewritten query replaces commandText, so running the same command
                        // again starts from the rewritten text, not the original.
                        commandText = providerSpecifics.CreateMgParameterQuery(this, out mgParameters);
                    }
                    else if (Parameters.Count > 0)
                    {
                        commandText = ResolveParameters();
                    }

                    mgFeatureSourceIdentifier = connection.FeatureSourceResourceIdTranslated;
                    MgSqlDataReader sqlDataReader = cmdFeatureService.FeatureService.ExecuteSqlQuery(mgFeatureSourceIdentifier, commandText, mgParameters, MgTransaction);
                    // The returned reader owns the MisaLor reader and must stay usable after the
                    // lock is released on return.
                    return new DataReader(this, sqlDataReader);
                }
                catch (MgFdoException fdoEx)
                {
                    throw new AdoNetWrapperException(fdoEx.GetNativeErrorCode(), commandText, connection.ProviderName, fdoEx.Message, fdoEx);
                }
                catch (MgException mgEx)
                {
                    throw new AdoNetWrapperException(commandText, connection.ProviderName, mgEx.Message, mgEx);
                }

                finally
                {
                    if (mgParameters != null)
                    {
                        mgParameters.Dispose();
                    }

                    if (null != mgFeatureSourceIdentifier)
                    {
                        mgFeatureSourceIdentifier.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Strictly implement the ExecuteReade() of IDbCommand interface 
        /// </summary>
        [DelegationMethod]
        System.Data.IDataReader IDbCommand.ExecuteReader()
        {
            // CommandBehavior values are ignored; every overload runs the same plain query.
            return ExecuteReader();
        }

        /// <summary>
        /// Executes the CommandText against the Connection, and builds an IDataReader.
        /// </summary>
        /// <param name="behavior">The execute behavior</param>
        /// <returns>An System.Data.IDataReader object</returns>
        public Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDataReader ExecuteReader(System.Data.CommandBehavior behavior)
        {
            // the behaviour can not be overriden
            return ExecuteReader();
        }

        /// <summary>
        /// Strictly implement the ExecuteReader(CommandBehavior behavior) of IDbCommand interface 
        /// </summary>
        /// <param name="behavior">The execute behavior</param>
        [DelegationMethod]
        System.Data.IDataReader IDbCommand.ExecuteReader(System.Data.CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row in the result set returned by the query. 
        /// Extra columns or rows are ignored.
        /// </summary>
        /// <returns>The first column of the first row in the resultset</returns>
        public object ExecuteScalar()
        {
            // The reader is disposed on all paths; a missing row and a DBNull first value both
            // yield null.
            using (System.Data.IDataReader reader = ExecuteReader()) // will lock per excution automatically.
            {
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    return reader.GetValue(0);
                }
            }

            return null;
        }
        /// <summary>
        /// Creates a prepared (or complied) version of the command on the data source
        /// </summary>
        public void Prepare()
        {
        }


        /// <summary>
        /// Returns the DATA_MODEL_CODE values in read order, or null when the query raises a
        /// MisaLor or FDO error, so callers must tell null from an empty list.
        /// </summary>
        public List<string> ReadDocumentModelCodes()
        {
            connection.ValidateConnection();

            using (MultiThreadingLock threadLock = connection.LockCommand(this))
            {
                MgSqlDataReader sqlDataReader = null;
                MgResourceIdentifier mgFeatureSourceIdentifier = null;

                try
                {
                    mgFeatureSourceIdentifier = connection.FeatureSourceResourceIdTranslated;
                    string sqlCommand = "SELECT DATA_MODEL_CODE FROM TB_DATAMODELCODE";
                    sqlDataReader = cmdFeatureService.FeatureService.ExecuteSqlQuery(mgFeatureSourceIdentifier, sqlCommand, null, MgTransaction); 

                    List<string> documentModelCodes = new List<string>();
                    while (sqlDataReader.ReadNext())
                    {
                        string documentModelCode = sqlDataReader.GetString(0);
                        documentModelCodes.Add(documentModelCode);
                    }

                    return documentModelCodes;
                }
                catch (MgFdoException)
                {
                    return null;
                }
                catch (MgException)
                {
                    return null;
                }
                finally
                {
                    if (sqlDataReader != null)
                    {
                        sqlDataReader.Close();
                        sqlDataReader.Dispose();
                    }

                    if (null != mgFeatureSourceIdentifier)
                    {
                        mgFeatureSourceIdentifier.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Write back the resolved data to the parameters that is bounded to this command instance
        /// </summary>
        /// <param name="mgParameters">MisaLor parameter collection.</param>
        private void WriteBackMgBindParameters(MgParameterCollection mgParameters)
        {
            if (mgParameters == null)
            {
                return;
            }

            int mgParameterCount = mgParameters.GetCount();
            for (int i = 0; i < mgParameterCount; i++)
            {
                MgParameter mgParameter = null;
                MgNullableProperty mgOutputProperty = null;

                try
                {
                    mgParameter = mgParameters.GetItem(i);

                    // Input parameters carry no result, so only output, input-output and return
                    // value parameters are written back.
                    if (mgParameter.GetDirection() == MgParameterDirection.Input)
                    {
                        continue;
                    }

                    string paramName = mgParameter.GetName();
                    IDataParameter matchedParameter = null;

                    foreach (Parameter param in Parameters)
                    {
                        // A wrapper name may keep a leading ':' that the MisaLor name lacks, so
                        // both forms are compared ordinally.
                        if (string.Equals(param.ParameterName, paramName, StringComparison.Ordinal)
                            || (param.ParameterName[0] == ':' && string.Equals(param.ParameterName.Substring(1), paramName, StringComparison.Ordinal)))
                        {
                            matchedParameter = param;
                            break;
                        }
                    }

                    if (matchedParameter == null)
                    {
                        continue;
                    }

                    mgOutputProperty = mgParameter.GetProperty();

                    // A null output leaves the wrapper parameter's previous value untouched.
                    if (!mgOutputProperty.IsNull())
                    {
                        if (mgOutputProperty is MgStringProperty)
                        {
                            matchedParameter.Value = ((MgStringProperty)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgByteProperty)
                        {
                            matchedParameter.Value = ((MgByteProperty)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgInt16Property)
                        {
                            matchedParameter.Value = ((MgInt16Property)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgInt32Property)
                        {
                            matchedParameter.Value = ((MgInt32Property)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgInt64Property)
                        {
                            matchedParameter.Value = ((MgInt64Property)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgSingleProperty)
                        {
                            matchedParameter.Value = ((MgSingleProperty)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgDoubleProperty)
                        {
                            matchedParameter.Value = ((MgDoubleProperty)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgDateTimeProperty)
                        {
                            MgDateTime mgDateTime = null;

                            try
                            {
                                mgDateTime = ((MgDateTimeProperty)mgOutputProperty).GetValue();
                                DateTime dateTime = new System.DateTime(mgDateTime.Year, mgDateTime.Month, mgDateTime.Day, mgDateTime.Hour, mgDateTime.Minute, mgDateTime.Second);
                                // MisaLor gives microseconds separately; one microsecond is 10
                                // ticks, so 250 microseconds adds 2500 ticks.
                                matchedParameter.Value = new DateTime(dateTime.Ticks + (mgDateTime.Microsecond * 10)); // 10 ticks == 100ns
                            }
                            finally
                            {
                                if (mgDateTime != null)
                                {
                                    mgDateTime.Dispose();
                                }
                            }

                        }
                        else if (mgOutputProperty is MgGeometryProperty)
                        {
                            MgByteReader mgByteReader = null;

                            try
                            {
                                mgByteReader = ((MgGeometryProperty)mgOutputProperty).GetValue();
                                // The whole geometry stream is read into one buffer of the
                                // reported length before conversion.
                                byte[] mgGeometryBuffer = new byte[mgByteReader.GetLength()];
                                mgByteReader.Read(mgGeometryBuffer, mgGeometryBuffer.Length);
                                matchedParameter.Value = FgfGeometryConverter.BuildGeometry(mgGeometryBuffer);
                            }
                            finally
                            {
                                if (mgByteReader != null)
                                {
                                    mgByteReader.Dispose();
                                }
                            }
                        }
                        else if (mgOutputProperty is MgBooleanProperty)
                        {
                            matchedParameter.Value = ((MgBooleanProperty)mgOutputProperty).GetValue();
                        }
                        else if (mgOutputProperty is MgBlobProperty)
                        {
                            MgByteReader mgByteReader = null;

                            try
                            {
                                mgByteReader = ((MgBlobProperty)mgOutputProperty).GetValue();
                                byte[] mgBlobBuffer = new byte[mgByteReader.GetLength()];
                                mgByteReader.Read(mgBlobBuffer, mgBlobBuffer.Length);
                                matchedParameter.Value = mgBlobBuffer;
                            }
                            finally
                            {
                                if (mgByteReader != null)
                                {
                                    mgByteReader.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // Any output property type not listed stops the write-back for the
                            // remaining parameters.
                            throw new NotImplementedException("Output parameter type");
                        }
                    }
                }
                finally
                {
                    if (mgParameter != null)
                    {
                        mgParameter.Dispose();
                    }

                    if (mgOutputProperty != null)
                    {
                        mgOutputProperty.Dispose();
                    }
                }
            }
        }

        private int ExecuteStoredProcuedureWithoutParameterBinding()
        {
            // For the provider that does not support parameter binding (like ODP).
            // We will need to interpret the input parameters and return value ourselves.
            IDataParameter returnValueParameter = null;
            // commandText itself is changed to end in "(", so calling this twice on one command
            // adds a second "(".
            string statement = commandText = commandText + "(";

            foreach (IDataParameter parameter in Parameters)
            {
                if (parameter.Direction == ParameterDirection.Input)
                {
                    if (parameter.DbType == DbType.String)
                    {
                        // Quotes are doubled so a value like O'Neil becomes 'O''Neil'; a null
                        // string value becomes ''.
                        statement = statement + "'" + (parameter.Value != null ? parameter.Value.ToString()?.Replace("'", "''") : null) + "'";
                    }
                    else if (parameter.Value != null)
                    {
                        statement += FormatNonStringValue(parameter.Value);
                    }

                    statement += ",";
                }
                else if (parameter.Direction == ParameterDirection.ReturnValue)
                {
                    returnValueParameter = parameter;
                }
                else
                {
                    // Output and input-output parameters cannot be read back without binding, so
                    // they are rejected.
                    throw new NotSupportedException("In out parameter when provider does not support parameter binding");
                }

            }
            // Only a trailing comma is removed; with no inputs the text ends with "(" and gets ")"
            // later.
            statement = statement.TrimEnd(',');

            // normally we don't need getting the connection, since it shall be locked in the ExecuteNonQuery
            // but in this function we will need to call ExecuteSqlNonQuery multiple times and we can not lock
            // the connection multiple times.
            MgResourceIdentifier mgFeatureSourceIdentifier = null;
            MgSqlDataReader sqlDataReader = null;
            try
            {
                mgFeatureSourceIdentifier = connection.FeatureSourceResourceIdTranslated;

                if (returnValueParameter == null)
                {
                    // non query call sp which does not have the return value
                    statement = "CALL " + statement;
                    statement += ")";
                    return cmdFeatureService.FeatureService.ExecuteSqlNonQuery(mgFeatureSourceIdentifier, statement, null, MgTransaction);
                }

                // call sp which has a return value
                statement = "SELECT " + statement;
                statement += ") AS FUNCTION_RESULT FROM DUAL";
                sqlDataReader = cmdFeatureService.FeatureService.ExecuteSqlQuery(mgFeatureSourceIdentifier, statement, null, MgTransaction);

                if (sqlDataReader.ReadNext())
                {
                    if (returnValueParameter.DbType == DbType.Int64)
                    {
                        returnValueParameter.Value = sqlDataReader.GetInt64("FUNCTION_RESULT");
                    }
                    else if (returnValueParameter.DbType == DbType.String)
                    {
                        returnValueParameter.Value = sqlDataReader.GetString("FUNCTION_RESULT");
                    }
                    else if (returnValueParameter.DbType == DbType.Decimal)
                    {
                        // A Decimal return value takes the CLR type of the returned property, so
                        // its Value may be short, int, long, double or float.
                        switch (sqlDataReader.GetPropertyType("FUNCTION_RESULT"))
                        {
                            case (int)MgPropertyType.Int16:
                                returnValueParameter.Value = sqlDataReader.GetInt16("FUNCTION_RESULT");
                                break;
                            case (int)MgPropertyType.Int32:
                                returnValueParameter.Value = sqlDataReader.GetInt32("FUNCTION_RESULT");
                                break;
                            case (int)MgPropertyType.Int64:
                                returnValueParameter.Value = sqlDataReader.GetInt64("FUNCTION_RESULT");
                                break;
                            case (int)MgPropertyType.Double:
                                returnValueParameter.Value = sqlDataReader.GetDouble("FUNCTION_RESULT");
                                break;
                            case (int)MgPropertyType.Single:
                                returnValueParameter.Value = sqlDataReader.GetSingle("FUNCTION_RESULT");
                                break;
                            default:
                                throw new InvalidOperationException("Parameter type does not match the input");
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("Not supported type " + returnValueParameter.DbType.ToString());
                    }
                }
            }
            finally
            {
                if (null != mgFeatureSourceIdentifier)
                {
                    mgFeatureSourceIdentifier.Dispose();
                }

                if (sqlDataReader != null)
                {
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                }
            }

            // The return value call always reports 1 affected row, whether or not a row was read.
            return 1;
        }

        private string ResolveParameters()
        {
            string command = commandText;

            foreach (IDataParameter parameter in parameters)
            {
                string parameterValue;

                // DBNull and null both become the unquoted literal NULL, for every DbType.
                if (parameter.Value == System.DBNull.Value || null == parameter.Value)
                {
                    parameterValue = "NULL";
                }
                else
                {
                    parameterValue = parameter.Value.ToString();
                }

                string parameterName = parameter.ParameterName;

                // Names are matched without the ':' prefix, because the pattern adds its own ':'.
                if (parameterName.StartsWith(":", StringComparison.Ordinal)) // remove : char
                {
                    parameterName = parameterName.Substring(1, parameterName.Length - 1);
                }

                if (DbType.String == parameter.DbType)
                {
                    if (parameter.Value != DBNull.Value && null != parameter.Value)
                    {
                        parameterValue = "\'" + (parameterValue ?? string.Empty).Replace("'", "''") + "\'";
                    }

                    // The \b boundaries keep ":id" from matching inside ":idx"; a lambda is used
                    // so '$' in values is not read as a substitution.
                    command = System.Text.RegularExpressions.Regex.Replace(command, @":\b" + parameterName + @"\b", m => parameterValue);
                }
                else if (DbType.Object == parameter.DbType)
                {
                     if (!(parameter.Value is byte[]))
                     {
                         throw new NotImplementedException("non byte[]");
                     }

                     // Sqlite extension for Blob-Literals: eg. x'53514C697465'
                     System.Text.StringBuilder buffer = new System.Text.StringBuilder();
                     buffer.Append("x'");

                     // Each byte becomes two lowercase hex digits, for example 0x4F gives "4f",
                     // high nibble first.
                     foreach (byte bb in (byte[])parameter.Value)
                     {
                         const string hex = "0123456789abcdef";
                         int x = (bb >> 4) & 15;
                         buffer.Append(hex[x]);
                         x = bb & 15;
                         buffer.Append(hex[x]);
                     }

                     buffer.Append('\'');

                    string blobLiteral = buffer.ToString();

                    command = System.Text.RegularExpressions.Regex.Replace(command, @":\b" + parameterName + @"\b", m => blobLiteral);
                }
                else
                {
                    if (parameter.Value != DBNull.Value && null != parameter.Value)
                    {
                        parameterValue = FormatNonStringValue(parameter.Value);
                    }

                    command = System.Text.RegularExpressions.Regex.Replace(command, @":\b" + parameterName + @"\b", m => parameterValue);
                }
            }

            return command;
        }

        /// <summary>
        /// Numbers and booleans are written in the invariant culture; everything else is quoted
        /// with doubled quotes.
        /// </summary>
        internal static string FormatNonStringValue(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.DBNull:
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return "'" + (value.ToString() ?? string.Empty).Replace("'", "''") + "'";
            }
        }


        private MgTransaction MgTransaction
        {
            get
            {
                // Without a feature source transaction, commands run with a null MisaLor
                // transaction.
                if (connection.FeatureSourceBasedTransaction != null)
                {
                    return connection.FeatureSourceBasedTransaction.MgBasedTransaction.MgTransaction;
                }

                return null;
            }
        }
    }
}
