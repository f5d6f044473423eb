namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.KnowledgeVaultSvc.KnowledgeVaultService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface KnowledgeVaultService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/CreateKnowledgeVaultMaster", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/CreateKnowledgeVaultMasterResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void CreateKnowledgeVaultMaster(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/DoesKnowledgeVaultMasterExist", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/DoesKnowledgeVaultMasterExistResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool DoesKnowledgeVaultMasterExist(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/UpdateDatabaseLogins", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/UpdateDatabaseLoginsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateDatabaseLogins(string dbUser, string dbPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/AddKnowledgeVault", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/AddKnowledgeVaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault AddKnowledgeVault(string vaultName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetVaultOption", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetVaultOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetVaultOption(string optionName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/SetVaultOption", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/SetVaultOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetVaultOption(string optionName, string optionValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSystemOption", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSystemOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetSystemOption(string optionName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/SetSystemOption", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/SetSystemOptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSystemOption(string optionName, string optionValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetPersistentIds", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetPersistentIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetPersistentIds(string entityClass, long[] entityIds, EntPersistOpt persistOpt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/ResolvePersistentIds", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/ResolvePersistentIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Ent[] ResolvePersistentIds(string[] persistantIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSiteCompatibilityWithKnowledgeMaster", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSiteCompatibilityWithKnowledgeMasterResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SiteCompat GetSiteCompatibilityWithKnowledgeMaster();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSiteCompatibilityWithKnowledgeVault", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSiteCompatibilityWithKnowledgeVaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SiteCompat GetSiteCompatibilityWithKnowledgeVault(string vaultName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetExecutionTimeout", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetExecutionTimeoutResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetExecutionTimeout();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSearchPagesize", ReplyAction="http://AutodeskDM/Services/KnowledgeVault/12/08/2025/KnowledgeVaultService/GetSearchPagesizeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int GetSearchPagesize();
    }
}
