namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;

    /// <remarks/>
    [System.Web.Services.WebServiceBindingAttribute(Name="BehaviorServiceSoap", Namespace="http://AutodeskDM/Services/Behavior/1/22/2015/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    internal sealed class _BehaviorService : WebServiceWithSecurityHeader, IBehaviorServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IBehaviorService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public _BehaviorService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/BehaviorService.svc";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Behavior/1/22/2015/BehaviorService/GetBehaviorConfigur" +
            "ationsByNames", RequestNamespace="http://AutodeskDM/Services/Behavior/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Behavior/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames) {
            object[] results = this.Invoke("GetBehaviorConfigurationsByNames", new object[] {
                        entityClassId,
                        behClassNames});
            return ((BhvCfg[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Behavior/1/22/2015/BehaviorService/UpdateBehaviorAssi" +
            "gnmentTypes", RequestNamespace="http://AutodeskDM/Services/Behavior/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Behavior/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply) {
            this.Invoke("UpdateBehaviorAssignmentTypes", new object[] {
                        entityClassId,
                        behaviorClassName,
                        allowNoBehavior,
                        behaviorIds,
                        behaviorAssignTypes,
                        disableAllThenApply});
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
