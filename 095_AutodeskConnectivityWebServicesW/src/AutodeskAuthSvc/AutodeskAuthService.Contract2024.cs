namespace Autodesk.Connectivity.WebServices.WCF.AutodeskAuthSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AutodeskAuthSvc.AutodeskAuthService")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface AutodeskAuthService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignIn", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInWit" +
            "hLicense", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInWit" +
            "hLicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInGet" +
            "License", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInGet" +
            "LicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInRea" +
            "dOnly", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignInRea" +
            "dOnlyResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignIn2", ReplyAction="http://AutodeskDM/Filestore/AutodeskAuth/12/09/2024/AutodeskAuthService/SignIn2Resp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn2(string autodeskIdToken, string oldSessionId);
    }
}
