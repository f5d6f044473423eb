/*
 * Immutable bundle of connection settings: a required host URL plus optional Windows credentials
 * and an optional client certificate, each exposed read-only.
 */
namespace Autodesk.Connectivity.WebServices {
    using System;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;

    public sealed class VaultWebServiceCreationSettings {
        private readonly string m_hostUrl;
        private readonly NetworkCredential m_windowsNonDefaultCredentials;
        private readonly X509Certificate2 m_clientCertificate;

        public VaultWebServiceCreationSettings(string hostUrl, NetworkCredential windowsNonDefaultCredentials, X509Certificate2 clientCertificate) {
            // Null and empty host URLs are both rejected with ArgumentNullException. Credentials
            // and certificate may be null and are stored exactly as given.
            if (string.IsNullOrEmpty(hostUrl))
                throw new ArgumentNullException("hostUrl");

            this.m_hostUrl = hostUrl;
            this.m_windowsNonDefaultCredentials = windowsNonDefaultCredentials;
            this.m_clientCertificate = clientCertificate;
        }

        public string HostUrl
        {
            get
            {
                return this.m_hostUrl;
            }
        }

        public NetworkCredential WindowsNonDefaultCredentials
        {
            get
            {
                return this.m_windowsNonDefaultCredentials;
            }
        }

        public X509Certificate2 ClientCertificate
        {
            get
            {
                return this.m_clientCertificate;
            }
        }
    }
}
