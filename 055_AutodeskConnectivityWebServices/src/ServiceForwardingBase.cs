/*
 * Generic base for the service forwarders. It keeps the one wrapped service instance of type T and
 * passes every shared web service setting, event subscription and discovery call to it. The
 * constructor stores the instance once in a readonly field, and ForwardTo exposes it to derived
 * classes, which forward their own service calls through it. Every property getter and setter here
 * reads or writes the wrapped object. Setting Url, Timeout, Credentials or SecurityHeader on a
 * forwarder therefore changes the wrapped service, and this class keeps no copy of those values.
 */
namespace Autodesk.Connectivity.WebServices
{
	using System;
	using System.Xml.Serialization;
	using System.Security.Cryptography.X509Certificates;

	using Autodesk.Connectivity.Explorer.ExtensibilityTools;
	using Autodesk.Connectivity.WebServicesTools;

	
	using Autodesk.Connectivity.WebServices.Util;
    using Microsoft.Web.Services3;

    /// <summary>
    /// This class is the base for all the ____ServiceProxy.cs files.  
    /// 
    /// It implements methods that exist in all the service proxy classes 
    /// in the same way.
    /// </summary>
    public abstract class ServiceForwardingBase<T>: IWebService, IWebServiceCurrentSecurityHeader
        where T: IWebService, IWebServiceCurrentSecurityHeader
    {
        /// <summary>
        /// Readonly, so the wrapped service is fixed for the forwarder's lifetime. Being private,
        /// derived classes reach it only through ForwardTo.
        /// </summary>
        readonly T m_forwardTo;
        protected T ForwardTo { get { return m_forwardTo; } }

        protected ServiceForwardingBase(T forwardTo)
        {
            // Rejecting null here lets ForwardTo and every delegating member below use the field
            // without their own null checks.
            if (forwardTo == null)
                throw new ArgumentNullException("forwardTo");

            m_forwardTo = forwardTo;
        }

        #region IWebService Members

        public virtual SecurityHeader SecurityHeader {
            get
            {
                return m_forwardTo.SecurityHeader;
            }
            set
            {
                m_forwardTo.SecurityHeader = value;
            }
        }

        public virtual string Url {
            get { return m_forwardTo.Url; }
            set { m_forwardTo.Url = value; }
        }

        public virtual int Timeout {
            get { return m_forwardTo.Timeout; }
            set { m_forwardTo.Timeout = value; }
        }

        public virtual System.Security.Cryptography.X509Certificates.X509CertificateCollection ClientCertificates
        {
            get { return m_forwardTo.ClientCertificates; }
        }

        /// <summary>
        /// Unlike its neighbours, this property is not virtual, so derived classes cannot override
        /// it.
        /// </summary>
        public bool AllowInvokeEvents
        {
            get { return m_forwardTo.AllowInvokeEvents; }
            set { m_forwardTo.AllowInvokeEvents = value; }
        }


        /// <summary>
        /// The cast selects the IWebService event on the wrapped object, so handlers are stored
        /// there rather than in this class. Removal must pass the same delegate that was added.
        /// </summary>
        public virtual event System.EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents {
            add {
                ((IWebService)m_forwardTo).PreInvokeEvents += value;
            }
            remove
            {
                ((IWebService)m_forwardTo).PreInvokeEvents -= value;
            }
        }
        /// <summary>
        /// Routes subscriptions to the wrapped object the same way as PreInvokeEvents.
        /// </summary>
        public virtual event System.EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents {
            add
            {
                ((IWebService)m_forwardTo).PostInvokeEvents += value;
            }
            remove {
                ((IWebService)m_forwardTo).PostInvokeEvents -= value;
            }
        }

        #endregion

        #region IWebServiceCurrentSecurityHeader Members

        /// <summary>
        /// Getter only; it reports the wrapped object's value.
        /// </summary>
        public virtual SecurityHeader CurrentlySetSecurityHeader {
            get { return m_forwardTo.CurrentlySetSecurityHeader; }
        }

        #endregion

        public virtual WebServiceManager WebServiceManager
        {
            get { return m_forwardTo.WebServiceManager; }

            set { m_forwardTo.WebServiceManager = value; }
        }

        /// <summary>
        /// Discovery runs on the wrapped object, and this class adds nothing around it.
        /// </summary>
        public virtual void Discover()
        {
            m_forwardTo.Discover();
        }

        public virtual bool UseDefaultCredentials
        {
            get { return m_forwardTo.UseDefaultCredentials; }

            set { m_forwardTo.UseDefaultCredentials = value; }
        }

        public virtual System.Net.ICredentials Credentials
        {
            get { return m_forwardTo.Credentials; }

            set { m_forwardTo.Credentials = value; }
        }

        public virtual bool RequireMtom
        {
            get { return m_forwardTo.RequireMtom; }

            set { m_forwardTo.RequireMtom = value; }
        }
    }
}
