/*
 * Forwards every property get/set and the Initialize call to the instance returned by the abstract
 * WebServiceInternal property, so a derived class decides which service object receives them.
 * Dispose follows the standard pattern: the public method calls the protected overload with true,
 * then suppresses finalization.
 */
namespace Autodesk.Connectivity.WebServices.WCF
{
    using System.Security.Cryptography.X509Certificates;

    internal abstract class WebServiceClientWrapperBase : IWebServiceInternal, System.IDisposable
    {
        /// <summary>
        /// Read afresh on every forwarded access rather than cached here, so a derived class may
        /// hand back a different instance between calls.
        /// </summary>
        protected abstract IWebServiceInternal WebServiceInternal { get; }

        public string Url
        {
            get { return WebServiceInternal.Url; }
        }

        public string QueryString
        {
            get { return WebServiceInternal.QueryString; }
            set { WebServiceInternal.QueryString = value; }
        }

        public string RedirectedTo
        {
            get { return WebServiceInternal.RedirectedTo; }
            set { WebServiceInternal.RedirectedTo = value; }
        }

        public int Timeout
        {
            get { return WebServiceInternal.Timeout; }
            set { WebServiceInternal.Timeout = value; }
        }

        public bool IgnoreReplicationLag
        {
            get { return WebServiceInternal.IgnoreReplicationLag; }
            set { WebServiceInternal.IgnoreReplicationLag = value; }
        }

        public Session Session
        {
            get { return WebServiceInternal.Session; }
        }

        public X509Certificate2 ClientCertificate
        {
            get { return WebServiceInternal.ClientCertificate; }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Receives true from the public Dispose; derived classes decide what to release for each
        /// value.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        public void Initialize(System.Func<Session> GetSessionFunc)
        {
            WebServiceInternal.Initialize(GetSessionFunc);
        }
    }
}
