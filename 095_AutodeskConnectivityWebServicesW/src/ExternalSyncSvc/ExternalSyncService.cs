namespace Autodesk.Connectivity.WebServices.WCF.ExternalSyncSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/ExternalSync/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ExternalSyncSvc.ExternalSyncService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface ExternalSyncService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncC" +
            "onfig", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncConfigRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncConfig GetExtSyncConfig(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetAllExtSync" +
            "Configs", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetAllExtSyncCo" +
            "nfigsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncConfig[] GetAllExtSyncConfigs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/SetExtSyncC" +
            "onfig", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/SetExtSyncConfigRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncConfig SetExtSyncConfig(string id, string config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncT" +
            "asks", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncTasksRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask[] GetExtSyncTasks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncT" +
            "ask", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncTaskResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask GetExtSyncTask(long taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/AddExtSyncT" +
            "ask", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/AddExtSyncTaskResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask AddExtSyncTask(long entityId, string entityClassId, string extSyncConfigId, string workflowType, string desc, NameValuePair[] taskParamArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/AddExtSyncT" +
            "asks", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/AddExtSyncTasksRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask[] AddExtSyncTasks(long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Resubmit" +
            "ExtSyncTaskById", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Resubmi" +
            "tExtSyncTaskByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask ResubmitExtSyncTaskById(long taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Reserve" +
            "ExtSyncTaskById", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Reser" +
            "veExtSyncTaskByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ExtSyncTask ReserveExtSyncTaskById(long taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Update" +
            "ExtSyncTaskResult", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Updat" +
            "eExtSyncTaskResultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateExtSyncTaskResult(long taskId, bool succeed, string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Delete" +
            "ExtSyncTaskById", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/Delet" +
            "eExtSyncTaskByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteExtSyncTaskById(long taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSy" +
            "ncInfoByItemIterationId", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetEx" +
            "tSyncInfoByItemIterationIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr GetExtSyncInfoByItemIterationId(long itemIterationId, string infoName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSy" +
            "ncInfoByItemMasterId", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetEx" +
            "tSyncInfoByItemMasterIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntAttr GetExtSyncInfoByItemMasterId(long itemMasterId, string infoName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/CleanupEx" +
            "tSyncInfos", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/CleanupExtS" +
            "yncInfosResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void CleanupExtSyncInfos(string[] infoNames);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSync" +
            "Enabled", ReplyAction="http://AutodeskDM/Services/ExternalSync/12/08/2025/ExternalSyncService/GetExtSyncEnabl" +
            "edResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetExtSyncEnabled();
    }
}
