/*
 * Passes five sign-in requests, each returning a Session, through to the wrapped IWinAuthService
 * that ServiceBase holds. The constructor hands the same object to ServiceBase for both of its
 * parameters.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class WinAuthServiceBase : ServiceBase<IWinAuthService>, IWinAuthServiceWebService, IWebService, IWinAuthService
    {
        /// <summary>
        /// The one argument fills both of ServiceBase's constructor parameters, and the Service
        /// property used below comes from ServiceBase.
        /// </summary>
        protected WinAuthServiceBase(IWinAuthServiceWebServiceInternal service) : base(service, service) { }

        protected Session SignIn_(string knowledgeVault, string oldSessionId)
        {
            return Service.SignIn(knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// The arguments, including nulls, reach the wrapped service unchanged, so any checking of
        /// knowledgeVault and oldSessionId happens there.
        /// </summary>
        public virtual Session SignIn(string knowledgeVault, string oldSessionId)
        {
            return this.SignIn_(knowledgeVault, oldSessionId);
        }

        protected Session SignIn2_(string oldSessionId)
        {
            return Service.SignIn2(oldSessionId);
        }

        /// <summary>
        /// Unlike the other sign-ins here, SignIn2 takes no knowledgeVault, only the old session
        /// id.
        /// </summary>
        public virtual Session SignIn2(string oldSessionId)
        {
            return this.SignIn2_(oldSessionId);
        }

        protected Session SignInGetLicense_(string knowledgeVault, string oldSessionId)
        {
            return Service.SignInGetLicense(knowledgeVault, oldSessionId);
        }

        public virtual Session SignInGetLicense(string knowledgeVault, string oldSessionId)
        {
            return this.SignInGetLicense_(knowledgeVault, oldSessionId);
        }

        protected Session SignInReadOnly_(string knowledgeVault, string oldSessionId)
        {
            return Service.SignInReadOnly(knowledgeVault, oldSessionId);
        }

        public virtual Session SignInReadOnly(string knowledgeVault, string oldSessionId)
        {
            return this.SignInReadOnly_(knowledgeVault, oldSessionId);
        }

        protected Session SignInWithLicense_(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// This is the only sign-in here that takes autodeskIdToken; it comes first, ahead of the
        /// vault and the old session id, in the same order as the wrapped call.
        /// </summary>
        public virtual Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return this.SignInWithLicense_(autodeskIdToken, knowledgeVault, oldSessionId);
        }
    }
}
