/*
 * Forwards the AuthService sign-in, session and password operations to the inherited Channel
 * member. The client holds no session of its own. The Session objects from the sign-in methods go
 * straight back to the caller, who must pass the session id back in explicitly to GetSession or
 * SignOut.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AuthSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the AuthService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class AuthServiceClient : WebServiceBaseWCF<AuthService>, AuthService
    {
        public AuthServiceClient()
        {
        }

        public AuthServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The argument order is userName, userPassword, knowledgeVault, oldSessionId; all four are
        /// strings, so a swapped pair at a call site still compiles.
        /// </summary>
        public Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Channel.SignIn(userName, userPassword, knowledgeVault, oldSessionId);
        }

        public void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword)
        {
            Channel.ChangeVaultAccountPassword(userName, oldpassword, newpassword);
        }

        public Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInWithLicense(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
        }

        public Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInGetLicense(userName, userPassword, knowledgeVault, oldSessionId);
        }

        public Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInReadOnly(userName, userPassword, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Unlike the other sign-in variants, this one takes no knowledgeVault argument.
        /// </summary>
        public Session SignIn2(string userName, string userPassword, string oldSessionId)
        {
            return Channel.SignIn2(userName, userPassword, oldSessionId);
        }

        public Session GetSession(string sessionId)
        {
            return Channel.GetSession(sessionId);
        }

        /// <summary>
        /// Nothing is cleared locally on sign-out, since the client stores no session.
        /// </summary>
        public void SignOut(string sessionId)
        {
            Channel.SignOut(sessionId);
        }
    }
}
