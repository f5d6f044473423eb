/*
 * Holds one connection's credentials, session and service clients. The constructor signs in when
 * the credentials ask for it, and that sign-in uses the AuthService, WinAuthService and
 * AutodeskAuthService getters, so those clients exist before the session does. Every service
 * getter goes through Get, which builds a client once per type from the static transport and the
 * lazily made Settings, then copies the manager's timeout, replication-lag flag and session into
 * it and caches it. Dispose signs out when the credentials need it, then disposes and forgets
 * every cached client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.LicenseWrapper;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// One signed-in connection to a document server: creates each service client on first use
    /// through the transport in VaultServices, and gives them all the session of the sign-in.
    /// </summary>
    public sealed class WebServiceManager : IDisposable
    {
        /// <summary>
        /// Used as each client's Timeout when no timeout is given, and returned by
        /// GetInformationServiceTimeout for every host.
        /// </summary>
        private const int DefaultTimeout = 100000;

        private readonly IWebServiceCredentials m_credentials;
        private readonly int m_timeout;
        /// <summary>
        /// One client per service type, filled by Get; the constructor, IgnoreReplicationLag and
        /// Dispose walk it to update or release every client made so far.
        /// </summary>
        private readonly Dictionary<Type, ServiceBase> m_services = new Dictionary<Type, ServiceBase>();
        private VaultWebServiceCreationSettings m_settings;
        /// <summary>
        /// Starts as the credentials' own session and is replaced by the sign-in result. Every
        /// client gets it, and Dispose signs out only while it is not null.
        /// </summary>
        private Session m_session;
        private bool m_ignoreReplicationLag;

        /// <summary>
        /// The transport the service clients are created by.
        /// </summary>
        public static IVaultServices VaultServices { get; set; }

        public WebServiceManager(IWebServiceCredentials credentials)
            : this(credentials, DefaultTimeout)
        {
        }

        public WebServiceManager(IWebServiceCredentials credentials, int timeout)
        {
            if (credentials == null)
                throw new ArgumentNullException("credentials");
            m_credentials = credentials;
            m_timeout = timeout;
            // Assigned after m_credentials and m_timeout because the sign-in below calls the
            // service getters, and Get reads the timeout and the session at that moment.
            m_session = credentials.Session;
            // Runs only when the credentials both require and support sign-in;
            // AnonymousCredentials answers false to both, so a manager built with them never signs
            // in.
            if (credentials.RequiresSignIn && credentials.SupportsSignIn)
                m_session = credentials.SignIn(AuthService, WinAuthService, AutodeskAuthService);
            // The clients the sign-in just created were given the session from before it, so they
            // receive the new session here; clients made later get it from Get.
            foreach (ServiceBase service in m_services.Values)
                service.Session = m_session;
        }

        public IWebServiceCredentials Credentials { get { return m_credentials; } }

        public bool IsBasicEdition
        {
            // Reads the edition from LicensingConfiguration.Instance(), not from this manager's
            // server or session.
            get { return LicensingConfiguration.Instance().Edition == LicenseManager.ProductEdition.Basic; }
        }

        public static bool AllowUI { get; set; }

        public bool IgnoreReplicationLag
        {
            get { return m_ignoreReplicationLag; }
            // Pushes the new value to every client already made; Get copies m_ignoreReplicationLag
            // into later ones, so both paths agree.
            set
            {
                m_ignoreReplicationLag = value;
                foreach (ServiceBase service in m_services.Values)
                    service.IgnoreReplicationLag = value;
            }
        }

        public ServerIdentities GetServerIdentities()
        {
            return m_credentials.ServerIdentities;
        }

        /// <summary>
        /// Asks the identification service on the given host which servers hold its data and files.
        /// </summary>
        public static ServerIdentities GetServerIdentities(string hostName)
        {
            // Nothing is cached here: each call builds fresh settings for the host, with null
            // credentials, and a new identification client that has no session.
            if (VaultServices == null)
                throw new InvalidOperationException("No web service transport is set.");
            var settings = new VaultWebServiceCreationSettings(hostName, null, null);
            return new IdentificationService(VaultServices.VaultWebServiceCreator.CreateIdentificationService(settings)).GetServerIdentities();
        }

        public AdminService AdminService { get { return Get(c => new AdminService(c.CreateAdminService(Settings))); } }
        public AnalyticsService AnalyticsService { get { return Get(c => new AnalyticsService(c.CreateAnalyticsService(Settings))); } }
        public AuthService AuthService { get { return Get(c => new AuthService(c.CreateAuthService(Settings))); } }
        public AutodeskAuthService AutodeskAuthService { get { return Get(c => new AutodeskAuthService(c.CreateAutodeskAuthService(Settings))); } }
        public BehaviorService BehaviorService { get { return Get(c => new BehaviorService(c.CreateBehaviorService(Settings))); } }
        public CategoryService CategoryService { get { return Get(c => new CategoryService(c.CreateCategoryService(Settings))); } }
        public ChangeOrderService ChangeOrderService { get { return Get(c => new ChangeOrderService(c.CreateChangeOrderService(Settings))); } }
        public ContentService ContentService { get { return Get(c => new ContentService(c.CreateContentService(Settings))); } }
        public CustomEntityService CustomEntityService { get { return Get(c => new CustomEntityService(c.CreateCustomEntityService(Settings))); } }
        public DocumentService DocumentService { get { return Get(c => new DocumentService(c.CreateDocumentService(Settings))); } }
        public DocumentServiceExtensions DocumentServiceExtensions { get { return Get(c => new DocumentServiceExtensions(c.CreateDocumentExService(Settings))); } }
        public ExternalSyncService ExternalSyncService { get { return Get(c => new ExternalSyncService(c.CreateExternalSyncService(Settings))); } }
        public FilestoreService FilestoreService { get { return Get(c => new FilestoreService(c.CreateFilestoreService(Settings))); } }
        public FilestoreVaultService FilestoreVaultService { get { return Get(c => new FilestoreVaultService(c.CreateFilestoreVaultService(Settings))); } }
        public ForumService ForumService { get { return Get(c => new ForumService(c.CreateForumService(Settings))); } }
        public IdentificationService IdentificationService { get { return Get(c => new IdentificationService(c.CreateIdentificationService(Settings))); } }
        public InformationService InformationService { get { return Get(c => new InformationService(c.CreateInformationService(Settings))); } }
        public ItemService ItemService { get { return Get(c => new ItemService(c.CreateItemService(Settings))); } }
        public JobService JobService { get { return Get(c => new JobService(c.CreateJobService(Settings))); } }
        public KnowledgeLibraryService KnowledgeLibraryService { get { return Get(c => new KnowledgeLibraryService(c.CreateKnowledgeLibraryService(Settings))); } }
        public KnowledgeVaultService KnowledgeVaultService { get { return Get(c => new KnowledgeVaultService(c.CreateKnowledgeVaultService(Settings))); } }
        public LifeCycleService LifeCycleService { get { return Get(c => new LifeCycleService(c.CreateLifeCycleService(Settings))); } }
        public NumberingService NumberingService { get { return Get(c => new NumberingService(c.CreateNumberingService(Settings))); } }
        public PackageService PackageService { get { return Get(c => new PackageService(c.CreatePackageService(Settings))); } }
        public PropertyService PropertyService { get { return Get(c => new PropertyService(c.CreatePropertyService(Settings))); } }
        public ReplicationService ReplicationService { get { return Get(c => new ReplicationService(c.CreateReplicationService(Settings))); } }
        public RevisionService RevisionService { get { return Get(c => new RevisionService(c.CreateRevisionService(Settings))); } }
        public SecurityService SecurityService { get { return Get(c => new SecurityService(c.CreateSecurityService(Settings))); } }
        public SharePointService SharePointService { get { return Get(c => new SharePointService(c.CreateSharePointService(Settings))); } }
        public WinAuthService WinAuthService { get { return Get(c => new WinAuthService(c.CreateWinAuthService(Settings))); } }

        /// <summary>
        /// The host is the data server of the credentials' identities, or null when there are none,
        /// and the Windows credentials also come from the credentials object. Because the result is
        /// cached, later changes to the credentials' identities do not reach new clients.
        /// </summary>
        private VaultWebServiceCreationSettings Settings
        {
            get
            {
                if (m_settings == null)
                {
                    ServerIdentities identities = m_credentials.ServerIdentities;
                    m_settings = new VaultWebServiceCreationSettings(identities == null ? null : identities.DataServer, m_credentials.WindowsAuthenticationNonDefaultCredentials, null);
                }
                return m_settings;
            }
        }

        private T Get<T>(Func<IVaultWebServiceCreator, T> create) where T : ServiceBase
        {
            ServiceBase service;
            // Keyed by typeof(T), so each getter yields the same instance on every call until
            // Dispose clears the cache.
            if (!m_services.TryGetValue(typeof(T), out service))
            {
                // Checked only when a client must be made; cached clients keep being returned even
                // if VaultServices is later set to null.
                if (VaultServices == null)
                    throw new InvalidOperationException("No web service transport is set.");
                service = create(VaultServices.VaultWebServiceCreator);
                // The manager's current settings are copied in before caching. For example, a
                // manager built with timeout 30000 gives each new client a Timeout of 30000.
                service.WebServiceManager = this;
                service.Timeout = m_timeout;
                service.IgnoreReplicationLag = m_ignoreReplicationLag;
                service.Session = m_session;
                m_services.Add(typeof(T), service);
            }
            // The cast holds because the entry under typeof(T) was made by the create function for
            // that same T.
            return (T)service;
        }

        /// <summary>
        /// Helpers the client framework shares with this library.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static class Internal
        {
            /// <summary>
            /// A server or vault name made fit to be a folder name: characters a path cannot hold
            /// become underscores.
            /// </summary>
            public static string FixFolderName(string name)
            {
                // Adds ':', '/' and '\\' to the platform's invalid file-name characters, so
                // "srv:8080/Vault" becomes "srv_8080_Vault". A null name makes Select throw.
                char[] invalid = System.IO.Path.GetInvalidFileNameChars().Concat(new[] { ':', '/', '\\' }).ToArray();
                return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            }

            public static string ServerNamespace()
            {
                // Requires VaultServices to be set; it is read here without a check.
                return VaultServices.GetServerNamespace();
            }

            public static int GetMtomMaxMimeParts()
            {
                return VaultServices.MtomMaxMimeParts;
            }

            public static int GetInformationServiceTimeout(string hostName)
            {
                // Ignores hostName and returns DefaultTimeout for any host.
                return DefaultTimeout;
            }

            /// <summary>
            /// The information service of a server, asked without signing in.
            /// </summary>
            public static InformationService CreateAndInitializeInformationService_ForInformationServiceMethods(string remoteHost)
            {
                // The same host serves as both data and file server. With AnonymousCredentials the
                // new manager skips sign-in, and the client returned is the one that manager
                // caches.
                var identities = new ServerIdentities { DataServer = remoteHost, FileServer = remoteHost };
                return new WebServiceManager(new AnonymousCredentials(identities), GetInformationServiceTimeout(remoteHost)).InformationService;
            }
        }

        public void Dispose()
        {
            try
            {
                // Sign-out goes through the service getters, so it can create auth clients that
                // exist only for this call; the finally block disposes them with the rest.
                if (m_credentials.RequiresSignOut && m_credentials.SupportsSignOut && m_session != null)
                    m_credentials.SignOut(AuthService, WinAuthService, AutodeskAuthService);
            }
            finally
            {
                // Runs even when sign-out throws, so every client is disposed. After Clear, a
                // getter would build a fresh client on this same manager.
                foreach (ServiceBase service in m_services.Values)
                    service.Dispose();
                m_services.Clear();
            }
        }
    }
}
