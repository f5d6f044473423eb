using System;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// A file the add-in works on.
	/// </summary>
	public interface IFile
	{
		String Name { get; }
	}

	/// <summary>
	/// An entity held on the server.
	/// </summary>
	public interface IRemoteEntity
	{
		String Id { get; }
	}

	/// <summary>
	/// What a command is run with.
	/// </summary>
	public class ExecutionParam
	{
	}
}
