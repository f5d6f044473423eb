using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
namespace Autodesk.Connectivity.WebServices.WSE
{
	/// <summary>
/// Base web service class that all of the generated web services will inherit from.
/// 
/// It supports notifications for interception for all method invocations.
/// 
/// </summary>
	[WebServiceBinding(), DesignerCategory("code")]
	public abstract class WebServiceBase : Microsoft.Web.Services3.WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader
	{
	    /// <summary>
/// This event is fired before a SOAP message is sent out.
/// </summary>
		public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents;
		/// <summary>
/// This event is fired after the SOAP call has completed.
/// </summary>
		public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents;
		private bool m_allowInvokeEvents = true;
		/// <summary>
/// Used to turn on and off invokation events as desired. All of the service
/// managers will call methods for multiple web services. You can turn
/// off service events (such as the login event) to reduce overhead if not needed.
/// 
/// </summary>
		public bool AllowInvokeEvents {
			get {
				return m_allowInvokeEvents;
			}
			set {
				m_allowInvokeEvents = value;
			}
		}

	    /// <summary>
/// This is protected so the derived web services can use it.
/// </summary>
	    protected SecurityHeader m_securityHeader;
		protected SecurityHeader m_securityHeaderInvokeValue;
		private readonly object m_invokeLock = new object();
		public abstract SecurityHeader SecurityHeader { get; set; }
		public abstract SecurityHeader CurrentlySetSecurityHeader { get; }
		/// <summary>
/// This method invokes the SOAP method returning the serialized data packet.
/// </summary>
		protected object[] Invoke(string methodName, object[] parameters)
		{
		  // Calls on one proxy run one at a time, since the per-call header lives in an instance field.
		  lock (m_invokeLock) {
		    // The per-call header is saved and restored in the finally below. That way a nested
		    // Invoke on the same proxy, such as one made from an event handler, gives back the
		    // outer call's copy when it finishes.
		    SecurityHeader savedSecurityHeader = m_securityHeaderInvokeValue;
		    if (m_securityHeader != null) {
				bool lockTaken = false;
				object oLockObj = null;
				try {
					// The lock object is held in oLockObj so that Exit releases the same object
					// that Enter locked, even if m_securityHeader is reassigned in the meantime.
					// lockTaken keeps Exit from running when Enter failed.
					System.Threading.Monitor.Enter(oLockObj = m_securityHeader.LockObj, ref lockTaken);
					// Copy the security header
					m_securityHeaderInvokeValue = new SecurityHeader(m_securityHeader);
				} finally {
					if (lockTaken)
						System.Threading.Monitor.Exit(oLockObj);
				}
			} else {
				// With no library-level header, any stale per-call value is cleared, so
				// SecurityHeaderValue reads null during this call.
				m_securityHeaderInvokeValue = null;
			}
            // A new Guid per call lets pre and post handlers match events that belong to the same
            // invocation.
            WebServiceInvokeEventArgs eventArgs = new WebServiceInvokeEventArgs(Guid.NewGuid(), methodName, parameters);
            try
            {
                // Fire instance pre-invoke event
                if (m_allowInvokeEvents && PreInvokeEvents != null) {
                    PreInvokeEvents(this, eventArgs);
                }
                
                // Web Service Events allow us to give control to someone else prior to
                // invoking the web service.
                // All users of the web services can subscribe to these events through
                // their manager objects for these services (the service manager).
                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPreEvents) {
                    // Instance handlers wrap the global ones: instance pre runs first, then global
                    // pre; global post runs first, then instance post.
                    WebServiceStaticEvents.FirePreEvent(this, eventArgs);
                }
                
                // Call the web service
                object[] returnValue = null;
                // The error is stored rather than thrown, so the post-invoke events still run and
                // can see it.
                try {
                    // Actual call to the web service
                    returnValue = base.Invoke(methodName, parameters);
                    eventArgs.ReturnValue = returnValue;
                } catch (Exception ex) {
                    eventArgs.Exception = ex;
                }
                
                // Web Service Events allow us to give control to someone else after
                // invoking the web service.
                // All users of the web services can subscribe to these events through
                // their manager objects for these services.
                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPostEvents) {
                    WebServiceStaticEvents.FirePostEvent(this, eventArgs);
                }

                // Fire instance post-invoke event
                if (m_allowInvokeEvents && PostInvokeEvents != null) {
                    PostInvokeEvents(this, eventArgs);
                }
            } finally {
                // The restore runs after the post events, so handlers still see this call's header
                // copy.
                m_securityHeaderInvokeValue = savedSecurityHeader;
            }

            // The check reads eventArgs after the handlers ran. A post handler that clears
            // Exception stops the rethrow, and one that sets ReturnValue changes what is returned.
            if (eventArgs.Exception != null) {
                throw eventArgs.Exception;
            }
            return eventArgs.ReturnValue;
		  }
        }

        /// <summary>
/// Our static constructor is used to load any extensions that are available.
/// </summary>
        static WebServiceBase()
        {
            // This runs once, before the first use of the type, so extensions are loaded before
            // any proxy exists.
            WebServiceExtensionLoader.Instance.LoadExtensions();
        }

        /// <summary>
        /// Protected ctor
        /// </summary>
        protected WebServiceBase()
            : base()
		{
		}

		#region IWebService Members

		string IWebService.Url
		{
			get { return Url; }
			set { Url = value; }
		}

		int IWebService.Timeout
		{
			get { return Timeout; }
			set { Timeout = value; }
		}

		X509CertificateCollection IWebService.ClientCertificates
		{
			get { return ClientCertificates; }
		}

		void IWebService.Discover()
		{
			Discover();
		}

		bool IWebService.UseDefaultCredentials
		{
			get { return UseDefaultCredentials; }
			set { UseDefaultCredentials = value; }
		}

		ICredentials IWebService.Credentials
		{
			get { return Credentials; }
			set { Credentials = value; }
		}

		bool IWebService.RequireMtom
		{
			get { return RequireMtom; }
			set { RequireMtom = value; }
		}

		public Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager
		{
			get;
			set;
		}

		#endregion
	}

	public abstract class WebServiceWithSecurityHeader : WebServiceBase
	{
		public override SecurityHeader SecurityHeader
		{
			get
			{
				if (SecurityHeaderValue != null)
					return SecurityHeaderValue;
				else
					return m_securityHeader;
			}
			set
			{
				m_securityHeader = value;
				return;
			}
		}
		/// <summary>
		/// Do not access this value. Only intended for use by the Vault API to serialize
		/// the security header.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override SecurityHeader CurrentlySetSecurityHeader
		{
			get {
				return m_securityHeader;
			}
		}
		public SecurityHeader SecurityHeaderValue
		{
			get
			{
				// During invoke we surround all function calls with a new local copy
				// of the security header set at the connection/webservice manager level.
				// This will allow us to avoid conflicts from users across threads.
				if (m_securityHeaderInvokeValue != null) {
					// Used during the invoke period
					return m_securityHeaderInvokeValue;
				} else {
					// Used when not invoking (such as when constructing the security header)
					return m_securityHeader;
				}
			}
			set
			{
				// Outside an invoke the given object itself is adopted. During an invoke the value
				// is copied into the existing per-call instance, so its reference stays the same.
				if (m_securityHeaderInvokeValue == null) {
					m_securityHeaderInvokeValue = value;
				} else {
					m_securityHeaderInvokeValue.CopyFrom(value);
				}
				
				// On the first login both fields refer to the same object and no copy is made.
				if (m_securityHeader == null) {
					// For the initial creation/login, assign it to be the method specific value
					m_securityHeader = m_securityHeaderInvokeValue;
				} else {
					bool lockTaken = false;
					object oLockObj = null;
					try {
						// This takes the same lock that Invoke uses while copying, so other
						// threads never copy a half-updated header.
						System.Threading.Monitor.Enter(oLockObj = m_securityHeader.LockObj, ref lockTaken);
						// Only copy changes to the library level value (which is used to create new copies
						// for every invoke call).
						m_securityHeader.CopyFrom(m_securityHeaderInvokeValue);
					} finally {
						if (lockTaken)
							System.Threading.Monitor.Exit(oLockObj);
					}
				}
			}
		}
	}
}
