/*
 * Folder view over a site's unmanaged data, navigated by path strings and backed by caches on the
 * shared SiteConnection. Each folder's listing is fetched once and stored in the connection's list
 * table under its ToString() form, and each fetch also records child counts for the folder and its
 * subfolders in a second table. The counts, GetFolders and non-recursive GetFiles all read through
 * GetUnmanagedDataList, so they reach the server only on a cache miss, and Refresh drops this
 * folder's entries. Parent, Exists and the date properties walk upward by rebuilding parent paths
 * with UnmanagedDataPath.
 */
using System;
using System.IO;
using System.Collections;
using Autodesk.MisaLor.Studio.Site.Comm;


namespace Autodesk.MisaLor.Studio.Site
{
    public class UnmanagedDataFolderInfo : UnmanagedDataIdentifier
    {
        /// <summary>
        /// Filter entry that matches every file in GetFiles, whatever its extension.
        /// </summary>
        private const string ALLFILESEXT                                                = ".*";

        internal UnmanagedDataFolderInfo(SiteConnection connection, string path) : base(connection, path)
        {
        }

        /// <summary>
        /// The empty path is the root above every alias. It has no parent and is always reported as
        /// existing.
        /// </summary>
        internal bool IsRoot
        {
            get { return (this.path == String.Empty); }
        }

        #region public api

        public bool Exists
        {
            get
            {
                // Any other folder exists only if every ancestor exists and the parent's listing
                // holds a folder with the same slash-terminated form. The check therefore climbs
                // to the root and may fetch the listing of each level.
                if (this.IsRoot)
                    return true;

                if (!this.Parent.Exists)
                    return false;

                bool folderExists = false;
                // Any failure while listing the parent is swallowed and reported as not found.
                try
                {
                    foreach( UnmanagedDataFolderInfo folder in Parent.GetFolders() )
                    {
                        if (folder.ToString() == this.ToString())
                        {
                            folderExists = true;
                            break;
                        }
                    }
                }
                catch (Exception) { }

                return folderExists;
            }
        }


        public string Name
        {
            // Folders keep their full last component, so "[a]x/v1.0/" gives "v1.0" and a bare
            // alias "[a]" gives "a".
            get { return UnmanagedDataPath.GetBaseNameWithoutExtension(this.FullName); }
        }


        public UnmanagedDataFolderInfo Parent
        {
            get
            {
                // Returns null only for the root. A bare alias returns the root, and "[a]x/y/"
                // returns "[a]x/". Each call builds a new instance.
                if (!IsRoot)
                    return new UnmanagedDataFolderInfo(this.SiteConnection, UnmanagedDataPath.GetFolderPath(this.FullName));

                return null;
            }
        }

        
        public int FileCount
        {
            get
            {
                int fileCount = 0;
                // Counts only the file entries in the cached listing. A null item array gives
                // zero.
                object[] items = this.GetUnmanagedDataList().Items;
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        if (item is UnmanagedDataListUnmanagedDataFile)
                            fileCount ++;
                    }
                }

                return fileCount;
            }
        }


        public int FolderCount
        {
            get
            {
                int folderCount = 0;
                // Counts only the folder entries in the cached listing. A null item array gives
                // zero.
                object[] items = this.GetUnmanagedDataList().Items;
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        if (item is UnmanagedDataListUnmanagedDataFolder)
                            folderCount ++;
                    }
                }

                return folderCount;
            }
        }


        public int ChildCount
        {
            get
            {
                // Uses a count already in the connection's table when there is one.
                // GetUnmanagedDataList writes these entries, including one for each subfolder id
                // found when a parent is listed. Otherwise the sums fetch and cache the listing.
                if (SiteConnection.CachedUnmanagedChildCountTable.Contains(this.ToString()))
                    return (int)SiteConnection.CachedUnmanagedChildCountTable[this.ToString()];

                // should not get here...
                return this.FolderCount + this.FileCount;
            }
        }

        
        public UnmanagedDataFolderInfo[] GetFolders()
        {
            // Builds a folder object for each folder entry of the cached listing, in listing
            // order, using the entry id as its path. A null item array yields an empty array, and
            // an invalid id makes the constructor throw ArgumentException.
            UnmanagedDataList unmanagedDataList = this.GetUnmanagedDataList();
            ArrayList arrayRefList = new ArrayList();			

            if (unmanagedDataList.Items != null)
            {
                foreach( Object obj in unmanagedDataList.Items)
                {
                    UnmanagedDataListUnmanagedDataFolder folder = obj as UnmanagedDataListUnmanagedDataFolder;
                    if (folder != null)
                        arrayRefList.Add (folder);
                }			
            }

            UnmanagedDataFolderInfo[] results = new UnmanagedDataFolderInfo[arrayRefList.Count];
            for (int i = 0; i < arrayRefList.Count; i++)
            {
                UnmanagedDataListUnmanagedDataFolder folder = (UnmanagedDataListUnmanagedDataFolder)arrayRefList[i];
                results[i] = new UnmanagedDataFolderInfo(this.SiteConnection, folder.UnmanagedDataId);
            }

            return results;
        }


        public UnmanagedDataFileInfo[] GetFiles()
        {
            // Non-recursive and unfiltered: returns every valid file directly in this folder.
            return GetFiles(false, null);
        }


        public UnmanagedDataFileInfo[] GetFiles (bool recursive, String[] filter)
        {
            // Recursive requests go to the server every time, bypass the cache and pass the filter
            // along. Non-recursive requests reuse the cached listing and apply the filter here
            // instead.
            UnmanagedDataList unmanagedDataList = recursive ? RequestManager.EnumerateUnmanagedData(this.AgentPath, recursive, UnmanagedDataType.Files, filter) : this.GetUnmanagedDataList();
            ArrayList arrayRefList = new ArrayList();
		
            if (unmanagedDataList.Items != null)
            {
                foreach (var obj in unmanagedDataList.Items)
                {
                    UnmanagedDataListUnmanagedDataFile file = obj as UnmanagedDataListUnmanagedDataFile;
                    if (file != null)
                    {
                        String itemPath = file.UnmanagedDataId;
                        // Entries whose id fails UnmanagedDataPath.IsValid are dropped.
                        if (file != null && UnmanagedDataPath.IsValid(itemPath))
                        {	                        	
                	        // Local filtering applies only when the call is not recursive and the
                	        // filter is non-empty. A null or empty filter keeps every file.
                	        if (!recursive && filter !=null && filter.Length > 0)
                	        {
                		        foreach (String filterItem in filter)
                		        {
                			        // Extensions are compared case-insensitively and include the
                			        // dot, so "[a]x/M.SDF" matches ".sdf", while ".*" matches
                			        // anything. The break means a file is added once even if
                			        // several filter entries match.
                			        if (UnmanagedDataPath.GetExtension(itemPath).ToLower() == filterItem.ToLower() || filterItem == ALLFILESEXT)
                			        {
                                        arrayRefList.Add (file);
                				        break;
                			        }
                		        }
                	        }
                	        else
                	        {
                                arrayRefList.Add (file);
                	        }
                        }
                    }
                }
            }

            UnmanagedDataFileInfo[] results = new UnmanagedDataFileInfo[arrayRefList.Count];
            for (int i = 0; i < arrayRefList.Count; i ++)
            {
                UnmanagedDataListUnmanagedDataFile file = (UnmanagedDataListUnmanagedDataFile)arrayRefList[i];
                // File objects come from the connection's factory, unlike folders, which are
                // constructed directly.
                results[i] = this.SiteConnection.NewUnmanagedDataFileInfo(file.UnmanagedDataId);
            }

            return results;
        }

        #endregion


        public override string ToString()
        {
            // Appends a slash unless the path is root or already ends in "]" or "/". So "[a]x" and
            // "[a]x/" share the cache key "[a]x/", while "[a]" stays "[a]".
            string path = this.ClientPath;

            if (!IsRoot && !path.EndsWith("]") && !path.EndsWith("/"))
                path += "/";

            return path;
        }


        /// <summary>
        /// Removes the cached unmanaged data list
        /// </summary>
        public void Refresh ()
        {
            this.SiteConnection.RefreshCudlTable(this);
            // Only this folder's own child count is removed here. Subfolder counts, stored under
            // their own keys, stay in the table.
            if (SiteConnection.CachedUnmanagedChildCountTable.Contains(this.ToString()))
                SiteConnection.CachedUnmanagedChildCountTable.Remove (this.ToString());
        }


        /// <summary>
        /// Helper function to clear cached unmanaged data
        /// </summary>
        private void RefreshRecursively()
        {
            // Clears both connection caches for this folder and everything below it.
            RefreshRecursively(base.SiteConnection.CachedUnmanagedDataListTable);
            RefreshRecursively(base.SiteConnection.CachedUnmanagedChildCountTable);
        }


        private void RefreshRecursively(Hashtable table)
        {
            ArrayList tableMatchList = new ArrayList();
            // Keys are collected before any removal because removing from a Hashtable while
            // enumerating its Keys throws InvalidOperationException. Matching is by prefix of the
            // slash-terminated form, so "[a]x/" clears "[a]x/" and "[a]x/y/" but not "[a]xy/".
            foreach( String tableKey in table.Keys )
            {
                if (tableKey.StartsWith(this.ToString()))
                    tableMatchList.Add(tableKey);
            }

            foreach( String tableKey in tableMatchList )
            {
                table.Remove(tableKey);
            }
        }


        internal UnmanagedDataList GetUnmanagedDataList()
        {
            // A cache hit returns the stored listing object itself, which every caller shares.
            if (base.SiteConnection.CachedUnmanagedDataListTable.Contains (this.ToString()))
                return base.SiteConnection.CachedUnmanagedDataListTable[this.ToString()] as UnmanagedDataList;
		
			// On a miss, one non-recursive request fetches both the files and the folders directly
			// under this path.
			UnmanagedDataList unmanagedDataList 
				= this.RequestManager.EnumerateUnmanagedData(
					this.AgentPath
					, false
					, UnmanagedDataType.Both
					, null);

            // The Contains check above keeps Hashtable.Add from throwing on a duplicate key.
            base.SiteConnection.CachedUnmanagedDataListTable.Add (this.ToString(), unmanagedDataList);
            // Records this folder's direct child total, which is zero when the item array is null.
            base.SiteConnection.UpdateCudccTable(this.ToString(), unmanagedDataList.Items== null ? 0 : unmanagedDataList.Items.Length);

            if (unmanagedDataList.Items != null)
            {
                foreach (var obj in unmanagedDataList.Items)
                {
                    UnmanagedDataListUnmanagedDataFolder folder = obj as UnmanagedDataListUnmanagedDataFolder;
                    // Each subfolder's count is seeded, under its id, from the folder and file
                    // totals the listing reports, so its count is known before its own listing is
                    // fetched. int.Parse throws if a total is not numeric.
                    if (folder != null)
                        base.SiteConnection.UpdateCudccTable(folder.UnmanagedDataId, int.Parse(folder.NumberOfFolders) + int.Parse(folder.NumberOfFiles));
                }
            }

            return unmanagedDataList;
        }


        private UnmanagedDataListUnmanagedDataFolder GetUnmanagedDataListUnmanagedDataFolder ()
        {
            UnmanagedDataListUnmanagedDataFolder requestedFolder = null;
            // Only the root has no parent. Its entry is the first item of a folders-only listing
            // at the empty path, fetched once and kept on the connection. An empty or missing
            // result throws InvalidDataException.
            if (this.Parent == null)
            {
                // the root folder... get it via the root mapagent (the requested folder)
                if (this.SiteConnection.RootUnmanagedDataList == null)
                {
	                this.SiteConnection.RootUnmanagedDataList 
		                = this.RequestManager.EnumerateUnmanagedData(
			                this.AgentPath
			                , false
			                , UnmanagedDataType.Folders
			                , null);
                }

                UnmanagedDataList rootUnmanagedDataList = this.SiteConnection.RootUnmanagedDataList;

                if (rootUnmanagedDataList != null && rootUnmanagedDataList.Items != null && rootUnmanagedDataList.Items.Length > 0)
                    requestedFolder = rootUnmanagedDataList.Items[0] as UnmanagedDataListUnmanagedDataFolder;
                else
                    throw new InvalidDataException();
            }
            else
            {
                // Other folders are looked up in the parent's cached listing by exact match of the
                // id against the raw path. If nothing matches, the result stays null.
                foreach( Object obj in Parent.GetUnmanagedDataList().Items)
                {
                    UnmanagedDataListUnmanagedDataFolder folder = obj as UnmanagedDataListUnmanagedDataFolder;
                    if (folder != null && folder.UnmanagedDataId == this.AgentPath)
                    {
                        requestedFolder = folder;
                        break;
                    }
                }
            }

            return requestedFolder;
        }


        public DateTime CreationTime
        {
            get
            {
                // Reads the date from this folder's entry in its parent's listing, or from the
                // root listing when this is the root.
                UnmanagedDataListUnmanagedDataFolder folder = this.GetUnmanagedDataListUnmanagedDataFolder();
                return folder.CreatedDate;
            }
        }

        
        public DateTime ModifiedTime
        {
            get
            {
                // Uses the same lookup as CreationTime.
                UnmanagedDataListUnmanagedDataFolder folder = this.GetUnmanagedDataListUnmanagedDataFolder();
                return folder.ModifiedDate;
            }
        }


        internal RequestManager RequestManager
        {
            // Every request goes through the manager shared on the connection.
            get { return SiteConnection.RequestManager; }
        }
    }
}
