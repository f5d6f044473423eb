using System;
using System.IO;
using System.Collections.Generic;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Represents the local resource storage.
	/// </summary>	
	public class LocalResourceStorage : IResourceStorage
    {
        #region Members
        private string _storageType = "Local";
        private Resource _rootResource;
        private ResourceStorageState _state = ResourceStorageState.Disconnected;
        private IDictionary<string, string> _parameters;
        private ResourceEventHandler _resourceAddingHandler;
        private ResourceEventHandler _resourceAddedHandler;
        private ResourceEventHandler _resourceRemovingHandler;
        private ResourceEventHandler _resourceRemovedHandler;
        #endregion

        #region IResourceStorage Members
        /// <summary>
        /// Occurs when resource storage is connected.
        /// </summary>
        public event ResourceStorageEventHandler ResourceStorageConnected;
        /// <summary>
        /// Occurs when resource storage to be disconnected.
        /// </summary>
        public event ResourceStorageEventHandler ResourceStorageToBeDisconnected;
        /// <summary>
        /// Occurs when resource storage is disconnected.
        /// </summary>
        public event ResourceStorageEventHandler ResourceStorageDisconnected;
        /// <summary>
        /// Occurs when resource is to be added.
        /// </summary>
        public event ResourceEventHandler ResourceToBeAdded;
        /// <summary>
        /// Occurs when resource is added.
        /// </summary>
        public event ResourceEventHandler ResourceAdded;
        /// <summary>
        /// Occurs when resource is to be removed.
        /// </summary>
        public event ResourceEventHandler ResourceToBeRemoved;
        /// <summary>
        /// Occurs when resource is removed.
        /// </summary>
        public event ResourceEventHandler ResourceRemoved;
        /// <summary>
        /// Occurs when resource is to be modified.
        /// </summary>
        public event ResourceEventHandler ResourceToBeModified;
        /// <summary>
        /// Occurs when resource is Modified.
        /// </summary>
        public event ResourceEventHandler ResourceModified;

        /// <summary>
        /// Gets the storage type of this resource storage.
        /// </summary>
        public string Type
        {
            get { return this._storageType; }
        }

        /// <summary>
        /// Gets the root resource of storage.
        /// </summary>
        public Resource RootResource
        {
            get
            {
                // A disconnected storage exposes no tree; the root is built lazily on first access
                // after Connect.
                if (this._state == ResourceStorageState.Disconnected)
                {
                    return null;
                }
                if (this._rootResource == null)
                {
                    // The root is cached, so changing HostPath after this keeps the old root until
                    // a new storage is used.
                    this._rootResource = new FolderResource(this, this.HostPath);
                }
                return this._rootResource;
            }
        }

        /// <summary>
        /// Gets or sets host path of the resource storage.
        /// </summary>
        public string HostPath
        {
            get
            {
                // Reads the "folder" parameter; replacing Parameters with a dictionary that lacks
                // it makes this throw.
                return this.Parameters["folder"];
            }
            set
            {
                this.Parameters["folder"] = value;
            }
        }

        /// <summary>
        /// Gets the parameters of this resource storage.
        /// </summary>
        public IDictionary<string, string> Parameters
        {
            get
            {
                if (this._parameters == null)
                {
                    // Created on first use with "folder" set to empty, so Connect fails until a
                    // path is given.
                    this._parameters = new Dictionary<string, string>();
                    //Add path parameter.
                    this._parameters.Add("folder", string.Empty);
                }
                return this._parameters;
            }
            set { _parameters = value; }
        }

        /// <summary>
        /// Gets the storage state of this resource storage.
        /// </summary>
        public ResourceStorageState State
        {
            get { return this._state; }
        }
        /// <summary>
        /// Gets the ResourceAddingHandler.
        /// </summary>
        public ResourceEventHandler ResourceAddingHandler
        {
            get
            {
                if (this._resourceAddingHandler == null)
                {
                    // Each handler delegate is created once and cached, so the same instance can
                    // be detached again.
                    this._resourceAddingHandler = new ResourceEventHandler(this.OnResourceAdding);
                }
                return this._resourceAddingHandler;
            }
        }
        /// <summary>
        /// Gets the ResourceAddedHandler.
        /// </summary>
        public ResourceEventHandler ResourceAddedHandler
        {
            get
            {
                if (this._resourceAddedHandler == null)
                {
                    this._resourceAddedHandler = new ResourceEventHandler(this.OnResourceAdded);
                }
                return this._resourceAddedHandler;
            }
        }
        /// <summary>
        /// Gets the ResourceRemovingHandler.
        /// </summary>
        public ResourceEventHandler ResourceRemovingHandler
        {
            get
            {
                if (this._resourceRemovingHandler == null)
                {
                    this._resourceRemovingHandler = new ResourceEventHandler(this.OnResourceRemoving);
                }
                return this._resourceRemovingHandler;
            }
        }
        /// <summary>
        /// Gets the ResourceRemovedHandler.
        /// </summary>
        public ResourceEventHandler ResourceRemovedHandler
        {
            get
            {
                if (this._resourceRemovedHandler == null)
                {
                    this._resourceRemovedHandler = new ResourceEventHandler(this.OnResourceRemoved);
                }
                return this._resourceRemovedHandler;
            }
        }
        /// <summary>
        /// Gets an instance of <see cref="Resource"/> indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        /// <returns>The instance of <see cref="Resource"/>.</returns>
        public Resource GetResource(ResourceURI identifier)
        {
            return Util.GetResource(identifier, this);
        }

        /// <summary>
        /// Gets the underlying object of the resource indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <returns>Always null for local storage.</returns>
        public object GetResourceObject(ResourceURI identifier)
        {
            // Local resources have no underlying object.
            return null;
        }
        /// <summary>
        /// Tries to export <see cref="Metadata.Metadata"/> from resource indexed by specified <see cref="ResourceURI"/>.
        /// If there's a associated xml file pair to the resource indexed by specified <see cref="ResourceURI"/> or there's a associated
        /// xml file inside the resource indexed by specified <see cref="ResourceURI"/>, return false, otherwise return true.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        /// <param name="exportPath">The specified export path.</param>
        /// <param name="existedFiles">The existed file names if any.</param>
        /// <param name="existedFilePaths">The existed file paths if any.</param>
        /// <returns>A value indicating whether the export operation is successful.</returns>
        public bool TryExportMetadata(ResourceURI identifier, string exportPath, List<string> existedFiles,
            List<string> existedFilePaths)
        {
            // Always reports failure; export is not done by local storage.
            return false;
        }
        /// <summary>
        /// Exports <see cref="Metadata.Metadata"/> from resource indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        /// <param name="exportPath">The specified export path.</param>
        /// <param name="exportStorage">The exported metadata storage.</param>
        /// <param name="needSubitems">A value controls whether the sub items of the resource indexed by specified <see cref="ResourceURI"/> will be exported.</param>
        public void ExportMetadata(ResourceURI identifier, string exportPath, MetadataStorage exportStorage,
            bool needSubitems)
        {
            //Leave it alone.
        }

        /// <summary>
        /// Import metadata from file.
        /// </summary>
        /// <param name="filePath">Specified metadata file's path to be imported.</param>
        /// <param name="affectedResources">The affected <see cref="Resource"/> list.</param>
        public bool ImportMetadata(string filePath, List<Resource> affectedResources)
        {
            //Leave it alone.
            return true;
        }
        /// <summary>
        /// Refresh resource indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        public void RefreshResource(ResourceURI identifier)
        {
            Resource r = this.GetResource(identifier);
            if (r != null)
            {
                // Only folders and SDF resources rebuild their children; other resource types
                // ignore a refresh.
                if (r is FolderResource)
                {
                    (r as FolderResource).Refresh();
                }
                else if (r is SDFResource)
                {
                    (r as SDFResource).Refresh();
                }
            }
        }
        /// <summary>
        /// Gets the associated <see cref="Metadata.Metadata"/> instance of the resource indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        /// <returns>The <see cref="Metadata.Metadata"/> instance.</returns>
        public Metadata.Metadata GetResourceMetadata(ResourceURI identifier, string standard, ResourceType resourceType)
        {
            Resource r = this.GetResource(identifier);
            if (r != null)
            {
                // The metadata lives in a file beside the resource's local path; no file means no
                // metadata.
                string mdfile = Util.GetMetadataFilePath(identifier.LocalPath);
                if (File.Exists(mdfile))
                {
                    MetadataKey key = new MetadataKey(r.DisplayName, standard);
                    // A feature class is keyed as "parent/name" inside its parent's metadata file,
                    // for example "roads.shp/roads".
                    if (resourceType == ResourceType.FeatureClass)
                        key.RelativePath = ((Resource)r.Parent).DisplayName + "/" + r.DisplayName;

                    try
                    {
                        return MetadataStorage.FindMetadata(mdfile, key);
                    }
                    catch (Exception ex)
                    {
                        // A metadata file that cannot be read yields null rather than an error.
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Sets the associated <see cref="Metadata.Metadata"/> instance of the resource indexed by specified <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        /// <param name="metadata">The <see cref="Metadata.Metadata"/> instance.</param>
        public void SetResourceMetadata(ResourceURI identifier, Metadata.Metadata metadata, ResourceType resourceType)
        {
            Resource r = this.GetResource(identifier);
            if (r != null)
            {
                // The key must match the one GetResourceMetadata builds, or saved metadata cannot
                // be found again.
                MetadataKey mkey = new MetadataKey(r.DisplayName, metadata.Standard);
                switch (r.Type)
                {
                    case ResourceType.FeatureClass:
                        mkey.RelativePath = ((Resource)r.Parent).DisplayName + "/" + r.DisplayName;
                        break;
                }
                string mdfile = Util.GetMetadataFilePath(identifier.LocalPath);
                // A new file is created holding just this entry; an existing file gets the entry
                // saved into it.
                if (!File.Exists(mdfile))
                {
                    MetadataStorage ms = new MetadataStorage();
                    ms.Add(mkey, metadata);
                    ms.SaveTo(mdfile);
                }
                else
                {
                    MetadataStorage.SaveMetadata(mdfile, mkey, metadata);
                }
            }
        }
        /// <summary>
        /// Copy resource from the source <see cref="ResourceURI"/> to the destination <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="srcIdentifier">The source <see cref="ResourceURI"/>.</param>
        /// <param name="desIdentifier">The destination <see cref="ResourceURI"/>.</param>
        public void CopyResource(ResourceURI srcIdentifier, ResourceURI desIdentifier)
        {
            Util.CopyResourceInFileSystem(srcIdentifier, desIdentifier);
        }
        /// <summary>
        /// Move resource from the source <see cref="ResourceURI"/> to the destination <see cref="ResourceURI"/>.
        /// </summary>
        /// <param name="srcIdentifier">The source <see cref="ResourceURI"/>.</param>
        /// <param name="desIdentifier">The destination <see cref="ResourceURI"/>.</param>
        public void MoveResource(ResourceURI srcIdentifier, ResourceURI desIdentifier)
        {
            Util.MoveResourceInFileSystem(srcIdentifier, desIdentifier);
        }
        /// <summary>
        /// Delete resource specified by identifier.
        /// </summary>
        /// <param name="identifier">The specified <see cref="ResourceURI"/>.</param>
        public void DeleteResource(ResourceURI identifier)
        {
            Util.DeleteResource(identifier);
        }
        /// <summary>
        /// Connect to resource storage.
        /// </summary>
        /// <returns>The connection state.</returns>
        public ResourceStorageState Connect()
        {
            // Connect succeeds only for an existing folder; the connected event is raised only on
            // success.
            if (string.IsNullOrEmpty(this.HostPath) || !Directory.Exists(this.HostPath))
            {
                this._state = ResourceStorageState.Disconnected;
            }
            else
            {
                this._state = ResourceStorageState.Connected;
                if (this.ResourceStorageConnected != null)
                {
                    this.ResourceStorageConnected.Invoke(this, new ResourceStorageEventArgs(this));
                }
            }
            return this._state;
        }
        /// <summary>
        /// Disconnect the resource storage.
        /// </summary>
        public void Disconnect()
        {
            // The before event fires while the state is still connected, so handlers can still use
            // the tree.
            if (this.ResourceStorageToBeDisconnected != null)
            {
                this.ResourceStorageToBeDisconnected.Invoke(this, new ResourceStorageEventArgs(this));
            }
            this._state = ResourceStorageState.Disconnected;
            if (this.ResourceStorageDisconnected != null)
            {
                this.ResourceStorageDisconnected.Invoke(this, new ResourceStorageEventArgs(this));
            }
        }

        /// <summary>
        /// Gets the attributes associated with specified <see cref="Resource"/>.
        /// </summary>
        /// <param name="resource">The specified <see cref="Resource"/>.</param>
        /// <returns>The attribute collection.</returns>
        public IDictionary<string, object> GetResourceAttributes(Resource resource)
        {
            // FeatureClassResource is tested first; the order matters only if a resource matches
            // more than one type.
            if (resource is FeatureClassResource)
            {
                return (resource as FeatureClassResource).GetResourceAttributes();
            }
            else if (resource is RasterResource)
            {
                return (resource as RasterResource).GetResourceAttributes();
            }
            else if (resource is SHPResource)
            {
                return (resource as SHPResource).GetResourceAttributes();
            }
            else if (resource is DWGResource)
            {
                return (resource as DWGResource).GetResourceAttributes();
            }
            else if (resource is FolderResource)
            {
                return (resource as FolderResource).GetResourceAttributes();
            }
            else if (resource is FSDResource)
            {
                return (resource as FSDResource).GetResourceAttributes();
            }
            else if (resource is LayerFileResource)
            {
                return (resource as LayerFileResource).GetResourceAttributes();
            }
            else if (resource is OtherTypeFileResource)
            {
                return (resource as OtherTypeFileResource).GetResourceAttributes();
            }
            else if (resource is SDFResource)
            {
                return (resource as SDFResource).GetResourceAttributes();
            }
            // An unknown resource type yields an empty dictionary, never null.
            Dictionary<string, object> atts = new Dictionary<string, object>();
            return atts;
        }

        /// <summary>
        /// Gets a value which indicates what actions on the resource is supported.
        /// </summary>
        /// <param name="resource">Specifies the resource</param>
        /// <returns>Returns the int value.</returns>
        public int GetCapabilities(Resource resource)
        {
            return resource.Capabilities;
        }
        #endregion

        #region Protected Events Handler
        /// <summary>
        /// Called when [resource adding].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Map.Catalog.Resource.ResourceEventArgs"/> instance containing the event data.</param>
        protected void OnResourceAdding(object sender, ResourceEventArgs e)
        {
            if (this.ResourceToBeAdded != null)
            {
                this.ResourceToBeAdded(sender, e);
            }
        }
        /// <summary>
        /// Called when [resource added].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Map.Catalog.Resource.ResourceEventArgs"/> instance containing the event data.</param>
        protected void OnResourceAdded(object sender, ResourceEventArgs e)
        {
            if (this.ResourceAdded != null)
            {
                this.ResourceAdded(sender, e);
            }
        }
        /// <summary>
        /// Called when [resource removing].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Map.Catalog.Resource.ResourceEventArgs"/> instance containing the event data.</param>
        protected void OnResourceRemoving(object sender, ResourceEventArgs e)
        {
            if (this.ResourceToBeRemoved != null)
            {
                this.ResourceToBeRemoved(sender, e);
            }
        }
        /// <summary>
        /// Called when [resource removed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Autodesk.Map.Catalog.Resource.ResourceEventArgs"/> instance containing the event data.</param>
        protected void OnResourceRemoved(object sender, ResourceEventArgs e)
        {
            if (this.ResourceRemoved != null)
            {
                this.ResourceRemoved(sender, e);
            }
        }
        #endregion
    }
}
