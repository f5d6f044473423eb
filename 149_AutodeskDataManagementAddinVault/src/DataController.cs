using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;
using Autodesk.DataManagement.Addin.Vault.Workflow;
using Autodesk.DataManagement.Addin.Vault.Configuration;

namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The add-in's state for one server connection.
	/// </summary>
	public class DataController
	{
		public DataController()
		{
			CmdManager = new Command.Manager();
		}

		public Options VaultOptions { get; set; }

		public Command.Manager CmdManager { get; private set; }

		/// <summary>
		/// The item handler of the signed-in login; none until a login sets it.
		/// </summary>
		public ItemHandler ItemHandler { get; set; }

		/// <summary>
		/// Whether the add-in works on items: the options support them and the login has an item
		/// handler.
		/// </summary>
		public bool IsItemEnabled
		{
			get { return VaultOptions != null && VaultOptions.SupportItem && ItemHandler != null; }
		}

		/// <summary>
		/// The local folder that the Vault's files are kept in.
		/// </summary>
		public string WorkingFolder { get; set; }

		/// <summary>
		/// Whether the path is the working folder or lies below it; paths compare without regard
		/// to case. False while no working folder is set.
		/// </summary>
		public bool IsUnderWorkingFolder(string path)
		{
			if (string.IsNullOrEmpty(WorkingFolder) || string.IsNullOrEmpty(path))
			{
				return false;
			}
			string folder = WorkingFolder.TrimEnd('\\', '/');
			if (!path.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			return path.Length == folder.Length || path[folder.Length] == '\\' || path[folder.Length] == '/';
		}

		/// <summary>
		/// The connection of the signed-in login; none until a command's sign-in sets it.
		/// </summary>
		public Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection Connection { get; set; }

		/// <summary>
		/// The status of each file under the working folder; files outside it are not the Vault's
		/// and get none.
		/// </summary>
		public IList<IFileStatus> GetFileStatus(IList<IFile> files)
		{
			return files.Where(f => IsUnderWorkingFolder(f.FullName)).Select(GetFileStatus).ToList();
		}

		/// <summary>
		/// What the server holds of the file at the Vault path its local path maps to: the latest
		/// version, its folder, and the version whose content the local copy has. A file outside
		/// the working folder exists in no Vault, and the server is not asked.
		/// </summary>
		public IFileStatus GetFileStatus(IFile file)
		{
			var info = new FileInfo { File = file, Vault = new VaultInfo(Path.GetFileName(file.FullName), Connection == null ? -1 : Connection.UserID) };
			if (!IsUnderWorkingFolder(file.FullName))
			{
				return info;
			}
			if (Connection == null)
			{
				throw new InvalidOperationException("Not signed in.");
			}
			string relative = file.FullName.Substring(WorkingFolder.TrimEnd('\\', '/').Length).Replace('\\', '/');
			string vaultPath = "$" + relative;
			info.Vault.ExpectedPath = vaultPath.Substring(0, vaultPath.LastIndexOf('/'));
			var documents = Connection.WebServiceManager.DocumentService;
			info.Vault.LatestVersion = documents.FindLatestFilesByPaths(new[] { vaultPath }).FirstOrDefault(f => f != null && f.Id > 0);
			if (info.Vault.LatestVersion != null)
			{
				info.Vault.Folder = documents.GetFolderById(info.Vault.LatestVersion.FolderId);
				if (File.Exists(file.FullName))
				{
					int checksum = Autodesk.DataManagement.Client.Framework.Internal.ChecksumUtil.CalcCRC32(
						new Autodesk.DataManagement.Client.Framework.Currency.FilePathAbsolute(file.FullName));
					info.Vault.LocalVersion = documents.FindFilesByPathsAndChecksums(new[] { vaultPath }, new[] { checksum })
						.FirstOrDefault(f => f != null && f.Id > 0);
				}
			}
			return info;
		}

		/// <summary>
		/// The latest version of the file on the server; null when the server has none.
		/// </summary>
		public RemoteFileVersion GetLatestVersion(IFile file)
		{
			var info = (FileInfo)GetFileStatus(file);
			return info.Exists ? new RemoteFileVersion(info.Vault.LatestVersion, info.Vault.Folder) : null;
		}

		/// <summary>
		/// The version of the file that may be consumed in the revision of the local copy; null
		/// when the server has none.
		/// </summary>
		public RemoteFileVersion GetConsumableVersion(IFile file)
		{
			var info = (FileInfo)GetFileStatus(file);
			if (!info.Exists)
			{
				return null;
			}
			long id = info.Vault.GetEffectiveConsumableId();
			var version = id == info.Vault.LatestVersion.Id ? info.Vault.LatestVersion : Connection.WebServiceManager.DocumentService.GetFileById(id);
			return new RemoteFileVersion(version, info.Vault.Folder);
		}
	}
}
