using System;
using System.Collections.Generic;
using Autodesk.Map.Metadata;

namespace Autodesk.Map.Catalog.Resource
{

    /// <summary>
    /// Provides enumerations for different capabilites of a resource storage
    /// </summary>
    public enum ResourceStorageCapability
    {
        /// <summary>
        /// Specifies that the IResourceStorage has no capabilities
        /// </summary>
        None = 0x0,
        /// <summary>
        /// Specifies that the IResourceStorage has Write capability
        /// </summary>
        Write = 0x1,
        /// <summary>
        /// Specifies that the IResourceStorage has Copy capability
        /// </summary>
        Copy = 0x2,
        /// <summary>
        /// Specifies that the IResourceStorage has Move capability
        /// </summary>
        Move = 0x4,
        /// <summary>
        /// Specifies that the IResourceStorage has Delete capability
        /// </summary>
        Delete = 0x8,
        /// <summary>
        /// The names that resources give their own capabilities: searched and listed in the
        /// catalog, stored (written) and removed (deleted), or all of these.
        /// </summary>
        SUPPORT_SEARCH = 0x10,
        SUPPORT_LIST = 0x20,
        SUPPORT_STORE = Write,
        SUPPORT_REMOVE = Delete,
        All = Write | Copy | Move | Delete | SUPPORT_SEARCH | SUPPORT_LIST
    }

    /// <summary>
    /// Represents types of Resource
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// Values are written to metadata files by name, so renaming a member orphans stored
        /// metadata of that type.
        /// </summary>
        Folder,
        SDF,
        SHP,
        DWG,
        Raster,
        LayerFile,
        FSD,
        Map,
        Layer,
        LayerGroup,
        FeatureClass,
        NonFeatureClass,
        Classification,
        FeatureSource,
        FeatureSchema,
        FeatureSourceSet,
        MapSet,
        ClassificationSet,
        OtherTypeFile,
        Drawing,
        Unknown
    }




    /// <summary>
    /// The ResourceStorageState enumeration values respresent the states a ResourceStorage can be in. 
    /// </summary>
    /// <remarks>  If the ResourceStorage is Connected, then its underlying data store is accessible.  If the 
    /// ResourceStorage is Disconnected, then the data store is not accessible.
    /// </remarks>
    public enum ResourceStorageState
    {
        /// <summary>
        /// Specifies that the ResourceStorage is connected to its data store.
        /// </summary>
        Connected,

        /// <summary>
        /// Specifies that the ResourceStorage isn't connected to its data store.
        /// </summary>
        Disconnected
    }

    /// <summary>
    /// The ResourceModifyAction enumeration values respresent the actions of a Resource. 
    /// </summary>
    public enum ResourceModifyAction
    {
        ///<summary>
        ///Specifies that the Resource is to be added
        ///</summary>

        Adding,

        ///<summary>
        ///Specifies that the Resource has been added
        ///</summary>

        Added,

        ///<summary>
        ///Specifies that the Resource is to be removed
        ///</summary>

        Removing,

        ///<summary>
        ///Specifies that the Resource has removed
        ///</summary>

        Removed,
        ///<summary>
        /// Specifies that the resource has been modified
        /// </summary>
        Modified
    }

    /// <summary>
    /// Raised for storage connection changes.
    /// </summary>
    public delegate void ResourceStorageEventHandler(object sender, ResourceStorageEventArgs e);

    /// <summary>
    /// Raised for resource add, remove and modify notifications.
    /// </summary>
    public delegate void ResourceEventHandler(object sender, ResourceEventArgs e);

    /// <summary>
    /// This interface should be implemented by any concrete implementation of a resource storage (such as 
    /// SDF, ArcSDE, Concept DB, etc.). 
    /// </summary>
    /// <remarks>
    /// The member of this interface defines a unified way to manipulate data from the underlying (that is, SDF, ArcSDE, Concept DB...)
    /// storage
    /// 
    /// An implementation of this interface is instantiated by the resource storage manager on behalf of the resource storage provider. 
    /// </remarks>	
    public interface IResourceStorage
    {

        #region Members
        /// <summary>
        /// This events are triggered when the resource storage is connected
        /// </summary>
        event ResourceStorageEventHandler ResourceStorageConnected;
        /// <summary>
        /// This event are triggered when the resource storage is disconnecting
        /// </summary>
        event ResourceStorageEventHandler ResourceStorageToBeDisconnected;
        /// <summary>
        /// This event are triggered when the resource storage is disconnected
        /// </summary>
        event ResourceStorageEventHandler ResourceStorageDisconnected;
        /// <summary>
        /// This event are triggered when the resource is adding.
        /// </summary>
        event ResourceEventHandler ResourceToBeAdded;
        /// <summary>
        /// This event are triggered when the resource is added.
        /// </summary>
        event ResourceEventHandler ResourceAdded;
        /// <summary>
        /// This event are triggered when the resource is removing.
        /// </summary>
        event ResourceEventHandler ResourceToBeRemoved;
        /// <summary>
        /// This event are triggered when the resource is removed.
        /// </summary>
        event ResourceEventHandler ResourceRemoved;
        /// <summary>
        /// This event are triggered when the resource is modifing.
        /// </summary>
        event ResourceEventHandler ResourceToBeModified;
        /// <summary>
        /// This event are triggered when the resource modified.
        /// </summary>
        event ResourceEventHandler ResourceModified;

        /// <summary>
        /// Gets the type of the resource storage
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Return the Root Resource
        /// </summary>
        Resource RootResource { get; }
        ///<summary>
        ///Get the parameters setting.
        ///</summary>
        IDictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Specifies whether IResourceStorageProvider is connected
        /// </summary>
        ResourceStorageState State { get; }

        /// <summary>
        /// Gets the handler for a resource being added
        /// </summary>
        ResourceEventHandler ResourceAddingHandler { get; }

        /// <summary>
        /// Gets the handler for a resource that has been added
        /// </summary>
        ResourceEventHandler ResourceAddedHandler { get; }
        /// <summary>
        /// Gets the handler for a resource being removed
        /// </summary>
        ResourceEventHandler ResourceRemovingHandler { get; }
        /// <summary>
        /// Gets the handler for a resource that has been removed
        /// </summary>
        ResourceEventHandler ResourceRemovedHandler { get; }

        #endregion

        #region Methods


        /// <summary>
        /// Returns the resource that matches the identifier.
        /// </summary>
        /// <param name="identifier"></param>
        Resource GetResource(ResourceURI identifier);

        /// <summary>
        /// Returns the object behind the resource that matches the identifier.
        /// </summary>
        /// <param name="identifier"></param>
        object GetResourceObject(ResourceURI identifier);

        ///<summary>
        ///Export the metadata to file for a specific resource storage item.
        ///</summary>
        ///<param name="identifier">Resource identifier.</param>
        ///<param name="exportPath">Metadata directory to export.</param>
        ///<param name="existedFiles">Container for the existed files name.</param>
        ///<param name="existedFilePaths">Container for the existed files path.</param>
        ///<returns>true on success, false otherwise</returns>
        bool TryExportMetadata(ResourceURI identifier, String exportPath, List<string> existedFiles, List<string> existedFilePaths);

        ///<summary>
        ///Export the metadata to file for a specific resource storage item.
        ///</summary>
        ///<param name="identifier">Resource identifier.</param>
        ///<param name="exportPath">Metadata directory to export.</param>
        ///<param name="exportStorage">Temporary metadata storage for the metadata export.</param>
        ///<param name="needSubitems">Whether the export should include the sub items.</param>
        void ExportMetadata(ResourceURI identifier, String exportPath, MetadataStorage exportStorage, Boolean needSubitems);

        ///<summary>
        ///Import the metadata from file.
        ///</summary>
        ///<param name="filePath">Metadata file.</param>
        ///<param name="affectedResources">The list to contain affected resources, will be cleared at the beginning of the method.</param>
        ///<returns>true on success, false otherwise</returns>
        bool ImportMetadata(String filePath, List<Resource> affectedResources);

        /// <summary>
        /// Refresh the resource by the resource identifier 
        /// </summary>
        ///<param name="identifier">Resource identifier.</param>
        void RefreshResource(ResourceURI identifier);

        /// <summary>
        /// Get the resource metadata
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="standard"></param>
        /// <returns></returns>
        Autodesk.Map.Metadata.Metadata GetResourceMetadata(ResourceURI identifier, string standard, ResourceType resourceType);
        /// <summary>
        /// Set the resource metadata
        /// </summary>
        /// <param name="identifer"></param>
        /// <param name="metadata"></param>
        void SetResourceMetadata(ResourceURI identifer, Autodesk.Map.Metadata.Metadata metadata, ResourceType resourceType);


        /// <summary>
        /// Copies the resource from the source identifier to destination identifier
        /// </summary>
        /// <param name="srcIdentifier">Source Identifier</param>
        /// <param name="desIdentifier">Destination Identifier</param>

        void CopyResource(ResourceURI srcIdentifier, ResourceURI desIdentifier);


        /// <summary>
        /// Moves the resource from the source identifier to destination identifier
        /// </summary>
        /// <param name="srcIdentifier">Source Identifier</param>
        /// <param name="desIdentifier">Destination Identifier</param>
        void MoveResource(ResourceURI srcIdentifier, ResourceURI desIdentifier);


        /// <summary>
        /// Deletes the resource that matches the identifier specified.
        /// </summary>
        /// <param name="identifier"><see cref="ResourceURI"/> of the resource that is to be deleted</param>
        void DeleteResource(ResourceURI identifier);

        /// <summary>
        /// Makes the resource storage ready for connection
        /// </summary>
        /// <returns>The state of storage after connection process</returns>
        ResourceStorageState Connect();

        /// <summary>
        /// Makes the resource storage unavailable for further communication
        /// </summary>
        void Disconnect();


        /// <summary>
        /// Returns the named attributes the storage exposes for the resource.
        /// </summary>
        IDictionary<String, Object> GetResourceAttributes(Resource resource);
        /// <summary>
        /// Returns ResourceStorageCapability flags combined as an int; 0 means no capabilities.
        /// </summary>
        int GetCapabilities(Resource resource);




        #endregion
    }
}
