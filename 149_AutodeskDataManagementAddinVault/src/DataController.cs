using Autodesk.DataManagement.Addin.Vault.Configuration;

namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The add-in's state for one server connection.
	/// </summary>
	public class DataController
	{
		public Options VaultOptions { get; set; }
	}
}
