namespace Autodesk.DataManagement.Addin.Framework.Utilities
{
	/// <summary>
	/// The working folder of one login: the Vault folder that maps to a local folder. Nothing reads
	/// its parts yet; a login keeps it in PerLoginData.
	/// </summary>
	public class SingleFolderMapping
	{
	}

	/// <summary>
	/// Handles the Vault items of one login; a login keeps it in PerLoginData and hands it to the
	/// DataController.
	/// </summary>
	public class ItemHandler
	{
		readonly Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_connection;

		public ItemHandler(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection connection)
		{
			m_connection = connection;
		}

		/// <summary>
		/// The item revision an explorer object stands for; null for an object that is no item.
		/// </summary>
		public Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity ToVdfItem(global::Connectivity.Explorer.Framework.IExplorerObject obj)
		{
			var item = obj as global::Connectivity.Explorer.Document.ItemExplorerObject;
			if (item == null || item.Item == null)
			{
				return null;
			}
			return new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.ItemRevision(m_connection, item.Item.Item);
		}
	}
}
