using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
	using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
	using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;
	using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
	using Autodesk.Map.IM.Exception;
	using Autodesk.Map.IM.Exception.DbException;
	using JetBrains.Annotations;
	using log4net;

	/// <summary>
	/// Base database factory for FDO
	/// </summary>
	internal abstract class FdoDbFactory : CommonDbFactory
	{
		/// <summary>
		/// Set on first access to Log.
		/// </summary>
		[CanBeNull] private ILog log;

		/// <summary>
		/// Database provider specific exception handling method.
		/// </summary>
		/// <param name="wrapperException">The FE wrapper exception. This will not be <see langword="null"/>.</param>
		/// <param name="data">The exception information</param>
		/// <param name="exArgs">Additional arguments</param>
		/// <returns>Specific exception.</returns>
		[CanBeNull]
		protected abstract System.Exception GetFdoSpecificException ([NotNull] FeatureServiceWrapperException wrapperException, ExceptionData data, params object[] exArgs);

		[NotNull]
		protected ILog Log
		{
			get
			{
				// Created lazily from the runtime type, so log entries are named after the
				// concrete provider factory, not this base class.
				if (null == this.log)
					this.log = LogManager.GetLogger (this.GetType ());
				return this.log;
			}
		}

		/// <summary>
		/// Creates a provider specific connection
		/// </summary>
		/// <param name="identifier">Holds the info that identifies a database.</param>
		/// <param name="pooling">Whether to use pooling. This will not be <see langword="null"/>.</param>
		/// <returns>A provider specific connection</returns>
		protected override CommonConnection CreateConnection (ConnectionIdentifier identifier, bool pooling)
		{
			if (identifier == null)
				throw new ArgumentNullException ("identifier");
			return new FdoConnection (identifier, pooling);
		}

		/// <summary>
		/// Creates a provider specific command based on a connection.
		/// </summary>
		/// <param name="commandText">Sql query</param>
		/// <param name="connection">Fds connection</param>
		/// <returns>a provider specific command (Oracle, SqlServer, Fdo)</returns>
		protected override CommonCommand CreateCommand (string commandText, CommonConnection connection)
		{
			if (commandText == null)
				throw new ArgumentNullException ("commandText");
			if (connection == null)
				throw new ArgumentNullException ("connection");
			// Every factory method checks for null first, then for disposal, then for the concrete
			// Fdo type. A disposed object of the wrong type therefore reports
			// ObjectDisposedException.
			if (connection.IsDisposed)
				throw new ObjectDisposedException ("connection", "The connection object is disposed.");

			FdoConnection fdoConnection = connection as FdoConnection;
			if (fdoConnection == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidConnectionType);

			return new FdoCommand (commandText, fdoConnection);
		}

		protected override CommonDataParameter CreateDataParameter ()
		{
			return new FdoDataParameter (this);
		}
		protected override CommonDataParameter CreateDataParameter (DataParameter.ParameterValues values)
		{
			if (values == null)
				throw new ArgumentNullException ("values");

			return new FdoDataParameter (this, values);
		}

		/// <summary>
		/// Creates a provider specific data parameter collection of a command
		/// </summary>
		/// <param name="command">Fds command</param>
		/// <returns>A provider specific data parameter collection (Oracle, SqlServer, Fdo)</returns>
		protected override CommonDataParameterCollection CreateDataParameterCollection (CommonCommand command)
		{
			if (command == null)
				throw new ArgumentNullException ("command");

			if (command.IsDisposed)
				throw new ObjectDisposedException ("command", "The command object is disposed.");

			FdoCommand fdoCommand = command as FdoCommand;
			if (fdoCommand == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidCommandType, "command");

			return new FdoDataParameterCollection (fdoCommand);
		}

		/// <summary>
		/// Creates a provider specific data adapter based on a select command and a connection
		/// </summary>
		/// <param name="selectCommand">Sql query</param>
		/// <param name="connection">Fds connection</param>
		/// <returns>A provider specific data adapter (Oracle, SqlServer, Fdo)</returns>
		protected override CommonDataAdapter CreateDataAdapter (string selectCommand, CommonConnection connection)
		{
			if (selectCommand == null)
				throw new ArgumentNullException ("selectCommand");
			if (connection == null)
				throw new ArgumentNullException ("connection");
			if (connection.IsDisposed)
				throw new ObjectDisposedException ("connection", "The connection object is disposed.");

			FdoConnection fdoConnection = connection as FdoConnection;
			if (fdoConnection == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidConnectionType, "connection");

			return new FdoDataAdapter (selectCommand, fdoConnection);
		}

		/// <summary>
		/// Creates a provider specific command based on an select command
		/// </summary>
		/// <param name="selectCommand">Fds command</param>
		/// <returns>A provider specific data adapter (Oracle, SqlServer, Fdo)</returns>
		protected override CommonDataAdapter CreateDataAdapter (CommonCommand selectCommand)
		{
			if (selectCommand == null)
				throw new ArgumentNullException ("selectCommand");
			if (selectCommand.IsDisposed)
				throw new ObjectDisposedException ("selectCommand", "The command object is disposed.");

			FdoCommand fdoCommand = selectCommand as FdoCommand;
			if (fdoCommand == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidCommandType, "selectCommand");

			return new FdoDataAdapter (fdoCommand);
		}

		/// <summary>
		/// Creates a provider specific command builder based on a data adapter
		/// </summary>
		/// <param name="dataAdapter">Fds data adapter</param>
		/// <returns>A provider specific command builder (Oracle, SqlServer, Fdo)</returns>
		protected override CommonCommandBuilder CreateCommandBuilder (CommonDataAdapter dataAdapter)
		{
			if (dataAdapter == null)
				throw new ArgumentNullException ("dataAdapter");
			if (dataAdapter.IsDisposed)
				throw new ObjectDisposedException ("dataAdapter", "The data adapter object is disposed.");

			FdoDataAdapter fdoDataAdapter = dataAdapter as FdoDataAdapter;
			if (fdoDataAdapter == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidDataAdapterType);

			return new FdoCommandBuilder (fdoDataAdapter);
		}

		protected override IUpdateCommand CreateUpdateCommand (CommonConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");

			if (connection.IsDisposed)
				throw new ObjectDisposedException ("connection", "The connection object is disposed.");

			FdoConnection fdoConnection = connection as FdoConnection;
			if (fdoConnection == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidConnectionType);

			// The edit command gets both the common connection and its underlying ADO connection;
			// the feature-service command is built on the latter.
			return new UpdateCommand (connection, FeatureServiceCommandFactory.CreateUpdate (connection, fdoConnection.AdoNetConnection));
		}

		protected override IInsertCommand CreateInsertCommand (CommonConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");

			if (connection.IsDisposed)
				throw new ObjectDisposedException ("connection", "The connection object is disposed.");

			FdoConnection fdoConnection = connection as  FdoConnection;
			if (fdoConnection == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidConnectionType);

			return new InsertCommand (connection, FeatureServiceCommandFactory.CreateInsert (connection, fdoConnection.AdoNetConnection));
		}

		protected override IDeleteCommand CreateDeleteCommand (CommonConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");

			if (connection.IsDisposed)
				throw new ObjectDisposedException ("connection", "The connection object is disposed.");

			FdoConnection fdoConnection = connection as FdoConnection;
			if (fdoConnection == null)
				throw new ArgumentException (Properties.Resources.ExceptionTextInvalidConnectionType);

			return new DeleteCommand (connection, FeatureServiceCommandFactory.CreateDelete (connection, fdoConnection.AdoNetConnection));
		}

		/// <remarks>
		/// If the <paramref name="ex"/> denotes a <see cref="BulkFeatureServiceWrapperException"/> or <see cref="BulkStatementFailedException"/>, <see langword="null"/> is returned.
		/// <para>
		/// If the <paramref name="ex"/> isn't a <see cref="FeatureServiceWrapperException"/>, <see langword="null"/> is returned.
		/// </para>
		/// <para>
		/// Otherwise calls the implementor provided <see cref="GetFdoSpecificException"/> method and evaluates the returned value:
		/// <list type="bullet">
		/// <item>if the return value isn't <see langword="null"/> and is also a <see cref="DatabaseException"/>,
		/// there will be determined values for <see cref="string"/> ServerVersion
		/// and <see cref="ICollection{T}"/> <see cref="Autodesk.Map.IM.DataAccessLayer.DataModelCode"/> then.
		/// If all these values have been determined successfully, the exception will be flagged appropriately and returned.</item>
		/// <item>Otherwise the return value isn't a database exception and will be returned.</item>
		/// </list>
		/// </para>
		/// <para>
		/// All caught exceptions will be logged at debug level.
		/// </para>
		/// </remarks>
		/// <inheritdoc />
		[CanBeNull]
		protected override System.Exception GetSpecificException (System.Exception ex, ExceptionData data, params object[] exArgs)
		{
			if (null == ex)
				throw new ArgumentNullException ("ex");

			// Bulk exceptions are excluded before the wrapper cast, so they return null even when
			// they are also wrapper exceptions.
			if (ex is BulkFeatureServiceWrapperException || ex is BulkStatementFailedException)
				return null;

			FeatureServiceWrapperException wrapperException = ex as FeatureServiceWrapperException;
			// Exceptions that don't come from the feature-service wrapper are not translated here;
			// null leaves them to the caller.
			if (null == wrapperException)
				return null;

			// The subclass may return null or any exception type. Only DatabaseException results
			// get server details attached.
			System.Exception specificException = GetFdoSpecificException (wrapperException, data, exArgs);
			var dbException = specificException as DatabaseException;

			if (null != dbException)
			{
				this.SetDatabaseExceptionDetails (dbException, data);

				// These three exceptions mean there is no usable user or connection, so no server
				// version or model codes are read from it.
				if (!(dbException is UserDoesNotExistException) && !(dbException is DatabaseConnectivityException) && !(dbException is NotConnectedToDbException))
				{
					dbException.ServerVersion = ReadServerVersion (data);
					dbException.DataModelCodes = ReadDocumentModelCodes (data);
				}
			}

			// Logged at debug level even when no specific exception was produced; then
			// specificException is null.
			Log.Debug ("The following database exception occurred while executing a SQL statement.", specificException);
			return specificException;
		}

		[CanBeNull]
		protected static string ReadServerVersion ([NotNull] ExceptionData data)
		{
			FdoConnection conn = data.Connection as FdoConnection;
			// Returns null unless the connection is an open FdoConnection with an underlying ADO
			// connection.
			if (conn == null || conn.IsDisposed || !conn.IsOpen || conn.AdoNetConnection == null)
				return null;

			try
			{
				return conn.GetServerVersion ();
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		[CanBeNull]
		protected static List<string> ReadDocumentModelCodes ([NotNull] ExceptionData data)
		{
			FdoConnection conn = data.Connection as FdoConnection;

			if (conn == null || conn.IsDisposed || !conn.IsOpen || conn.AdoNetConnection == null)
				return null;

			try
			{
				// A separate command is created for the lookup and disposed afterwards. Failures
				// yield null, as for the server version.
				using (IDbCommand dbCommand = conn.AdoNetConnection.CreateCommand ())
					return dbCommand.ReadDocumentModelCodes ();
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		[Obsolete ("This was an Oracle specific implementation.")]
		protected void SetDatabaseExceptionDetails ([NotNull] DatabaseException ex, ExceptionData data, [CanBeNull] string serverVersion, [CanBeNull] List<string> dmcList, long? nativeErrorCode, IMExceptionCaller? caller, [CanBeNull] string serverMessage, [CanBeNull] string[] serverParameters, int? invalidSymbolOffset)
		{
			if (null == ex)
				throw new ArgumentNullException ("ex");

			// ServerVersion and DataModelCodes are set after the two-argument overload, so the
			// values passed in win. Missing nullable arguments become 0 or the enum default.
			this.SetDatabaseExceptionDetails (ex, data);

			ex.ServerVersion = serverVersion;
			ex.DataModelCodes = dmcList;
			ex.SetJavaExceptionDetails (caller.GetValueOrDefault (), nativeErrorCode.GetValueOrDefault (), serverMessage,
			                            serverParameters, invalidSymbolOffset.GetValueOrDefault ());
		}
	}
}
