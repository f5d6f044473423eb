/*
 * Declares the WCF service contract that clients call for authentication: several sign-in variants
 * that each return a Session, a password change, a session lookup, and sign-out. The interface has
 * no behaviour of its own. A ChannelFactory or generated client builds a proxy from it, and each
 * call is serialized with XmlSerializer and sent with the SOAP action named in its attribute.
 * GetSession and SignOut take a session id string rather than a Session object.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AuthSvc {

    /// <summary>
    /// Namespace sets the XML namespace of every message. ConfigurationName is the key an endpoint
    /// entry in configuration must use to bind to this contract, so changing either breaks matching
    /// with the service or with existing configuration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/Auth/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AuthSvc.AuthService")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.ComponentModel.Browsable(false)]
    internal interface AuthService {
        
        /// <summary>
        /// Action and ReplyAction are explicit, so each operation is identified on the wire by
        /// these strings, not by the C# method name. Renaming a method is invisible to the service;
        /// editing a string is not.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignIn", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        /// <summary>
        /// The + pieces, including the empty ones, join into a single constant string, so splitting
        /// an action across lines leaves its value unchanged.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/ChangeVaultAccountPassword" +
            "", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/ChangeVaultAccountPasswordRes" +
            "ponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword);
        
        /// <summary>
        /// Parameter names become element names in the request body, so renaming one, such as the
        /// extra token placed first here, changes the message shape.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInWithLicense", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInWithLicenseRe" +
            "sponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInGetLicense", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInGetLi" +
            "censeResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInReadOnly", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignInReadO" +
            "nlyResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId);

        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignIn2", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignIn2Response" +
            "")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session SignIn2(string userName, string userPassword, string oldSessionId);

        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/GetSession", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/GetSessionRespo" +
            "nse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        Session GetSession(string sessionId);

        /// <summary>
        /// Void operations here are not marked one-way. The client still waits for the reply, and
        /// any fault the service returns surfaces as an exception at the call.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignOut", ReplyAction="http://AutodeskDM/Filestore/Auth/12/08/2025/AuthService/SignOutResponse" +
            "")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute()]
        void SignOut(string sessionId);
    }
}
