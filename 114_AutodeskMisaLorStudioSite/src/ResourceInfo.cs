using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Wraps one repository resource by its identifier. Most members query the server or the
    /// folder's resource list on each call, so nothing here is cached except the identifier itself.
    /// </summary>
    public class ResourceInfo
    {
        internal ResourceIdentifier resourceId;

        // Instances of this type are created by the Folder class for each resource in the folder.
        // This constructor fills out all the information about the resource available
        // in the resource list resource document.
        protected internal ResourceInfo(SiteConnection connection, string fullName, ResourceType resourceType)
        {
            resourceId = new ResourceIdentifier(connection, fullName, resourceType);
        }

        // fullNamePlusExtension is in the form MgResourcePrimitiveName + "." + ResourceType. E.g. fullNamePlusExtension could be "/foo/bar/library.LayerDefinition"
        protected internal ResourceInfo(SiteConnection connection, string fullNamePlusExtension)
        {
            // The extension comes back with its leading dot, e.g. ".LayerDefinition" from
            // "/foo/bar/library.LayerDefinition". Trimming that length leaves "/foo/bar/library",
            // and Substring(1) drops the dot before the type lookup.
            string extension = ResourcePath.GetExtension(fullNamePlusExtension);
            string fullName = fullNamePlusExtension.Substring(0, fullNamePlusExtension.Length - extension.Length);
            ResourceType resType = ResourceIdentifier.ExtensionToResourceType(extension.Substring(1));
            resourceId = new ResourceIdentifier(connection, fullName, resType);
        }

        public ResourceType ResourceType
        {
            get { return resourceId.ResourceType; }
        }

        public SiteConnection SiteConnection
        {
            get { return resourceId.SiteConnection; }
        }

        public bool Exists
        {
            get
            {
                // Checking the folder first avoids listing the resources of a folder that is not
                // there.
                if (!Folder.Exists)
                {
                    return false;
                }

                bool exists = false;
                // Matching is done on the ToString form (full name plus "." plus type), so a
                // resource with the same name but another type is not treated as this one.
                try
                {
                    // Look for this resource among the resources of its folder
                    foreach (ResourceInfo resource in Folder.GetResources())
                    {
                        // Compare the new resource id with the old resource identifier
                        if (resource.ToString() == this.ToString())
                        {
                            // We've found the resource so it must exist
                            exists = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // GetResources will throw in cases where there are no resources
                    // so just continue without updating the existance.
                }


                // Any failure while listing counts as "does not exist", not only the case of an
                // empty folder.
                return exists;
            }
        }

        public string Name
        {
            get
            {
                return ResourcePath.GetBaseNameWithoutExtension(resourceId.AgentResourceIdentifier);
            }
        }

        public string FullName
        {
            get
            {
                return resourceId.ClientPath;
            }
        }

        public FolderInfo Folder
        {
            // A new FolderInfo is built on every access, so each Folder.Refresh call below works
            // on a fresh object.
            get { return new FolderInfo(this.SiteConnection, FolderName); }
        }

        public string FolderName
        {
            get
            {
                return ResourcePath.GetFolderPath(FullName);
            }
        }

        public void Delete()
        {
            try
            {
                // An exception from the delete is only swallowed when the resource is gone
                // afterwards; the folder is then refreshed.
                RequestManager.DeleteResource(resourceId.AgentResourceIdentifier);
            }
            catch (Exception)
            {
                // DeleteResource will throw if the resource is deleted but there
                // are no messages.
                Folder.Refresh();
                if (this.Exists)
                {
                    throw;
                }
            }
            Folder.Refresh();
        }

        public void MoveTo(string destinationResourceName, bool overwrite, bool cascade)
        {
            ResourceInfo destinationResInfo = this.SiteConnection.NewResourceInfo(destinationResourceName, resourceId.ResourceType);
            // The folder list is gathered before the move, so it is based on the destination path
            // as given, not on the server state after the move.
            List<FolderInfo> moveFolderList = this.SiteConnection.GetFoldersToRefresh(destinationResInfo.ToString());

            RequestManager.MoveResource(resourceId.AgentResourceIdentifier, destinationResInfo.resourceId.AgentResourceIdentifier, overwrite, cascade);
            // This refreshes the source folder, because resourceId still names the old location at
            // this point.
            Folder.Refresh();

            // Create a new one so the resource type remains the same
            resourceId = new ResourceIdentifier(this.SiteConnection, destinationResInfo.FullName, this.ResourceType);

            foreach (FolderInfo folderInfo in moveFolderList)
            {
                folderInfo.Refresh();
            }
        }

        public ResourceInfo CopyTo(string destinationResourceName, bool overwrite)
        {
            // The copy keeps this resource's type; only the name and location come from
            // destinationResourceName.
            ResourceInfo destinationResInfo = this.SiteConnection.NewResourceInfo(destinationResourceName, this.ResourceType);

            List<FolderInfo> copyFolderList = this.SiteConnection.GetFoldersToRefresh(destinationResInfo.ToString());

            RequestManager.CopyResource(resourceId.AgentResourceIdentifier, destinationResInfo.resourceId.AgentResourceIdentifier, overwrite);

            foreach (FolderInfo folderInfo in copyFolderList)
            {
                folderInfo.Refresh();
            }

            return destinationResInfo;
        }

        public void Open(Stream resourceDocument)
        {
            this.OpenResourceDocument(resourceDocument);
        }

        protected internal void SaveResourceDocument(Stream stream)
        {
            // Check whether the resource already exists to decide what needs refreshing
            bool exists = this.Exists;
            // The refresh list is only needed for a new resource, so it stays null when the
            // resource exists. Exists must be read before SetResource, because afterwards it would
            // always be true.
            List<FolderInfo> oldFolderRefreshList = exists ? null : this.SiteConnection.GetFoldersToRefresh(resourceId.AgentResourceIdentifier);

            // Store the file
            RequestManager.SetResource(resourceId.AgentResourceIdentifier, stream, null);

            // Refresh things
            if (exists)
            {
                // Probably just editing a file so don't need to refresh lots of folders
                this.SiteConnection.RefreshCrlTable(Folder);
            }
            else
            {
                // New file so refresh parent folders
                foreach (FolderInfo folderInfo in oldFolderRefreshList)
                {
                    folderInfo.Refresh();
                }
            }
        }

        private void OpenResourceDocument(Stream stream)
        {
            RequestManager.GetResourceContent(resourceId.AgentResourceIdentifier, null, stream);
            // The stream is rewound so callers can read the content straight away. The stream must
            // therefore be seekable.
            stream.Position = 0;
        }

        // Return an array of resource name strings for those resources that refer to this one.
        // Note: the MisaLor CSAPI only returns resources that refer to this one.  It doesn't return
        // any other types of dependancies.
        public ResourceInfo[] GetReferencingResources()
        {
            ResourceReferenceList resList = RequestManager.EnumerateResourceReferences(resourceId.AgentResourceIdentifier);
            ResourceInfo[] resArray;
            // A null or empty ResourceId list both give an empty array, never null.
            if (resList.ResourceId != null && resList.ResourceId.Length > 0)
            {
                resArray = new ResourceInfo[resList.ResourceId.Length];

                for (int index = 0; index < resList.ResourceId.Length; index++)
                {
                    // Server identifiers are turned into client paths and types before building
                    // the results.
                    ResourceIdentifier resIdent = new ResourceIdentifier(this.SiteConnection, resList.ResourceId[index]);
                    resArray[index] = this.SiteConnection.NewResourceInfo(resIdent.ClientPath, resIdent.ResourceType);
                }
            }
            else
            {
                resArray = new ResourceInfo[0];
            }
            return resArray;
        }

        public ResourceInfo[] GetReferencedResources()
        {
            // The whole content is buffered in memory and parsed as XML. A resource whose content
            // is not XML makes Load throw.
            Stream contentStream = new MemoryStream();
            this.Open(contentStream);

            ArrayList resList = new ArrayList();

            // If the content stream is length 0 then the resource is most likely an empty raw file
            if (contentStream.Length > 0)
            {

                // By searching for ResourceId elements we can get a list of the child resources.
                // This is a fast cheap way to get dependency information.  Sublayers, showgroups,
                // and other things that have dependent resources/children will work.  Other dependent
                // resources such as drawing sets won't show up as well as other templated resources
                // that reference resources in non-obvious ways.  If we want dependancies on templated
                // resources, all the documented template types (values) probably will have to be
                // explictly coded.

                // An example of non-obvious dependency is the site templates, such as
                // Library://Site/Templates/Common/Maps/Bottom.MapDefinition, keys like PRIMARYMAP
                // reference MapDefinitions (see ini files), but those are dependency-free.

                XmlDocument res = new XmlDocument();
                res.Load(contentStream);

                // Only elements named ResourceId with no namespace are matched, at any depth.
                // Invalid paths are skipped silently.
                foreach (XmlNode node in res.SelectNodes("//ResourceId"))
                {
                    if (ResourcePath.IsValid(node.InnerText))
                    {
                        ResourceInfo resChild = this.SiteConnection.NewResourceInfo(node.InnerText);

                        // References to resources that no longer exist are left out. Each check
                        // lists the child's folder, so this costs one request per reference.
                        if (resChild.Exists)
                        {

                            string childName = resChild.ToString();
                            bool contains = false;

                            // check for duplicates
                            foreach (Object res1 in resList)
                            {
                                if (((ResourceInfo)res1).ToString() == childName)
                                {
                                    contains = true;
                                    break;
                                }
                            }

                            if (!contains)
                                resList.Add(resChild);
                        }
                    }
                }
            }

            // clean up
            contentStream.Close();

            return resList.ToArray(typeof(ResourceInfo)) as ResourceInfo[];
        }

        public User Owner
        {
            get
            {
                ResourceListResourceDocument resListResDoc = this.GetResourceListResourceDocument();
                // This throws a NullReferenceException if the resource has no entry in its
                // folder's list, because GetResourceListResourceDocument then returns null.
                return this.SiteConnection.FindUser(resListResDoc.Owner, false);
            }
        }

        public void SetOwner(string userId)
        {
            RequestManager.ChangeResourceOwner(resourceId.AgentResourceIdentifier, userId, false);
            this.SiteConnection.RefreshCrlTable(Folder);
        }

        public System.DateTime CreationTime
        {
            get
            {
                return this.GetResourceListResourceDocument().CreatedDate;
            }
        }

        private string GetIconName()
        {
            // GetHeader lists the folder again on each call, so a non-null General costs two
            // requests.
            if (this.GetHeader().General == null)
            {
                return null;
            }
            return this.GetHeader().General.IconName;
        }


        public IconType Icon
        {
            get
            {
                IconType iconType = IconType.Unspecified;
                // Existence is checked first so that the header lookup below, which would
                // dereference a missing entry, is not reached for an absent resource.
                if (this.Exists)
                {
                    string iconName = this.GetIconName();
                    if (iconName != null)
                    {
                        Object parsed = null;

                        // Not sure if the name coming back may be null, probably not
                        try
                        {
                            // Enum.Parse is case-sensitive here, so an icon name that differs only
                            // in case falls back to the type-based icon.
                            parsed = System.Enum.Parse(typeof(IconType), iconName);
                        }
                        catch (Exception)
                        {
                            // Ignored if throws because parsed will be caught next with a null check
                        }

                        if (parsed != null && (parsed is IconType))
                        {
                            iconType = (IconType)parsed;
                        }
                    }
                }

                // The fallback needs an IconType member named the same as every ResourceType
                // member. Otherwise Enum.Parse throws, and this one is not caught.
                if (iconType == IconType.Unspecified)
                {
                    Object parsed = System.Enum.Parse(typeof(IconType), this.ResourceType.ToString());
                    if (parsed != null && (parsed is IconType))
                    {
                        iconType = (IconType)parsed;
                    }
                }

                return iconType;
            }
        }

        // Lightweight method to get the resource document header.  This is used
        // to match the resource pending change list resource name with the
        // appropriate resource header on this side.  To remain OGC compliant,
        // the resource id used in the resource pending change list resources are 
        // the fullname of the file, e.g. "foo.FeatureSource".  Those are used
        // externally so should not change. However, with this change reference
        // will need to be made back to the resource document headers to get the
        // proper mget and mset methods.
        internal ResourceDocumentHeaderType GetHeader()
        {
            return this.GetResourceListResourceDocument().ResourceDocumentHeader;
        }

        // This method does a very heavyweight deserialization from the content document.
        // To only be used for creating and editing resource headers (getting and setting).
        internal ResourceDocumentHeaderType GetFullHeader()
        {
            return RequestManager.GetResourceHeader(resourceId.AgentResourceIdentifier);
        }

        public System.DateTime ModifiedTime
        {
            get
            {
                return this.GetResourceListResourceDocument().ModifiedDate;
            }
        }

        public bool InheritPermissions
        {
            get
            {
                return this.GetHeader().Security.Inherited;
            }
            set
            {
                // Writes read the full header from the server, not the list header, so fields
                // missing from the list header are kept when the header is written back.
                ResourceDocumentHeaderType header = this.GetFullHeader();
                // When nothing changes, no write is made and no refresh is done.
                if (value != header.Security.Inherited)
                {
                    header.Security.Inherited = value;
                    resourceId.SetFullHeader(RequestManager, header);
                    this.SiteConnection.RefreshCrlTable(Folder);
                }
            }
        }

        public void AddPermission(Permission permission)
        {
            ResourceDocumentHeaderType header = this.GetFullHeader();
            // AddPermission changes header.Security in place and reports whether anything changed.
            // The header is only written back if it did.
            bool modified = resourceId.AddPermission(permission, header.Security);
            if (modified)
            {
                resourceId.SetFullHeader(RequestManager, header);
                this.SiteConnection.RefreshCrlTable(Folder);
            }
        }

        public void RemovePermission(User user)
        {
            ResourceDocumentHeaderType header = this.GetFullHeader();
            bool modified = resourceId.RemovePermission(user, header.Security);
            if (modified)
            {
                resourceId.SetFullHeader(RequestManager, header);
                this.SiteConnection.RefreshCrlTable(Folder);
            }
        }

        public void GetSecurity(out bool inheritPermissions, out Permission[] permissions)
        {
            // This read uses the lightweight list header, while SetSecurity writes the full
            // header.
            ResourceDocumentHeaderType header = this.GetHeader();
            inheritPermissions = header.Security.Inherited;
            permissions = resourceId.ExtractPermissions(header.Security);
        }

        public void SetSecurity(bool inheritPermissions, Permission[] permissions)
        {
            ResourceDocumentHeaderType header = this.GetFullHeader();
            header.Security.Inherited = inheritPermissions;

            // Group and user entries are both replaced completely from the permissions given, not
            // merged.
            header.Security.Groups = resourceId.ExtractSecurityGroups(permissions);
            header.Security.Users = resourceId.ExtractSecurityUsers(permissions);
            resourceId.SetFullHeader(RequestManager, header);
            this.SiteConnection.RefreshCrlTable(Folder);
        }

        // Intializes the common service properties.  This includes ResourceType and ServerType
        // (ResourceDataFileResource class)
        protected internal void SetCommonServiceProperties(ServiceProperties serviceProperties)
        {
            ResourceDocumentHeaderType header = this.GetFullHeader();
            serviceProperties.InitializeResourceDocumentHeader(header);
            resourceId.SetFullHeader(RequestManager, header);
        }

        // Gets the common service properties.  This includes ResourceType and ServerType
        protected internal ServiceProperties GetCommonServiceProperties()
        {
            ResourceDocumentHeaderType header = this.GetFullHeader();
            return new ServiceProperties(header);
        }

        public override String ToString()
        {
            return FullName + "." + this.ResourceType.ToString();
        }

        public string ResourceName
        {
            get
            {
                return ResourcePath.GetBaseName(this.ToString());
            }
        }

        // Return the value for this resource in the CRL table.
        private ResourceListResourceDocument GetResourceListResourceDocument()
        {
            ResourceListResourceDocument rsrcInfo = null;

            foreach (object item in Folder.GetResourceList().Items)
            {
                ResourceListResourceDocument rsrcDoc = item as ResourceListResourceDocument;
                // Keep a flag on whether we found it or not...
                if (rsrcDoc != null && rsrcDoc.ResourceId == resourceId.AgentResourceIdentifier)
                {
                    rsrcInfo = rsrcDoc;
                    break;
                }
            }

            return rsrcInfo;
        }

        // Save some typing
        internal RequestManager RequestManager
        {
            get { return this.SiteConnection.RequestManager; }
        }

        public void AddDataAsFile(string id, Stream stream)
        {
            this.AddData(id, stream, ResourceDataType.File);
        }

        public void AddDataAsStream(string id, Stream stream)
        {
            this.AddData(id, stream, ResourceDataType.Stream);
        }

        private void AddData(string id, Stream stream, ResourceDataType type)
        {
            // The stream length is sent up front, so the stream must support Length. The stream is
            // closed here, so the caller gives up ownership.
            RequestManager.SetResourceData(resourceId.AgentResourceIdentifier, id, type, stream.Length, stream);
            stream.Close();
        }

        public void RemoveData(string id)
        {
            RequestManager.DeleteResourceData(resourceId.AgentResourceIdentifier, id);
        }

        public void GetData(string id, Stream stream)
        {
            RequestManager.GetResourceData(resourceId.AgentResourceIdentifier, id, stream);
        }

        public string[] EnumerateDataFiles()
        {
            return EnumerateData(ResourceDataType.File);
        }

        public string[] EnumerateDataStreams()
        {
            return EnumerateData(ResourceDataType.Stream);
        }

        private string[] EnumerateData(ResourceDataType type)
        {
            string[] dataNames = null;
            ResourceDataList resDataList = RequestManager.EnumerateResourceData(resourceId.AgentResourceIdentifier);

            // A null data list gives an empty array, never null.
            if (resDataList.ResourceData != null)
            {
                ArrayList names = new ArrayList();
                // This allocation is replaced at line 543 and never used.
                dataNames = new string[resDataList.ResourceData.Length];
                for (int i = 0; i < resDataList.ResourceData.Length; i++)
                {
                    if (resDataList.ResourceData[i].Type == type)
                        names.Add(resDataList.ResourceData[i].Name);
                }
                dataNames = new string[names.Count];
                names.CopyTo(dataNames);
            }
            else
            {
                dataNames = new string[0];
            }
            return dataNames;
        }
    }
}
