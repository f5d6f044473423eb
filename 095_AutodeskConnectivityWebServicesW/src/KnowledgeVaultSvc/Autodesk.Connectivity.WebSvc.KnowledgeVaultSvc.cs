namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.KnowledgeVaultService" +
        "")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface KnowledgeVaultService {
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/CheckRolePermissions" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/CreateKnowledgeVault" +
            "Master", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/CreateKnowledgeVaultMasterRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void CreateKnowledgeVaultMaster(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/DoesKnowledgeVault" +
            "MasterExist", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/DoesKnowledgeVaultMaster" +
            "ExistResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/UpdateDatabaseLogin" +
            "s", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/UpdateDatabaseLoginsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateDatabaseLogins(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/AddKnowledgeVault" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/AddKnowledgeVaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.KnowledgeVault AddKnowledgeVault(string vaultName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetVaultOption" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetVaultOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetVaultOption(string optionName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/SetVaultOption" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/SetVaultOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetVaultOption(string optionName, string optionValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSystemOption" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSystemOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetSystemOption(string optionName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/SetSystemOption" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/SetSystemOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSystemOption(string optionName, string optionValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetPersistentIds" +
            "", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetPersistentIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetPersistentIds(string entityClass, long[] entityIds, Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.EntPersistOpt persistOpt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/ResolvePersisten" +
            "tIds", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/ResolvePersistentIdsResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.Ent[] ResolvePersistentIds(string[] persistantIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSiteCompatibi" +
            "lityWithKnowledgeMaster", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSiteCom" +
            "patibilityWithKnowledgeMasterResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.SiteCompat GetSiteCompatibilityWithKnowledgeMaster();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSiteCompatibi" +
            "lityWithKnowledgeVault", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSiteComp" +
            "atibilityWithKnowledgeVaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetExecutionTimeo" +
            "ut", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetExecutionTimeoutResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetExecutionTimeout();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSearchPagesiz" +
            "e", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/09/2024/KnowledgeVaultService/GetSearchPagesizeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int GetSearchPagesize();
    }
}
