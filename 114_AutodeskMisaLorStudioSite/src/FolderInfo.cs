/*
 * Represents one folder on a site connection and answers questions about it (existence, children,
 * owner, dates, security) from listings cached on the SiteConnection. Most reads go through
 * GetResourceList, which enumerates a folder's direct children once and stores the listing, plus
 * child counts, in tables keyed by the folder's ToString path. Details about this folder itself
 * come from its entry in the parent's listing. Changes go through the RequestManager and are
 * followed by Refresh, RefreshRecursively or RefreshCrlTable on the affected folders, so later
 * reads do not serve stale cached listings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
	public class FolderInfo
	{
		/// <summary>
		/// Holds the connection, the client path and the agent identifier; MoveTo replaces it, so
		/// the same instance can refer to a different path afterwards.
		/// </summary>
		private ResourceIdentifier resourceId;

		internal FolderInfo(SiteConnection connection, string path)
		{
			resourceId = new ResourceIdentifier(connection, path, ResourceType.Folder);
		}

		public SiteConnection SiteConnection	{ get { return resourceId.SiteConnection; } }

		public bool Exists
		{
			get
			{
				// Session resources are never reported as existing, whatever the server holds.
				if (ResourcePath.IsSessionResource(resourceId.ClientPath))
				{
					return false;
				}
				if (resourceId.IsRoot) return true;
				// Checks ancestors first, recursively up to the root, so a missing ancestor
				// answers false without listing deeper folders.
				if (!Parent.Exists) return false;

				bool isFound = false;
				// Any failure while listing the parent is swallowed and leaves isFound false, so
				// errors read as "does not exist".
				try
				{
					foreach (FolderInfo folder in Parent.GetFolders())
					{
						// Matches on the ToString form, which adds a trailing slash to non-root
						// paths, on both sides.
						if (folder.ToString() == this.ToString())
						{
							isFound = true;
							break;
						}
					}
				}
				catch (Exception) {}
				return isFound;
			}
		}

		public string Name { get { return ResourcePath.GetBaseNameWithoutExtension(resourceId.AgentResourceIdentifier); } }
		public string FullName { get { return resourceId.ClientPath; } }
		public FolderInfo Parent
		{
			get
			{
				if (!resourceId.IsRoot)
				{
					return new FolderInfo(this.SiteConnection, ResourcePath.GetFolderPath(this.FullName));
				}
				else return null;
			}
		}

		private int CachedChildCount
		{
			get
			{
				// Stays -1 when no count has been cached for this folder, meaning "unknown" rather
				// than zero.
				int count = -1;

				// If the resource count has been cached, then use that.
				//
				if (this.SiteConnection.CachedResourceCountTable.Contains(this.ToString()))
				{
					count = (int)(this.SiteConnection.CachedResourceCountTable[this.ToString()]);
				}

				return count;
			}
		}

		/// <summary>
		/// Counts only document entries in this folder's cached direct listing; folders are
		/// excluded.
		/// </summary>
		public int ResourceCount
		{
			get
			{
				int count = 0;
				object[] items = GetResourceList().Items;
				if (items != null)
				{
					foreach (object o in items)
					{
						if (o is ResourceListResourceDocument) count++;
					}
				}
				return count;
			}
		}

		/// <summary>
		/// Counts only folder entries in the same cached listing that ResourceCount uses.
		/// </summary>
		public int FolderCount
		{
			get
			{
				int count = 0;
				object[] items = GetResourceList().Items;
				if (items != null)
				{
					foreach (object o in items)
					{
						if (o is ResourceListResourceFolder) count++;
					}
				}
				return count;
			}
		}

		public int ChildCount
		{
			get
			{
				int count = this.CachedChildCount;

				// We must know exactly wether or not we have children
				//
				if (count < 0)
				{
					Refresh();
					count = (FolderCount + ResourceCount);
				}

				return count;
			}
		}

		public bool HasChildren
		{
			get 
			{ 
				// Uses only the cached count, with no server call, so an uncached folder (-1)
				// reports true.
				return (this.CachedChildCount != 0);
			}
		}

		/// <summary>
		/// Returns direct subfolders from the cached listing, keeping only entries that pass
		/// ResourcePath.IsValidFolder, with agent ids converted to client paths.
		/// </summary>
		public FolderInfo[] GetFolders()
		{
			ResourceList list = GetResourceList();
			ArrayList folderList = new ArrayList();
			if (list.Items != null)
			{
				foreach (object o in list.Items)
				{
					ResourceListResourceFolder rlrf = o as ResourceListResourceFolder;
					if (rlrf != null && ResourcePath.IsValidFolder(rlrf.ResourceId))
					{
						folderList.Add(rlrf);
					}
				}
			}
			FolderInfo[] folders = new FolderInfo[folderList.Count];
			for (int i=0; i<folderList.Count; i++)
			{
				ResourceListResourceFolder rlrf = (ResourceListResourceFolder)(folderList[i]);
				ResourceIdentifier ri = new ResourceIdentifier(this.SiteConnection, rlrf.ResourceId);
				folders[i] = new FolderInfo(this.SiteConnection, ri.ClientPath);
			}
			return folders;
		}

		/// <summary>
		/// Direct child documents only, taken from the cached listing, because Folder with
		/// non-recursive hits the first branch below.
		/// </summary>
		public ResourceInfo[] GetResources()
		{
			return GetResources(ResourceType.Folder, false);
		}

		/// <summary>
		/// Picks one of three sources: the cached direct listing, the cached recursive print-layout
		/// listing, or a fresh enumeration at depth -1 (all levels) or 1. Whatever the source, only
		/// document entries passing ResourcePath.IsValid are returned, never folders.
		/// </summary>
		public ResourceInfo[] GetResources(ResourceType resourceType, bool recursive)
		{
			ResourceList resourceList = null;
			if ((resourceType == ResourceType.Folder) && !recursive)
			{
				// Special case to reuse cached resource list.
				resourceList = GetResourceList();
			}
			else if (resourceType == ResourceType.PrintLayout & recursive)
			{
				resourceList = GetPrintLayoutList();
			}
			else
			{
				resourceList = RequestManager.EnumerateResources(resourceId.AgentResourceIdentifier, resourceType, (recursive ? -1 : 1), false);
			}
			ArrayList resultList = new ArrayList();
			if (resourceList.Items != null)
			{
				foreach (object o in resourceList.Items)
				{
					ResourceListResourceDocument rlrd = o as ResourceListResourceDocument;
					if (rlrd != null && ResourcePath.IsValid(rlrd.ResourceId))
					{
						resultList.Add(rlrd);
					}
				}
			}
			ResourceInfo[] ar = new ResourceInfo[resultList.Count];
			for (int i=0; i<resultList.Count; i++)
			{
				ResourceListResourceDocument rlrd = (ResourceListResourceDocument)(resultList[i]);
				ResourceIdentifier ri = new ResourceIdentifier(this.SiteConnection, rlrd.ResourceId);
				ar[i] = this.SiteConnection.NewResourceInfo(ri.ClientPath, ri.ResourceType);
			}
			return ar;
		}

		public void Create()
		{
			// The root always exists, so execution only continues past here for a non-root folder
			// and Parent is never null at the next line.
			if (Exists) return;
			FolderInfo folder = Parent;
			// Finds the nearest existing ancestor; the loop stops at the topmost folder at the
			// latest. That ancestor is the one refreshed, since any missing folders between
			// it and this one are new to its cached listing.
			while (folder.Parent != null && !folder.Exists)
			{
				folder = folder.Parent;
			}
			// Sending no content and no header for a folder identifier creates it on the server.
			RequestManager.SetResource(resourceId.AgentResourceIdentifier, null, null);
			folder.Refresh();
		}

		public void Delete()
		{
			Delete(false);
		}

		/// <summary>
		/// Checks in this order: root is refused, a missing folder throws
		/// DirectoryNotFoundException, and a non-recursive delete of a folder whose ChildCount is
		/// above zero throws IOException.
		/// </summary>
		public void Delete(bool recursive)
		{
			if (resourceId.IsRoot) throw new InvalidOperationException();
			if (!Exists) throw new DirectoryNotFoundException();
			if (!recursive && ChildCount > 0) throw new IOException();

			RequestManager.DeleteResource(resourceId.AgentResourceIdentifier);
			// The parent's listing still names this folder, so it is refreshed; the recursive case
			// also drops every cached entry under this path.
			Parent.Refresh();
			if (recursive)
			{
				RefreshRecursively();
			}
		}

		public void MoveTo(string destinationFolder, bool overwrite, bool cascade)
		{
			FolderInfo destParent = new FolderInfo(SiteConnection, destinationFolder);
			// Collected before the move, while the destination is addressed as given.
			List<FolderInfo> foldersToRefresh = SiteConnection.GetFoldersToRefresh(destParent.ToString());

			RequestManager.MoveResource(resourceId.AgentResourceIdentifier, destParent.resourceId.AgentResourceIdentifier, overwrite, cascade);
			
			// Refresh parent of source folder
			Parent.Refresh();

			// Refresh contents of source folder
			RefreshRecursively();

			// Update instance to reflect new location
			resourceId = new ResourceIdentifier(this.SiteConnection, destParent.FullName, destParent.resourceId.ResourceType);

			// Refresh the destination folder. This also causes a refresh of the newly 
			// copied source folder because if you destination folder is /something/ and the
			// source folder is SessionRepository:GUID/MyFolder/ then we must refresh all 
			// session resource children AND the destination folder specified by the user
			foreach (FolderInfo folder in foldersToRefresh)
			{
				folder.Refresh();
			}
		}

		/// <summary>
		/// Returns a FolderInfo for the destination path; only the destination's parent is
		/// refreshed, since that is the listing that gains the new folder.
		/// </summary>
		public FolderInfo CopyTo(string destinationFolderName, bool overwrite)
		{
			FolderInfo destFolder = new FolderInfo(SiteConnection, destinationFolderName);

			RequestManager.CopyResource(resourceId.AgentResourceIdentifier, destFolder.resourceId.AgentResourceIdentifier, overwrite);
			destFolder.Parent.Refresh();

			return destFolder;
		}

		/// <summary>
		/// Non-root paths get a trailing slash, so a path P becomes "P/". This string is the key in
		/// every cache table, and the slash keeps a prefix match on "P/" from also hitting a
		/// sibling such as "P2/".
		/// </summary>
		public override string ToString()
		{
			string s = resourceId.ClientPath;
			if (!resourceId.IsRoot) s += "/";
			return s;
		}

		/// <summary>
		/// Reads the owner id from this folder's entry in the parent listing and resolves it
		/// through FindUser.
		/// </summary>
		public User Owner
		{
			get
			{
				ResourceListResourceFolder rlrf = GetResourceListResourceFolder();
				return this.SiteConnection.FindUser(rlrf.Owner, false);
			}
		}

		public void SetOwner(string userId, bool includeDescendants)
		{
			RequestManager.ChangeResourceOwner(resourceId.AgentResourceIdentifier, userId, includeDescendants);
			// Ownership is part of this folder's entry in the parent's listing, so the parent is
			// refreshed.
			this.SiteConnection.RefreshCrlTable(this.Parent);
			if (includeDescendants)
			{
				RefreshRecursively();
			}
		}

		/// <summary>
		/// Comes from the cached parent listing, so it may be as old as that listing.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				ResourceListResourceFolder rlrf = GetResourceListResourceFolder();
				return rlrf.CreatedDate;
			}
		}

		public DateTime ModifiedTime
		{
			get
			{
				ResourceListResourceFolder rlrf = GetResourceListResourceFolder();
				return rlrf.ModifiedDate;
			}
		}

		public bool InheritPermissions
		{
			get
			{
				ResourceFolderHeaderType rfht = GetHeader();
				return rfht.Security.Inherited;
			}
			set
			{
				ResourceFolderHeaderType rfht = GetHeader();
				// Only sends the header when the value actually changes; otherwise nothing is
				// written or refreshed.
				if (value != rfht.Security.Inherited)
				{
					rfht.Security.Inherited = value;
					resourceId.SetHeader(RequestManager, rfht);
					// The header is read from the parent's listing entry, so the parent is
					// refreshed after the write.
					this.SiteConnection.RefreshCrlTable(this.Parent);
				}
			}
		}

		public void AddPermission(Permission permission)
		{
			ResourceFolderHeaderType rfht = GetHeader();
			// Writes back only when resourceId.AddPermission reports that the security section
			// changed.
			if (resourceId.AddPermission(permission, rfht.Security))
			{
				resourceId.SetHeader(RequestManager, rfht);
				this.SiteConnection.RefreshCrlTable(this.Parent);
			}
		}

		public void RemovePermission(User user)
		{
			ResourceFolderHeaderType rfht = GetHeader();
			// Same pattern as AddPermission: no server write unless something was removed.
			if (resourceId.RemovePermission(user, rfht.Security))
			{
				resourceId.SetHeader(RequestManager, rfht);
				this.SiteConnection.RefreshCrlTable(this.Parent);
			}
		}

		public void GetSecurity(out bool inheritPermissions, out Permission[] permissions)
		{
			ResourceFolderHeaderType rfht = GetHeader();
			inheritPermissions = rfht.Security.Inherited;
			permissions = resourceId.ExtractPermissions(rfht.Security);
		}

		/// <summary>
		/// Round-trips the cached header through XmlSerializer to get a separate copy, so callers
		/// can edit it without changing the cached listing before SetHeader succeeds.
		/// </summary>
		private ResourceFolderHeaderType GetHeader()
		{
			MemoryStream stream = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(typeof(ResourceFolderHeaderType));
			serializer.Serialize(stream, GetResourceListResourceFolder().ResourceFolderHeader);
			stream.Position = 0;
			return (ResourceFolderHeaderType)serializer.Deserialize(stream);
		}

		public void SetSecurity(bool inheritPermissions, Permission[] permissions)
		{
			// Replaces the whole user and group lists with those built from permissions, rather
			// than merging them with the current ones.
			ResourceFolderHeaderType rfht = GetHeader();
			rfht.Security.Inherited = inheritPermissions;
			rfht.Security.Groups = resourceId.ExtractSecurityGroups(permissions);
			rfht.Security.Users = resourceId.ExtractSecurityUsers(permissions);
			resourceId.SetHeader(RequestManager, rfht);
			this.SiteConnection.RefreshCrlTable(this.Parent);
		}

		/// <summary>
		/// Refreshes through SiteConnection and drops this folder's cached child count, so the next
		/// ChildCount recounts.
		/// </summary>
		public void Refresh()
		{
			this.SiteConnection.RefreshCrlTable(this);

			// Clear the cached resource count value for this folder
			//
			if (this.SiteConnection.CachedResourceCountTable.Contains(this.ToString()))
			{
				this.SiteConnection.CachedResourceCountTable.Remove(this.ToString());
			}
		}

		private void RefreshRecursively()
		{
			RefreshRecursively(this.SiteConnection.CachedResourceListTable);

			// Clear the cached resource counts contained in this folder
			//
			RefreshRecursively(this.SiteConnection.CachedResourceCountTable);
		}

		/// <summary>
		/// Removes every key starting with this folder's ToString, which covers this folder and all
		/// descendants. Keys are collected first because removing from a Hashtable while
		/// enumerating its keys throws.
		/// </summary>
		private void RefreshRecursively(Hashtable table)
		{
            List<string> keys = new List<string>();

			foreach (string name in table.Keys)
			{
				if (name.StartsWith(ToString()))
				{
					keys.Add(name);
				}
			}

			foreach (string s in keys)
			{
				table.Remove(s);
			}
		}

		internal ResourceList GetResourceList()
		{			
			// Maintain a hash-table of enumerated folders to avoid going across the wire
			// for every query.
			//
			if (this.SiteConnection.CachedResourceListTable.Contains(this.ToString()))
			{
                return this.SiteConnection.CachedResourceListTable[this.ToString()] as ResourceList;
			}

			ResourceList enumeration = RequestManager.EnumerateResources(resourceId.AgentResourceIdentifier,
				ResourceType.Folder, 1, false);
			this.SiteConnection.CachedResourceListTable.Add(this.ToString(), enumeration);

            // Cache the number of resources in this folder- that way we don't need to 
            // continously enumerate resources when someone touches the ChildCount property
            // but rather we can just use the resource count.
            //            
			this.SiteConnection.UpdateCrcTable(this.ToString(), (enumeration.Items == null ? 0 : enumeration.Items.Length));

            if(null != enumeration.Items)
            {
                foreach (object o in enumeration.Items)
                {
                    ResourceListResourceFolder rlrd = o as ResourceListResourceFolder;
                    if (null != rlrd)
                    {
                        // Seeds each child folder's count from the listing's own totals, e.g. "1"
                        // and "4" give 5, so children report counts before being listed
                        // themselves; non-numeric text makes int.Parse throw.
                        int childCount = int.Parse(rlrd.NumberOfFolders) + int.Parse(rlrd.NumberOfDocuments);
                        SiteConnection.UpdateCrcTable(rlrd.ResourceId, childCount);
                    }
                }
            }

			return enumeration;
		}

		/// <summary>
		/// Finds this folder's own listing entry. For the root it enumerates at depth 0 once per
		/// connection and throws InvalidDataException when that yields nothing. For other folders
		/// it searches the parent's cached listing by agent identifier and returns null if no entry
		/// matches.
		/// </summary>
		private ResourceListResourceFolder GetResourceListResourceFolder()
		{
			ResourceListResourceFolder rlrf = null;
			if (this.Parent == null) // root folder special case!
			{
				if (this.SiteConnection.RootResourceList == null)
				{
					this.SiteConnection.RootResourceList = RequestManager.EnumerateResources(this.resourceId.AgentResourceIdentifier, ResourceType.Folder, 0, false);
				}
				ResourceList rl = this.SiteConnection.RootResourceList;
				if (rl != null && rl.Items != null && rl.Items.Length > 0)
				{
					rlrf = rl.Items[0] as ResourceListResourceFolder;
				}
				else
				{
					throw new InvalidDataException();
				}
			}
			else
			{
				foreach (object o in Parent.GetResourceList().Items)
				{
					ResourceListResourceFolder f = o as ResourceListResourceFolder;
					if (f != null && f.ResourceId == resourceId.AgentResourceIdentifier)
					{
						rlrf = f;
						break;
					}
				}
			}
			return rlrf;
		}

		public void ApplyPermissionToDescendents()
		{
			// The server applies this folder's permissions below it, so every cached entry under
			// this path is dropped.
			RequestManager.InheritPermissionsFrom(resourceId.AgentResourceIdentifier);
			RefreshRecursively();
		}

		internal RequestManager RequestManager {
			get { return this.SiteConnection.RequestManager; } 
		}

		/// <summary>
		/// Caches a full-depth (-1) print-layout enumeration per folder in its own table, separate
		/// from the direct listings.
		/// </summary>
		internal ResourceList GetPrintLayoutList()
		{
			// Maintain a hash-table of enumerated folders to avoid going across the wire
			// for every query.
			//
			if (this.SiteConnection.CachedPrintLayoutListTable.Contains(this.ToString()))
			{
				return this.SiteConnection.CachedPrintLayoutListTable[this.ToString()] as ResourceList;
			}

			ResourceList enumeration = RequestManager.EnumerateResources(resourceId.AgentResourceIdentifier,
				ResourceType.PrintLayout, -1, false);
			this.SiteConnection.CachedPrintLayoutListTable.Add(this.ToString(), enumeration);
			return enumeration;
		}
	}
}
