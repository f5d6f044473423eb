using System;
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
	}
}
