namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SharePointServiceSoap", Namespace="http://AutodeskDM/Services/SharePoint/1/22/2015/")]
    internal sealed class _SharePointService : WebServiceWithSecurityHeader, ISharePointServiceWebService {
            
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public _SharePointService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/SharePointService.svc";
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/SharePoint/1/22/2015/SharePointService/GetAllSharePointFolders", RequestNamespace="http://AutodeskDM/Services/SharePoint/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/SharePoint/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SharePointFolder[] GetAllSharePointFolders() {
            object[] results = this.Invoke("GetAllSharePointFolders", new object[0]);
            return ((SharePointFolder[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/SharePoint/1/22/2015/SharePointService/SetAllSharePointFolder" +
            "s", RequestNamespace="http://AutodeskDM/Services/SharePoint/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/SharePoint/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders) {
            object[] results = this.Invoke("SetAllSharePointFolders", new object[] {
                        folders});
            return ((SharePointFolder[])(results[0]));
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
