namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="KnowledgeVaultServiceSoap", Namespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class _KnowledgeVaultService : WebServiceWithSecurityHeader, IKnowledgeVaultServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IKnowledgeVaultService {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public _KnowledgeVaultService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/KnowledgeVaultService.svc";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/AddKnown" +
            "ledgeVault", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Autodesk.Connectivity.WebServices.KnowledgeVault AddKnowledgeVault(string vaultName) {
            object[] results = this.Invoke("AddKnowledgeVault", new object[] {
                        vaultName});
            return ((Autodesk.Connectivity.WebServices.KnowledgeVault)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/CreateKn" +
            "owledgeVaultMaster", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateKnowledgeVaultMaster(string dbUser, string dbPassword) {
            this.Invoke("CreateKnowledgeVaultMaster", new object[] {
                        dbUser,
                        dbPassword});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/DoesKnow" +
            "ledgeVaultMasterExist", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword) {
            object[] results = this.Invoke("DoesKnowledgeVaultMasterExist", new object[] {
                        dbUser,
                        dbPassword});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetExecu" +
            "tionTimeout", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long GetExecutionTimeout() {
            object[] results = this.Invoke("GetExecutionTimeout", new object[0]);
            return ((long)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetPersi" +
            "stentIds", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string[] GetPersistentIds(string entityClass, long[] entityIds, Autodesk.Connectivity.WebServices.EntPersistOpt persistOpt) {
            object[] results = this.Invoke("GetPersistentIds", new object[] {
                        entityClass,
                        entityIds,
                        persistOpt});
            return ((string[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetSearc" + 
            "hPagesize", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public int GetSearchPagesize() {
            object[] results = this.Invoke("GetSearchPagesize", new object[0]);
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetSiteC" +
            "ompatibilityWithKnowledgeMaster", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Autodesk.Connectivity.WebServices.SiteCompat GetSiteCompatibilityWithKnowledgeMaster() {
            object[] results = this.Invoke("GetSiteCompatibilityWithKnowledgeMaster", new object[0]);
            return ((Autodesk.Connectivity.WebServices.SiteCompat)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetSiteC" +
            "ompatibilityWithKnowledgeVault", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Autodesk.Connectivity.WebServices.SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName) {
            object[] results = this.Invoke("GetSiteCompatibilityWithKnowledgeVault", new object[] {
                        vaultName});
            return ((Autodesk.Connectivity.WebServices.SiteCompat)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetSyste" +
            "mOption", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string GetSystemOption(string optionName) {
            object[] results = this.Invoke("GetSystemOption", new object[] {
                        optionName});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/GetVault" +
            "Option", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public string GetVaultOption(string optionName) {
            object[] results = this.Invoke("GetVaultOption", new object[] {
                        optionName});
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/Resolve" +
            "PersistentIds", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Autodesk.Connectivity.WebServices.Ent[] ResolvePersistentIds(string[] persistantIds) {
            object[] results = this.Invoke("ResolvePersistentIds", new object[] {
                        persistantIds});
            return ((Autodesk.Connectivity.WebServices.Ent[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/SetSys" +
            "temOption", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void SetSystemOption(string optionName, string optionValue) {
            this.Invoke("SetSystemOption", new object[] {
                        optionName,
                        optionValue});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/SetVaul" +
            "tOption", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void SetVaultOption(string optionName, string optionValue) {
            this.Invoke("SetVaultOption", new object[] {
                        optionName,
                        optionValue});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/KnowledgeVault/1/22/2015/KnowledgeVaultService/Update" +
            "DatabaseLogins", RequestNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/KnowledgeVault/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDatabaseLogins(string dbUser, string dbPassword) {
            this.Invoke("UpdateDatabaseLogins", new object[] {
                        dbUser,
                        dbPassword});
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
