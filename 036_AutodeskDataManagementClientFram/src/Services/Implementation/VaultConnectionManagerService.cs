/*
 * Signs users in to vault servers and keeps track of the connections it opens. Every public
 * sign-in overload ends in the private LogIn, which takes a delegate that builds the credentials
 * from the server identities. Each new connection is added to a locked list. With CacheConnections
 * on, a connected entry matching server, vault, user and flags is returned instead of signing in
 * again. LogOut and CloseAllConnections take connections out of the list before logging them out
 * and raising ConnectionReleased. The remaining methods make one-off anonymous calls to a server's
 * information service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    using Connection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;

    /// <summary>
    /// Signs in to vault servers and keeps the open connections: a sign-in with the same server,
    /// vault and user reuses an open connection when connections are cached.
    /// </summary>
    internal class VaultConnectionManagerService : IVaultConnectionManagerService
    {
        private readonly object m_lock = new object();
        private readonly List<Connection> m_connections = new List<Connection>();
        /// <summary>
        /// Checked against the server's products on each new sign-in.
        /// </summary>
        private VaultProductRequirements m_productRequirements = new VaultProductRequirements();

        /// <summary>
        /// The compression the file transfers of this client use.
        /// </summary>
        internal static Compression CompressionSupported { get; set; } = Compression.None;

        public event EventHandler<ConnectionEventArgs> ConnectionEstablished;

        public event EventHandler<ConnectionEventArgs> ConnectionReused;

        public event EventHandler<ConnectionEventArgs> ConnectionReleased;

        /// <summary>
        /// On by default, so matching sign-ins reuse open connections.
        /// </summary>
        public bool CacheConnections { get; set; } = true;

        public bool IsProductSupported(string serverName, VaultProduct product)
        {
            // Builds a fresh information service configuration on every call.
            return new InformationServiceConfiguration(serverName).IsProductSupported(product.ID);
        }

        public void SetProductRequirements(VaultProductRequirements productConfiguration)
        {
            if (productConfiguration == null)
                throw new ArgumentNullException("productConfiguration");
            m_productRequirements = productConfiguration;
        }

        public GetAvailableVaultsResult GetAvailableVaults(string serverName)
        {
            var result = new GetAvailableVaultsResult();
            // Errors are reported in the result rather than thrown.
            try
            {
                var configuration = new InformationServiceConfiguration(serverName);
                KnowledgeVault[] vaults = configuration.AnonymousConnection.FilestoreVaultService.GetAllKnowledgeVaults();
                // A null vault list is treated as empty, and only the names are kept.
                result.Vaults.AddRange((vaults ?? new KnowledgeVault[0]).Select(v => v.Name));
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.ErrorMessage = Framework.Library.ExceptionParser.GetMessage(ex);
            }
            return result;
        }

        public PasswordPolicySetting GetPasswordPolicySetting(string serverName)
        {
            return new InformationServiceConfiguration(serverName).AnonymousConnection.AdminService.GetPasswordPolicySetting();
        }

        public void ChangeVaultAccountPassword(string serverName, string userName, string oldPassword, string newPassword)
        {
            new InformationServiceConfiguration(serverName).AnonymousConnection.AuthService.ChangeVaultAccountPassword(userName, oldPassword, newPassword);
        }

        public LogInResult LogIn(string serverName, string vaultName, string userName, string password, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback)
        {
            // The Anonymous flag selects anonymous credentials, and the user name and password are
            // then not put into the credentials; the delegate runs later, once the server
            // identities are known.
            return LogIn(serverName, vaultName, userName, authFlags, progressCallback,
                identities => (authFlags & AuthenticationFlags.Anonymous) == AuthenticationFlags.Anonymous
                    ? (IWebServiceCredentials)new AnonymousCredentials(identities)
                    : new UserPasswordCredentials(identities, vaultName, userName, password),
                password);
        }

        public LogInResult LogIn(string serverName, string vaultName, IAutodeskAccount autodeskAccount, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback)
        {
            // A null account leaves the user name null for connection matching.
            return LogIn(serverName, vaultName, autodeskAccount == null ? null : autodeskAccount.AccountEmail, authFlags, progressCallback,
                identities => new AutodeskAuthCredentials(identities, vaultName, (authFlags & AuthenticationFlags.ReadOnly) == AuthenticationFlags.ReadOnly, autodeskAccount),
                null);
        }

        public LogInResult LogInWithUserLicense(string serverName, string vaultName, string userName, string password, string autodeskIdToken, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback)
        {
            // Signs in the same way as the user name and password overload.
            return LogIn(serverName, vaultName, userName, password, authFlags, progressCallback);
        }

        public LogInResult LogInWithUserLicense(string serverName, string vaultName, IAutodeskAccount autodeskAccount, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback)
        {
            return LogIn(serverName, vaultName, autodeskAccount, authFlags, progressCallback);
        }

        public bool LogOut(Connection connection)
        {
            lock (m_lock)
            {
                // A connection not in the list isn't logged out, and the method returns false.
                if (!m_connections.Remove(connection))
                    return false;
            }
            // Logout and event handlers run outside the lock.
            connection.LogOut();
            ConnectionReleased?.Invoke(this, new ConnectionEventArgs(connection));
            return true;
        }

        public void CloseAllConnections()
        {
            List<Connection> connections;
            lock (m_lock)
            {
                // Copies the list because LogOut removes from it while this loop runs.
                connections = m_connections.ToList();
            }
            foreach (Connection connection in connections)
                LogOut(connection);
        }

        public SiteCompatibilityResult GetSiteCompatibilityWithVault(string serverName, string vaultName)
        {
            return new SiteCompatibilityResult();
        }

        public Connection GetExistingConnection(string serverName, string vaultName, string userName, string password, AuthenticationFlags authFlags)
        {
            lock (m_lock)
            {
                // Server, vault and user are compared case-insensitively and the flags exactly;
                // only connections still connected qualify, and the first match or null is
                // returned.
                return m_connections.FirstOrDefault(c =>
                    string.Equals(c.Server, serverName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(c.Vault, vaultName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(c.UserName, userName, StringComparison.OrdinalIgnoreCase)
                    && c.AuthenticationFlags == authFlags
                    && c.IsConnected);
            }
        }

        public void Attach(Connection connection)
        {
            lock (m_lock)
            {
                // Attaching a connection already in the list does nothing.
                if (!m_connections.Contains(connection))
                    m_connections.Add(connection);
            }
        }

        /// <summary>
        /// Validates the input, checks the server's products against the requirements, signs in
        /// and keeps the connection; each step is reported to the callback, which may stop it.
        /// </summary>
        private LogInResult LogIn(string serverName, string vaultName, string userName, AuthenticationFlags authFlags,
            Func<string, LoginStates, bool> progressCallback, Func<ServerIdentities, IWebServiceCredentials> createCredentials, string password)
        {
            var result = new LogInResult { Password = password };
            // An empty server name fails before any network call or callback.
            if (string.IsNullOrEmpty(serverName))
            {
                result.ErrorMessages.Add(LogInResult.LogInErrors.InvalidServer, Resource.SignInInvalidServerName);
                return result;
            }

            // A reused connection is returned before any progress callback runs and without
            // ConnectionEstablished.
            if (CacheConnections)
            {
                Connection existing = GetExistingConnection(serverName, vaultName, userName, password, authFlags);
                if (existing != null)
                {
                    result.Connection = existing;
                    ConnectionReused?.Invoke(this, new ConnectionEventArgs(existing));
                    return result;
                }
            }

            try
            {
                // A false answer from the callback stops sign-in with neither a connection nor an
                // error message.
                if (!Report(progressCallback, serverName, LoginStates.Validating))
                    return result;

                if (!Report(progressCallback, serverName, LoginStates.TestServerCompatibility))
                    return result;
                var configuration = new InformationServiceConfiguration(serverName);
                string compatibilityMessage;
                // An incompatible server is reported under InvalidServer with the message from the
                // check.
                if (!configuration.CheckProductCompatibility(m_productRequirements, out compatibilityMessage))
                {
                    result.ErrorMessages.Add(LogInResult.LogInErrors.InvalidServer, compatibilityMessage);
                    return result;
                }

                if (!Report(progressCallback, serverName, LoginStates.Authenticating))
                    return result;
                // The credentials are built from the server identities; when the session is null,
                // the connection gets user id 0.
                var webServiceManager = new WebServiceManager(createCredentials(configuration.ServerIdentities));
                Session session = webServiceManager.Credentials.Session;
                var connection = new Connection(webServiceManager, vaultName, session == null ? 0 : session.UserId, userName, serverName, authFlags);

                lock (m_lock)
                {
                    // The connection is kept even with CacheConnections off, so LogOut and
                    // CloseAllConnections still find it.
                    m_connections.Add(connection);
                }
                result.Connection = connection;
                // The callback's answer is ignored here because the connection is already kept.
                Report(progressCallback, serverName, LoginStates.Sucessful);
                ConnectionEstablished?.Invoke(this, new ConnectionEventArgs(connection));
            }
            catch (Exception ex)
            {
                // Any exception from configuration, credentials or connection is reported as an
                // AuthenticationError, with its message parsed for display.
                result.Exception = ex;
                result.ErrorMessages.Add(LogInResult.LogInErrors.AuthenticationError, Framework.Library.ExceptionParser.GetMessage(ex));
            }
            return result;
        }

        private static bool Report(Func<string, LoginStates, bool> progressCallback, string serverName, LoginStates state)
        {
            // A null callback lets every step go ahead.
            return progressCallback == null || progressCallback(serverName, state);
        }
    }
}
