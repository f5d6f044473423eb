/*
 * Classes that XmlSerializer maps to and from the XML documents the site exchanges. Each public
 * field becomes a child element of the same name, or an attribute where marked, and each XmlRoot
 * class can be the root of a document with no namespace. Headers nest a security part of user and
 * group permissions and, for documents, a metadata part of name-value pairs, which
 * ServiceProperties reads and writes back. ResourceList keeps folder and document entries together
 * in one array.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
    /// <remarks>The manifest of a resource package: the operations the site applies in order.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ResourcePackageManifest
    {
        public string Description;

        /// <summary>
        /// Holds the manifest's operations, which the site applies in the order they appear.
        /// </summary>
        public ResourcePackageManifestOperations Operations;

        /// <summary>
        /// Because this attribute is in the XML Schema instance namespace, it is written as
        /// xsi:noNamespaceSchemaLocation. The default value means a newly built manifest names its
        /// schema without being set; when a document is read, its own value replaces the default.
        /// </summary>
        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ResourcePackageManifest-1.0.0.xsd";
    }

    /// <remarks>The header of a resource document: general attributes, security and metadata.</remarks>
    [XmlRoot("ResourceDocumentHeader", Namespace = "", IsNullable = false)]
    public class ResourceDocumentHeaderType
    {
        /// <summary>
        /// A field left null is left out of the written header, and an element missing when reading
        /// leaves the field null; the same holds for Security and Metadata.
        /// </summary>
        public ResourceDocumentHeaderTypeGeneral General;

        public ResourceSecurityType Security;

        /// <summary>
        /// ServiceProperties treats this as the store of publishing properties: a null Metadata
        /// reads as no properties, and writing replaces the whole object.
        /// </summary>
        public ResourceDocumentHeaderTypeMetadata Metadata;

        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ResourceDocumentHeader-1.0.0.xsd";
    }

    public class ResourceDocumentHeaderTypeGeneral
    {
        public string IconName;
    }

    public class ResourceDocumentHeaderTypeMetadata
    {
        public ResourceDocumentHeaderTypeMetadataSimple Simple;
    }

    public class ResourceDocumentHeaderTypeMetadataSimple
    {
        /// <summary>
        /// An array marked with XmlElement is written as sibling Property elements directly under
        /// Simple, with no wrapping element; an empty or null array writes none.
        /// </summary>
        [XmlElement("Property")]
        public ResourceDocumentHeaderTypeMetadataSimpleProperty[] Property;
    }

    public class ResourceDocumentHeaderTypeMetadataSimpleProperty
    {
        public string Name;

        public string Value;
    }

    /// <remarks>The header of a folder: its security.</remarks>
    [XmlRoot("ResourceFolderHeader", Namespace = "", IsNullable = false)]
    public class ResourceFolderHeaderType
    {
        public ResourceSecurityType Security;

        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ResourceFolderHeader-1.0.0.xsd";
    }

    /// <remarks>Whether a resource inherits its folder's permissions, and its own user and group permissions.</remarks>
    public class ResourceSecurityType
    {
        /// <summary>
        /// When true, the resource takes its folder's permissions; it is written as "true" or
        /// "false".
        /// </summary>
        public bool Inherited;

        public ResourceSecurityTypeUsers Users;

        public ResourceSecurityTypeGroups Groups;
    }

    public class ResourceSecurityTypeUsers
    {
        [XmlElement("User")]
        public ResourceSecurityTypeUsersUser[] User;
    }

    public class ResourceSecurityTypeUsersUser
    {
        public string Name;

        /// <summary>
        /// The enum is written by member name, so the XML text is "r", "rw" or "n".
        /// </summary>
        public PermissionsType Permissions;
    }

    public class ResourceSecurityTypeGroups
    {
        [XmlElement("Group")]
        public ResourceSecurityTypeGroupsGroup[] Group;
    }

    public class ResourceSecurityTypeGroupsGroup
    {
        public string Name;

        public PermissionsType Permissions;
    }

    /// <remarks>The folders and documents that EnumerateResources returns.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ResourceList
    {
        /// <summary>
        /// With two XmlElement attributes on one object array, each ResourceFolder element is read
        /// as a ResourceListResourceFolder and each ResourceDocument element as a
        /// ResourceListResourceDocument. They stay in document order, so callers test each item's
        /// type.
        /// </summary>
        [XmlElement("ResourceFolder", typeof(ResourceListResourceFolder))]
        [XmlElement("ResourceDocument", typeof(ResourceListResourceDocument))]
        public object[] Items;

        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "ResourceList-1.0.0.xsd";
    }

    public class ResourceListResourceFolder
    {
        public string ResourceId;

        public string Owner;

        /// <summary>
        /// Read from and written as xs:dateTime text.
        /// </summary>
        public DateTime CreatedDate;

        public DateTime ModifiedDate;

        /// <summary>
        /// Kept as text, as the listing gives it; callers that need a number parse it.
        /// </summary>
        public string NumberOfFolders;

        public string NumberOfDocuments;

        public ResourceFolderHeaderType ResourceFolderHeader;
    }

    public class ResourceListResourceDocument
    {
        public string ResourceId;

        public string Owner;

        public DateTime CreatedDate;

        public DateTime ModifiedDate;

        public ResourceDocumentHeaderType ResourceDocumentHeader;
    }

    /// <remarks>The site's version, as GetSiteVersion returns it.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SiteVersion
    {
        public string Version;
    }

    /// <remarks>The site server's description, as GetSiteInfo returns it.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SiteInformation
    {
        public SiteInformationSiteServer SiteServer;
    }

    public class SiteInformationSiteServer
    {
        public string DisplayName;

        public string Version;

        public SiteInformationSiteServerOperatingSystem OperatingSystem;
    }

    public class SiteInformationSiteServerOperatingSystem
    {
        public string Version;
    }

    /// <remarks>The data stores a provider offers.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class DataStoreList
    {
        [XmlElement("DataStore")]
        public DataStoreListDataStore[] DataStore;
    }

    /// <remarks>Property collections, as the coordinate system enumeration returns them.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class BatchPropertyCollection
    {
        [XmlElement("PropertyCollection")]
        public BatchPropertyCollectionPropertyCollection[] PropertyCollection;
    }

    /// <summary>
    /// AnonymousType gives the class no named schema type of its own; it only describes the
    /// Property elements nested in a PropertyCollection.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class BatchPropertyCollectionPropertyCollectionProperty
    {
        public string Name;

        public string Value;
    }

    /// <remarks>The templates, widgets and containers that a site offers to application definitions.</remarks>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ApplicationDefinitionTemplateInfoSet
    {
        [XmlElement("TemplateInfo")]
        public ApplicationDefinitionTemplateInfoType[] TemplateInfo;
    }

    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ApplicationDefinitionWidgetInfoSet
    {
        [XmlElement("WidgetInfo")]
        public ApplicationDefinitionWidgetInfoType[] WidgetInfo;
    }

    [XmlRoot(Namespace = "", IsNullable = false)]
    public class ApplicationDefinitionContainerInfoSet
    {
        [XmlElement("ContainerInfo")]
        public ApplicationDefinitionContainerInfoType[] ContainerInfo;
    }
}

/// <remarks>The folders and files of an unmanaged data alias.</remarks>
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class UnmanagedDataListUnmanagedDataFolder
{
    /// <summary>
    /// Declared outside the namespace block, so code refers to this class by its bare name.
    /// </summary>
    public string UnmanagedDataId;

    public System.DateTime CreatedDate;

    public System.DateTime ModifiedDate;

    public string NumberOfFolders;

    public string NumberOfFiles;
}
