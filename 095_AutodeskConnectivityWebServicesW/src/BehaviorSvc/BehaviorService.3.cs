namespace Autodesk.Connectivity.WebServices.WCF.BehaviorSvc {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Behavior/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.BehaviorService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface BehaviorService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/CheckRolePermission" +
            "s", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/CheckRolePermissionsResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetBehaviorConfigu" +
            "rationsByNames", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetBehaviorConfigurationsBy" +
            "NamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.BhvCfg[] GetBehaviorConfigurationsByNames(string entityClassId, string[] behClassNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/UpdateBehaviorAssign" +
            "mentTypes", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/UpdateBehaviorAssignmentTy" +
            "pesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateBehaviorAssignmentTypes(string entityClassId, string behaviorClassName, Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.AllowNoBehavior allowNoBehavior, long[] behaviorIds, Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/AddEmailTemplate", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/AddEmailTemplateRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.AddEmailTemplateResponse AddEmailTemplate(Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.AddEmailTemplateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/UpdateEmailTemplate", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/UpdateEmailTemplateRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.UpdateEmailTemplateResponse UpdateEmailTemplate(Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.UpdateEmailTemplateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/DeleteEmailTemplate", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/DeleteEmailTemplateResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteEmailTemplate(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetEmailTemplateById", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetEmailTemplateByIdRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.EmailTemplate GetEmailTemplateById(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetAllEmailTemplates" +
            "", ReplyAction="http://AutodeskDM/Services/Behavior/12/09/2024/BehaviorService/GetAllEmailTemplatesResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.BehaviorSvc.EmailTemplate[] GetAllEmailTemplates();
    }
}
