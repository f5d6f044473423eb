using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Addin.Framework.Currency
{
	/// <summary>
	/// A file the add-in works on.
	/// </summary>
	public interface IFile
	{
		String Name { get; }

		/// <summary>
		/// The file's local path, which the add-in maps to the Vault through the working folder.
		/// </summary>
		String FullName { get; }
	}

	/// <summary>
	/// What the add-in knows of a file: the file, whether the server holds it and which
	/// operations it may take part in.
	/// </summary>
	public interface IFileStatus
	{
		IFile File { get; }

		bool Exists { get; }

		bool CanParticipateCheckIn { get; }

		bool CanParticipateCheckOut { get; }

		bool CanParticipateUndoCheckOut { get; }
	}

	/// <summary>
	/// A link from a file to a file it uses.
	/// </summary>
	public interface IFileAssociation
	{
		IFile Parent { get; }

		IFile Child { get; }
	}

	/// <summary>
	/// A file and the files it uses, down to the last level.
	/// </summary>
	public interface IFileAssociationGraph
	{
		IFile Root { get; }

		IList<IFile> Files { get; }

		IList<IFileAssociation> Associations { get; }

		IEnumerable<IFileAssociation> GetChildren(IFile parent);
	}

	/// <summary>
	/// A graph built link by link from its root; each file is listed once.
	/// </summary>
	public class FileAssociationGraph : IFileAssociationGraph
	{
		class Association : IFileAssociation
		{
			public IFile Parent { get; set; }
			public IFile Child { get; set; }
		}

		public FileAssociationGraph(IFile root)
		{
			Root = root;
			Files = new List<IFile> { root };
			Associations = new List<IFileAssociation>();
		}

		public IFile Root { get; private set; }

		public IList<IFile> Files { get; private set; }

		public IList<IFileAssociation> Associations { get; private set; }

		public void Add(IFile parent, IFile child)
		{
			foreach (IFile file in new[] { parent, child })
			{
				if (!Files.Contains(file))
					Files.Add(file);
			}
			Associations.Add(new Association { Parent = parent, Child = child });
		}

		public IEnumerable<IFileAssociation> GetChildren(IFile parent)
		{
			return Associations.Where(a => a.Parent == parent);
		}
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

		/// <summary>
		/// The files the command is run on, as the host selected them.
		/// </summary>
		public System.Collections.Generic.IList<IFile> Files { get; set; }

		/// <summary>
		/// What supplies the workflow with its files and options and answers its questions.
		/// </summary>
		public object DataProvider { get; set; }

		/// <summary>
		/// Whether the workflow reports what it did not do; on by default.
		/// </summary>
		public bool ReportResult { get; set; } = true;

		/// <summary>
		/// Whether the workflow may ask the user; when off, every question is answered no.
		/// </summary>
		public bool Interactive { get; set; } = true;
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
