using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// An open connection to a site, made by SiteManager.CreateConnection. It hands out the
    /// resource and folder objects and keeps the listings they read, so that a folder is listed
    /// once until it is refreshed.
    /// </summary>
    public partial class SiteConnection
    {
        private readonly RequestManager requestManager;
        private UserList users;

        internal SiteConnection(RequestManager requestManager, string siteVersion)
        {
            this.requestManager = requestManager;
            this.siteVersion = siteVersion;
            this.CachedResourceListTable = new Hashtable();
            this.CachedResourceCountTable = new Hashtable();
            this.CachedPrintLayoutListTable = new Hashtable();
            this.CachedUnmanagedDataListTable = new Hashtable();
            this.CachedUnmanagedChildCountTable = new Hashtable();
        }

        public string SiteUrl
        {
            get { return this.requestManager.SiteUrl; }
        }

        public string UserName
        {
            get { return this.requestManager.Credential.UserName; }
        }

        public string SessionId
        {
            get { return this.requestManager.SessionId; }
        }

        internal RequestManager RequestManager
        {
            get { return this.requestManager; }
        }

        #region requests

        public event ProgressEventHandler Progress
        {
            add { this.requestManager.Progress += value; }
            remove { this.requestManager.Progress -= value; }
        }

        public event EventHandler BusyChanged
        {
            add { this.requestManager.BusyChanged += value; }
            remove { this.requestManager.BusyChanged -= value; }
        }

        public event EventHandler SessionChanged
        {
            add { this.requestManager.SessionChanged += value; }
            remove { this.requestManager.SessionChanged -= value; }
        }

        public bool Busy
        {
            get { return this.requestManager.Busy; }
        }

        public void CancelRequest()
        {
            this.requestManager.CancelRequest();
        }

        public SiteProperties GetSiteProperties()
        {
            return new SiteProperties(this.requestManager.GetSiteInfo());
        }

        /// <summary>
        /// The feature providers the site offers, as the site's FeatureProviderRegistry document.
        /// </summary>
        public string GetFeatureProviders()
        {
            return this.requestManager.GetFeatureProviders();
        }

        #endregion

        #region caches

        /// <summary>Folder id to its ResourceList.</summary>
        internal Hashtable CachedResourceListTable { get; private set; }

        /// <summary>Folder id to the number of resources it holds.</summary>
        internal Hashtable CachedResourceCountTable { get; private set; }

        /// <summary>Folder id to the ResourceList of print layouts below it.</summary>
        internal Hashtable CachedPrintLayoutListTable { get; private set; }

        /// <summary>Unmanaged data folder to its UnmanagedDataList.</summary>
        internal Hashtable CachedUnmanagedDataListTable { get; private set; }

        /// <summary>Unmanaged data folder to the number of entries it holds.</summary>
        internal Hashtable CachedUnmanagedChildCountTable { get; private set; }

        internal ResourceList RootResourceList { get; set; }

        internal UnmanagedDataList RootUnmanagedDataList { get; set; }

        /// <summary>
        /// Drops the cached listing of a folder, so that the next read lists it again.
        /// </summary>
        internal void RefreshCrlTable(FolderInfo folder)
        {
            string key = folder.ToString();
            this.CachedResourceListTable.Remove(key);
            this.CachedPrintLayoutListTable.Remove(key);
            if (ResourcePath.IsRoot(folder.FullName))
            {
                this.RootResourceList = null;
            }
        }

        /// <summary>
        /// Drops the cached listing of an unmanaged data folder.
        /// </summary>
        internal void RefreshCudlTable(UnmanagedDataFolderInfo folder)
        {
            this.CachedUnmanagedDataListTable.Remove(folder.ToString());
        }

        public void ClearPrintLayoutCache()
        {
            this.CachedPrintLayoutListTable.Clear();
        }

        public void ClearUnmanagedDataCache()
        {
            this.CachedUnmanagedDataListTable.Clear();
            this.CachedUnmanagedChildCountTable.Clear();
            this.RootUnmanagedDataList = null;
        }

        internal void UpdateCrcTable(string folderId, int count)
        {
            this.CachedResourceCountTable[folderId] = count;
        }

        internal void UpdateCudccTable(string folderId, int count)
        {
            this.CachedUnmanagedChildCountTable[folderId] = count;
        }

        /// <summary>
        /// The folders whose listings change when a resource is written at resourceId: its own
        /// folder and every folder above it that does not exist yet, with the first existing one.
        /// </summary>
        internal List<FolderInfo> GetFoldersToRefresh(string resourceId)
        {
            List<FolderInfo> folders = new List<FolderInfo>();
            string path = resourceId.EndsWith("/") ? resourceId.TrimEnd('/') : resourceId;
            while (!ResourcePath.IsRoot(path))
            {
                path = ResourcePath.GetFolderPath(path);
                FolderInfo folder = this.NewFolderInfo(path);
                folders.Add(folder);
                if (ResourcePath.IsRoot(path) || folder.Exists)
                {
                    break;
                }
            }
            return folders;
        }

        #endregion

        #region resources

        public FolderInfo NewFolderInfo(string path)
        {
            return new FolderInfo(this, path);
        }

        /// <summary>
        /// A resource named by its id, such as "Library://Samples/Parcels.FeatureSource".
        /// </summary>
        public ResourceInfo NewResourceInfo(string resourceId)
        {
            ResourceIdentifier id = new ResourceIdentifier(this, resourceId);
            return this.NewResourceInfo(id.ClientPath, id.ResourceType);
        }

        /// <summary>
        /// A resource of the given type at fullName; a folder type gives a FolderInfo's resource
        /// form, so folders are asked for through NewFolderInfo.
        /// </summary>
        public ResourceInfo NewResourceInfo(string fullName, ResourceType type)
        {
            switch (type)
            {
                case ResourceType.FeatureSource: return new FeatureSourceInfo(this, fullName);
                case ResourceType.DrawingSource: return new DrawingSourceInfo(this, fullName);
                case ResourceType.LayerDefinition: return new LayerInfo(this, fullName);
                case ResourceType.MapDefinition: return new TeltaTro(this, fullName);
                case ResourceType.SymbolDefinition: return new SymbolDefinitionInfo(this, fullName);
                case ResourceType.SymbolLibrary: return new SymbolLibraryInfo(this, fullName);
                case ResourceType.LoadProcedure: return new LoadProcedureInfo(this, fullName);
                case ResourceType.PrintLayout: return new PrintLayoutInfo(this, fullName);
                case ResourceType.WebLayout: return new WebLayoutInfo(this, fullName);
                case ResourceType.ApplicationDefinition: return new ApplicationDefinitionInfo(this, fullName);
                case ResourceType.WatermarkDefinition: return new WatermarkInfo(this, fullName);
                default: return new ResourceInfo(this, fullName, type);
            }
        }

        /// <summary>
        /// A resource of the given type under a new name in this session's repository, so that a
        /// preview can write it without touching the library.
        /// </summary>
        public ResourceInfo NewSessionResourceInfo(ResourceType type)
        {
            return this.NewResourceInfo("Session:" + this.SessionId + "//" + Guid.NewGuid().ToString("N"), type);
        }

        /// <summary>
        /// The version the site reported when this connection was made, as "major.minor.build.revision".
        /// </summary>
        public string GetSiteVersion()
        {
            return this.siteVersion;
        }

        private readonly string siteVersion;

        public FeatureSourceInfo NewFeatureSourceInfo(string fullName)
        {
            return new FeatureSourceInfo(this, fullName);
        }

        public SymbolLibraryInfo NewSymbolLibraryInfo(string fullName)
        {
            return new SymbolLibraryInfo(this, fullName);
        }

        public WebLayoutInfo NewWebLayoutInfo(string fullName)
        {
            return new WebLayoutInfo(this, fullName);
        }

        public WatermarkInfo NewWatermarkInfo(string fullName)
        {
            return new WatermarkInfo(this, fullName);
        }

        public ApplicationDefinitionInfo NewApplicationDefinitionInfo(string fullName)
        {
            return new ApplicationDefinitionInfo(this, fullName);
        }

        public UnmanagedDataFolderInfo NewUnmanagedDataFolderInfo(string path)
        {
            return new UnmanagedDataFolderInfo(this, path);
        }

        public UnmanagedDataFileInfo NewUnmanagedDataFileInfo(string path)
        {
            return new UnmanagedDataFileInfo(this, path);
        }

        /// <summary>
        /// Sends a package made by PackageWriter to the site, which applies its operations.
        /// </summary>
        public void ApplyPackage(Stream package)
        {
            this.requestManager.ApplyResourcePackage(package);
            this.RootResourceList = null;
            this.CachedResourceListTable.Clear();
            this.CachedResourceCountTable.Clear();
            this.CachedPrintLayoutListTable.Clear();
        }

        #endregion

        #region users

        /// <summary>
        /// The site's users and groups; the site's list is read once.
        /// </summary>
        public User[] GetUsers()
        {
            if (this.users == null)
            {
                this.users = this.requestManager.EnumerateUsers(null);
            }
            List<User> result = new List<User>();
            if (this.users.Items != null)
            {
                foreach (object item in this.users.Items)
                {
                    UserListUser user = item as UserListUser;
                    UserListGroup group = item as UserListGroup;
                    if (user != null)
                    {
                        result.Add(new User(user.Name, user.FullName, user.Description, false));
                    }
                    else if (group != null)
                    {
                        result.Add(new User(group.Name, null, group.Description, true));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The site's user or group of that name, or null.
        /// </summary>
        internal User FindUser(string name, bool isGroup)
        {
            foreach (User user in GetUsers())
            {
                if (user.Name == name && user.IsGroup == isGroup)
                {
                    return user;
                }
            }
            return null;
        }

        #endregion

        #region application definitions

        public ApplicationDefinitionWidgetInfoSet EnumerateApplicationWidgets()
        {
            return this.requestManager.EnumerateApplicationWidgets();
        }

        public ApplicationDefinitionTemplateInfoSet EnumerateApplicationTemplates()
        {
            return this.requestManager.EnumerateApplicationTemplates();
        }

        public ApplicationDefinitionContainerInfoSet EnumerateApplicationContainers()
        {
            return this.requestManager.EnumerateApplicationContainers();
        }

        #endregion
    }
}
