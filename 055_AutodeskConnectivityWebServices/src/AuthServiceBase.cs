/*
 * Wraps an auth service so that password change, session lookup, sign-out and six sign-in variants
 * each pass their arguments unchanged to the service the base class holds, and return its result.
 * Overriding a public method changes what callers get, while the protected twin still reaches the
 * service directly. The sign-in variants differ only in which arguments they forward: a vault
 * name, an old session id, an identity token, or none of these.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class AuthServiceBase : ServiceBase<IAuthService>, IAuthServiceWebService, IWebService, IAuthService
    {
        /// <summary>
        /// The one internal service object fills both base constructor arguments, so a single
        /// instance backs every member here.
        /// </summary>
        protected AuthServiceBase(IAuthServiceWebServiceInternal service) : base(service, service) { }

        protected void ChangeVaultAccountPassword_(string userName, string oldpassword, string newpassword)
        {
            Service.ChangeVaultAccountPassword(userName, oldpassword, newpassword);
        }

        public virtual void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword)
        {
            this.ChangeVaultAccountPassword_(userName, oldpassword, newpassword);
        }

        protected Session GetSession_(string sessionId)
        {
            return Service.GetSession(sessionId);
        }

        public virtual Session GetSession(string sessionId)
        {
            return this.GetSession_(sessionId);
        }

        /// <summary>
        /// Forwards the vault name and the previous session id together; SignIn2 below is the same
        /// call without a vault name.
        /// </summary>
        protected Session SignIn_(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Service.SignIn(userName, userPassword, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Virtual so a subclass can add steps around the sign-in and still call SignIn_ to reach
        /// the service.
        /// </summary>
        public virtual Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return this.SignIn_(userName, userPassword, knowledgeVault, oldSessionId);
        }

        protected Session SignIn2_(string userName, string userPassword, string oldSessionId)
        {
            return Service.SignIn2(userName, userPassword, oldSessionId);
        }

        public virtual Session SignIn2(string userName, string userPassword, string oldSessionId)
        {
            return this.SignIn2_(userName, userPassword, oldSessionId);
        }

        protected Session SignInGetLicense_(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInGetLicense(userName, userPassword, knowledgeVault, oldSessionId);
        }

        public virtual Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return this.SignInGetLicense_(userName, userPassword, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Takes the same arguments as SignIn and SignInGetLicense; only the service operation
        /// called differs.
        /// </summary>
        protected Session SignInReadOnly_(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInReadOnly(userName, userPassword, knowledgeVault, oldSessionId);
        }

        public virtual Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return this.SignInReadOnly_(userName, userPassword, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// The only variant that takes an identity token, which is passed ahead of the user name.
        /// </summary>
        protected Session SignInWithLicense_(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInWithLicense(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
        }

        public virtual Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId)
        {
            return this.SignInWithLicense_(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Passes the session id as given; nothing here checks it or clears a stored session.
        /// </summary>
        protected void SignOut_(string sessionId)
        {
            Service.SignOut(sessionId);
        }

        public virtual void SignOut(string sessionId)
        {
            this.SignOut_(sessionId);
        }
    }
}
