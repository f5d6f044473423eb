namespace Autodesk.Connectivity.WebServices.WCF.JobSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Job/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.JobSvc.JobService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface JobService {
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/CheckRolePermissionsRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetJobQueueEnabled", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetJobQueueEnabledRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetJobQueueEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/SetJobQueueEnabled", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/SetJobQueueEnabledResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetJobQueueEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetJobsByDate", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetJobsByDateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.Job[] GetJobsByDate(int maxCount, System.DateTime startDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/AddJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/AddJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.Job AddJob(string type, string desc, Autodesk.Connectivity.WebServices.WCF.JobSvc.JobParam[] paramArray, int priority);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/ResubmitJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/ResubmitJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.Job ResubmitJob(long jobId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/DeleteJobById", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/DeleteJobByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteJobById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/ReserveNextJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/ReserveNextJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.Job ReserveNextJob(string[] jobTypes, string clientName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/UnReserveJobById", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/UnReserveJobByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.Job UnReserveJobById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/UnReserveJobsByClientName", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/UnReserveJobsByClientName" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UnReserveJobsByClientName(string clientName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobSuccess", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobSuccessResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobSuccess(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobFailure", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobFailureResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobFailure(long id, string statusMsg, bool allowRetry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobPriority", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/UpdateJobPriorityResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobPriority(long id, int priority);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetScheduledJobRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.SchedJob GetScheduledJob(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetScheduledJobs", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/GetScheduledJobsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.SchedJob[] GetScheduledJobs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/AddScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/AddScheduledJobRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.JobSvc.SchedJob AddScheduledJob(string type, string desc, Autodesk.Connectivity.WebServices.WCF.JobSvc.JobParam[] paramArray, int priority, System.DateTime execDate, int execFreqInMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/DeleteScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/DeleteScheduledJob" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteScheduledJob(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/09/2024/JobService/EnableChangeObservation", ReplyAction="http://AutodeskDM/Services/Job/12/09/2024/JobService/EnableChangeObserv" +
            "ationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableChangeObservation(string type, string desc, bool enabled);
    }
}
