using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault.Workflow
{
	/// <summary>
	/// What a download does with a file besides fetching it.
	/// </summary>
	[Flags]
	public enum Operations
	{
		None = 0,
		CheckOut = 1,
		OverwriteOlder = 2
	}

	/// <summary>
	/// The options a download runs with; saved with the command as XML.
	/// </summary>
	public class DownloadOptions
	{
		public Operations DefaultAction { get; set; }

		/// <summary>
		/// The comment the files are checked out with.
		/// </summary>
		public string Comment { get; set; }
	}

	/// <summary>
	/// How the download operation is set up by its command.
	/// </summary>
	public class DownloadConfiguration
	{
		/// <summary>
		/// Which files besides the selected ones are downloaded.
		/// </summary>
		public Criteria.AssociationOptions IncludeAssociatedFiles { get; set; }
	}

	/// <summary>
	/// A version of a file on the server, with the folder it is in.
	/// </summary>
	public class RemoteFileVersion
	{
		public RemoteFileVersion(Autodesk.Connectivity.WebServices.File file, Autodesk.Connectivity.WebServices.Folder folder)
		{
			File = file;
			Folder = folder;
		}

		public Autodesk.Connectivity.WebServices.File File { get; private set; }

		public Autodesk.Connectivity.WebServices.Folder Folder { get; private set; }
	}

	/// <summary>
	/// One file to download and what to do with it.
	/// </summary>
	public class DownloadSpec
	{
		public IFile File { get; set; }

		public Operations Action { get; set; }

		/// <summary>
		/// The version to get; null for the latest.
		/// </summary>
		public RemoteFileVersion Version { get; set; }
	}

	/// <summary>
	/// Supplies a download operation with its files and options and answers its questions.
	/// </summary>
	public interface IDownloadProvider
	{
		DownloadConfiguration Configuration { get; set; }
		DownloadOptions Options { get; set; }
		IList<DownloadSpec> Files { get; set; }
		bool CanOverwriteUnsaved(IFile file);
		bool CanOverwriteOlder(IFile file);
		bool CanUpdateProperties(IFile file);
		string Serialize();
		void Deserialize(string data);
	}
}
