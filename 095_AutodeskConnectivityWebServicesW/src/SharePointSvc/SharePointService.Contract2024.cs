#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WCF.SharePointSvc {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/SharePoint/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.SharePointSvc.SharePointService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface SharePointService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/GetAllSharePointFolders", ReplyAction="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/GetAllSharePointFoldersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SharePointFolder[] GetAllSharePointFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/SetAllSharePointFolders", ReplyAction="http://AutodeskDM/Services/SharePoint/12/09/2024/SharePointService/SetAllSharePointFoldersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        SharePointFolder[] SetAllSharePointFolders(SharePointFolder[] folders);
    }
}

#pragma warning restore 1591
