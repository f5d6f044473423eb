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
	/// What a command or workflow is run with.
	/// </summary>
	public class ExecutionParam
	{
		public ExecutionParam()
		{
		}

		/// <summary>
		/// A run inside the add-in's root, as the host's system events start one.
		/// </summary>
		public ExecutionParam(Vault.Services.Root root)
		{
			Root = root;
		}

		public Vault.Services.Root Root { get; private set; }
	}

	/// <summary>
	/// A document open in the host.
	/// </summary>
	public interface IDocument
	{
	}

	/// <summary>
	/// Whether a command or workflow succeeded; cast to bool for the answer.
	/// </summary>
	public class Result
	{
		public Result(bool success)
		{
			Success = success;
		}

		public bool Success { get; private set; }

		public static explicit operator bool(Result result)
		{
			return result.Success;
		}
	}

	/// <summary>
	/// A sequence of steps that a command or a system event runs.
	/// </summary>
	public abstract class Workflow
	{
		public abstract Result Execute(ExecutionParam param);
	}
}
