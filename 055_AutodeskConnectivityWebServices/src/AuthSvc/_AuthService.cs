using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Autodesk.Connectivity.WebServices.DocSvc;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.ItemSvc;
using System.Xml.Schema;
using Autodesk.Connectivity.WebServices.ProdSvc;
using Microsoft.Web.Services3;


namespace Autodesk.Connectivity.WebServices.AuthSvc
{
    [DesignerCategory("code")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [WebServiceBinding(Name = "AuthServiceSoap", Namespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public abstract class _AuthService : WebServicesClientProtocol, IWebService, IWebServiceCurrentSecurityHeader
    {
        private SecurityHeader m_securityHeader;

        private SecurityHeader m_securityHeaderInvokeValue;

        public SecurityHeader SecurityHeader { get { if (this.SecurityHeaderValue != null) return this.SecurityHeaderValue; else return m_securityHeader; } set { m_securityHeader = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public SecurityHeader CurrentlySetSecurityHeader { get { return m_securityHeader; } }

        public event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents;

        public event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents;

        private bool m_allowInvokeEvents = true;

        public bool AllowInvokeEvents { get { return m_allowInvokeEvents; } set { m_allowInvokeEvents = value; } }

        public Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager { get; internal set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public _AuthService()
        {
            this.Url = "http://localhost/AutodeskDM/Services/Filestore/v19/AuthService.svc";
            WebServiceExtensionLoader.Instance.LoadExtensions();
        }
        protected object[] Invoke(string methodName, object[] parameters)
        {
            var origSecureHeader = m_securityHeaderInvokeValue;
            if (m_securityHeader != null)
            {
                lock (m_securityHeader.LockObj)
                {
                    m_securityHeaderInvokeValue = new SecurityHeader();
                    m_securityHeaderInvokeValue.UserId = m_securityHeader.UserId;
                    m_securityHeaderInvokeValue.Ticket = m_securityHeader.Ticket;
                }
            }
            else
                m_securityHeaderInvokeValue = null;
            var guid = Guid.NewGuid();
            var args = new WebServiceInvokeEventArgs(guid, methodName, parameters);
            try
            {
                if (m_allowInvokeEvents && PreInvokeEvents != null)
                    PreInvokeEvents(this, args);
                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPreEvents)
                    WebServiceStaticEvents.FirePreEvent(this, args);


                object[] result = null;

                try
                {

                    result = base.Invoke(methodName, parameters);


                    args.ReturnValue = result;
                }
                catch (Exception e)
                {

                    args.Exception = e;

                }

                if (m_allowInvokeEvents && WebServiceStaticEvents.HasPostEvents)
                    WebServiceStaticEvents.FirePostEvent(this, args);
                if (m_allowInvokeEvents && PostInvokeEvents != null)
                    PostInvokeEvents(this, args);
            }
            finally
            {
                m_securityHeaderInvokeValue = origSecureHeader;
            }
            if (args.Exception != null)
                throw args.Exception;
            return args.ReturnValue;
        }

        internal object[] Execute(string methodName, object[] parameters, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs args)
        {
            events.FireGetRestrictions(this, args);
            if (args.Restrictions.Count > 0)
                throw new Autodesk.Connectivity.Extensibility.Framework.ExtensionException(Autodesk.Connectivity.Extensibility.Framework.ErrorCodes.AGAVE_RESTRICTED, string.Format("{0} : {1} : {2}", args.Restrictions[0].Source, args.Restrictions[0].ObjectName, args.Restrictions[0].Message), args.Restrictions);

            object[] result = null;
            events.FirePre(this, args);

            Exception ex = null;
            try
            {
                result = this.Invoke(methodName, parameters);
                args.SetReturnValue(result, methodName);
                args.Status = EventStatus.SUCCESS;
            }
            catch (Exception e) { ex = e; args.Status = EventStatus.FAIL; }

            try
            {
                events.FirePost(this, args);
            }
            catch { }

            if (ex != null)
                throw ex;

            return result;
        }


        public SecurityHeader SecurityHeaderValue
        {
            get
            {
                if (m_securityHeaderInvokeValue != null)
                {
                    return m_securityHeaderInvokeValue;
                }
                return m_securityHeader;
            }
            set
            {
                if (m_securityHeaderInvokeValue == null)
                {
                    m_securityHeaderInvokeValue = value;
                }
                else
                {
                    m_securityHeaderInvokeValue.UserId = value.UserId;
                    m_securityHeaderInvokeValue.Ticket = value.Ticket;
                }

                if (m_securityHeader == null)
                {
                    m_securityHeader = m_securityHeaderInvokeValue;
                }
                else
                {
                    lock (m_securityHeader.LockObj)
                    {
                        m_securityHeader.UserId = m_securityHeaderInvokeValue.UserId;
                        m_securityHeader.Ticket = m_securityHeaderInvokeValue.Ticket;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
public System.IAsyncResult BeginGetLicense(System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("GetLicense", new object[0], callback, asyncState);
}
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
public System.IAsyncResult BeginSignIn(string dataServer, string userName, string userPassword, string knowledgeVault, System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("SignIn", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault}, callback, asyncState);
}
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
public System.IAsyncResult BeginSignIn2(string dataServer, string userName, string userPassword, System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("SignIn2", new object[] {
               dataServer,
               userName,
               userPassword}, callback, asyncState);
}
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
public System.IAsyncResult BeginSignInAltLicense(string dataServer, string userName, string userPassword, string knowledgeVault, byte[] p, System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("SignInAltLicense", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault,
               p}, callback, asyncState);
}
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public System.IAsyncResult BeginSignInReadOnly(string dataServer, string userName, string userPassword, string knowledgeVault, System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("SignInReadOnly", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault}, callback, asyncState);
}
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public System.IAsyncResult BeginSignOut(System.AsyncCallback callback, object asyncState) {
   return this.BeginInvoke("SignOut", new object[0], callback, asyncState);
}

[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public License EndGetLicense(System.IAsyncResult asyncResult) {
   object[] results = this.EndInvoke(asyncResult);
   return ((License)(results[0]));
}
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public void EndSignIn(System.IAsyncResult asyncResult) {
   this.EndInvoke(asyncResult);
}
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
public void EndSignIn2(System.IAsyncResult asyncResult) {
   this.EndInvoke(asyncResult);
}
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
public void EndSignInAltLicense(System.IAsyncResult asyncResult) {
   this.EndInvoke(asyncResult);
}
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public void EndSignInReadOnly(System.IAsyncResult asyncResult) {
   this.EndInvoke(asyncResult);
}
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
public void EndSignOut(System.IAsyncResult asyncResult) {
   this.EndInvoke(asyncResult);
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/GetLicense", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public License GetLicense() {
   object[] results = this.Invoke("GetLicense", new object[0]);
   return ((License)(results[0]));
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/SignIn", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public void SignIn(string dataServer, string userName, string userPassword, string knowledgeVault) {
   this.Invoke("SignIn", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault});
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/SignIn2", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public void SignIn2(string dataServer, string userName, string userPassword) {
   this.Invoke("SignIn2", new object[] {
               dataServer,
               userName,
               userPassword});
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/SignInAltLicense", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public void SignInAltLicense(string dataServer, string userName, string userPassword, string knowledgeVault, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] p) {
   this.Invoke("SignInAltLicense", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault,
               p});
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/SignInReadOnly", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public void SignInReadOnly(string dataServer, string userName, string userPassword, string knowledgeVault) {
   this.Invoke("SignInReadOnly", new object[] {
               dataServer,
               userName,
               userPassword,
               knowledgeVault});
}

[System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2014/AuthService/SignOut", RequestNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", ResponseNamespace = "http://AutodeskDM/Filestore/Auth/1/22/2014/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
public void SignOut() {
   this.Invoke("SignOut", new object[0]);
}

        string IWebService.Url { get { return this.Url; } set { this.Url = value; } }
        int IWebService.Timeout { get { return this.Timeout; } set { this.Timeout = value; } }
        X509CertificateCollection IWebService.ClientCertificates { get { return this.ClientCertificates; } }
    }
}
