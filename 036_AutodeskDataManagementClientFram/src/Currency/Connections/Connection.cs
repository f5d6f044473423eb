/*
 * Holds one signed-in vault session and hands out the managers that work through it. The
 * constructor stores the session details and sets up every manager as a thread-safe Lazy that
 * receives this connection. So no manager exists until its property is first read. IsConnected
 * depends only on whether the web service manager is still held. LogOut drops the web service
 * manager and then disposes it. Dispose first disposes the working folders manager if it was ever
 * created, then logs out.
 */
using System;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// One signed-in session with a vault on a server: the web service manager of the session and
    /// the managers that read and change the vault's entities through it.
    /// </summary>
    public class Connection : IDisposable
    {
        /// <summary>
        /// 49 * 1024 * 1024 = 51,380,224 bytes, the value PartSizeInBytes starts with.
        /// </summary>
        private const long DefaultPartSizeInBytes = 49 * 1024 * 1024;

        private readonly Lazy<IPropertyManager> m_propertyManager;
        private readonly Lazy<IFileManager> m_fileManager;
        private readonly Lazy<IFolderManager> m_folderManager;
        private readonly Lazy<ICategoryManager> m_categoryManager;
        private readonly Lazy<IConfigurationManager> m_configurationManager;
        private readonly Lazy<ICustomObjectManager> m_customObjectManager;
        private readonly Lazy<IChangeOrderManager> m_changeOrderManager;
        private readonly Lazy<IItemManager> m_itemManager;
        private readonly Lazy<ILinkManager> m_linkManager;
        private readonly Lazy<IPersistableIdManager> m_persistableIdManager;
        private readonly Lazy<WorkingFoldersManager> m_workingFoldersManager;
        private readonly Lazy<EntityOperationManager> m_entityOperations;

        public Connection(WebServiceManager webServiceManager, string vault, long userId, string userName, string server, AuthenticationFlags authFlags)
        {
            WebServiceManager = webServiceManager;
            UserName = userName;
            Vault = vault;
            UserID = userId;
            Server = server;
            AuthenticationFlags = authFlags;
            PartSizeInBytes = DefaultPartSizeInBytes;

            // The true argument makes creation thread safe, so concurrent first reads share one
            // instance.
            m_propertyManager = new Lazy<IPropertyManager>(() => new PropertyManager(this), true);
            m_fileManager = new Lazy<IFileManager>(() => new FileManager(this), true);
            m_folderManager = new Lazy<IFolderManager>(() => new FolderManager(this), true);
            m_categoryManager = new Lazy<ICategoryManager>(() => new CategoryManager(this), true);
            m_configurationManager = new Lazy<IConfigurationManager>(() => new ConfigurationManager(this), true);
            m_customObjectManager = new Lazy<ICustomObjectManager>(() => new CustomObjectManager(this), true);
            m_changeOrderManager = new Lazy<IChangeOrderManager>(() => new ChangeOrderManager(this), true);
            m_itemManager = new Lazy<IItemManager>(() => new ItemManager(this), true);
            m_linkManager = new Lazy<ILinkManager>(() => new LinkManager(this), true);
            m_persistableIdManager = new Lazy<IPersistableIdManager>(() => new PersistableIdManager(this), true);
            // Held as the concrete type because this one object serves a public and an internal
            // interface, and Dispose disposes it.
            m_workingFoldersManager = new Lazy<WorkingFoldersManager>(() => new WorkingFoldersManager(this), true);
            m_entityOperations = new Lazy<EntityOperationManager>(() => new EntityOperationManager(this), true);
        }

        /// <summary>
        /// The web service manager of the session; null once the connection is logged out.
        /// </summary>
        public WebServiceManager WebServiceManager { get; private set; }

        public string Vault { get; private set; }

        public string Server { get; private set; }

        public long UserID { get; private set; }

        public string UserName { get; private set; }

        public AuthenticationFlags AuthenticationFlags { get; private set; }

        public bool IsConnected
        {
            // Becomes false once LogOut clears the manager; the session details keep their values.
            get { return WebServiceManager != null; }
        }

        public bool IsReadOnly
        {
            // Each of these tests one flag. For example, flags ReadOnly | WindowsAuthentication
            // make IsReadOnly and IsWindowsAuthenticatedConnection true and IsAnonymousConnection
            // false.
            get { return (AuthenticationFlags & AuthenticationFlags.ReadOnly) == AuthenticationFlags.ReadOnly; }
        }

        public bool IsWindowsAuthenticatedConnection
        {
            get { return (AuthenticationFlags & AuthenticationFlags.WindowsAuthentication) == AuthenticationFlags.WindowsAuthentication; }
        }

        public bool IsAnonymousConnection
        {
            get { return (AuthenticationFlags & AuthenticationFlags.Anonymous) == AuthenticationFlags.Anonymous; }
        }

        /// <summary>
        /// The size of one part of a file sent to or read from the file store.
        /// </summary>
        public long PartSizeInBytes { get; set; }

        public IPropertyManager PropertyManager { get { return m_propertyManager.Value; } }

        public IFileManager FileManager { get { return m_fileManager.Value; } }

        /// <summary>
        /// Casts the same Lazy instance that FileManager returns to its internal interface.
        /// </summary>
        internal IFileManagerInternal FileManagerInternal { get { return (IFileManagerInternal)m_fileManager.Value; } }

        public IFolderManager FolderManager { get { return m_folderManager.Value; } }

        public ICategoryManager CategoryManager { get { return m_categoryManager.Value; } }

        public IConfigurationManager ConfigurationManager { get { return m_configurationManager.Value; } }

        public ICustomObjectManager CustomObjectManager { get { return m_customObjectManager.Value; } }

        public IChangeOrderManager ChangeOrderManager { get { return m_changeOrderManager.Value; } }

        public IItemManager ItemManager { get { return m_itemManager.Value; } }

        public ILinkManager LinkManager { get { return m_linkManager.Value; } }

        public IPersistableIdManager PersistableIdManager { get { return m_persistableIdManager.Value; } }

        public IWorkingFoldersManager WorkingFoldersManager { get { return m_workingFoldersManager.Value; } }

        /// <summary>
        /// The same object as WorkingFoldersManager, seen through the internal interface;
        /// CopyDesignEntityOperations likewise shares EntityOperations.
        /// </summary>
        internal IWorkingFoldersManagerInternal WorkingFoldersManagerInternal { get { return m_workingFoldersManager.Value; } }

        public IEntityOperationManager EntityOperations { get { return m_entityOperations.Value; } }

        internal ICopyDesignEntityOperationManager CopyDesignEntityOperations { get { return m_entityOperations.Value; } }

        /// <summary>
        /// Drops what the connection holds of the given kinds, so that later reads ask the server.
        /// </summary>
        public void ClearCache(CachedObjects objects)
        {
            // Either property flag clears the property manager's cache, creating that manager
            // first if it was never read.
            if ((objects & (CachedObjects.PropertyDefinitions | CachedObjects.PropertyValues)) != 0)
            { PropertyManager.ClearPropertyCache(); }
            // Categories or FolderImage removes this connection's per-vault items from the library
            // cache.
            if ((objects & (CachedObjects.Categories | CachedObjects.FolderImage)) != 0)
            { Library.Cache.RemoveVaultConnectionCachedItems(this, Services.ECacheScope.PerVault); }
        }

        internal void LogOut()
        {
            // The property is cleared before disposal, so IsConnected is false while disposal
            // runs, and a second call finds null and does nothing.
            var mgr = WebServiceManager;
            WebServiceManager = null;
            if (mgr != null)
            { mgr.Dispose(); }
        }

        public void Dispose()
        {
            // IsValueCreated keeps a manager that was never used from being created just to be
            // disposed.
            if (m_workingFoldersManager.IsValueCreated)
            { m_workingFoldersManager.Value.Dispose(); }
            // The working folders manager is disposed first, while WebServiceManager is still set.
            LogOut();
        }
    }
}
