using System;
using System.Security.Cryptography.X509Certificates;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// What all services share: the transport they hand calls to, the session those calls carry,
    /// and the events raised around each call.
    /// </summary>
    public abstract class ServiceBase : IWebService, IDisposable
    {
        internal const string RelativeUrl = "/AutodeskDM/Services";

        private readonly IWebServiceInternal m_webServiceInternal;
        private Session m_session;

        protected ServiceBase(IWebServiceInternal webServiceInternal)
        {
            if (webServiceInternal == null)
                throw new ArgumentNullException("webServiceInternal");
            m_webServiceInternal = webServiceInternal;
            // The web-service extensions start with the first service client of the process.
            WebServiceExtensionLoader.Instance.LoadExtensions();
            // The transport reads the session at each call, so a later sign-in reaches it.
            m_webServiceInternal.Initialize(() => m_session);
            AllowInvokeEvents = true;
        }

        public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents;
        public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents;

        /// <summary>
        /// Whether command events (restrictions, pre and post handlers) run around calls.
        /// </summary>
        public bool AllowInvokeEvents { get; set; }

        public WebServiceManager WebServiceManager { get; internal set; }

        /// <summary>
        /// Services that work before sign-in override this with false.
        /// </summary>
        protected virtual bool RequireLicense
        {
            get { return true; }
        }

        public Session Session
        {
            get { return m_session; }
            set { m_session = value; }
        }

        public Session CurrentlySetSession
        {
            get { return m_session; }
        }

        public string Url
        {
            get { return m_webServiceInternal.Url; }
        }

        public string QueryString
        {
            get { return m_webServiceInternal.QueryString; }
            set { m_webServiceInternal.QueryString = value; }
        }

        public int Timeout
        {
            get { return m_webServiceInternal.Timeout; }
            set { m_webServiceInternal.Timeout = value; }
        }

        public bool IgnoreReplicationLag
        {
            get { return m_webServiceInternal.IgnoreReplicationLag; }
            set { m_webServiceInternal.IgnoreReplicationLag = value; }
        }

        public X509Certificate2 ClientCertificate
        {
            get { return m_webServiceInternal.ClientCertificate; }
        }

        /// <summary>
        /// A sign-in hands its session on, so the service's later calls carry it.
        /// </summary>
        protected void OnSetSession(Session session)
        {
            m_session = session;
        }

        internal void PreInvokeEvent(WebServiceInvokeEventArgs args)
        {
            var handler = PreInvokeEvents;
            if (handler != null)
                handler(this, args);
        }

        internal void PostInvokeEvent(WebServiceInvokeEventArgs args)
        {
            var handler = PostInvokeEvents;
            if (handler != null)
                handler(this, args);
        }

        public void Dispose()
        {
            m_webServiceInternal.Dispose();
        }
    }
}
