namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibraryServic" +
        "e")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface KnowledgeLibraryService {
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/CheckRolePermi" +
            "ssions", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/CheckRolePermissionsRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddKnowledgeLib" +
            "rary", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddKnowledgeLibraryRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/DeleteLibrary" +
            "ById", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/DeleteLibraryByIdRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLibraryById(long libraryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/DeleteLibrary" +
            "ByName", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/DeleteLibraryByNameRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLibraryByName(string libraryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/GetAllKnowled" +
            "geLibraries", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/GetAllKnowledgeLib" +
            "rariesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary[] GetAllKnowledgeLibraries();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledge" +
            "LibrariesByIds", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledgeLibr" +
            "ariesByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledge" +
            "Libraries", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledgeLibrari" +
            "esResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledge" +
            "LibrariesByPartitionId", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowled" +
            "geLibrariesByPartitionIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledge" +
            "LibrariesByNames", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/FindKnowledgeLibr" +
            "ariesByNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/GetSiteCompat" +
            "ibilityWithKnowledgeLibrary", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/Get" +
            "SiteCompatibilityWithKnowledgeLibraryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddLibraryPa" +
            "rtition", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddLibraryPartitionRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddLibraryPartition(string partitionId, string partitionDisplayName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddLibraryPa" +
            "rtitionUpdateAssociation", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/AddLibrary" +
            "PartitionUpdateAssociationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/GetAllLibrary" +
            "Partitions", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/09/2024/KnowledgeLibraryService/GetAllLibraryPartit" +
            "ionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.LibraryPartition[] GetAllLibraryPartitions();
    }
}
