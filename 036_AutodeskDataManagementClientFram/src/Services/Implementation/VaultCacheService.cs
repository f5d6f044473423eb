/*
 * Caches values for a Vault connection in the framework cache service, either per vault or per
 * user, under string keys built from the connection's server, vault and user ID. Each inserted
 * entry lists two root keys among its dependencies: the per-vault and the per-user key with an
 * empty suffix. Connection events keep a connection count under the per-vault root key and a
 * marker string under the per-user root key. Every cache call runs under one lock, so the count's
 * read, change and write are never interleaved.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class VaultCacheService : IVaultCacheService
    {
        /// <summary>
        /// Thread-safe lazy lookup, so the cache service is resolved on first use and not while
        /// this object is constructed.
        /// </summary>
        private readonly Lazy<Autodesk.DataManagement.Client.Framework.Services.ICacheService> m_cacheSvc;
        /// <summary>
        /// Shared by the public methods and both event handlers to serialise all cache access.
        /// </summary>
        private readonly object m_cacheLockObj;
        /// <summary>
        /// Marker stored under a connection's per-user root key while that connection is
        /// established.
        /// </summary>
        private const string VAULT_CONNECTION_CACHE_VALUE = "Vault Connection";

        /// <summary>
        /// Keeps its entries in the framework's cache service and follows the connection manager:
        /// an established connection counts towards its vault's entries, a released one evicts its
        /// user's (and the vault's with the last connection).
        /// </summary>
        public VaultCacheService()
        {
            m_cacheLockObj = new object();
            m_cacheSvc = new Lazy<Framework.Services.ICacheService>(() => Runtime.Instance.Services.Get<Framework.Services.ICacheService>(), true);
            // The handlers go through Cache, so the first event may be what resolves the lazy
            // cache service.
            Library.ConnectionManager.ConnectionEstablished += connMgrSvc_ConnectionEstablished;
            Library.ConnectionManager.ConnectionReleased += connMgrSvc_ConnectionReleased;
        }

        /// <summary>
        /// Reads the ConnectionCacheExpiration app setting as a number of minutes; a value of zero
        /// or below yields null.
        /// </summary>
        public static TimeSpan? GetVaultConnectionCacheExpiration()
        {
            TimeSpan? expiration = null;
            int cacheExpirationValue = ConfigurationManager.AppSettings.Get(
                    "ConnectionCacheExpiration", 0
                );

            if (cacheExpirationValue > 0)
            {
                // The constructor takes hours, minutes and seconds, so a setting of 90 gives 1
                // hour 30 minutes.
                expiration = new TimeSpan(0, cacheExpirationValue, 0);
            }
            return expiration;
        }

        #region IVaultCacheService Members

        public bool Contains(Currency.Connections.Connection vltConn, string key, ECacheScope scope)
        {
            if (vltConn == null)
            {
                throw new ArgumentNullException("VaultCacheService method requires a valid VaultConnection param");
            }

            lock (m_cacheLockObj)
            {
                // Builds the same key Insert uses for this scope, so a lookup only finds entries
                // stored with the same scope.
                return Cache.Contains(VaultCacheService.getKey(vltConn, key, scope));
            }
        }

        public object Get(Currency.Connections.Connection vltConn, string key, ECacheScope scope)
        {
            if (vltConn == null)
            {
                throw new ArgumentNullException("VaultCacheService method requires a valid VaultConnection param");
            }

            lock (m_cacheLockObj)
            {
                return Cache.Get(VaultCacheService.getKey(vltConn, key, scope));
            }
        }

        public void Remove(Currency.Connections.Connection vltConn, string key, ECacheScope scope)
        {
            if (vltConn == null)
            {
                throw new ArgumentNullException("VaultCacheService method requires a valid VaultConnection param");
            }

            lock (m_cacheLockObj)
            {
                Cache.Remove(VaultCacheService.getKey(vltConn, key, scope));
            }
        }

        public void Insert(Currency.Connections.Connection vltConn, string key, ECacheScope scope, object current, string[] dependencyKeys, DateTime? absoluteExpiration, TimeSpan? slidingExpiration)
        {
            if (vltConn == null)
            {
                throw new ArgumentNullException("VaultCacheService method requires a valid VaultConnection param");
            }

            // The caller's keys come first, then the root keys, for example "Vault:S:V:" and
            // "Vault:S:V:U:" for server S, vault V and user U.
            List<string> dependsOn = new List<string>();
            if (dependencyKeys != null)
            {
                dependsOn.AddRange(dependencyKeys);
            }
            dependsOn.Add(VaultCacheService.getPerVaultKey(vltConn, string.Empty));
            // Entries of either scope list the per-user root key as a dependency, not just
            // per-user entries.
            dependsOn.Add(VaultCacheService.getPerUserKey(vltConn, string.Empty));

            lock (m_cacheLockObj)
            {
                Cache.Insert(VaultCacheService.getKey(vltConn, key, scope), current, dependsOn.ToArray(), absoluteExpiration, slidingExpiration);
            }
        }

        public void RemoveVaultConnectionCachedItems(Currency.Connections.Connection vltConn, ECacheScope scope)
        {

            if (vltConn == null)
            {
                throw new ArgumentNullException("VaultCacheService method requires a valid VaultConnection param");
            }

            lock (m_cacheLockObj)
            {
                // The per-user root key is always removed; the per-vault root key only for
                // PerVault scope. The connection count is not adjusted here.
                Cache.Remove(getPerUserKey(vltConn, string.Empty));

                if (scope == ECacheScope.PerVault)
                {
                    Cache.Remove(getPerVaultKey(vltConn, string.Empty));
                }
            }
        }
        #endregion

        private Framework.Services.ICacheService Cache
        {
            get { return m_cacheSvc.Value; }
        }

        private void connMgrSvc_ConnectionReleased(object sender, ConnectionEventArgs e)
        {
            lock (m_cacheLockObj)
            {
                // The per-user root key goes first, before the vault's connection count is
                // updated.
                Cache.Remove(getPerUserKey(e.Connection, string.Empty));

                int connCount = 0;
                string perVaultKey = VaultCacheService.getPerVaultKey(e.Connection, string.Empty);
                if (Cache.Contains(perVaultKey))
                {
                    connCount = (int)Cache.Get(perVaultKey);
                }

                // With one connection left, the count goes from 1 to 0, and the per-vault root key
                // is removed.
                connCount--;

                if (connCount == 0)
                {
                    Cache.Remove(perVaultKey);
                }
                else
                {
                    // Stored with no dependencies and no expiration, so only these handlers or an
                    // explicit Remove replace it.
                    Cache.Insert(perVaultKey, connCount, null, null, null);
                }
            }
        }

        private void connMgrSvc_ConnectionEstablished(object sender, ConnectionEventArgs e)
        {
            lock (m_cacheLockObj)
            {
                int connCount = 0;
                string perVaultKey = VaultCacheService.getPerVaultKey(e.Connection, string.Empty);
                if (Cache.Contains(perVaultKey))
                {
                    connCount = (int)Cache.Get(perVaultKey);
                }

                connCount++;
                // A second connection to the same server and vault raises the count from 1 to 2.
                Cache.Insert(perVaultKey, connCount, null, null, null);

                Cache.Insert(getPerUserKey(e.Connection, string.Empty), VaultCacheService.VAULT_CONNECTION_CACHE_VALUE, null, null, null);
            }
        }

        private static string getPerUserKey(Currency.Connections.Connection vltConn, string key)
        {
            // For example, server S, vault V, user 7 and key "k" give "Vault:S:V:7:k".
            return string.Format("Vault:{0}:{1}:{2}:{3}", vltConn.Server, vltConn.Vault, vltConn.UserID, key);
        }

        private static string getPerVaultKey(Currency.Connections.Connection vltConn, string key)
        {
            // Omits the user ID, so all users of the same server and vault share these keys.
            return string.Format("Vault:{0}:{1}:{2}", vltConn.Server, vltConn.Vault, key);
        }

        private static string getKey(Currency.Connections.Connection vltConn, string key, ECacheScope scope)
        {
            // Any scope other than PerUser, PerVault included, maps to the per-vault key.
            switch (scope)
            {
                case ECacheScope.PerUser:
                    return getPerUserKey(vltConn, key);
                default:
                    return getPerVaultKey(vltConn, key);
            }
        }
    }
}
