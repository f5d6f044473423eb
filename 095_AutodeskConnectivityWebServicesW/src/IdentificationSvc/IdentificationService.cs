namespace Autodesk.Connectivity.WebServices.WCF.IdentificationSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/Identification/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.IdentificationSvc.IdentificationService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface IdentificationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Identification/12/09/2024/IdentificationService/GetServer" +
            "Identities", ReplyAction="http://AutodeskDM/Filestore/Identification/12/09/2024/IdentificationService/GetServerIdentitiesR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ServerIdentities GetServerIdentities();
    }
}
