namespace Autodesk.Connectivity.WebServices.WCF.CategorySvc {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Category/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.CategorySvc.CategoryService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface CategoryService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/CheckRolePermissions" +
            "", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/CheckRolePermissionsResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/AddCategory", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/AddCategoryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.Cat AddCategory(string entityClassId, string systemName, string displayName, int color, string description, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType assignmentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoryBehavio" +
            "rAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoryBehavio" +
            "rAssignmentTypesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoryBehaviorAssignmentTypes(long categoryId, string behaviorClassName, Autodesk.Connectivity.WebServices.WCF.CategorySvc.AllowNoBehavior allowNoBehavior, long[] behaviorIds, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoriesBehav" +
            "iorAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoriesBehav" +
            "iorAssignmentTypesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoriesBehaviorAssignmentTypes(string behaviorClassName, long behaviorId, long[] categoryIds, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType[] behaviorAssignTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoriesProp" +
            "ertyDefinitionAssignmentTypes", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoriesProp" +
            "ertyDefinitionAssignmentTypesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateCategoriesPropertyDefinitionAssignmentTypes(long propDefId, long[] categoryIds, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType[] behaviorAssignTypes, Autodesk.Connectivity.WebServices.WCF.CategorySvc.PropConstr[] catOverrideConstraints);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoryRuleS" +
            "etConfiguration", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoryRuleS" +
            "etConfigurationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatRuleSetCfg UpdateCategoryRuleSetConfiguration(string entityClassId, Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatRuleSetCfg ruleSetCfg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryById", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.Cat GetCategoryById(long categoryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoriesByEntity" +
            "ClassId", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoriesByEntity" +
            "ClassIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.Cat[] GetCategoriesByEntityClassId(string entityClassId, bool getAssignableOnly);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryConfigurat" +
            "ionById", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryConfigurat" +
            "ionByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatCfg GetCategoryConfigurationById(long categoryId, string[] behClassNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryConfigurat" +
            "ionsByBehaviorNames", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryConfigurat" +
            "ionsByBehaviorNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatCfg[] GetCategoryConfigurationsByBehaviorNames(string entityClassId, bool getAssignableOnly, string[] behClassNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetAllCategoryColors" +
            "", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetAllCategoryColorsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] GetAllCategoryColors();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryIdsByEnt" +
            "ityMasterIds", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryIdsByEnt" +
            "ityMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetCategoryIdsByEntityMasterIds(string entityClassId, long[] entityMasterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryRuleSetC" +
            "onfiguration", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryRuleSetC" +
            "onfigurationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatRuleSetCfg GetCategoryRuleSetConfiguration(string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryDeleteR" +
            "estrictionsById", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/GetCategoryDeleteR" +
            "estrictionsByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.BhvDelRestric[] GetCategoryDeleteRestrictionsById(long categoryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/CopyCategoryConfigu" +
            "ration", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/CopyCategoryConfigu" +
            "rationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.CatCfg CopyCategoryConfiguration(long categoryId, string displayName, int color, string description, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType assignmentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategory", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/UpdateCategoryResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.CategorySvc.Cat UpdateCategory(long catDefId, string displayName, int color, string description, Autodesk.Connectivity.WebServices.WCF.CategorySvc.BehaviorAssignmentType assignmentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/ApplyCategoryRules" +
            "", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/ApplyCategoryRulesResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] ApplyCategoryRules(long[] masterIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/DeleteCategory", ReplyAction="http://AutodeskDM/Services/Category/12/09/2024/CategoryService/DeleteCategoryRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteCategory(long categoryId);
    }
}
