/*
 * Implements folder operations for one connection by calling the document web service and wrapping
 * each returned API folder in a connection-bound Folder entity. Reads fetch the children of many
 * parents in a single request, drop cloaked subtrees when asked, and batch id lookups. Writes
 * validate a name before adding a folder. EnsureFolderPathsExist builds every ancestor path, looks
 * them all up at once, then creates the missing ones parent-first through CreateFolder. The
 * connection given to the constructor is the shared state, alongside a lazily cached root folder,
 * and service calls go through the private WebServiceManager property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Framework = Autodesk.DataManagement.Client.Framework;
using Vault = Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    internal class FolderManager : IFolderManager
    {
        /// <summary>
        /// The connection that every created Folder entity is bound to, and the source of the
        /// configuration, category and folder managers used below; only the public constructor sets
        /// it.
        /// </summary>
        private Vault.Currency.Connections.Connection m_conn;
        /// <summary>
        /// Cached root folder, null until RootFolder is first read; after that the same instance is
        /// returned without another service call.
        /// </summary>
        private Vault.Currency.Entities.Folder m_rootFolder;

        /// <summary>
        /// Characters that ValidateFolderName, and so CreateFolder, rejects.
        /// InvalidFolderCharacters hands out this array itself, not a copy, so a caller that
        /// changes an element changes later validation for this manager.
        /// </summary>
        private char[] m_invalidChars =  { '\\', '/', ':', '*', '?', '<', '>', '|', '$', '\"'};

        /// <summary>
        /// Private so that a manager can only be made with a connection.
        /// </summary>
        private FolderManager() { }

        public FolderManager(Vault.Currency.Connections.Connection conn) 
        {
            m_conn = conn;
        }

        public char[] InvalidFolderCharacters
        {
            get
            {
                return m_invalidChars;
            }
        }

        public Vault.Currency.Entities.Folder RootFolder
        {
            get
            {
                if (m_rootFolder == null)
                {
                    m_rootFolder = new Vault.Currency.Entities.Folder(m_conn, WebServiceManager.DocumentService.GetFolderRoot());
                }
                return m_rootFolder;
            }
        }

        /// <summary>
        /// Returns, for each parent id, the ids of the folders below it (all levels when recurse is
        /// true), taken from one GetFoldersByParentIds request. A parent whose reply holds no
        /// folder array gets no entry, and a repeated parent id shares one key.
        /// </summary>
        public Dictionary<long, IEnumerable<long>> GetChildFolders(IEnumerable<long> parentFolderIds, bool recurse, bool includeCloaked)
        {
            Dictionary<long, IEnumerable<long>> resultSet = new Dictionary<long, IEnumerable<long>>();

            var folderIdsArray = parentFolderIds.ToArray();
            var apiFolders = WebServiceManager.DocumentService.GetFoldersByParentIds(parentFolderIds.ToArray(), recurse);
            // Replies are paired with parents by index below, so a null reply or a count mismatch
            // ends the call with an empty dictionary instead of misplacing folders.
            if (apiFolders == null || apiFolders.Length != parentFolderIds.Count())
            {
                return resultSet;
            }

            // Emptied at the start of each parent's group, so every group is built only from its
            // own reply.
            var apiFolderDictionary = new Dictionary<long, List<Folder>>();
            List<long> cloakedFolders;
            for (int i = 0; i < parentFolderIds.Count(); i++)
            {
                apiFolderDictionary.Clear();
                // Parent ids that still own a kept group; only these groups are read when the
                // output is built.
                var areThereAnyLevelsBelowMe = new HashSet<long>();
                var arrayOfFolderCollectionsFromAPI = apiFolders[i].Folders;
                if (arrayOfFolderCollectionsFromAPI != null)
                {
                    cloakedFolders = new List<long>();
                    foreach (var folderFromAPI in arrayOfFolderCollectionsFromAPI)
                    {
                        // A cloaked folder goes into no group and is queued instead, so that its
                        // own descendants can be removed once grouping is done.
                        if (!includeCloaked && folderFromAPI.Cloaked)
                        {
                            cloakedFolders.Add(folderFromAPI.Id);
                            continue;
                        }

                        // Returned folders are grouped by parent id; the first folder seen under a
                        // parent creates the group and records that parent.
                        if (!apiFolderDictionary.ContainsKey(folderFromAPI.ParId))
                        {
                            apiFolderDictionary[folderFromAPI.ParId] = new List<Folder>();
                            areThereAnyLevelsBelowMe.Add(folderFromAPI.ParId);
                        }

                        apiFolderDictionary[folderFromAPI.ParId].Add(folderFromAPI);
                    }

                    while (cloakedFolders.Count > 0) // lets knock out all of the children of cloaked folders so we don't send them to the client to begin with.
                    {
                        // Example: A is cloaked, B is under A and C under B. The first pass
                        // removes group A, which holds B, and queues B; the second removes group
                        // B, which holds C, and queues C; the third finds no group for C and the
                        // loop stops.
                        var newCloakedFolders = new List<long>();
                        foreach(var cloakedFolderId in cloakedFolders)
                        {
                            if (apiFolderDictionary.ContainsKey(cloakedFolderId))
                            {
                                foreach (Folder folderToBeDumped in apiFolderDictionary[cloakedFolderId])
                                {
                                    newCloakedFolders.Add(folderToBeDumped.Id);
                                }
                                // Dropping the group from both structures keeps the output step
                                // from reading folders whose parent is hidden.
                                apiFolderDictionary.Remove(cloakedFolderId);
                                areThereAnyLevelsBelowMe.Remove(cloakedFolderId);
                            }
                        }
                        cloakedFolders.Clear();
                        cloakedFolders.AddRange(newCloakedFolders);
                    }

                    long folderId = folderIdsArray[i];

                    List<long> entityIds = new List<long>();
                    foreach (long folderWithChildren in areThereAnyLevelsBelowMe) //lets cycle through all of the folders that have children
                    {
                        foreach(var f in apiFolderDictionary[folderWithChildren]) // lets collect all of the available API folders
                        {
                            // The entity is built only to read its Id and is then discarded.
                            Framework.Vault.Currency.Entities.Folder newFolder = new Framework.Vault.Currency.Entities.Folder(m_conn, f);
                            entityIds.Add(newFolder.Id);
                        }
                    }

                    resultSet[folderId] = entityIds;
                }
           }

            return resultSet;
        }

        /// <summary>
        /// Same grouping and cloaked pruning as the id overload, but returns Folder entities keyed
        /// by the given parent entities, with each child's Parent filled in where known. Parents
        /// are paired with replies by position, in the order their ids were taken.
        /// </summary>
        public Dictionary<Vault.Currency.Entities.Folder, IEnumerable<Vault.Currency.Entities.Folder>> GetChildFolders(IEnumerable<Vault.Currency.Entities.Folder> parentFolders, bool recurse, bool includeCloaked)
        {
            Dictionary<Vault.Currency.Entities.Folder, IEnumerable<Vault.Currency.Entities.Folder>> resultSet = new Dictionary<Vault.Currency.Entities.Folder, IEnumerable<Vault.Currency.Entities.Folder>>();

            var parentFolderArray = parentFolders.ToArray();
            var parentFolderIdsArray = parentFolders.GetFolderIds();
            var apiFolders = WebServiceManager.DocumentService.GetFoldersByParentIds(parentFolderIdsArray, recurse);
            if (apiFolders == null || apiFolders.Length != parentFolderIdsArray.Length)
            {
                return resultSet;
            }

            var apiFolderDictionary = new Dictionary<long, List<Folder>>();
            List<long> cloakedFolders;
            for (int i = 0; i < parentFolderIdsArray.Length; i++) //for each parent folder we query for subfolders
            {
                var areThereAnyLevelsBelowMe = new HashSet<long>();
                var arrayOfFolderCollectionsFromAPI = apiFolders[i].Folders; // get back all the subfolders
                if (arrayOfFolderCollectionsFromAPI != null)
                {
                    cloakedFolders = new List<long>();
                    foreach (var folderFromAPI in arrayOfFolderCollectionsFromAPI)
                    {
                        if (!includeCloaked && folderFromAPI.Cloaked)
                        {
                            cloakedFolders.Add(folderFromAPI.Id);
                            continue;
                        }

                        if (!apiFolderDictionary.ContainsKey(folderFromAPI.ParId))
                        {
                            apiFolderDictionary[folderFromAPI.ParId] = new List<Folder>();
                            areThereAnyLevelsBelowMe.Add(folderFromAPI.ParId);
                        }

                        apiFolderDictionary[folderFromAPI.ParId].Add(folderFromAPI);  //sort all subfolders by parentfolder so we know where they go in the hierarchy
                    }

                    while (cloakedFolders.Count > 0) // lets knock out all of the children of cloaked folders so we don't send them to the client to begin with.
                    {
                        var newCloakedFolders = new List<long>();
                        foreach (var cloakedFolderId in cloakedFolders)
                        {
                            if (apiFolderDictionary.ContainsKey(cloakedFolderId))
                            {
                                foreach (Folder folderToBeDumped in apiFolderDictionary[cloakedFolderId])
                                {
                                    newCloakedFolders.Add(folderToBeDumped.Id);
                                }
                                apiFolderDictionary.Remove(cloakedFolderId);
                                areThereAnyLevelsBelowMe.Remove(cloakedFolderId);
                            }
                        }
                        cloakedFolders.Clear();
                        cloakedFolders.AddRange(newCloakedFolders);
                    }

                    var folder = parentFolderArray[i];
                    List<Framework.Vault.Currency.Entities.Folder> entityIds = new List<Framework.Vault.Currency.Entities.Folder>();
                    // Maps folder ids to entities, seeded with the queried parent, so children can
                    // be linked to entities already in hand without another request.
                    Dictionary<long, Vault.Currency.Entities.Folder> ParentMap = new Dictionary<long, Vault.Currency.Entities.Folder>();
                    ParentMap[folder.Id] = folder;

                    foreach (long folderWithChildren in areThereAnyLevelsBelowMe) //lets cycle through all of the folders that have children
                    {
                        foreach(var apiFolder in apiFolderDictionary[folderWithChildren]) // lets collect all of the available API folders
                        {
                            Framework.Vault.Currency.Entities.Folder newFolder = new Framework.Vault.Currency.Entities.Folder(m_conn, apiFolder);
                            ParentMap[newFolder.Id] = newFolder;
                            entityIds.Add(newFolder);
                        }
                    }
                    // Linking runs after all entities exist, because a child may be listed before
                    // the folder above it. Example with recurse: P holds A and A holds B; B's
                    // ParentId finds A in the map and A's finds P. A folder whose parent is not in
                    // the map keeps Parent unset.
                    foreach (Framework.Vault.Currency.Entities.Folder t in entityIds)
                    {
                        if (ParentMap.ContainsKey(t.ParentId))
                        {
                            t.Parent = ParentMap[t.ParentId];
                        }
                    }
                    resultSet[folder] = entityIds;
                }
            }

            return resultSet;
        }

        /// <summary>
        /// Single-parent form of the entity overload; returns an empty sequence when the batched
        /// call gives no entry for the parent, such as when the reply count differed or no folder
        /// array came back.
        /// </summary>
        public IEnumerable<Vault.Currency.Entities.Folder> GetChildFolders(Vault.Currency.Entities.Folder parent, bool recurse, bool includeCloaked)
        {
            List<Framework.Vault.Currency.Entities.Folder> parents = new List<Vault.Currency.Entities.Folder>();
            parents.Add(parent);
            var apiFolders = GetChildFolders(parents, recurse, includeCloaked);
            if (apiFolders.ContainsKey(parent))
            {
                return apiFolders[parent];
            }
            return Enumerable.Empty<Vault.Currency.Entities.Folder>();
        }

        /// <summary>
        /// Looks up folders in requests of at most 1000 distinct ids and keys the entities by the
        /// id the service returned. Example: 2,500 ids containing 300 repeats leave 2,200, sent as
        /// 1,000, 1,000 and 200. Ids the service does not return are absent, and a null reply for a
        /// batch adds nothing.
        /// </summary>
        public IDictionary<long, Vault.Currency.Entities.Folder> GetFoldersByIds(IEnumerable<long> folderIds)
        {
            var resultSet = new Dictionary<long,Vault.Currency.Entities.Folder>();

            var workingList = new List<long>(folderIds.Distinct()); // start w/ unique set

            while (workingList.Count > 0)
            {
                var max = Math.Min(1000, workingList.Count); // MaxEntitiesPerMethod
                var theseIds = workingList.GetRange(0, max);
                workingList.RemoveRange(0, max);


                var apiObjects = WebServiceManager.DocumentService.GetFoldersByIds(theseIds.ToArray());
                if (apiObjects != null)
                {
                    foreach (var apiObject in apiObjects)
                    {
                        resultSet[apiObject.Id] = new Vault.Currency.Entities.Folder(m_conn, apiObject);
                    }
                }
            }
            return resultSet;
        }

        /// <summary>
        /// Passes NameValidator a minimum length of 1, no maximum, trimWhitespace set, '.' as
        /// characters to trim from the start and InvalidFolderCharacters as forbidden; the adjusted
        /// name comes back through adjustedFolderName.
        /// </summary>
        public Framework.Currency.ValidateNameErrorCode ValidateFolderName(String folderName, out String adjustedFolderName)
        {
            // Names with leading or trailing . confuse things so we won't allow them.
            char[] requiredLeaderChars = new[] { '.' };
            return Framework.Internal.NameValidator.Validate(folderName, minLength: 1, maxLength: null, trimWhitespace: true, trimStartChars: requiredLeaderChars, trimEndChars: null, invalidChars: InvalidFolderCharacters, adjustedName: out adjustedFolderName);
        }

        /// <summary>
        /// Adds one folder under parentFolder and returns its entity with Parent set. Checks run in
        /// order: null parent, a name ValidateFolderName rejects, and a library flag that differs
        /// from the parent's unless the parent is the vault root; each throws before any service
        /// call. The adjusted name, not the raw one, is sent.
        /// </summary>
        public Vault.Currency.Entities.Folder CreateFolder(Vault.Currency.Entities.Folder parentFolder, String folderName, bool isLibraryFolder, Framework.Vault.Currency.Entities.EntityCategory category)
        {
            if (parentFolder == null)
                throw new ArgumentNullException("parentFolder");

            String trimmedFolderName;
            if (this.ValidateFolderName(folderName, out trimmedFolderName) != Framework.Currency.ValidateNameErrorCode.None)
            {
                throw new ArgumentException("Invalid folder name", "folderName");
            }

            if (!parentFolder.IsVaultRoot && isLibraryFolder != parentFolder.IsLibraryFolder)
            {
                throw new ArgumentException("The LibraryFolder option must match the parent folder for all folders other than the Vault Root");
            }

            Vault.Currency.Entities.Folder apiFolder = null;
            // Whether the FLDR entity class supports categories picks the service call: with
            // categories a category is required, without them passing one throws.
            var folderEntity = m_conn.ConfigurationManager.GetEntityClass("FLDR");
            if (m_conn != null && m_conn.WebServiceManager != null)
            {
                if (folderEntity.SupportsCategories)
                {
                    if (category == null)
                        throw new ArgumentNullException("category");
                    Folder folder = m_conn.WebServiceManager.DocumentServiceExtensions.AddFolderWithCategory(trimmedFolderName, parentFolder.EntityMasterId, isLibraryFolder, category.ID);
                    apiFolder = new Vault.Currency.Entities.Folder(m_conn, folder);
                    apiFolder.Parent = parentFolder;
                }
                else
                {
                    if (category != null)
                        throw new ArgumentException("Categories are not supported in base vault");

                    Folder folder = m_conn.WebServiceManager.DocumentService.AddFolder(trimmedFolderName, parentFolder.EntityMasterId, isLibraryFolder);
                    apiFolder = new Vault.Currency.Entities.Folder(m_conn, folder);
                    apiFolder.Parent = parentFolder;
                }
                // The parent entity's child count is raised locally so callers see the new folder
                // without refetching. With no web service manager on the connection nothing is
                // created, the count is unchanged and null is returned.
                parentFolder.NumberOfChildren++;
            }

            return apiFolder;
        }

        /// <summary>
        /// Ensures every folder on each given path exists and returns entities for all of them,
        /// ancestors included, keyed by path; an empty input returns null, not an empty dictionary.
        /// </summary>
        public Dictionary<Framework.Currency.FolderPathAbsolute, Vault.Currency.Entities.Folder> EnsureFolderPathsExist(IEnumerable<Framework.Currency.FolderPathAbsolute> folderPaths, Framework.Interfaces.IProgressReporter progressReporter = null)
        {
            if (!folderPaths.Any())
                return null;

            if (progressReporter != null)
                progressReporter.ReportProgress(Resource.copyDesignProgressBarCreatingFolders, null, -1);

            Dictionary<Framework.Currency.FolderPathAbsolute, Vault.Currency.Entities.Folder> resultSet = new Dictionary<Framework.Currency.FolderPathAbsolute, Vault.Currency.Entities.Folder>();

            HashSet<string> hashedFolderPathSet = new HashSet<string>();

            // need to drill thru all of the folders and make sure each parent exists...
            foreach (Framework.Currency.FolderPathAbsolute folderPath in folderPaths)
            {
                string currentParentFolder = null;
                // Each path is split on '/' and every prefix goes into one set, so shared
                // ancestors are queried and created once. Example: 'A/B/C' and 'A/B/D' give 'A',
                // 'A/B', 'A/B/C' and 'A/B/D'. Empty parts, as from a leading or doubled slash, are
                // skipped.
                string[] parts = folderPath.FullPath.Split('/');
                if (parts.Any())
                {
                    foreach (var folderName in parts)
                    {
                        if (string.IsNullOrEmpty(folderName))
                        {
                            continue;
                        }

                        if (currentParentFolder == null)
                        {
                            currentParentFolder = folderName;
                        }
                        else
                        {
                            currentParentFolder = currentParentFolder + @"/" + folderName;
                        }
                        hashedFolderPathSet.Add(currentParentFolder);
                    }
                }
            }

            var allExpectedFolders = new List<string>(hashedFolderPathSet);
            // Sorting places a path before any longer path that starts with it, so the creation
            // loop meets each parent before its children.
            allExpectedFolders.Sort();   
            // bombs away...

            var APIFolders = m_conn.WebServiceManager.DocumentService.FindFoldersByPaths(allExpectedFolders.ToArray());

            // Results are matched to allExpectedFolders by index; an entry with Id -1 is not
            // stored, which leaves that path to be created below.
            for (int i = 0; i < APIFolders.Count(); i++)
            {
                var folder = APIFolders[i];
                Framework.Currency.FolderPathAbsolute path = new Framework.Currency.FolderPathAbsolute(allExpectedFolders[i]);
                if (folder.Id != -1)
                {
                    resultSet[path] = new Vault.Currency.Entities.Folder(m_conn, folder);
                }
            }

            // now start making new ones as ensure our target folders exist
            var includesDefaultCategory = m_conn.ConfigurationManager.GetEntityClass("FLDR").SupportsCategories;

            Framework.Vault.Currency.Entities.EntityCategory category = null;
            if(includesDefaultCategory)
            {
                // The default FLDR category is passed to each new folder; First throws if no
                // available category is marked default.
                category = m_conn.CategoryManager.GetAvailableCategories("FLDR").Where(f => f.IsDefault).First();
            }
            var numberProcessed = 0;
            foreach (var t in allExpectedFolders)
            {
                var targetPath = new Framework.Currency.FolderPathAbsolute(t);
                if (!resultSet.ContainsKey(targetPath))
                {
                    // Example: 'A/B/C' gives parent path 'A/B' and name 'C'. The parent must
                    // already be in resultSet, found by the lookup or created earlier in this
                    // loop, and the new folder takes the parent's library flag so CreateFolder's
                    // match check passes.
                    var lastslash = t.LastIndexOf('/');
                    var parentPath = new Framework.Currency.FolderPathAbsolute(t.Remove(lastslash));
                    var newFolderName = t.Substring(lastslash + 1);
                    var parentFolderEntity = resultSet[parentPath];
                    var newFolder = (Folder)m_conn.FolderManager.CreateFolder(parentFolderEntity, newFolderName, parentFolderEntity.IsLibraryFolder, category);
                    var vaultFolder = new Framework.Vault.Currency.Entities.Folder(m_conn, newFolder);
                    resultSet[targetPath] = vaultFolder;
                }

                if (progressReporter != null)
                    progressReporter.ReportProgress(Resource.copyDesignProgressBarCreatingFolders, null, 100 * ++numberProcessed / allExpectedFolders.Count);
            }
            return resultSet;

        }

        /// <summary>
        /// Taken from the connection on each access rather than stored.
        /// </summary>
        private Autodesk.Connectivity.WebServicesTools.WebServiceManager WebServiceManager
        {
            get
            {
                return m_conn.GetWebServiceManagerOrThrow();
            }
        }
    }
}
