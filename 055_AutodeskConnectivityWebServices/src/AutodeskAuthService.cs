using System.Linq;
using System.Xml.Serialization;
using Autodesk.Connectivity.LicenseWrapper;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Service that allows an external client to authenticate with Vault so that it can communicate with the Vault server.
    /// </summary>
    public abstract class AutodeskAuthServiceBase : ServiceBase<IAutodeskAuthService>, IAutodeskAuthServiceWebService
    {
		/// <summary>
		/// Relative path of the authentication endpoint, appended to the server address; the "v31"
		/// segment fixes the service version, so a server exposing another version would not answer
		/// on this path.
		/// </summary>
		internal const string RelativeUrl = "/AutodeskDM/Services/Filestore/v31/AutodeskAuthService.svc";

		/// <summary>
		/// Creates new instance of AutodeskAuthServiceBase class.
		/// </summary>
		/// <param name="service">Source of the properties of the new instance.</param>
		protected AutodeskAuthServiceBase(IAutodeskAuthServiceWebServiceInternal service) : base(service, service)
        {
        }

        /// <summary>
        /// The protected "_" helpers forward straight to the underlying service proxy without
        /// touching session state, so overrides of the public methods can call them when they must
        /// not store the returned session.
        /// </summary>
        protected Session SignIn_(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            // Whatever the proxy returns, including null or a thrown fault, passes to the caller
            // unchanged; nothing here validates the token or the vault name.
            return Service.SignIn(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        /// <summary>
        /// SignIn2 takes no vault name, so the session it returns is not bound to a vault chosen by
        /// this call.
        /// </summary>
        protected Session SignIn2_(string autodeskIdToken, string oldSessionId)
        {
            return Service.SignIn2(autodeskIdToken, oldSessionId);
        }
        protected Session SignInGetLicense_(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInGetLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        protected Session SignInReadOnly_(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return Service.SignInReadOnly(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        protected Session SignInWithLicense_(string autodeskIdToken, string knowledgeVault, string oldSessionId) 
        {
            return Service.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Authenticates a client for communication with Vault using credentials obtained from Auto.Login.
        /// </summary>
        /// <param name="autodeskIdToken">Authorization ID.</param>
        /// <param name="knowledgeVault">The name of the Vault to log into.</param>
        /// <param name="oldSessionId">If provided, session will use session ID from this parameter and Vault settings not required to be migrated on server.</param>
        /// <returns>Session for Vault.</returns>
        public virtual Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            // The base class only returns the session; storing it for later calls is left to the
            // derived class, so a subclass that skips that step gets a session it must pass on
            // itself.
            return SignIn_(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        /// <summary>
        /// Authenticates a client for communication with Vault using credentials obtained from Auto.Login.
        /// </summary>
        /// <param name="autodeskIdToken">Authorization ID.</param>
        /// <param name="oldSessionId">If provided, session will be restored from this session ID.</param>
        /// <returns>Session for Vault.</returns>
        public virtual Session SignIn2(string autodeskIdToken, string oldSessionId)
        {
            return SignIn2_(autodeskIdToken, oldSessionId);
        }
        /// <summary>
        /// Authenticates a client for communication with Vault using credentials obtained from Auto.Login and requests a License.
        /// </summary>
        /// <param name="autodeskIdToken">Authorization ID.</param>
        /// <param name="knowledgeVault">The name of the Vault to log into.</param>
        /// <param name="oldSessionId">If provided, session will use session ID from this parameter and Vault settings not required to be migrated on server.</param>
        /// <returns>Session for Vault.</returns>
        public virtual Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return SignInGetLicense_(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        /// <summary>
        /// Authenticates a client for communication with Vault using credentials obtained from Auto.Login in read only mode.
        /// </summary>
        /// <param name="autodeskIdToken">Authorization ID.</param>
        /// <param name="knowledgeVault">The name of the Vault to log into.</param>
        /// <param name="oldSessionId">If provided, session will use session ID from this parameter and Vault settings not required to be migrated on server.</param>
        /// <returns>Session for Vault.</returns>
        public virtual Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return SignInReadOnly_(autodeskIdToken, knowledgeVault, oldSessionId);
        }
        /// <summary>
        /// Authenticates a client for communication with Vault using credentials obtained from Auto.Login and retrieves the associated license status by knowledge vault.
        /// </summary>
        /// <param name="autodeskIdToken">Authorization ID.</param>
        /// <param name="knowledgeVault">The name of the Vault to log into.</param>
        /// <param name="oldSessionId">If provided, session will use session ID from this parameter and Vault settings not required to be migrated on server.</param>
        /// <returns>Session for Vault.</returns>
        public virtual Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return SignInWithLicense_(autodeskIdToken, knowledgeVault, oldSessionId);
        }
    }

	/// <summary>
	/// Sealed so that every sign-in path keeps the rule "call the server, then store the session";
	/// a subclass could otherwise override a method and drop the store step.
	/// </summary>
	public sealed class AutodeskAuthService : AutodeskAuthServiceBase
	{
		/// <summary>
		/// Creates new instance of AutodeskAuthService class.
		/// </summary>
		/// <param name="service">Source of the properties of the new instance.</param>
		internal AutodeskAuthService(IAutodeskAuthServiceWebServiceInternal service) : base(service)
		{
		}

		/// <summary>
		/// Authenticates a client for communication with Vault using credentials obtained from Auto.Login.
		/// </summary>
		/// <param name="autodeskIdToken">Authorization ID.</param> 
		/// <param name="knowledgeVault">The name of the Vault to log into.</param> 
		/// <param name="oldSessionId">If provided, session will be restored from this session ID.</param> 
		/// <returns>Session for Vault.</returns>
		public override Autodesk.Connectivity.WebServices.Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId = null)
		{
			// oldSessionId defaults to null here, so callers may omit it; the base declaration has
			// no default, and a call through a base-typed reference must still pass it.
			Session result = base.SignIn(autodeskIdToken, knowledgeVault, oldSessionId);
			// Stores the new session so later calls on the shared connection use it. This runs
			// only after the server call returns; if sign-in throws, the session held before is
			// left in place.
			OnSetSession(result);
			return result;
		}
		/// <summary>
		/// Authenticates a client for communication with Vault using credentials obtained from Auto.Login.
		/// </summary>
		/// <param name="autodeskIdToken">Authorization ID.</param> 
		/// <param name="oldSessionId">If provided, session will be restored from this session ID.</param> 
		/// <returns>Session for Vault.</returns>
		public override Autodesk.Connectivity.WebServices.Session SignIn2(string autodeskIdToken, string oldSessionId = null)
		{
			// Same order as SignIn: the server call first, then the store step, so a failed
			// sign-in never replaces the session held before.
			Session result = base.SignIn2(autodeskIdToken, oldSessionId);
			OnSetSession(result);
			return result;
		}
		/// <summary>
		/// Authenticates a client for communication with Vault using credentials obtained from Auto.Login and obtains a perpetual license, if one is available.
		/// </summary>
		/// <param name="autodeskIdToken">Authorization ID.</param> 
		/// <param name="knowledgeVault">The name of the Vault to log into.</param> 
		/// <param name="oldSessionId">If provided, session will be restored from this session ID.</param> 
		/// <returns>Session for Vault.</returns>
		public override Autodesk.Connectivity.WebServices.Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId = null)
		{
			Session result = base.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
			// Stored even when the session carries no license, because the store step does not
			// look at the license outcome.
			OnSetSession(result);
			return result;
		}
		/// <summary>
		/// Authenticates a client for communication with Vault using credentials obtained from Auto.Login and obtains a floating license, if one is available.
		/// </summary>
		/// <param name="autodeskIdToken">Authorization ID.</param> 
		/// <param name="knowledgeVault">The name of the Vault to log into.</param> 
		/// <param name="oldSessionId">If provided, session will be restored from this session ID.</param> 
		/// <returns>Session for Vault.</returns>
		public override Autodesk.Connectivity.WebServices.Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId = null)
		{
			Session result = base.SignInGetLicense(autodeskIdToken, knowledgeVault, oldSessionId);
			// The store step follows each of the five sign-in variants the same way; a new variant
			// added to this class needs the same call, or its session is never used by later
			// calls.
			OnSetSession(result);
			return result;
		}
		/// <summary>
		/// Authenticates a client for communication with Vault using credentials obtained from Auto.Login in Readonly mode, if it is available.
		/// </summary>
		/// <param name="autodeskIdToken">Authorization ID.</param> 
		/// <param name="knowledgeVault">The name of the Vault to log into.</param> 
		/// <param name="oldSessionId">If provided, session will be restored from this session ID.</param> 
		/// <returns>Session for Vault.</returns>
		public override Autodesk.Connectivity.WebServices.Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId = null)
		{
			Session result = base.SignInReadOnly(autodeskIdToken, knowledgeVault, oldSessionId);
			// A read-only session replaces any session held before in the same way, so later calls
			// on this connection run under read-only rights.
			OnSetSession(result);
			return result;
		}
	}
}
