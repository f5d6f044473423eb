using System;
using Autodesk.Map.IM.Data.DAL.Sys;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Sys;

/// <summary>
/// Handles the connection to the topobase database for the system user
/// </summary>
public class SqLiteSysConnection : ISysConnection
{
	private readonly Provider.Connection connection;

	/// <summary>
	/// Initializes a new instance of the SqLiteSysConnection class.
	/// </summary>	
	/// <param name="connection"></param>
	public SqLiteSysConnection(Provider.Connection connection)
	{
		if (connection == null) throw new ArgumentNullException(nameof(connection));

		this.connection = connection;
	}

	/// <summary>
	/// Gets a value indicating whether the user of the connection is a guest
	/// </summary>
	public bool IsGuestUser => false;

	/// <summary>
	/// Gets a value indicating whether the user of the connection is the system user
	/// </summary>
	public bool IsTopobaseSystemUser
	{
		// Each read runs a query; the user counts as the system user only when a table named
		// VERSION exists in the file.
		get
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name='VERSION'";
				using (var system_log = command.ExecuteReader())
				{
					// Read returns true only if at least one row matched.
					return system_log.Read();
				}
			}
		}
	}
}
