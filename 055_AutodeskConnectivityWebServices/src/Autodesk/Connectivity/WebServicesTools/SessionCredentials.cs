/*
 * Attaches to a session that already exists on the server, identified by its ID, instead of
 * authenticating. SignIn only looks that session up through the auth service and fails if the
 * lookup returns null. No client license is required, and sign-out is supported but not required.
 */
using Autodesk.Connectivity.Extensibility.Framework;
using System.ComponentModel;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Credential implementation that use on already existing session object
    /// </summary>
    public sealed class SessionCredentials : WebServiceCredentialsBase
    {
        /// <summary>
        /// Set once by the constructor; SignIn uses it only as a lookup key.
        /// </summary>
        private string m_sessionId;

        /// <summary>
        /// Constructs a session credentials
        /// </summary>
        public SessionCredentials(ServerIdentities serverIdentity, string vaultName, string sessionId)
            : base(serverIdentity, null, vaultName, null)
        {
            m_sessionId = sessionId;
        }
        
        public override bool RequiresSignIn
        {
            get { return true; }
        }

        public override bool RequiresSignOut
        {
            get { return false; }
        }

        public override bool SupportsSignIn
        {
            get { return true; }
        }

        public override bool RequiresClientLicense
        {
            get { return false; }
        }



        public override bool SupportsSignOut
        {
            get { return true; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // No credentials are sent here. The server is just asked for the session with this ID.
            Session result = authSvc.GetSession(m_sessionId);
            // A null result, for example from an unknown ID, becomes an ExtensionException.
            if (result == null)
                throw new ExtensionException(ErrorCodes.SESSIONCREDENTIALS_USE, "No session with the given session ID could be found");
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // Signs out whatever session authSvc currently holds, which is not necessarily
            // m_sessionId.
            authSvc.SignOut(authSvc.Session.Id);
        }
    }
}
