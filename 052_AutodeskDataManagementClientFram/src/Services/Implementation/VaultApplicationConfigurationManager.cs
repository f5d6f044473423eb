using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	/// <summary>
	/// This class enables us to hook-up custom providers to our existing dialogs
	/// </summary>
	public class VaultApplicationConfigurationManager : IVaultApplicationConfigurationManager
	{
		/// <summary>
		/// GoTo Provider allows you to hook-up a custom GoTo Provider for custom goto functionality in some dialogs
		/// </summary>
		public ICustomGoToProvider CustomGoToProvider { get; set; }

		/// <summary>
		/// ExportProvider allows you to hook-up a custom export provider to our existing dialogs
		/// </summary>
		public ICustomExportProvider CustomExportProvider { get; set; }
	}
}
