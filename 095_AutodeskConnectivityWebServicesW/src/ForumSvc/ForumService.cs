namespace Autodesk.Connectivity.WebServices.WCF.ForumSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Forum/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ForumSvc.ForumService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface ForumService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/GetMessagesByForumId", ReplyAction="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/GetMessagesByForumIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Msg[] GetMessagesByForumId(long forumId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/GetMessageGroupsByForumId" +
            "", ReplyAction="http://AutodeskDM/Services/Forum/12/09/2024/ForumService/GetMessageGroupsByForumIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        MsgGroup[] GetMessageGroupsByForumId(long forumId);
    }
}
