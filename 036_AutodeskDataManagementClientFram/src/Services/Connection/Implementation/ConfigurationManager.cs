/*
 * Lazily builds per-connection views of the vault server configuration: entity classes, content
 * source providers and whether revisions are supported. All three are derived from one ServerCfg
 * fetched through the admin service and stored in the shared library cache per vault, so managers
 * for the same vault share a single server call. When the CUSTENT class is read, the custom object
 * definitions from the connection's CustomObjectManager are added as further entity classes.
 * Internal classes added later join the same loaded list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
	using Connection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;

	internal class ConfigurationManager : IConfigurationManager
	{
		/// <summary>
		/// The parameterless constructor is private, so every instance has a connection, which
		/// every server and cache call depends on.
		/// </summary>
		private ConfigurationManager()
		{
		}

		public ConfigurationManager(Connection conn)
		{
			m_conn = conn;
		}

		public EntityClass AddInternalEntityClass(string id, string displayName)
		{
			// Every capability flag is false, including user presentability.
			return AddInternalEntityClass(id, displayName, false, false, false, false, false, false, false, false, false);
		}

		public EntityClass AddInternalEntityClass(string id, string displayName, bool supportsPropertyAdmin, bool supportsCategories, bool supportsRevisions, bool supportsLifecycle, bool supportsContentSourceMappings, bool supportsConstraints, bool supportsEquivalence, bool supportsLinks, bool isUserPresentable)
		{
			// The argument slot that receives the searchable setting in GetEntityClasses is fixed
			// to false here, and the parent id is empty.
			var entityClass = new EntityClass(id, string.Empty, displayName, supportsPropertyAdmin, supportsCategories, supportsRevisions, supportsLifecycle, supportsContentSourceMappings, supportsConstraints, supportsEquivalence, false, supportsLinks, isUserPresentable);
			// Loading first matters because GetEntityClasses returns any non-null list as is;
			// without it the list would hold only internal classes and the server classes would
			// never be loaded.
			if (m_entityClasses == null)
				GetEntityClasses();
			m_entityClasses.Add(entityClass);
			return entityClass;
		}

		/// <summary>
		/// Built once per manager; later calls return the same list object, including any internal
		/// classes added since.
		/// </summary>
		public IEnumerable<EntityClass> GetEntityClasses()
		{
			if (m_entityClasses != null)
				return m_entityClasses;

			m_entityClasses = new List<EntityClass>();
			// These two classes are hidden from users even when the configuration marks them
			// visible.
			string[] builtins = { "LINK", "CUSTENT" };
			foreach (var w in getServerConfigurationCache().EntClassCfgArray)
			{
				// Example: a visible FILE class gives true, while a visible LINK class gives
				// false.
				var isUserPresentable = (w.EntClassPropCfg.Visible) && (!builtins.Contains(w.Id));
				var newClass = new EntityClass(w, isUserPresentable);
				m_entityClasses.Add(newClass);

				// Load the custom object classes
				if (w.Id.Equals("CUSTENT"))
				{
					// Definitions are added only when the connection's manager is this concrete
					// type; otherwise CUSTENT contributes just its own class.
					var ccconn = m_conn.CustomObjectManager as CustomObjectManager;
					if (ccconn != null)
					{
						foreach (var x in ccconn.GetCustomObjectDefinitions())
						{
							// Each definition becomes a child of CUSTENT, copying category,
							// revision and lifecycle support from the CUSTENT class and the
							// remaining flags from its configuration, with property admin off and
							// user presentation on.
							var customent = new EntityClass(x.EntityClassName, w.Id, x.DisplayName, false, newClass.SupportsCategories, newClass.SupportsRevisions, newClass.SupportsLifecycle, w.EntClassPropCfg.CtntSrcMap, w.EntClassPropCfg.Policy, w.EntClassPropCfg.Equiv, w.EntClassPropCfg.Searchable, w.IsLnkTarget, true);
							m_entityClasses.Add(customent);
						}
					}
				}
			}

			return m_entityClasses;
		}

		public EntityClass GetEntityClass(string eclsId)
		{
			// Returns null when no class matches; the comparison is ordinal and case-sensitive.
			return GetEntityClasses().FirstOrDefault(x => x.Id == eclsId);
		}

		public ContentSourceProvider GetContentSourceProvider(string providerSysName)
		{
			var providers = getContentSourceProviders();
			// Returns null for an unknown system name; a null name makes ContainsKey throw.
			return providers.ContainsKey(providerSysName) ? providers[providerSysName] : null;
		}

		public ContentSourceProvider GetContentSourceProvider(long providerId)
		{
			foreach (var x in getContentSourceProviders().Values)
			{
				// Convert -1 to IFilter if we see that value.
				if (x.Id == providerId || (providerId == -1 && x.SystemName == "IFilter"))
				{
					return x;
				}
			}
			return null;
		}

		public IEnumerable<ContentSourceProvider> GetContentSourceProviders()
		{
			// A copy, so callers cannot change the cached dictionary.
			return new List<ContentSourceProvider>(getContentSourceProviders().Values);
		}

		public bool SupportsRevisions
		{
			get
			{
				// Computed once from the behavior list; a value set through the setter replaces it
				// and is never recomputed.
				if (!m_supportsRevisions.HasValue)
				{
					m_supportsRevisions = false;

					foreach (var x in getServerConfigurationCache().BhvArray)
					{
						if (x == BehaviorClassName.Revisions)
						{
							m_supportsRevisions = true;
						}
					}
				}
				return m_supportsRevisions.Value;
			}
			set
			{
				m_supportsRevisions = value;
			}
		}

		public bool SupportsWindowsAuthentication
		{
			get
			{
				// Uses a separate cached configuration keyed by server, not the vault ServerCfg.
				return InformationServiceConfiguration.GetCachedConfiguration(m_conn.Server).IsFacilitySupported("WinAuth");
			}
		}

		public bool SupportsMultiSite
		{
			get
			{
				return InformationServiceConfiguration.GetCachedConfiguration(m_conn.Server).IsFacilitySupported("Multi-Site");
			}
		}

		private Dictionary<string, ContentSourceProvider> getContentSourceProviders()
		{
			if (m_providers != null)
				return m_providers;

			m_providers = new Dictionary<string, ContentSourceProvider>();
			foreach (var x in getServerConfigurationCache().CtntSrcArray)
			{
				// Keyed by system name, so a repeated name keeps the last provider.
				m_providers[x.SysName] = new ContentSourceProvider(
					x.Id, x.SysName, x.DispName, x.ReadSrcArray, x.WriteSrcArray, (SupportedMappingDirection)x.MapDirection, x.ReadProvClsNm, x.WriteProvClsNm, x.IsReg);
			}
			return m_providers;
		}

		private ServerCfg getServerConfigurationCache()
		{
			// The lock makes the check and insert one step; other threads using the cache wait
			// while the server call runs.
			lock (Library.Cache)
			{
				ServerCfg retVal;
				if (Library.Cache.Contains(m_conn, ServerConfigurationCacheKey, ECacheScope.PerVault))
				{
					retVal = Library.Cache.Get(m_conn, ServerConfigurationCacheKey, ECacheScope.PerVault) as ServerCfg;
				}
				else
				{
					retVal = WebServiceManager.AdminService.GetServerConfiguration();
					Library.Cache.Insert(m_conn, ServerConfigurationCacheKey, ECacheScope.PerVault, retVal);
				}
				return retVal;
			}
		}

		private const string ServerConfigurationCacheKey = "ServerConfiguration";
		private Connection m_conn;
		private List<EntityClass> m_entityClasses;
		private Dictionary<string, ContentSourceProvider> m_providers;
		private bool? m_supportsRevisions;

		private WebServiceManager WebServiceManager
		{
			get
			{
				return m_conn.GetWebServiceManagerOrThrow();
			}
		}
	}
}
