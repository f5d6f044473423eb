/*
 * Declares the WCF contract for the behavior service. It covers permission checks on named service
 * methods, reading and updating behavior configurations for an entity class, and adding, updating,
 * deleting and reading email templates. Clients obtain a proxy for the interface, and each method
 * becomes one XmlSerializer-encoded SOAP request and reply. The contract shares no state between
 * its methods and requires no calling order.
 */
namespace Autodesk.Connectivity.WebServices.WCF.BehaviorSvc {

    /// <summary>
    /// Uses the same attribute pattern as the other service contracts. Only Namespace and
    /// ConfigurationName differ, and both must match what the service and the endpoint
    /// configuration expect.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.BehaviorService")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.Browsable(false)]
    internal interface BehaviorService {

        /// <summary>
        /// Returns a plain bool array for a string array, and the contract does not tie the two
        /// lengths together. A caller that pairs results with inputs by index relies on the service
        /// to keep them aligned.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/CheckRolePermission" +
            "s", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/CheckRolePermissionsR" +
            "esponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetBehaviorConfigurat" +
            "ionsByNames", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetBehaviorC" +
            "onfigurationsByNamesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames);
        
        /// <summary>
        /// behaviorIds and behaviorAssignTypes travel as two separate arrays. Any pairing by
        /// position and any equal-length check is left to the service, not done here.
        /// disableAllThenApply is passed through as a flag.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/UpdateBehaviorAssign" +
            "mentTypes", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/UpdateBehavio" +
            "rAssignmentTypesResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, AllowNoBehavior allowNoBehavior, long[] behaviorIds, BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
        
        /// <summary>
        /// The email template add and update calls exchange single request and response objects,
        /// unlike the other operations, which take plain parameters. Their message shape is
        /// therefore fixed by those types rather than by parameter names.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/AddEmailTemplate", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/AddEmailTempla" +
            "teResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        AddEmailTemplateResponse AddEmailTemplate(AddEmailTemplateRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/UpdateEmailTemplate" +
            "", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/UpdateEmailTemplateRe" +
            "sponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        UpdateEmailTemplateResponse UpdateEmailTemplate(UpdateEmailTemplateRequest request);
        
        /// <summary>
        /// Delete and get-by-id both key templates by a long id. GetAllEmailTemplates takes no
        /// argument and returns an array.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/DeleteEmailTemplate" +
            "", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/DeleteEmailTemplateRe" +
            "sponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteEmailTemplate(long id);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetEmailTemplateById", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetEmailTemplateB" +
            "yIdResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        EmailTemplate GetEmailTemplateById(long id);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetAllEmailTemplates" +
            "", ReplyAction="http://AutodeskDM/Services/Behavior/12/08/2025/BehaviorService/GetAllEmailTemplatesR" +
            "esponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        EmailTemplate[] GetAllEmailTemplates();
    }
}
