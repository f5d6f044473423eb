using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
	/// <summary>
	/// Defines all the settings for the create Folder dialog
	/// </summary>
	public class CreateVaultFolderSettings
	{
		private FolderTypeToCreate m_folderType;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateVaultFolderSettings"/> class.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parentFolder">The parent folder.</param>
		public CreateVaultFolderSettings(VDF.Vault.Currency.Connections.Connection conn, Folder parentFolder)
		{
			VaultConnection = conn;
			ParentFolder = parentFolder;

			// With no parent, or a parent that is not a library folder, the default is a normal
			// folder; only a library parent defaults to Library.
			if (ParentFolder == null || false == ParentFolder.IsLibraryFolder)
				m_folderType = FolderTypeToCreate.Folder;
			else
				m_folderType = FolderTypeToCreate.Library;

			OptionsExtensibility = new CreateFolderExtensibilityOptions();
		}

		/// <summary>
		/// possible folder types
        /// </summary>
		public enum FolderTypeToCreate 
		{
			/// <summary>
			/// a normal folder
			/// </summary>
			Folder, 
			/// <summary>
			/// a Library folder
			/// </summary>
			Library
		};

		/// <summary>
		/// Gets and sets the <see cref="VDF.Vault.Currency.Connections.Connection"/> for the dialog.
		/// </summary>
		/// <value>
		/// The vault connection.
		/// </value>
		public VDF.Vault.Currency.Connections.Connection VaultConnection { get; private set; }
		/// <summary>
		/// Gets and sets the caption for the dialog.
        /// </summary>
		public string Caption { get; set; }
		/// <summary>
		/// Gets and sets the parent folder for the new folder to be created. This folder must be a valid parent for the new
		/// folder type.
		/// </summary>
		public Folder ParentFolder { get; private set; }
		/// <summary>
		/// Gets and sets the initial folder name that will be filled in the dialog by default.
        /// </summary>
		public string InitialFolderName { get; set; }
		/// <summary>
		/// Gets and sets the folder type to be created by the dialog. The default value
		/// depends on the value of the <see cref="ParentFolder"/>.
		/// </summary>
		/// <value>
		/// The type of the folder.
		/// </value>
		public FolderTypeToCreate FolderType
		{
			get
			{
				return m_folderType;
			}
			set
			{
				// With no parent folder the assignment is ignored and the type stays Folder.
				if (ParentFolder != null)
				{
					// Under the vault root either type is allowed; anywhere else the type must
					// match the parent, Library under a library folder and Folder under a normal
					// one, or the setter throws.
					if (!ParentFolder.IsVaultRoot)
					{
						if ((value == FolderTypeToCreate.Library && false == ParentFolder.IsLibraryFolder)
							|| (value == FolderTypeToCreate.Folder && ParentFolder.IsLibraryFolder))
							throw new InvalidOperationException(string.Format("The folder type of {0} is not valid for the folder '{1}'" , value.ToString(), ParentFolder.EntityName));
					}
					m_folderType = value;
				}
			}
		}

		/// <summary>
		/// The help context.
		/// </summary>
		public object HelpContext { get; set; }

		/// <summary>
		/// Additional Extensibility Options
		/// </summary>
		public CreateFolderExtensibilityOptions OptionsExtensibility { get; private set; }

		/// <summary>
		/// Defines all the extensibility options
		/// </summary>
		public class CreateFolderExtensibilityOptions
		{
			internal CreateFolderDialog.CreateFolderViewModel ViewModel { get; set; }
		}
	}
}
