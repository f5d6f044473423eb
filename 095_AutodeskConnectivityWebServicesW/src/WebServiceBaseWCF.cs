namespace Autodesk.Connectivity.WebServices.WCF
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The base of every generated service client: a WCF client of the service contract that also
    /// carries what the web-service layer asks of a client (its address, session, time-out and
    /// certificate).
    /// </summary>
    internal abstract class WebServiceBaseWCF<TChannel> : ClientBase<TChannel>, IWebServiceInternal, IWebServiceClientSettings
        where TChannel : class
    {
        private Func<Session> m_getSession;

        protected WebServiceBaseWCF()
        {
        }

        protected WebServiceBaseWCF(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        protected WebServiceBaseWCF(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        protected WebServiceBaseWCF(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        protected WebServiceBaseWCF(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Takes the Windows credentials and the client certificate of the creation settings, where
        /// they give any.
        /// </summary>
        public void ApplySettings(VaultWebServiceCreationSettings settings)
        {
            if (settings.WindowsNonDefaultCredentials != null)
                ClientCredentials.Windows.ClientCredential = settings.WindowsNonDefaultCredentials;
            if (settings.ClientCertificate != null)
                ClientCredentials.ClientCertificate.Certificate = settings.ClientCertificate;
        }

        public void Initialize(Func<Session> GetSessionFunc)
        {
            m_getSession = GetSessionFunc;
        }

        public Session Session
        {
            get { return m_getSession == null ? null : m_getSession(); }
        }

        public string Url
        {
            get { return Endpoint.Address.Uri.ToString(); }
        }

        /// <summary>
        /// The time a call may take, in milliseconds; it applies to the channel opened after it is set.
        /// </summary>
        public int Timeout
        {
            get { return (int)Endpoint.Binding.SendTimeout.TotalMilliseconds; }
            set
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(value);
                Endpoint.Binding.SendTimeout = timeout;
                Endpoint.Binding.ReceiveTimeout = timeout;
            }
        }

        public bool IgnoreReplicationLag { get; set; }

        public X509Certificate2 ClientCertificate
        {
            get { return ClientCredentials.ClientCertificate.Certificate; }
        }

        public string QueryString { get; set; }

        public string RedirectedTo { get; set; }

        /// <summary>
        /// Closes the channel; one that faulted or cannot close is aborted.
        /// </summary>
        public void Dispose()
        {
            if (State == CommunicationState.Faulted)
            {
                Abort();
                return;
            }
            try
            {
                Close();
            }
            catch (CommunicationException)
            {
                Abort();
            }
            catch (TimeoutException)
            {
                Abort();
            }
        }
    }

    /// <summary>
    /// A service client that takes the credentials of the creation settings.
    /// </summary>
    internal interface IWebServiceClientSettings
    {
        void ApplySettings(VaultWebServiceCreationSettings settings);
    }
}
