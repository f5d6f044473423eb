#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using Autodesk.Connectivity.WebServices;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CustomEntityServiceSoap", Namespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/")]
    [XmlInclude(typeof(PropInstParam[]))]
    [XmlInclude(typeof(PropInstParamArray[]))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal sealed class _CustomEntityService : WebServiceWithSecurityHeader, ICustomEntityServiceWebService {
        
        /// <remarks/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public _CustomEntityService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/CustomEntityService.svc";
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/AddCustomEntity", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt AddCustomEntity(long custEntDefId, string name) {
            object[] results = Invoke("AddCustomEntity", new object[] {
                        custEntDefId,
                        name});
            return ((CustEnt)(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/AddCustomEntityDefinition", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEntDef AddCustomEntityDefinition(string name, string dispName, string dispNamePlural, ByteArray image, ACE[] acl) {
            object[] results = Invoke("AddCustomEntityDefinition", new object[] {
                        name,
                        dispName,
                        dispNamePlural,
                        image,
                        acl});
            return ((CustEntDef)(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/DeleteCustomEntities", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void DeleteCustomEntities(long[] customEntityIds) {
            this.Invoke("DeleteCustomEntities", new object[] {
                        customEntityIds});
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/DeleteCustomEntitiesUnconditional", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void DeleteCustomEntitiesUnconditional(long[] customEntityIds) {
            this.Invoke("DeleteCustomEntitiesUnconditional", new object[] {
                        customEntityIds});
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/DeleteCustomEntityDefinition", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void DeleteCustomEntityDefinition(long customEntityDefId) {
            this.Invoke("DeleteCustomEntityDefinition", new object[] {
                        customEntityDefId});
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/FindCustomEntitiesByNumbers", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] FindCustomEntitiesByNumbers(string[] custEntNums) {
            object[] results = Invoke("FindCustomEntitiesByNumbers", new object[] {
                        custEntNums});
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/FindCustomEntitiesBySearchConditions", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] FindCustomEntitiesBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus) {
            object[] results = Invoke("FindCustomEntitiesBySearchConditions", new object[] {
                        searchConditions,
                        sortConditions,
                        bookmark});
            bookmark = ((string)(results[1]));
            searchstatus = ((SrchStatus)(results[2]));
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/GetACEsByCustomEntityDefinitionId", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ACE[] GetACEsByCustomEntityDefinitionId(long custEntDefId) {
            object[] results = Invoke("GetACEsByCustomEntityDefinitionId", new object[] {
                        custEntDefId});
            return ((ACE[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/GetAllCustomEntityDefinitions", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEntDef[] GetAllCustomEntityDefinitions() {
            object[] results = Invoke("GetAllCustomEntityDefinitions", new object[0]);
            return ((CustEntDef[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/GetCustomEntitiesByIds", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] GetCustomEntitiesByIds(long[] custEntDefIds) {
            object[] results = Invoke("GetCustomEntitiesByIds", new object[] {
                        custEntDefIds});
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/GetCustomEntityDefinitionIcons", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ByteArray[] GetCustomEntityDefinitionIcons(long[] custEntDefIds) {
            object[] results = Invoke("GetCustomEntityDefinitionIcons", new object[] {
                        custEntDefIds});
            return ((ByteArray[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntity", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt UpdateCustomEntity(long customEntityId, string newName) {
            object[] results = Invoke("UpdateCustomEntity", new object[] {
                        customEntityId,
                        newName});
            return ((CustEnt)(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityCategories", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] UpdateCustomEntityCategories(long[] customEntityIds, long[] categoryIds) {
            object[] results = Invoke("UpdateCustomEntityCategories", new object[] {
                        customEntityIds,
                        categoryIds});
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityDefinition", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEntDef UpdateCustomEntityDefinition(long custEntDefId, string dispName, string dispNamePlural, ByteArray image, ACE[] acl) {
            object[] results = Invoke("UpdateCustomEntityDefinition", new object[] {
                        custEntDefId,
                        dispName,
                        dispNamePlural,
                        image,
                        acl});
            return ((CustEntDef)(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityLifeCycleDefinitions", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            object[] results = Invoke("UpdateCustomEntityLifeCycleDefinitions", new object[] {
                        customEntityIds,
                        toLCDefIds,
                        toStateIds,
                        comment});
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityLifeCycleStates", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment) {
            object[] results = Invoke("UpdateCustomEntityLifeCycleStates", new object[] {
                        customEntityIds,
                        toStateIds,
                        comment});
            return ((CustEnt[])(results[0]));
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityProperties", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void UpdateCustomEntityProperties(long[] customEntityIds, PropInstParamArray[] propValues) {
            this.Invoke("UpdateCustomEntityProperties", new object[] {
                        customEntityIds,
                        propValues});
        }
        
        /// <remarks/>
        [SoapHeaderAttribute("SecurityHeaderValue")]
        [SoapDocumentMethodAttribute("http://AutodeskDM/Services/CustomEntity/1/22/2015/CustomEntityService/UpdateCustomEntityPropertyDefinitions", RequestNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/CustomEntity/1/22/2015/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CustEnt[] UpdateCustomEntityPropertyDefinitions(long[] customEntityIds, long[] addedPropDefIds, long[] removedPropDefIds) {
            object[] results = Invoke("UpdateCustomEntityPropertyDefinitions", new object[] {
                        customEntityIds,
                        addedPropDefIds,
                        removedPropDefIds});
            return ((CustEnt[])(results[0]));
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

        bool IWebService.RequireMtom
        {
            get
            {
                return RequireMtom;
            }
            set
            {
                RequireMtom = value;
            }
        }
    }
}
