namespace Autodesk.Connectivity.WebServices.WCF.SharePointSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/SharePoint/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.SharePointSvc.SharePointService")]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface SharePointService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/CheckRolePermission" +
            "s", ReplyAction="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/CheckRolePermission" +
            "sResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/GetAllSharePointF" +
            "olders", ReplyAction="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/GetAllSharePointF" +
            "oldersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SharePointSvc.SharePointFolder[] GetAllSharePointFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/SetAllSharePointFo" +
            "lders", ReplyAction="http://AutodeskDM/Services/SharePoint/12/08/2025/SharePointService/SetAllSharePointFo" +
            "ldersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.SharePointSvc.SharePointFolder[] SetAllSharePointFolders(Autodesk.Connectivity.WebServices.WCF.SharePointSvc.SharePointFolder[] folders);
    }
}
