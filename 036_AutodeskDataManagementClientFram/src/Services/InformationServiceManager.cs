/*
 * Hands out one InformationServiceConfiguration per host name, creating it on the first request
 * and returning the cached instance afterwards. HasCachedInformationService reports whether a host
 * has been requested yet.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
    internal class InformationServiceManager : IInformationServiceManager
    {
        public InformationServiceConfiguration GetInformationServiceConfiguration(string hostName)
        {
            if (m_cache.ContainsKey(hostName)) return m_cache[hostName];

            InformationServiceConfiguration isConfiguration = new InformationServiceConfiguration(hostName, false);
            m_cache[hostName] = isConfiguration;
            return isConfiguration;
        }

        public Boolean HasCachedInformationService(string hostName)
        {
            return m_cache.ContainsKey(hostName);
        }

        /// <summary>
        /// Keys compare case-insensitively, so "HOST" and "host" share one cached configuration.
        /// </summary>
        private Dictionary<string, InformationServiceConfiguration> m_cache = new Dictionary<string, InformationServiceConfiguration>(StringComparer.InvariantCultureIgnoreCase);
    }
}
