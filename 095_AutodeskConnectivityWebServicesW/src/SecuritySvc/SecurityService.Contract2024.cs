#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WCF.SecuritySvc {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Security/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.SecuritySvc.SecurityService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface SecurityService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/UpdateACL", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/UpdateACLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL UpdateACL(long entityId, ACE[] entries, PrpgType prpgType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/UpdateSystemACL", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/UpdateSystemACLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL UpdateSystemACL(long entityId, ACE[] entries, PrpgType prpgType, SysAclBeh beh);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/AddSystemACL", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/AddSystemACLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACL AddSystemACL(ACE[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/SetSystemACLs", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/SetSystemACLsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetSystemACLs(long[] entityIds, long aclId, SysAclBeh beh);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/GetEntACLsByEntityIds", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/GetEntACLsByEntityIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EntsAndACLs GetEntACLsByEntityIds(long[] entityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/GetEffectivePermissions", ReplyAction="http://AutodeskDM/Services/Security/12/09/2024/SecurityService/GetEffectivePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ACE[] GetEffectivePermissions(long[] userIds, ACE[] userACE, ACE[] systemACE);
    }
}

#pragma warning restore 1591
