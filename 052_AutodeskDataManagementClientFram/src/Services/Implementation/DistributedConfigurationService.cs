using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	/// <summary>
	/// Caches one configuration manager per server and vault pair and drops it when the connection
	/// is released.
	/// </summary>
	internal class DistributedConfigurationService:IDistributedConfigurationService
	{
		/// <summary>
		/// Case-insensitive keys make differently cased server or vault names share one manager.
		/// </summary>
		private readonly Dictionary<string, IDistributedConfigurationManager> m_services = new Dictionary<string, IDistributedConfigurationManager>(StringComparer.InvariantCultureIgnoreCase);

		public DistributedConfigurationService()
		{
			// hook connection manager release event so that we can manage the disposal of the service.
			ConnectionManager.ConnectionReleased += ConnectionManager_ConnectionReleased;
		}

		public IDistributedConfigurationManager GetManager(Connection conn)
		{
			// service uses server+vault as unique key
			string key = getConnectionKey(conn);
			IDistributedConfigurationManager service;
			lock (m_services)
			{
				if (!m_services.TryGetValue(key, out service))
				{
					// didnt find an existing instance create a new 1 and add it to dictionary
					service = new DistributedConfigurationManager(conn);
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
				IDistributedConfigurationManager service;
				// Nothing is saved here because the manager writes to the server and disk as each
				// change is made.
				if(m_services.TryGetValue(key, out service))
				{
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
