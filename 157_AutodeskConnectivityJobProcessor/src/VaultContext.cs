/*
 * Stores the four session values passed to the constructor, vault name, user id, ticket and server
 * base URI, and exposes them through read-only properties, so they cannot change after
 * construction.
 */
using System;

namespace Autodesk.Connectivity.JobProcessor.Extensibility
{
    /// <summary>
    /// Holds the vault name, user, ticket and server address of a session.
    /// </summary>
    public sealed class VaultContext
    {
        private long m_userId;
        private string m_ticket;
        private System.Uri m_remoteBaseUrl;
        private string m_vaultName;

        /// <summary>
        /// Arguments are stored as given, with no null or format checks.
        /// </summary>
        public VaultContext(string vaultName, long userId, string ticket, System.Uri remoteBaseUrl)
        {
            m_vaultName = vaultName;
            m_userId = userId;
            m_ticket = ticket;
            m_remoteBaseUrl = remoteBaseUrl;
        }

        public string VaultName
        {
            get { return m_vaultName; }
        }

        public long UserId
        {
            get { return m_userId; }
        }

        public string Ticket
        {
            get { return m_ticket; }
        }

        public System.Uri RemoteBaseUrl
        {
            get { return m_remoteBaseUrl; }
        }

    }
}
