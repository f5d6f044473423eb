using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Base for user-name and password credentials. The base is given a null session, so Session
    /// stays null until a sign-in helper assigns it. The password is held as a SecureString built
    /// once at construction.
    /// </summary>
    public abstract class UserPasswordCredentialsBase : WebServiceCredentialsBase
    {
        public string UserName { get; }

        protected System.Security.SecureString Password { get; }

        public bool ReadOnly
        {
            get;
        }

        internal UserPasswordCredentialsBase(ServerIdentities serverIdentity, string vaultName, string userName, string password, string autodeskIdToken)
            : base(serverIdentity, null, vaultName, autodeskIdToken)
        {
            UserName = userName;
            // A null or empty password yields an empty SecureString rather than an exception.
            Password = CreatePassword(password);
        }

        private System.Security.SecureString CreatePassword(string password)
        {
            System.Security.SecureString result = new System.Security.SecureString();
            if (!string.IsNullOrEmpty(password))
            {
                char[] passwordChars = password.ToCharArray();
                foreach (char c in passwordChars)
                {
                    result.AppendChar(c);
                }
            }
            return result;
        }

        /// <summary>
        /// UserPasswordCredentialsBase credentials base class always require sign-ins and sign-outs
        /// </summary>
        public override bool RequiresSignIn
        {
            get { return true; }
        }
        /// <summary>
        /// UserPasswordCredentialsBase credentials base class always require sign-ins and sign-outs
        /// </summary>
        public override bool RequiresSignOut
        {
            get { return true; }
        }
        /// <summary>
        /// Supports method to sign-in using credentials, these will be present in the inherited 
        /// object.
        /// </summary>
        public override bool SupportsSignIn
        {
            get { return true; }
        }
        /// <summary>
        /// Supports method to sign-out using the Web Services token
        /// </summary>
        public override bool SupportsSignOut
        {
            get { return true; }
        }

        public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            // Signs out the session id held by authSvc, not this object's Session, so authSvc must
            // already hold a session.
            authSvc.SignOut(authSvc.Session.Id);
        }
    }

    /// <summary>
    /// Defines what should be implemented by all credential clases
    /// </summary>
    public abstract class IWebServiceCredentials
    {
        public abstract ServerIdentities ServerIdentities { get; }
        public abstract string VaultName { get; }
        public abstract bool RequiresSignIn { get; }
        public abstract bool RequiresSignOut { get; }
        public abstract bool SupportsSignIn { get; }
        public abstract bool SupportsSignOut { get; }
        public abstract bool RequiresClientLicense { get; }
        public abstract System.Net.NetworkCredential WindowsAuthenticationNonDefaultCredentials { get; }
        public abstract Session Session { get; }

        public abstract Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc);

        public abstract void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc);

        /// <summary>
        /// The internal constructor limits derivation to this assembly.
        /// </summary>
        internal IWebServiceCredentials()
        {
        }
    }

    /// <summary>
    /// Stores server, vault name and session. SignIn and SignOut throw NotImplementedException here
    /// and are hidden from editors, so derived classes must override them.
    /// </summary>
    public abstract class WebServiceCredentialsBase : IWebServiceCredentials
    {
        private Session m_session;

        protected string m_autodeskIdToken;


        /// <summary>
        /// session may be null. It is set later by SignInHelper.
        /// </summary>
        internal WebServiceCredentialsBase(ServerIdentities serverIdentities,
                                 Session session,
                                 string vaultName,
                                 string autodeskIdToken = null)
        {
            ServerIdentities = serverIdentities;
            m_session = session;
            VaultName = vaultName;
            m_autodeskIdToken = autodeskIdToken;
        }

        public override ServerIdentities ServerIdentities { get; }

        public override Session Session
        {
            get { return m_session; }
        }

        public override string VaultName { get; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Session SignIn(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            throw new System.NotImplementedException();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SignOut(AuthService authSvc, WinAuthService winAuthSvc, AutodeskAuthService autodeskAuthSvc)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns null, since we don't currently support this in this base class
        /// </summary>
        public override System.Net.NetworkCredential WindowsAuthenticationNonDefaultCredentials { get { return null; } }

        /// <summary>
        /// Helper class to sign-in a user, this will check the VaultName provided and sign-in appropriately. This will select between sign into
        /// a specific vault and a general sign-in.
        /// The user supplied function and parameters must return a Session object
        /// </summary>
        protected Session SignInHelper(System.Func<string, Session> SignInVault, System.Func<Session> SignInNoVault)
        {
            // Sign in using the general sign in, if we're no vaulting
            if (!IsNoVaultLogin())
                m_session = SignInVault(VaultName);
            else
                m_session = SignInNoVault();

            // A null or empty VaultName takes the no-vault delegate; any other name is passed to
            // SignInVault. Either way m_session holds the result returned here.
            return Session;
        }

        /// <summary>
        /// Helper class to sign-in a user, this will check the VaultName provided and sign-in appropriately. This will select between sign into
        /// a specific vault and a general sign-in. ClientLicense will also be consider when sign-in in
        /// The user supplied function and parameters must return a Session object
        /// </summary>
        protected Session SignInHelper(LicensingAgent licensingAgent, System.Func<string, Session> SignInClientLicense, 
                                       System.Func<string, Session> SignInServerLicense, System.Func<string, Session> SignInVaultReadonly,
                                       System.Func<Session> SignInNoVault)
        {
            // None maps to the read-only vault sign-in, Client to the client-license path, and
            // Server and Token share the server-license path. Any other value throws before any
            // delegate runs.
            System.Func<string, Session> SignIn;
            switch (licensingAgent)
            {
                case LicensingAgent.None:
                    SignIn = SignInVaultReadonly;
                    break;
                case LicensingAgent.Client:
                    SignIn = SignInClientLicense;
                    break;
                case LicensingAgent.Server:
                case LicensingAgent.Token:
                    SignIn = SignInServerLicense;
                    break;
                default:
                    throw new System.NotImplementedException();
            }

            // Read-only sign-in needs a vault, so with no licensing agent the no-vault path throws
            // ExtensionException. It is wrapped in a lambda so it fires only when VaultName is
            // null or empty.
            System.Func<Session> SignInNoVaultChecked;
            if (licensingAgent == LicensingAgent.None)
                SignInNoVaultChecked = () => { throw new Extensibility.Framework.ExtensionException(Extensibility.Framework.ErrorCodes.MessageIndexFunctionUnsupported, "ReadOnly not supported for vault-less sign-in"); };
            else
                SignInNoVaultChecked = SignInNoVault;

            // Defers the vault/no-vault choice to the two-delegate overload, so m_session is
            // updated the same way.
            return SignInHelper(SignIn, SignInNoVaultChecked);
        }

        /// <summary>
        /// Helper to determine if we're going attempt a login with no vault using the specified credentials
        /// </summary>
        protected bool IsNoVaultLogin()
        {
            // A whitespace-only name is not empty and counts as a vault name.
            return string.IsNullOrEmpty(VaultName);
        }
    }
}
