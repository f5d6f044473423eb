namespace Autodesk.DataManagement.Addin.Vault.Model
{
	/// <summary>
	/// Browsing the Vault's folders over the connection of the data controller, starting at the
	/// given folder (the root when null).
	/// </summary>
	public class VaultFolderNavigationModel
	{
		public VaultFolderNavigationModel(DataController dataController, Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder initialFolder)
		{
			DataController = dataController;
			InitialFolder = initialFolder;
		}

		public DataController DataController { get; private set; }

		public Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder InitialFolder { get; private set; }
	}
}
