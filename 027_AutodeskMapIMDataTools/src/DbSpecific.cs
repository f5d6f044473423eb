/*
 * An abstract base for database-specific SQL helpers, with subclasses for Oracle, SQLite and SQL
 * Server that escape literals and detect row-limit syntax. CreateInstance returns an instance the
 * connection supplies; otherwise it picks a subclass from the connection's upper-cased database
 * type name and throws NotImplementedException for any other name.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Data.Tools;

public abstract class DbSpecific : IDbSpecificType
{
	private readonly Connection mConnection;

	private ConnectionTools mConnectionTools;

	public ConnectionTools ConnectionTools
	{
		get
		{
			// ConnectionTools is built on first use and reused after that.
			if (mConnectionTools == null)
			{
				mConnectionTools = new ConnectionTools(Connection);
			}
			return mConnectionTools;
		}
	}

	public Connection Connection => mConnection;

	public DbSpecific(Connection connection)
	{
		mConnection = connection;
	}

	public static DbSpecific CreateInstance(Connection connection)
	{
		DbSpecific outValue = null;
		if (connection.TryGetDbSpecificInstance(out outValue))
		{
			return outValue;
		}
		return Strings.UCase(connection.Identifier.DatabaseType) switch
		{
			"ORACLE" => new DbSpecificOracle(connection), 
			"SQLITE" => new DbSpecificSqLite(connection), 
			"SQL SERVER" => new DbSpecificSqlServer(connection), 
			_ => throw new NotImplementedException($"DB Type '{connection.Identifier.DatabaseType}' not supported."), 
		};
	}

	public abstract string ToSQLValue(string value);

	public abstract bool ContainsLimitStatement(string sql);
}
