namespace Autodesk.Connectivity.WebServices.WCF.AnalyticsSvc {
    using System.Xml.Serialization;
    using System.Xml.Schema;

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/AnalyticsService/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AnalyticsSvc.AnalyticsService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface AnalyticsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetServerSt" +
            "atistics", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetServer" +
            "StatisticsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StatCategory[] GetServerStatistics();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicate" +
            "SearchConfiguration", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicat" +
            "eSearchConfigurationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DuplicateSearchConfiguration GetDuplicateSearchConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SetDuplicat" +
            "eSearchConfiguration", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SetDuplicateS" +
            "earchConfigurationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDuplicateSearchConfiguration(DuplicateSearchConfiguration config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDupSear" +
            "chEntityDataByMasterIds", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDupSea" +
            "rchEntityDataByMasterIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DupSearchMetaData[] GetDupSearchEntityDataByMasterIds(long[] entityIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SetDuplicat" +
            "eSearchEntityData", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SetDuplicateS" +
            "earchEntityDataResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDuplicateSearchEntityData(long[] entityIDs, DupSearchMetaData[] metaDataArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicat" +
            "eSearchStatus", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicateSea" +
            "rchStatusResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DuplicateSearchStatus GetDuplicateSearchStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SearchDupli" +
            "cates", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/SearchDuplicatesResp" +
            "onse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DuplicateSearchQueryResult[] SearchDuplicates(DuplicateSearchQuery[] queryArray, DuplicateSearchOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicat" +
            "eGroups", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetDuplicateGroupsR" +
            "esponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        DupSrchGrp[] GetDuplicateGroups(DuplicateSearchPageOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetKnowl" +
            "edgeMasterId", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/08/2025/AnalyticsService/GetKnowledgeMast" +
            "erIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetKnowledgeMasterId();
    }
}
