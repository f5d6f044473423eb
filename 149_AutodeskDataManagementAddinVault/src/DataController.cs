using System;
using Autodesk.DataManagement.Addin.Framework.Utilities;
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
	}
}
