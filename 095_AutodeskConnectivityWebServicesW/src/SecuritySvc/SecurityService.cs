namespace Autodesk.Connectivity.WebServices.WCF.SecuritySvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Security/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.SecuritySvc.SecurityService")]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface SecurityService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/CheckRolePermissions" +
            "", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/CheckRolePermissionsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/UpdateACL", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/UpdateACLRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACL UpdateACL(long entityId, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] entries, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.PrpgType prpgType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/UpdateSystemACL", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/UpdateSystemACLRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACL UpdateSystemACL(long entityId, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] entries, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.PrpgType prpgType, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.SysAclBeh beh);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/AddSystemACL", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/AddSystemACLRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACL AddSystemACL(Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/SetSystemACLs", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/SetSystemACLsRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSystemACLs(long[] entityIds, long aclId, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.SysAclBeh beh);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/GetEntACLsByEntityIds" +
            "", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/GetEntACLsByEntityIdsResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SecuritySvc.EntsAndACLs GetEntACLsByEntityIds(long[] entityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/GetEffectivePermissions", ReplyAction="http://AutodeskDM/Services/Security/12/08/2025/SecurityService/GetEffectivePermiss" +
            "ionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] GetEffectivePermissions(long[] userIds, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] userACE, Autodesk.Connectivity.WebServices.WCF.SecuritySvc.ACE[] systemACE);
    }
}
