namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthServiceSoap", Namespace="http://AutodeskDM/Filestore/Auth/1/22/2015/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    internal sealed class _AuthService : WebServiceWithSecurityHeader, IAuthServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IAuthService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public _AuthService() {
            this.Url = "http://localhost/AutodeskDM/Services/Filestore/v21/AuthService.svc";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/GetLicense", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public License GetLicense() {
            object[] results = this.Invoke("GetLicense", new object[0]);
            return ((License)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/SignIn", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SignIn(string dataServer, string userName, string userPassword, string knowledgeVault) {
            this.Invoke("SignIn", new object[] {
                        dataServer,
                        userName,
                        userPassword,
                        knowledgeVault});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/SignIn2", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SignIn2(string dataServer, string userName, string userPassword) {
            this.Invoke("SignIn2", new object[] {
                        dataServer,
                        userName,
                        userPassword});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/SignInAltLicense", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SignInAltLicense(string dataServer, string userName, string userPassword, string knowledgeVault, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] p) {
            this.Invoke("SignInAltLicense", new object[] {
                        dataServer,
                        userName,
                        userPassword,
                        knowledgeVault,
                        p});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/SignInReadOnly", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SignInReadOnly(string dataServer, string userName, string userPassword, string knowledgeVault) {
            this.Invoke("SignInReadOnly", new object[] {
                        dataServer,
                        userName,
                        userPassword,
                        knowledgeVault});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/Auth/1/22/2015/AuthService/SignOut", RequestNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/Auth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SignOut() {
            this.Invoke("SignOut", new object[0]);
        }
        string IWebService.Url {
            get {
                return this.Url;
            }
            set {
                this.Url = value;
            }
        }
        
        int IWebService.Timeout {
            get {
                return this.Timeout;
            }
            set {
                this.Timeout = value;
            }
        }

        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates {
            get {
                return this.ClientCertificates;
            }
        }

        bool IWebService.UseDefaultCredentials {
            get {
                return this.UseDefaultCredentials;
            }
            set {
                this.UseDefaultCredentials = value;
            }
        }

        System.Net.ICredentials IWebService.Credentials {
            get {
                return this.Credentials;
            }
            set {
                this.Credentials = value;
            }
        }

        bool IWebService.RequireMtom {
            get {
                return this.RequireMtom;
            }
            set {
                this.RequireMtom = value;
            }
        }
    }
}
