using System.ComponentModel;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Results
{
	/// <summary>
	/// This class holds the results of the SelectVaultFolder Dialog -- Subject to removal -- DO NOT USE
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class SelectVaultFolderResults
	{
		/// <summary>
		/// The constructor - Subject to removal -- DO NOT USE
		/// </summary>
		public SelectVaultFolderResults(Folder selectedFolder, string selectedFolderPath, IEnumerable<Folder> newFolders)
		{
			// Selected folder, its path and the new folders are kept exactly as the dialog passed
			// them.
			SelectedFolder = selectedFolder;
			NewFolders = newFolders;
			SelectedFolderFullName = selectedFolderPath;
		}

		/// <summary>
		/// The selected folder. Part of Dialog Resuls -- Subject to removal -- DO NOT USE
		/// </summary>
		public Folder SelectedFolder { get; private set; }

		/// <summary>
		/// This does not consider virtual folders - Subject to removal -- DO NOT USE
		/// </summary>
		public string SelectedFolderFullName { get; private set; }

		/// <summary>
		/// If the user creates new folders in the dialog, you can use this - Subject to removal -- DO NOT USE
		/// </summary>
		public IEnumerable<Folder> NewFolders { get; private set; }
	}
}
