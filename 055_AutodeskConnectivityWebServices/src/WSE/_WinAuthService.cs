namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WinAuthServiceSoap", Namespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/")]
    internal sealed class _WinAuthService : WebServiceWithSecurityHeader, IWinAuthServiceWebService {
            
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public _WinAuthService() {
            this.Url = "http://localhost/AutodeskDM/Services/Filestore/v21/WinAuth/WinAuthService.svc";
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/WinAuth/1/22/2015/WinAuthService/SignIn", RequestNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SignIn(string dataServer, string knowledgeVault) {
            this.Invoke("SignIn", new object[] {
                        dataServer,
                        knowledgeVault});
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/WinAuth/1/22/2015/WinAuthService/SignIn2", RequestNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SignIn2(string dataServer) {
            this.Invoke("SignIn2", new object[] {
                        dataServer});
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/WinAuth/1/22/2015/WinAuthService/SignInAltLicense", RequestNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SignInAltLicense(string dataServer, string knowledgeVault, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] p) {
            this.Invoke("SignInAltLicense", new object[] {
                        dataServer,
                        knowledgeVault,
                        p});
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Filestore/WinAuth/1/22/2015/WinAuthService/SignInReadOnly", RequestNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", ResponseNamespace="http://AutodeskDM/Filestore/WinAuth/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SignInReadOnly(string dataServer, string knowledgeVault) {
            this.Invoke("SignInReadOnly", new object[] {
                        dataServer,
                        knowledgeVault});
        }
        string IWebService.Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                base.Url = value;
            }
        }
        int IWebService.Timeout
        {
            get
            {
                return base.Timeout;
            }
            set
            {
                base.Timeout = value;
            }
        }
        System.Security.Cryptography.X509Certificates.X509CertificateCollection IWebService.ClientCertificates
        {
            get
            {
                return base.ClientCertificates;
            }
        }
        bool IWebService.UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
            }
        }
        System.Net.ICredentials IWebService.Credentials
        {
            get
            {
                return base.Credentials;
            }
            set
            {
                base.Credentials = value;
            }
        }
        bool IWebService.RequireMtom
        {
            get
            {
                return base.RequireMtom;
            }
            set
            {
                base.RequireMtom = value;
            }
        }
    }
}
