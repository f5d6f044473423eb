namespace Autodesk.Connectivity.WebServices.WCF.AnalyticsSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/AnalyticsService/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AnalyticsSvc.AnalyticsService")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface AnalyticsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetServerStat" +
            "istics", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetServerStat" +
            "isticsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        StatCategory[] GetServerStatistics();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eSearchConfiguration", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eSearchConfigurationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        DuplicateSearchConfiguration GetDuplicateSearchConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SetDuplicat" +
            "eSearchConfiguration", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SetDuplicat" +
            "eSearchConfigurationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        void SetDuplicateSearchConfiguration(DuplicateSearchConfiguration config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDupSearc" +
            "hEntityDataByMasterIds", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDupSearc" +
            "hEntityDataByMasterIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        DupSearchMetaData[] GetDupSearchEntityDataByMasterIds(long[] entityIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SetDuplicat" +
            "eSearchEntityData", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SetDuplicat" +
            "eSearchEntityDataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        void SetDuplicateSearchEntityData(long[] entityIDs, DupSearchMetaData[] metaDataArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eSearchStatus", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eSearchStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        DuplicateSearchStatus GetDuplicateSearchStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SearchDupli" +
            "cates", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/SearchDupli" +
            "catesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        DuplicateSearchQueryResult[] SearchDuplicates(DuplicateSearchQuery[] queryArray, DuplicateSearchOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eGroups", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetDuplicat" +
            "eGroupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        DupSrchGrp[] GetDuplicateGroups(DuplicateSearchPageOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetKnowledg" +
            "eMasterId", ReplyAction="http://AutodeskDM/Services/AnalyticsService/12/09/2024/AnalyticsService/GetKnowledg" +
            "eMasterIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(StatCategory[]))]
        string GetKnowledgeMasterId();
    }
}
