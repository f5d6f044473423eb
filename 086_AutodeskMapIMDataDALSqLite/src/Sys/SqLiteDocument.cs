using System;
using System.IO;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Sys;

/// <summary>
/// SqLite Document for User
/// </summary>
public class SqLiteDocument : IDocument
{
	private readonly Data.Sys.Document document;

	/// <summary>
	/// Initializes a new instance of the SqLiteDocument
	/// </summary>
	/// <param name="document">The document where this implementation is defined for</param>
	public SqLiteDocument([NotNull] Data.Sys.Document document)
	{
		if (document == null) throw new ArgumentNullException(nameof(document));

		this.document = document;
	}

	/// <summary>
	/// Drop this document
	/// </summary>
	public void Drop(Provider.Connection connection)
	{
		// An open connection of this document holds the database file, so it is closed and
		// disposed before the file is deleted.
		if (document.TBConnectionIsOpen)
		{
			document.TBConnection.Close();
			document.TBConnection.Dispose();
		}
		// The cast assumes the document was opened through a SQLite identifier; any other
		// identifier type throws InvalidCastException here.
		Provider.ConnectionIdentifier.SQLite connectionIdentifier = (Provider.ConnectionIdentifier.SQLite)document.SimpleTBConnection.Identifier;

		FileInfo fileInfo = new FileInfo(connectionIdentifier.FileName);

		//Check for write permission, but DO NOT lock the file since this may happen while an other connection still has it locked which could cause an exception and the task to fullfill would be not possible
		if (!fileInfo.IsWriteable())
		{
			// The check only reads permissions and does not open the file, so it cannot fail just
			// because another connection still has the file locked.
			throw new Exception.DbException.InsufficientDbPrivilegesException(
				string.Format(Properties.Resources.ExceptionTextInsufficientPrivileges, connectionIdentifier.FileName),
				new UnauthorizedAccessException(), string.Empty);
		}

		// Delete failures are mapped to database exceptions: an IOException means the file is
		// still in use, and security or access errors mean missing privileges.
		try
		{
			fileInfo.Delete();
		}
		catch (IOException ioE)
		{
			throw new Exception.DbException.ResourceBusyException(
				string.Format(Properties.Resources.ExceptionTextDeleteFileInUse, connectionIdentifier.FileName), ioE);
		}
		catch (System.Security.SecurityException secE)
		{
			throw new Exception.DbException.InsufficientDbPrivilegesException(
				string.Format(Properties.Resources.ExceptionTextInsufficientPrivileges, connectionIdentifier.FileName),
				secE, string.Empty);
		}
		catch (UnauthorizedAccessException uaE)
		{
			throw new Exception.DbException.InsufficientDbPrivilegesException(
				string.Format(Properties.Resources.ExceptionTextInsufficientPrivileges, connectionIdentifier.FileName),
				uaE, string.Empty);
		}
	}

	/// <summary>
	/// Gets a ConnectionIdentifier for this SysConnection
	/// </summary>
	/// <param name="sysConnection">the SysConnection of which a ConnectionIdentifier is retrieved</param>
	/// <param name="identifier">ConnectionIdentifier of the current (global) connection</param>
	/// <returns></returns>
	[NotNull]
	public Provider.ConnectionIdentifier GetConnectionIdentifier([NotNull] Data.Sys.SysConnection sysConnection, [NotNull] Provider.ConnectionIdentifier identifier)
	{
		// Both arguments are validated even though the identifier is returned unchanged, so
		// callers get the same contract as other providers.
		if (sysConnection == null) throw new ArgumentNullException(nameof(sysConnection));
		if (identifier == null) throw new ArgumentNullException(nameof(identifier));

		// for SQLite user the FileName is in the ConnectionIdentifier, so the existing one is kept
		return identifier;
	}

	/// <summary>
	/// Sets a ConnectionIdentifier for the Connection of this SysConnection
	/// </summary>
	/// <param name="sysConnection">the SysConnection of which a ConnectionIdentifier is retrieved</param>
	/// <param name="identifier">ConnectionIdentifier of the current (global) connection</param>
	/// <returns></returns>
	[NotNull]
	public Provider.ConnectionIdentifier SetConnectionIdentifier([NotNull] Data.Sys.SysConnection sysConnection, [NotNull] Provider.ConnectionIdentifier identifier)
	{
		// Setting the identifier changes nothing, because for SQLite the file name already lives
		// in the identifier.
		if (sysConnection == null) throw new ArgumentNullException(nameof(sysConnection));
		if (identifier == null) throw new ArgumentNullException(nameof(identifier));
		return identifier;
	}


	/// <summary>
	/// Update the document object with the new parameters
	/// </summary>
	/// <param name="connectionIdentifier"></param>
	public void Update([NotNull] Provider.ConnectionIdentifier connectionIdentifier)
	{
	}
}
