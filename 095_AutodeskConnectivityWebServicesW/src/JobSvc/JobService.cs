namespace Autodesk.Connectivity.WebServices.WCF.JobSvc {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Job/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.JobSvc.JobService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface JobService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetJobQueueEnabled", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetJobQueueEnabledResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetJobQueueEnabled();

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/SetJobQueueEnabled", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/SetJobQueueEnabledResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetJobQueueEnabled(bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetJobsByDate", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetJobsByDateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Job[] GetJobsByDate(int maxCount, System.DateTime startDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/AddJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/AddJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Job AddJob(string type, string desc, JobParam[] paramArray, int priority);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/ResubmitJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/ResubmitJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Job ResubmitJob(long jobId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/DeleteJobById", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/DeleteJobByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteJobById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/ReserveNextJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/ReserveNextJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Job ReserveNextJob(string[] jobTypes, string clientName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/UnReserveJobById", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/UnReserveJobByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Job UnReserveJobById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/UnReserveJobsByClientName", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/UnReserveJobsByClientNameResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UnReserveJobsByClientName(string clientName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobSuccess", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobSuccessResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobSuccess(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobFailure", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobFailureResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobFailure(long id, string statusMsg, bool allowRetry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobPriority", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/UpdateJobPriorityResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateJobPriority(long id, int priority);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetScheduledJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SchedJob GetScheduledJob(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetScheduledJobs", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/GetScheduledJobsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SchedJob[] GetScheduledJobs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/AddScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/AddScheduledJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SchedJob AddScheduledJob(string type, string desc, JobParam[] paramArray, int priority, System.DateTime execDate, int execFreqInMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/DeleteScheduledJob", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/DeleteScheduledJobResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteScheduledJob(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Job/12/08/2025/JobService/EnableChangeObservation", ReplyAction="http://AutodeskDM/Services/Job/12/08/2025/JobService/EnableChangeObservationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void EnableChangeObservation(string type, string desc, bool enabled);
    }
}
