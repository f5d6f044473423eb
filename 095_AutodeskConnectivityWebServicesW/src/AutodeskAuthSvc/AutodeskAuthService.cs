namespace Autodesk.Connectivity.WebServices.WCF.AutodeskAuthSvc {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AutodeskAuthSvc.AutodeskAuthService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface AutodeskAuthService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignIn", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInWithL" +
            "icense", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInWithLicenseRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInGetL" +
            "icense", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInGetLicenseResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInRead" +
            "Only", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignInReadOnlyRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignIn2", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/08/2025/AutodeskAuthService/SignIn2Resp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn2(string autodeskIdToken, string oldSessionId);
    }
}
