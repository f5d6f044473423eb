/*
 * Declares the WCF contract for the category service, which clients use through a generated proxy
 * to manage categories of an entity class. It covers creating, updating, copying, deleting and
 * looking up categories, setting which behaviors and property definitions apply to them, reading
 * and writing the rule set configuration, and applying category rules to a list of master ids.
 * Each method maps to one XmlSerializer-encoded SOAP request and reply identified by its Action
 * string. Operations are keyed by an entityClassId string, a long category id, or arrays of ids.
 * The contract keeps no state and imposes no call order.
 */
namespace Autodesk.Connectivity.WebServices.WCF.CategorySvc {

    /// <summary>
    /// Namespace and ConfigurationName must match the service and the endpoint configuration. The
    /// EditorBrowsable and Browsable attributes only hide the interface from designers and
    /// IntelliSense.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Category/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.CategorySvc.CategoryService")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.Browsable(false)]
    internal interface CategoryService {

        /// <summary>
        /// Unlike the behavior service's check, this one also takes an entityClassId. The bool
        /// array is returned as is, and the contract does not check its length against svcMethods.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/CheckRolePermissionsResponse" +
            "")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        /// <summary>
        /// Creation needs both a systemName and a displayName. UpdateCategory and
        /// CopyCategoryConfiguration take only a displayName, so within this contract the system
        /// name can be supplied only here. color is a plain int whose encoding the contract does
        /// not define.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/AddCategory", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/AddCategoryResponse" +
            "")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
        
        /// <summary>
        /// Per-category form: one category, one behavior class, and parallel behaviorIds and
        /// behaviorAssignTypes arrays whose lengths the contract does not check.
        /// UpdateCategoriesBehaviorAssignmentTypes instead fixes one behavior and varies the
        /// categories.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoryBehavio" +
            "rAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoryBehavior" +
            "AssignmentTypesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
        
        /// <summary>
        /// Bulk counterpart of the call above. One behaviorId is applied across categoryIds, with
        /// behaviorAssignTypes sent as a separate array alongside it.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoriesBeha" +
            "viorAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoriesBeh" +
            "aviorAssignmentTypesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes);
        
        /// <summary>
        /// Three arrays travel side by side for a single property definition: categoryIds,
        /// behaviorAssignTypes and catOverrideConstraints. The contract does not enforce equal
        /// lengths, so any positional pairing depends on callers building them in step.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoriesProp" +
            "ertyDefinitionAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategori" +
            "esPropertyDefinitionAssignmentTypesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, BehaviorAssignmentType[] behaviorAssignTypes, PropConstr[] catOverrideConstraints);
        
        /// <summary>
        /// Takes and returns a CatRuleSetCfg keyed by entityClassId, the same key
        /// GetCategoryRuleSetConfiguration uses to read it.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoryR" +
            "uleSetConfiguration", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoryRuleS" +
            "etConfigurationResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, CatRuleSetCfg ruleSetCfg);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryById", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryByIdRespon" +
            "se")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Cat GetCategoryById(long categoryId);
        
        /// <summary>
        /// getAssignableOnly is a flag passed straight through; the same flag appears on
        /// GetCategoryConfigurationsByBehaviorNames.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoriesByE" +
            "ntityClassId", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoriesByEntityClassId" +
            "Response")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly);
        
        /// <summary>
        /// Both configuration reads take a behClassNames array alongside their key. The by-id form
        /// returns one CatCfg, and the by-entity-class form below returns an array.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryConfigur" +
            "ationById", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryConfigurationByIdRespo" +
            "nse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryConfigur" +
            "ationsByBehaviorNames", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryConfiguratio" +
            "nsByBehaviorNamesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetAllCategoryColors" +
            "", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetAllCategoryColorsResp" +
            "onse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] GetAllCategoryColors();
        
        /// <summary>
        /// Maps an array of entity master ids to an array of category ids under one entityClassId.
        /// As with the other array results, the contract does not tie output length to input
        /// length.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryIdsByEnt" +
            "ityMasterIds", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryIdsByEntityMaste" +
            "rIdsResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryRuleSetC" +
            "onfiguration", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryRuleSetConfigu" +
            "rationResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryDeleteRes" +
            "trictionsById", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/GetCategoryDeleteRestric" +
            "tionsByIdResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId);
        
        /// <summary>
        /// Copy takes the source categoryId plus a display name, color, description and assignment
        /// type, and returns a full CatCfg rather than a Cat.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/CopyCategoryConfig" +
            "uration", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/CopyCategoryConfigurationRespo" +
            "nse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
        
        /// <summary>
        /// Update identifies the category by catDefId, also a long, and returns a Cat.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategory", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/UpdateCategoryResponse" +
            "")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Cat UpdateCategory(long catDefId, string displayName, int color, string description, BehaviorAssignmentType assignmentType);
        
        /// <summary>
        /// ApplyCategoryRules is the only operation keyed by masterIds alone, with no entity class
        /// or category id, and it returns an array of long ids.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/ApplyCategoryRules", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/ApplyCategoryRules" +
            "Response")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] ApplyCategoryRules(long[] masterIds);
        
        /// <summary>
        /// DeleteCategory returns nothing but is request-reply, so any fault the service raises
        /// reaches the caller as an exception. GetCategoryDeleteRestrictionsById reads restrictions
        /// for the same long id.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/DeleteCategory", ReplyAction="http://AutodeskDM/Services/Category/12/08/2025/CategoryService/DeleteCategoryResp" +
            "onse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteCategory(long categoryId);
    }
}
