namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	/// <summary>
	/// Contains the names of the entity classes exposed by the API.
	/// </summary>
	public sealed class EntityClassIds
	{
		/// <summary>
		/// Represents the file entity class.
		/// </summary>
		public const string Files = "FILE";

		/// <summary>
		/// Represents the item entity class.
		/// </summary>
		public const string Items = "ITEM";

		/// <summary>
		/// Represents the change order entity class.
		/// </summary>
		public const string ChangeOrders = "CO";

		/// <summary>
		/// Represents the Discussion Group Message entity class.
		/// </summary>
		public const string ForumMessage = "FRMMSG";

		/// <summary>
		/// Represents the item reference designator entity class.
		/// </summary>
		public const string ItemReferenceDesignators = "ITEMRDES";

		/// <summary>
		/// Represents the folder entity class.
		/// </summary>
		public const string Folder = "FLDR";

		/// <summary>
		/// Represents the link entity class.
		/// </summary>
		public const string Link = "LINK";

		/// <summary>
		/// Represents the custom object entity class.
		/// </summary>
		public const string CustomObject = "CUSTENT";

		/// <summary>
		/// Represents the root folder entity class.
		/// </summary>
		public const string Root = "ROOT";
	}
}
