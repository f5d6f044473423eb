#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WCF.WinAuthSvc {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/WinAuth/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.WinAuthSvc.WinAuthService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface WinAuthService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignIn", ReplyAction="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn(string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInWithLicense", ReplyAction="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInWithLicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInGetLicense", ReplyAction="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInGetLicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInGetLicense(string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInReadOnly", ReplyAction="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignInReadOnlyResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInReadOnly(string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignIn2", ReplyAction="http://AutodeskDM/Filestore/WinAuth/12/09/2024/WinAuthService/SignIn2Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn2(string oldSessionId);
    }
}

#pragma warning restore 1591
