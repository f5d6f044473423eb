/*
 * Points the shared application preferences store at a file kept separately for each server and
 * vault, so each connection's settings persist on their own under the application configuration
 * folder.
 */
using System.IO;
using System.Timers;

using static Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation;
using AForms = Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	internal class VaultApplicationPreferencesService : ApplicationPreferencesService
	{
		private string m_serverName;
		private string m_vaultName;
		private string m_partialFileName;

		// make default ctor private to ensure ctor that forces creation of servre/vault preferences file
		private VaultApplicationPreferencesService()
		{
		}
		/// <summary>
		/// Keeps the three names only; they are used to build the file path in
		/// getPersistentFileName.
		/// </summary>
		public VaultApplicationPreferencesService(string serverName, string vaultName, string partialFileName)
		{
			m_serverName = serverName;
			m_vaultName = vaultName;
			m_partialFileName = partialFileName;
		}

		/// <summary>
		/// Gives ApplicationFolderPath\Servers\&lt;server&gt;\Vaults\&lt;vault&gt;\&lt;partial
		/// name&gt;, for example ending in GridConfiguration.xml for grid preferences. Only the
		/// server name goes through FixFolderName; the vault name is used unchanged.
		/// </summary>
		protected override FilePathAbsolute getPersistentFileName()
		{
			// sample file path: vaultsettings\xml\Servers\ServerName\Vaults\VaultName\DocRelatedProperties.xml
			// where xml is the application configuration folder
			string serverPath = string.Format(@"Servers\{0}\Vaults\{1}", WebServiceManager.Internal.FixFolderName(m_serverName), m_vaultName);
			return new FilePathAbsolute(System.IO.Path.Combine(System.IO.Path.Combine(Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.ApplicationFolderPath.FullPath, serverPath), m_partialFileName));
		}

	}
}
