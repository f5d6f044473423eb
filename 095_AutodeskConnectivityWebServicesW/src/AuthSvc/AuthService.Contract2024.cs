namespace Autodesk.Connectivity.WebServices.WCF.AuthSvc {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/Auth/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AuthSvc.AuthService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface AuthService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignIn", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/ChangeVaultAccountPassword", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/ChangeVaultAccountPasswordResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInWithLicense", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInWithLicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInGetLicense", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInGetLicenseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInReadOnly", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignInReadOnlyResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignIn2", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignIn2Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn2(string userName, string userPassword, string oldSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/GetSession", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/GetSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Session GetSession(string sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignOut", ReplyAction="http://AutodeskDM/Filestore/Auth/12/09/2024/AuthService/SignOutResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SignOut(string sessionId);
    }
}
