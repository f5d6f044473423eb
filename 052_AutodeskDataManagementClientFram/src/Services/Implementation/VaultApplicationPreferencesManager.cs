using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	/// <summary>
	/// Caches one general preferences service per server and vault pair, and saves and drops it
	/// when that connection is released.
	/// </summary>
	internal class VaultApplicationPreferencesManager : IVaultApplicationPreferencesManager
	{
		/// <summary>
		/// Keys compare case-insensitively, so names that differ only in case share one service and
		/// one file.
		/// </summary>
		private readonly Dictionary<string, IApplicationPreferencesService> m_services = new Dictionary<string, IApplicationPreferencesService>(StringComparer.InvariantCultureIgnoreCase);

		public VaultApplicationPreferencesManager()
		{
			// hook connection manager release event so that we can manage the disposal of the service.
			ConnectionManager.ConnectionReleased += ConnectionManager_ConnectionReleased;
		}

		public IApplicationPreferencesService GetVaultPreferences(Connection conn)
		{
			// service uses server+vault as unique key
			string key = getConnectionKey(conn);
			IApplicationPreferencesService service;
			// The lock makes lookup and insert one step, so two services never write the same
			// file.
			lock (m_services)
			{
				if (!m_services.TryGetValue(key, out service))
				{
					// didnt find an existing instance create a new 1 and add it to dictionary
					service = new VaultApplicationPreferencesService(conn.Server, conn.Vault, "Preferences.xml");
					m_services[key] = service;
				}
			}
			return service;
		}

		private void ConnectionManager_ConnectionReleased(object sender, ConnectionEventArgs e)
		{
			string key = getConnectionKey(e.Connection);
			lock(m_services)
			{
				IApplicationPreferencesService service;
				// Save runs before removal so settings are written before the instance is dropped.
				if(m_services.TryGetValue(key, out service))
				{
					// persist settings
					service.Save();
					// remove service it will recreated as needed for new connections
					m_services.Remove(key);
				}
			}
		}
		private static string getConnectionKey(Connection conn)
		{
			return string.Format("{0}:{1}", conn.Server, conn.Vault);
		}
	}
}
