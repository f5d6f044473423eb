namespace Autodesk.Connectivity.WebServices.WSE
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Autodesk.Connectivity.WebServices;
    using Microsoft.Web.Services3;
    using Microsoft.Web.Services3.Design;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Web.Services.WebServiceBindingAttribute(Name="SecurityServiceSoap", Namespace="http://AutodeskDM/Services/Security/1/22/2015/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SecRestric[]))]
    internal sealed class _SecurityService : WebServiceWithSecurityHeader, Autodesk.Connectivity.WebServices.WSE.ISecurityServiceWebService, Autodesk.Connectivity.WebServices.WSE.IWebService, Autodesk.Connectivity.WebServices.WSE.IWebServiceCurrentSecurityHeader, Autodesk.Connectivity.WebServices.ISecurityService {
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public _SecurityService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/SecurityService.svc";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/AddSystemACL", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ACL AddSystemACL(ACE[] entries) {
            object[] results = this.Invoke("AddSystemACL", new object[] {
                        entries});
            return ((ACL)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/GetACLsByEntityIds" +
            "", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ACL[] GetACLsByEntityIds(long[] entityIds) {
            object[] results = this.Invoke("GetACLsByEntityIds", new object[] {
                        entityIds});
            return ((ACL[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/GetACLUpdateRestri" +
            "ctions", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public SecRestric[] GetACLUpdateRestrictions(long entityId, ACE[] entries) {
            object[] results = this.Invoke("GetACLUpdateRestrictions", new object[] {
                        entityId,
                        entries});
            return ((SecRestric[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/GetEntACLsByEntityI" +
            "ds", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public EntsAndACLs GetEntACLsByEntityIds(long[] entityIds) {
            object[] results = this.Invoke("GetEntACLsByEntityIds", new object[] {
                        entityIds});
            return ((EntsAndACLs)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/SetSystemACLs", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void SetSystemACLs(long[] entityIds, long aclId) {
            this.Invoke("SetSystemACLs", new object[] {
                        entityIds,
                        aclId});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/UpdateACL", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ACL UpdateACL(long entityId, ACE[] entries, PrpgType prpgType) {
            object[] results = this.Invoke("UpdateACL", new object[] {
                        entityId,
                        entries,
                        prpgType});
            return ((ACL)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Security/1/22/2015/SecurityService/UpdateSystemACL" +
            "", RequestNamespace="http://AutodeskDM/Services/Security/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Security/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public ACL UpdateSystemACL(long entityId, ACE[] entries, PrpgType prpgType) {
            object[] results = this.Invoke("UpdateSystemACL", new object[] {
                        entityId,
                        entries,
                        prpgType});
            return ((ACL)(results[0]));
        }
        
        string Autodesk.Connectivity.WebServices.WSE.IWebService.Url {
            get {
                return base.Url;
            }
            set {
                base.Url = value;
            }
        }
        
        int Autodesk.Connectivity.WebServices.WSE.IWebService.Timeout {
            get {
                return base.Timeout;
            }
            set {
                base.Timeout = value;
            }
        }
        
        System.Security.Cryptography.X509Certificates.X509CertificateCollection Autodesk.Connectivity.WebServices.WSE.IWebService.ClientCertificates {
            get {
                return base.ClientCertificates;
            }
        }
        
        bool Autodesk.Connectivity.WebServices.WSE.IWebService.UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
            }
        }
        
        System.Net.ICredentials Autodesk.Connectivity.WebServices.WSE.IWebService.Credentials {
            get {
                return base.Credentials;
            }
            set {
                base.Credentials = value;
            }
        }
        
        bool Autodesk.Connectivity.WebServices.WSE.IWebService.RequireMtom {
            get {
                return base.RequireMtom;
            }
            set {
                base.RequireMtom = value;
            }
        }
    }
}
