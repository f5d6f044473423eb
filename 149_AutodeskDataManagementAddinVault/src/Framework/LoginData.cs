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
	/// Handles the Vault items of one login. Nothing calls it yet; a login keeps it in PerLoginData.
	/// </summary>
	public class ItemHandler
	{
	}
}
