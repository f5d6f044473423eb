namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc.KnowledgeLibraryService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface KnowledgeLibraryService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddKnowledgeLibrary", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddKnowledgeLibraryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/DeleteLibraryById", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/DeleteLibraryByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLibraryById(long libraryId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/DeleteLibraryByName", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/DeleteLibraryByNameResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteLibraryByName(string libraryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetAllKnowledgeLibraries", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetAllKnowledgeLibrariesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary[] GetAllKnowledgeLibraries();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByIds", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibraries", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByPartitionId", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByPartitionIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByNames", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/FindKnowledgeLibrariesByNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetSiteCompatibilityWithKnowledgeLibrary", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetSiteCompatibilityWithKnowledgeLibraryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddLibraryPartition", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddLibraryPartitionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddLibraryPartition(string partitionId, string partitionDisplayName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddLibraryPartitionUpdateAssociation", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/AddLibraryPartitionUpdateAssociationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetAllLibraryPartitions", ReplyAction="http://AutodeskDM/Services/KnowledgeLibrary/12/08/2025/KnowledgeLibraryService/GetAllLibraryPartitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        LibraryPartition[] GetAllLibraryPartitions();
    }
}
