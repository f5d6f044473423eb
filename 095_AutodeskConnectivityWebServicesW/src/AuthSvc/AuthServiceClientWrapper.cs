/*
 * Exposes the authentication service calls (password change, session lookup, several sign-in
 * variants and sign-out) through the internal interface by way of the shared client wrapper base.
 * Every method opens an operation scope for this instance with
 * WebServiceClientOperationWrapper.Create. It then forwards its arguments unchanged and in the
 * same order to the same-named Service method. Leaving the using block disposes the scope whether
 * the call returns or throws. The class keeps no fields of its own, so any client lifetime or
 * connection handling sits in the base class and the operation wrapper.
 */
using System;

namespace Autodesk.Connectivity.WebServices.WCF.AuthSvc
{
    internal sealed class AuthServiceClientWrapper : WebServiceClientWrapper<AuthServiceClient, AuthService>,
                                                        IAuthServiceWebServiceInternal
    {
        /// <summary>
        /// The factory is handed straight to the base class; this class never invokes it itself.
        /// </summary>
        public AuthServiceClientWrapper(Func<AuthServiceClient> serviceCreator)
            :
                base(serviceCreator)
        {}

        public void ChangeVaultAccountPassword(String userName, String oldpassword, String newpassword)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                Service.ChangeVaultAccountPassword(userName, oldpassword, newpassword);
            }
        }
        /// <summary>
        /// Inside the using block the service call runs first and its Session is held while the
        /// scope is disposed; only then does the value reach the caller.
        /// </summary>
        public Session GetSession(String sessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.GetSession(sessionId);
            }
        }
        /// <summary>
        /// The sign-in variants differ only in which arguments they send and which service method
        /// they hit; none of them inspects or stores the returned Session.
        /// </summary>
        public Session SignIn(String userName, String userPassword, String knowledgeVault, String oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.SignIn(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }
        public Session SignIn2(String userName, String userPassword, String oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.SignIn2(userName, userPassword, oldSessionId);
            }
        }
        public Session SignInGetLicense(String userName, String userPassword, String knowledgeVault, String oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.SignInGetLicense(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }
        public Session SignInReadOnly(String userName, String userPassword, String knowledgeVault, String oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.SignInReadOnly(userName, userPassword, knowledgeVault, oldSessionId);
            }
        }
        public Session SignInWithLicense(String autodeskIdToken, String userName, String userPassword, String knowledgeVault, String oldSessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                return Service.SignInWithLicense(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
            }
        }
        /// <summary>
        /// Nothing is returned, so a failed sign-out shows up only as an exception, raised after
        /// the scope has been disposed.
        /// </summary>
        public void SignOut(String sessionId)
        {
            using (WebServiceClientOperationWrapper.Create<AuthServiceClient, AuthService>(this))
            {
                Service.SignOut(sessionId);
            }
        }
    }
}
