using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using System.Web.Services.Description;

namespace Autodesk.Connectivity.WebServices.SharePointSvc {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SharePointServiceSoap", Namespace="http://AutodeskDM/Services/SharePoint/1/22/2014/")]
    public abstract class _SharePointService : Microsoft.Web.Services3.WebServicesClientProtocol, Autodesk.Connectivity.WebServicesTools.IWebService, Autodesk.Connectivity.WebServicesTools.IWebServiceCurrentSecurityHeader {
        private System.EventHandler<WebServiceInvokeEventArgs> internalSetBeforeInvokeEvent;
        private System.EventHandler<WebServiceInvokeEventArgs> internalSetAfterInvokeEvent;

        private bool m_allowInvokeEvents = true;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public _SharePointService() {
            this.Url = "http://localhost/AutodeskDM/Services/v19/SharePointService.svc";
            WebServiceExtensionLoader.Instance.LoadExtensions();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public System.IAsyncResult BeginGetAllSharePointFolders(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllSharePointFolders", new object[0], callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public System.IAsyncResult BeginSetAllSharePointFolders(SharePointFolder[] folders, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAllSharePointFolders", new object[] {
                        folders}, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public SharePointFolder[] EndGetAllSharePointFolders(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SharePointFolder[])(results[0]));
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public SharePointFolder[] EndSetAllSharePointFolders(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SharePointFolder[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(
                    "http://AutodeskDM/Services/SharePoint/1/22/2014/SharePointService/GetAllSharePointFolders", 
                    RequestNamespace="http://AutodeskDM/Services/SharePoint/1/22/2014/", 
                    ResponseNamespace="http://AutodeskDM/Services/SharePoint/1/22/2014/", 
                    Use=System.Web.Services.Description.SoapBindingUse.Literal, 
                    ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped
        )]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                    "Microsoft.Naming",
                    "CA1716:IdentifiersShouldNotMatchKeywords",
                    Justification="Webmethod name defined by WSDL."
        )]
        public SharePointFolder[] GetAllSharePointFolders() {
            object[] results = this.Invoke("GetAllSharePointFolders", new object[0]);
            return ((SharePointFolder[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(
                    "http://AutodeskDM/Services/SharePoint/1/22/2014/SharePointService/SetAllSharePointFolders", 
                    RequestNamespace="http://AutodeskDM/Services/SharePoint/1/22/2014/", 
                    ResponseNamespace="http://AutodeskDM/Services/SharePoint/1/22/2014/", 
                    Use=System.Web.Services.Description.SoapBindingUse.Literal, 
                    ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped
        )]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                    "Microsoft.Naming",
                    "CA1716:IdentifiersShouldNotMatchKeywords",
                    Justification="Webmethod name defined by WSDL."
        )]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders) {
            object[] results = this.Invoke("SetAllSharePointFolders", new object[] {
                        folders});
            return ((SharePointFolder[])(results[0]));
        }

        private SecurityHeader m_securityHeader;
        private SecurityHeader m_securityHeaderInvokeValue;

        public SecurityHeader SecurityHeader {
            get {
                if (this.SecurityHeaderValue != null) return this.SecurityHeaderValue;
                else return m_securityHeader;
            }
            set {
                m_securityHeader = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SecurityHeader CurrentlySetSecurityHeader {
            get { return m_securityHeader; }
        }

        public event System.EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents {
            add {
                System.EventHandler<WebServiceInvokeEventArgs> handler;
                System.EventHandler<WebServiceInvokeEventArgs> invokeEvent = this.internalSetBeforeInvokeEvent;
                do {
                    handler = invokeEvent;
                    System.EventHandler<WebServiceInvokeEventArgs> newSetInvokeEvent = (System.EventHandler<WebServiceInvokeEventArgs>)System.Delegate.Combine(handler, value);
                    invokeEvent = System.Threading.Interlocked.CompareExchange(ref this.internalSetBeforeInvokeEvent, newSetInvokeEvent, handler);

                } while (invokeEvent != handler);
            }
            remove {
                System.EventHandler<WebServiceInvokeEventArgs> handler;
                System.EventHandler<WebServiceInvokeEventArgs> invokeEvent = this.internalSetBeforeInvokeEvent;
                do {
                    handler = invokeEvent;
                    System.EventHandler<WebServiceInvokeEventArgs> newSetInvokeEvent = (System.EventHandler<WebServiceInvokeEventArgs>)System.Delegate.Remove(handler, value);
                    invokeEvent = System.Threading.Interlocked.CompareExchange(ref this.internalSetBeforeInvokeEvent, newSetInvokeEvent, handler);

                } while (invokeEvent != handler);
            }
        }

        public event System.EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents {
            add {
                System.EventHandler<WebServiceInvokeEventArgs> handler;
                System.EventHandler<WebServiceInvokeEventArgs> computeEvent = this.internalSetAfterInvokeEvent;
                do {
                    handler = computeEvent;
                    System.EventHandler<WebServiceInvokeEventArgs> newSetInvokeEvent = (System.EventHandler<WebServiceInvokeEventArgs>)System.Delegate.Combine(handler, value);
                    computeEvent = System.Threading.Interlocked.CompareExchange(ref this.internalSetAfterInvokeEvent, newSetInvokeEvent, handler);

                } while (computeEvent != handler);
            }
            remove {
                System.EventHandler<WebServiceInvokeEventArgs> handler;
                System.EventHandler<WebServiceInvokeEventArgs> computeEvent = this.internalSetAfterInvokeEvent;
                do {
                    handler = computeEvent;
                    System.EventHandler<WebServiceInvokeEventArgs> newSetInvokeEvent = (System.EventHandler<WebServiceInvokeEventArgs>)System.Delegate.Remove(handler, value);
                    computeEvent = System.Threading.Interlocked.CompareExchange(ref this.internalSetAfterInvokeEvent, newSetInvokeEvent, handler);

                } while (computeEvent != handler);
            }
        }

        public bool AllowInvokeEvents {
            get { return m_allowInvokeEvents; }
            set { m_allowInvokeEvents = value; }
        }

        public Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager {
            get;
            internal set;
        }

        protected object[] Invoke(string methodName, object[] parameters) {
            
            SecurityHeader oldSecurityHeader = m_securityHeaderInvokeValue;

            if (m_securityHeader != null) {
                lock (m_securityHeader.LockObj) {
                    m_securityHeaderInvokeValue = new SecurityHeader();
                    m_securityHeaderInvokeValue.UserId = m_securityHeader.UserId;
                    m_securityHeaderInvokeValue.Ticket = m_securityHeader.Ticket;
                }
            } else m_securityHeaderInvokeValue = null;

            WebServiceInvokeEventArgs args = new WebServiceInvokeEventArgs(System.Guid.NewGuid(), methodName, parameters);
            
            try {

                if (m_allowInvokeEvents && (this.internalSetBeforeInvokeEvent != null))
                    this.internalSetBeforeInvokeEvent(this, args);

                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPreEvents == true)
                    WebServiceStaticEvents.FirePreEvent(this, args);

                object[] results = null;

                try {
                    results = base.Invoke(methodName, parameters);
                    args.ReturnValue = results;
                } catch (System.Exception ex) {
                    args.Exception = ex;
                }

                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPostEvents == true)
                    WebServiceStaticEvents.FirePostEvent(this, args);

                if (m_allowInvokeEvents && (this.internalSetAfterInvokeEvent != null))
                    this.internalSetAfterInvokeEvent(this, args);

            }
            finally {
                m_securityHeaderInvokeValue = oldSecurityHeader;
            }

            if (args.Exception != null) {
                throw args.Exception;
            } else {
                return args.ReturnValue;
            }
        }

        internal object[] Execute(string methodName, object[] parameters, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs args) {
            events.FireGetRestrictions(this, args);

            if (args.Restrictions.Count > 0) throw new  Extensibility.Framework.ExtensionException(Autodesk.Connectivity.Extensibility.Framework.ErrorCodes.SERVICE_PRECONDITIONS_NOT_MET, string.Format("{0} : {1} : {2}", args.Restrictions[0].Source, args.Restrictions[0].ObjectName, args.Restrictions[0].Message), args.Restrictions);

            object[] returnVal = null;

            events.FirePre(this, args);

            Exception thrown = null;
            try {
                returnVal = this.Invoke(methodName, parameters);
                args.SetReturnValue(returnVal, methodName);
                args.Status = Autodesk.Connectivity.WebServicesTools.EventStatus.SUCCESS;
            } catch (Exception ex) {
                thrown = ex;
                args.Status = Autodesk.Connectivity.WebServicesTools.EventStatus.FAIL;
            }


            try {
                events.FirePost(this, args);
            } catch {; }

            if (thrown != null) 
                throw thrown;
           

            return returnVal;
        }

        public SecurityHeader SecurityHeaderValue {
            get {
                if (m_securityHeaderInvokeValue != null) return m_securityHeaderInvokeValue;
                else return m_securityHeader;
            }
            set {
                if (m_securityHeaderInvokeValue == null) {
                    m_securityHeaderInvokeValue = value;
                }
                else {
                    m_securityHeaderInvokeValue.UserId = value.UserId;
                    m_securityHeaderInvokeValue.Ticket = value.Ticket;
                }

                if (m_securityHeader == null) {
                    m_securityHeader = m_securityHeaderInvokeValue;
                    return;
                }

                lock (m_securityHeader.LockObj) {
                    m_securityHeader.UserId = m_securityHeaderInvokeValue.UserId;
                    m_securityHeader.Ticket = m_securityHeaderInvokeValue.Ticket;
                }
            }
        }

        string Autodesk.Connectivity.WebServicesTools.IWebService.Url { get { return this.Url; } set { this.Url = value; } }

        int Autodesk.Connectivity.WebServicesTools.IWebService.Timeout { get { return this.Timeout; } set { this.Timeout = value; } }

        System.Security.Cryptography.X509Certificates.X509CertificateCollection Autodesk.Connectivity.WebServicesTools.IWebService.ClientCertificates { get { return this.ClientCertificates; } }
    }

}
