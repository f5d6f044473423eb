namespace Autodesk.Connectivity.WebServices.WCF.FilestoreVaultSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.FilestoreVaultSvc.FilestoreVaultService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface FilestoreVaultService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetAllKnowled" +
            "geVaults", ReplyAction="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetAllKnowledgeVaults" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault[] GetAllKnowledgeVaults();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeV" +
            "aultById", ReplyAction="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeVaultById" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault GetKnowledgeVaultById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledge" +
            "VaultsByIds", ReplyAction="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeVaultsB" +
            "yIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeVa" +
            "ultByName", ReplyAction="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeVaultByNa" +
            "meResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault GetKnowledgeVaultByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledge" +
            "VaultsByNames", ReplyAction="http://AutodeskDM/Filestore/FilestoreVault/12/09/2024/FilestoreVaultService/GetKnowledgeVaultsB" +
            "yNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names);
    }
}
