/*
 * Exposes the sign-in, session and password operations through an internal interface by forwarding
 * each call unchanged to the Service object of the generic base class. Every method follows the
 * same pattern. It opens a scope with WebServiceClientOperationWrapper.Create(this), makes exactly
 * one remote call inside it, and lets the using block dispose that scope as the method exits,
 * whether the call returns or throws.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AuthSvc
{
    using System;

    using Autodesk.Connectivity.WebServices;

    /// <summary>
    /// The base class is parameterized with the generated client type and the service contract
    /// type, and this sealed class declares no state of its own.
    /// </summary>
    internal sealed class AuthServiceClientWrapper : WebServiceClientWrapper<AuthServiceClient, AuthService>, IAuthServiceWebServiceInternal
    {
        /// <summary>
        /// The creator delegate is passed unchanged to the base constructor, and this class keeps
        /// no reference to it.
        /// </summary>
        public AuthServiceClientWrapper(Func<AuthServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        public void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.ChangeVaultAccountPassword(userName, oldpassword, newpassword);
            }
        }

        public Session GetSession(string sessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // The return value is evaluated inside the using block, so the scope is disposed
                // after the remote call finishes but before the Session reaches the caller.
                return this.Service.GetSession(sessionId);
            }
        }

        public Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.SignIn(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }

        public Session SignIn2(string userName, string userPassword, string oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.SignIn2(userName, userPassword, oldSessionId);
            }
        }

        public Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.SignInGetLicense(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }

        public Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.SignInReadOnly(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }

        public Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.SignInWithLicense(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
            }
        }

        public void SignOut(string sessionId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.SignOut(sessionId);
            }
        }
    }
}
