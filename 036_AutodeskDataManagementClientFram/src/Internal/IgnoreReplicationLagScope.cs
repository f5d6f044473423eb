using System;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Makes the web services ignore replication lag until disposed, then restores the previous
    /// setting, so reads inside see the current server data.
    /// </summary>
    internal sealed class IgnoreReplicationLagScope : IDisposable
    {
        private readonly WebServiceManager m_webServiceManager;
        private readonly bool m_previous;

        public IgnoreReplicationLagScope(WebServiceManager webServiceManager)
        {
            m_webServiceManager = webServiceManager;
            m_previous = webServiceManager.IgnoreReplicationLag;
            webServiceManager.IgnoreReplicationLag = true;
        }

        public void Dispose()
        {
            m_webServiceManager.IgnoreReplicationLag = m_previous;
        }
    }
}
