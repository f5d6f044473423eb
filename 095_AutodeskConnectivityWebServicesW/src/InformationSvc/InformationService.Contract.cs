namespace Autodesk.Connectivity.WebServices.WCF.InformationSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/InformationService", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.InformationSvc.InformationService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface InformationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/InformationService/GetServerName", ReplyAction="http://AutodeskDM/Services/InformationService/InformationService/GetServerNameR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetServerName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/InformationService/GetSupportedProducts", ReplyAction="http://AutodeskDM/Services/InformationService/InformationService/GetSupportedProdu" +
            "ctsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Product[] GetSupportedProducts();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/InformationService/GetSupportedFacilities", ReplyAction="http://AutodeskDM/Services/InformationService/InformationService/GetSupportedFacil" +
            "itiesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Facility[] GetSupportedFacilities();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/InformationService/GetSystemProducts", ReplyAction="http://AutodeskDM/Services/InformationService/InformationService/GetSystemProducts" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Product[] GetSystemProducts();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/InformationService/GetSystemFacilities", ReplyAction="http://AutodeskDM/Services/InformationService/InformationService/GetSystemFacilit" +
            "iesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Facility[] GetSystemFacilities();
    }
}
