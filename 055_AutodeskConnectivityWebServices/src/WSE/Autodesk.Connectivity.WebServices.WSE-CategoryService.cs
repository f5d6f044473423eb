namespace Autodesk.Connectivity.WebServices.WSE {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    
    /// <remarks/>
    [System.Web.Services.WebServiceBindingAttribute(Name="CategoryServiceSoap", Namespace="http://AutodeskDM/Services/Category/1/22/2015/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    internal sealed class _CategoryService : WebServiceWithSecurityHeader, ICategoryServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, ICategoryService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public _CategoryService() {
            this.Url = "http://localhost/AutodeskDM/Services/v21/CategoryService.svc";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/AddCategory", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType) {
            object[] results = this.Invoke("AddCategory", new object[] {
                        entityClassId,
                        systemName,
                        displayName,
                        color,
                        description,
                        assignmentType});
            return ((Cat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/ApplyCategoryRules", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long[] ApplyCategoryRules(long[] masterIds) {
            object[] results = this.Invoke("ApplyCategoryRules", new object[] {
                        masterIds});
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/CopyCategoryConfigura" +
            "tion", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType) {
            object[] results = this.Invoke("CopyCategoryConfiguration", new object[] {
                        categoryId,
                        displayName,
                        color,
                        description,
                        assignmentType});
            return ((CatCfg)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/DeleteCategory", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void DeleteCategory(long categoryId) {
            this.Invoke("DeleteCategory", new object[] {
                        categoryId});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetAllCategoryColors", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public int[] GetAllCategoryColors() {
            object[] results = this.Invoke("GetAllCategoryColors", new object[0]);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoriesByEnt" +
            "ityClassId", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly) {
            object[] results = this.Invoke("GetCategoriesByEntityClassId", new object[] {
                        entityClassId,
                        getAssignableOnly});
            return ((Cat[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryById", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Cat GetCategoryById(long categoryId) {
            object[] results = this.Invoke("GetCategoryById", new object[] {
                        categoryId});
            return ((Cat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryConfigu" +
            "rationById", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames) {
            object[] results = this.Invoke("GetCategoryConfigurationById", new object[] {
                        categoryId,
                        behClassNames});
            return ((CatCfg)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryConfigu" +
            "rationsByBehaviorNames", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames) {
            object[] results = this.Invoke("GetCategoryConfigurationsByBehaviorNames", new object[] {
                        entityClassId,
                        getAssignableOnly,
                        behClassNames});
            return ((CatCfg[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryDeleteR" +
            "estrictionsById", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId) {
            object[] results = this.Invoke("GetCategoryDeleteRestrictionsById", new object[] {
                        categoryId});
            return ((BhvDelRestric[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryIdsB" +
            "yEntityMasterIds", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds) {
            object[] results = this.Invoke("GetCategoryIdsByEntityMasterIds", new object[] {
                        entityClassId,
                        entityMasterIds});
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/GetCategoryRuleSe" +
            "tConfiguration", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId) {
            object[] results = this.Invoke("GetCategoryRuleSetConfiguration", new object[] {
                        entityClassId});
            return ((CatRuleSetCfg)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/UpdateCategoriesBe" +
            "haviorAssignmentTypes", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes) {
            this.Invoke("UpdateCategoriesBehaviorAssignmentTypes", new object[] {
                        behaviorClassName,
                        behaviorId,
                        categoryIds,
                        behaviorAssignTypes});
        }
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/UpdateCategoriesPr" +
            "opertyDefinitionAssignmentTypes", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints) {
            this.Invoke("UpdateCategoriesPropertyDefinitionAssignmentTypes", new object[] {
                        propDefId,
                        categoryIds,
                        behaviorAssignTypes,
                        catOverrideConstraints});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/UpdateCategory", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType) {
            object[] results = this.Invoke("UpdateCategory", new object[] {
                        catDefId,
                        displayName,
                        color,
                        description,
                        assignmentType});
            return ((Cat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/UpdateCategoryBeh" +
            "aviorAssignmentTypes", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply) {
            this.Invoke("UpdateCategoryBehaviorAssignmentTypes", new object[] {
                        categoryId,
                        behaviorClassName,
                        allowNoBehavior,
                        behaviorIds,
                        behaviorAssignTypes,
                        disableAllThenApply});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://AutodeskDM/Services/Category/1/22/2015/CategoryService/UpdateCategoryRule" +
            "SetConfiguration", RequestNamespace="http://AutodeskDM/Services/Category/1/22/2015/", ResponseNamespace="http://AutodeskDM/Services/Category/1/22/2015/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityHeaderValue")]
        public CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg) {
            object[] results = this.Invoke("UpdateCategoryRuleSetConfiguration", new object[] {
                        entityClassId,
                        ruleSetCfg});
            return ((CatRuleSetCfg)(results[0]));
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
