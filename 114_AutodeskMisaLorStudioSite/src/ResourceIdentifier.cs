/*
 * Holds a resource id in agent form and derives the client path and resource type from it. A
 * folder id ends with "/", any other non-root id ends with "." and the ResourceType name, and the
 * root is kept unchanged. The class also reads and rewrites the user and group permission lists of
 * a header's security section: ExtractPermissions turns the XML into Permission objects,
 * AddPermission and RemovePermission edit that array, and ExtractSecurityUsers or
 * ExtractSecurityGroups turn it back into XML for only the side that changed. SetHeader and
 * SetFullHeader serialize a header and send it through a RequestManager.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    internal class ResourceIdentifier
    {
        /// <summary>
        /// The id is taken as given, so it must already carry its "/" or type extension;
        /// ResourcePath.IsValid decides whether it is accepted.
        /// </summary>
        internal ResourceIdentifier(SiteConnection connection, string pathWithExtension)
        {
            this.connection = connection;

            this.id = pathWithExtension;

            // Make sure something sensible was passed in
            if (!ResourcePath.IsValid(this.id))
                throw new ArgumentException();
        }

        /// <summary>
        /// Builds the id from a bare path and a type; for example path "Maps/Town" with
        /// MapDefinition gives "Maps/Town.MapDefinition", and with Folder gives "Maps/Town/".
        /// </summary>
        internal ResourceIdentifier(SiteConnection connection, string path, ResourceType type)
        {
            this.connection = connection;

            // The root path is only accepted as a Folder and is stored without any suffix.
            if (ResourcePath.IsRoot(path))
            {
                if (type != ResourceType.Folder)
                    throw new ArgumentException();
                id = path;
            }
            else if (type == ResourceType.Folder)
            {
                id = path + "/";    // NXN: do not localize
            }
            else
            {
                id = path + "." + type.ToString();  // NXN: do not localize
            }

            // Make sure something sensible was passed in
            if (!ResourcePath.IsValid(id))
                throw new ArgumentException();
        }

        internal bool IsRoot
        {
            get
            {
                return ResourcePath.IsRoot(ClientPath);
            }
        }

        internal string AgentResourceIdentifier
        {
            get
            {
                return this.id;
            }
        }

        internal SiteConnection SiteConnection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Reverses the suffixing done by the constructor: "Maps/Town.MapDefinition" becomes
        /// "Maps/Town", "Maps/Town/" becomes "Maps/Town", and the root id is returned unchanged.
        /// </summary>
        internal string ClientPath
        {
            get
            {
                string path = null;
                if (ResourcePath.IsRoot(this.id))
                {
                    path = this.id; // root resource id
                }
                else if (this.id.EndsWith("/")) // NXN: do not localize
                {
                    // Already a folder reference
                    path = this.id.TrimEnd(new char[] { '/' });
                }
                else
                {
                    // Cuts at the last dot, so a dot inside a folder name earlier in the path is
                    // kept.
                    path = this.id.Substring(0, this.id.LastIndexOf("."));   // NXN: do not localize
                }

                return path;
            }
        }

        /// <summary>
        /// Reads the type from the id's own suffix, so it agrees with whatever the constructors
        /// produced.
        /// </summary>
        internal ResourceType ResourceType
        {
            get
            {
                if (this.id.EndsWith("/"))  // NXN: do not localize
                    return ResourceType.Folder;
                // The text after the last dot must exactly match a ResourceType name, since
                // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown
                // name; with no dot the whole id is parsed.
                string ext = this.id.Substring(this.id.LastIndexOf(".") + 1);   // NXN: do not localize
                return (ResourceType)Enum.Parse(typeof(ResourceType), ext);
            }
        }

        internal static ResourceType ExtensionToResourceType(string extension)
        {
            return (ResourceType)Enum.Parse(typeof(ResourceType), extension);
        }

        /// <summary>
        /// Users are listed before groups; a name that connection.FindUser cannot resolve is
        /// dropped, so the result can be shorter than the XML lists.
        /// </summary>
        internal Permission[] ExtractPermissions(Comm.ResourceSecurityType security)
        {
            ArrayList permissionList = new ArrayList();

            if (security.Users != null && security.Users.User != null)
            {
                foreach (Comm.ResourceSecurityTypeUsersUser user in security.Users.User)
                {
                    User clientUser = connection.FindUser(user.Name,false);
                    if (clientUser != null)
                        permissionList.Add(new Permission(clientUser, user.Permissions));
                }
            }
            if (security.Groups != null && security.Groups.Group != null)
            {
                foreach (Comm.ResourceSecurityTypeGroupsGroup group in security.Groups.Group)
                {
                    User clientGroup = connection.FindUser(group.Name, true);
                    if (clientGroup != null)
                        permissionList.Add(new Permission(clientGroup, group.Permissions));
                }
            }

            return permissionList.ToArray(typeof(Permission)) as Permission [];
        }

        /// <summary>
        /// Keeps only non-group entries and maps ReadOnly, ReadWrite and None to r, rw and n; the
        /// result is null when permissions is null or holds no users.
        /// </summary>
        internal Comm.ResourceSecurityTypeUsers ExtractSecurityUsers(Permission[] permissions)
        {
            Comm.ResourceSecurityTypeUsers users = null;

            if (permissions!=null)
            {
                ArrayList list = new ArrayList();
                foreach (Permission permission in permissions)
                {
                    if (!permission.User.IsGroup)
                    {
                        Comm.ResourceSecurityTypeUsersUser user = new Comm.ResourceSecurityTypeUsersUser();
                        user.Name = permission.User.Name;
                        switch (permission.ResourceAccess)
                        {
                            case ResourceAccess.ReadOnly:
                                user.Permissions = Comm.PermissionsType.r;
                                break;
                            case ResourceAccess.ReadWrite:
                                user.Permissions = Comm.PermissionsType.rw;
                                break;
                            case ResourceAccess.None:
                                user.Permissions = Comm.PermissionsType.n;
                                break;
                        }
                        list.Add(user);
                    }
                }
                // NOTE: if list.Count == 0 then return an empty Users object.
                // If users is null, it means do not override permissions.
                // If users is empty, it means remove all user permissions.
                if (list.Count > 0)
                {
                    users = new Comm.ResourceSecurityTypeUsers();
                    users.User = new Comm.ResourceSecurityTypeUsersUser[list.Count];
                    list.CopyTo(users.User);
                }
            }

            return users;
        }

        /// <summary>
        /// Mirror of ExtractSecurityUsers for entries whose User is a group; null when there are
        /// none.
        /// </summary>
        internal Comm.ResourceSecurityTypeGroups ExtractSecurityGroups(Permission[] permissions)
        {
            Comm.ResourceSecurityTypeGroups groups = null;

            if (permissions != null)
            {
                ArrayList list = new ArrayList();

                foreach (Permission permission in permissions)
                {
                    if (permission.User.IsGroup)
                    {
                        Comm.ResourceSecurityTypeGroupsGroup group = new Comm.ResourceSecurityTypeGroupsGroup();
                        group.Name = permission.User.Name;
                        switch (permission.ResourceAccess)
                        {
                            case ResourceAccess.ReadOnly:
                                group.Permissions = Comm.PermissionsType.r;
                                break;
                            case ResourceAccess.ReadWrite:
                                group.Permissions = Comm.PermissionsType.rw;
                                break;
                            case ResourceAccess.None:
                                group.Permissions = Comm.PermissionsType.n;
                                break;
                        }
                        list.Add(group);
                    }
                }

                // NOTE: if list.Count == 0 then return an empty Groups object.
                // If groups is null, it means do not override permissions.
                // If groups is empty, it means remove all user group permissions.
                if (list.Count > 0)
                {
                    groups = new Comm.ResourceSecurityTypeGroups();
                    groups.Group = new Comm.ResourceSecurityTypeGroupsGroup[list.Count];
                    list.CopyTo(groups.Group);
                }
            }

            return groups;
        }

        /// <summary>
        /// Returns the first index whose user name and group flag both match, or -1; a user and a
        /// group with the same name are kept apart. The array must not be null.
        /// </summary>
        internal int FindIndexOf(Permission[] permissions, string userName, bool isGroup)
        {
            int index = -1;

            for (int i = 0; i < permissions.Length; i++)
            {
                User u = permissions[i].User;
                if (u.Name == userName && u.IsGroup == isGroup)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// The array is rebuilt from the XML on each call, so the edits below only reach the
        /// document through the reassignment of Users or Groups at the end.
        /// </summary>
        internal bool AddPermission(Permission permission, Comm.ResourceSecurityType security)
        {
            // Get the permissions from the XML document
            Permission[] permissions = ExtractPermissions(security);

            // Modify the permissions as necessary
            bool modified = false;

            User u = permission.User;
            int index = FindIndexOf(permissions, u.Name, u.IsGroup);
            // An existing entry with the same access leaves modified false, and the caller can
            // skip saving.
            if (index >= 0)
            {
                // The user or group permission already exists.
                // If they are different then change the permission.
                if (permissions[index].ResourceAccess != permission.ResourceAccess)
                {
                    // Changes the freshly extracted copy in place; the caller's permission object
                    // is not stored in this case.
                    permissions[index].ResourceAccess = permission.ResourceAccess;
                    modified = true;
                }
            }
            else
            {
                // The user or group permission does not exist.
                Permission[] newPermissions = new Permission[permissions.Length + 1];
                Array.Copy(permissions, newPermissions, permissions.Length);
                newPermissions[permissions.Length] = permission;
                permissions = newPermissions;
                modified = true;
            }

            if (modified)
            {
                // Only the side matching the edited entry is rebuilt, so adding a user leaves the
                // group list untouched and the reverse.
                if (permission.User.IsGroup)
                    security.Groups = this.ExtractSecurityGroups(permissions);
                else
                    security.Users = this.ExtractSecurityUsers(permissions);
            }

            return modified;
        }

        internal bool RemovePermission(User user, Comm.ResourceSecurityType security)
        {
            // Get the permissions from the XML document
            Permission[] permissions = ExtractPermissions(security);

            // Modify the permissions as necessary
            bool modified = false;

            // Returns false and leaves the security object alone when the user or group has no
            // entry.
            int index = FindIndexOf(permissions, user.Name, user.IsGroup);
            if (index >= 0)
            {
                // The user or group permission already exists.
                if (permissions.Length == 1)
                {
                    permissions = new Permission[0];
                }
                else
                {
                    // Copies every entry except the one at index; for example, removing index 1
                    // from three entries keeps the entries at 0 and 2.
                    Permission[] newPermissions = new Permission[permissions.Length - 1];
                    int k = 0;
                    for (int i = 0; i < permissions.Length; i++)
                    {
                        if (i != index)
                            newPermissions[k++] = permissions[i];
                    }
                    permissions = newPermissions;
                }
                modified = true;
            }

            if (modified)
            {
                // As in AddPermission, only the Users or Groups side belonging to the removed
                // entry is regenerated from the remaining array.
                if (user.IsGroup)
                    security.Groups = this.ExtractSecurityGroups(permissions);
                else
                    security.Users = this.ExtractSecurityUsers(permissions);
            }

            return modified;
        }

        // For saving a simple header containing just the name
        // This does NOT write the header to the repository.  It should be
        // used in the context of copy or move operations.
        internal void SetHeader(Comm.RequestManager requestManager, ResourceFolderHeaderType header)
        {
            SetHeaderCommon(requestManager, header);
        }

        // For saving a full header containing one or more of
        // name, description, security, icon set.
        // This does NOT write the header to the repository.  It should be
        // used in the context of copy or move operations.
        internal void SetFullHeader(Comm.RequestManager requestManager, ResourceDocumentHeaderType header)
        {
            SetHeaderCommon(requestManager, header);
        }

        private void SetHeaderCommon(Comm.RequestManager requestManager, object header)
        {
            // Now serialize the header and update the agent
            XmlSerializer serializer = new XmlSerializer(header.GetType());
            serializer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);

            // The header is written into memory and rewound before sending, so the request reads
            // it from the start.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);

            serializer.Serialize(writer, header);
            writer.Flush();

            stream.Position = 0;
            // The root is updated through UpdateRepository, while any other resource gets the
            // header through SetResource with no content stream.
            if (IsRoot)
            {
                requestManager.UpdateRepository(AgentResourceIdentifier, null, stream);
            }
            else
            {
                requestManager.SetResource(AgentResourceIdentifier, null, stream);
            }
            stream.Close();
        }

        /// <summary>
        /// Raises an XmlException carrying only the reported line and position of the unexpected
        /// element.
        /// </summary>
        private void HandleUnknownNode(object sender, XmlNodeEventArgs e)
        {
            throw new XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        private void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            throw new XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        /// <summary>
        /// Used to resolve user and group names when permissions are extracted.
        /// </summary>
        private SiteConnection connection;
        /// <summary>
        /// The agent-form id with its "/" or type suffix; ClientPath and ResourceType are both
        /// derived from it.
        /// </summary>
        private string id;
    }
}
