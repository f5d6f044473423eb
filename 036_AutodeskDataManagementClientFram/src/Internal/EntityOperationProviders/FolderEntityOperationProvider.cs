/*
 * Supplies the operations for entities of class "FLDR": listing a folder's browse children,
 * finding its parent, and turning links or persisted ids into Folder objects. Each public method
 * reaches the server through the given Connection's FolderManager, LinkManager or document
 * service, and the class keeps no state of its own between calls. Folders returned for links are
 * clones that carry that link, so one fetched folder can appear under several links without one
 * link's info overwriting another's. A private helper gathers the latest files of folders and
 * their child folders into one list with duplicates removed.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EntityOperationProviders
{
    using System.Collections.Generic;
    using System.Linq;

    using JalranixFile = Autodesk.Connectivity.WebServices.File;
    using JalranixItem = Autodesk.Connectivity.WebServices.Item;
    using FileArray = Autodesk.Connectivity.WebServices.FileArray;

    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;
    using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
    using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;

    internal class FolderEntityOperationProvider : IEntityOperationProvider
    {
        public string[] SupportedEntityClasses
        {
            get
            {
                // A new array is built on each call, so a caller that edits the returned array
                // can't change the classes this provider reports.
                return new string[] { "FLDR" };
            }
        }

        /// <summary>
        /// Children come back in a fixed order: subfolders first, then the folder's latest files,
        /// then linked entities. An entity that isn't a Folder yields an empty list, not null.
        /// showHidden is passed only to the file query.
        /// </summary>
        public IEnumerable<IEntity> GetBrowseChildren(Connection vltConn, IEntity entity, bool showHidden = false)
        {
            List<IEntity> children = new List<IEntity>();
            if (entity is Folder)
            {
                Folder entFolder = entity as Folder;


                IEnumerable<Folder> childFolders = vltConn.FolderManager.GetChildFolders(entFolder, false, false);
                children.AddRange(childFolders.OfType<IEntity>());


                // Each file is built with entFolder as its folder, and a null array from the
                // service is treated as no files.
                JalranixFile[] childFiles = vltConn.GetWebServiceManagerOrThrow().DocumentService.GetLatestFilesByFolderId(entFolder.Id, showHidden);
                if (childFiles != null)
                {
                    foreach (JalranixFile jalranixFile in childFiles)
                    {
                        children.Add(new FileIteration(vltConn, entFolder, jalranixFile));
                    }
                }

                IEnumerable<IEntity> linkChildren = vltConn.LinkManager.GetLinkedChildren(entFolder, null);
                children.AddRange(linkChildren);

            }
            return children;
        }

        /// <summary>
        /// Returns true for every entity, even a non-folder, for which GetBrowseChildren then gives
        /// an empty list.
        /// </summary>
        public bool CanBrowseChildren(Connection vltConn, IEntity entity)
        {
            return true;
        }

        /// <summary>
        /// The lookup order matters. A folder reached through a link reports the link's parent, not
        /// its place in the folder tree. Otherwise a Parent that is already set is used, and only
        /// when it is null does LoadParentFolder ask the server before Parent is read again.
        /// </summary>
        public IEntity GetParent(Connection vltConn, IEntity entity)
        {
            Folder folder = entity as Folder;
            if (folder == null)
            {
                return null;
            }
            if (folder.LinkInfo != null)
            {
                return folder.LinkInfo.Parent;
            }
            if (folder.Parent != null)
            {
                return folder.Parent;
            }
            folder.LoadParentFolder(vltConn);

            return folder.Parent;
        }

        public IDictionary<Link, IEntity> ConvertLinksToEntities(Connection vltConn, IEnumerable<Link> links)
        {
            // Only FLDR-class link targets supply ids, with duplicates removed, so one server call
            // fetches every folder. Links whose target wasn't returned are left out of the result.
            IEnumerable<long> folderIds = links.GetUniqueTargetIds("FLDR");
            IDictionary<long, Folder> entityMap = vltConn.FolderManager.GetFoldersByIds(folderIds);
            Dictionary<Link, IEntity> result = new Dictionary<Link, IEntity>();
            foreach (Link currentLink in links)
            {
                if (entityMap.ContainsKey(currentLink.TargetId))
                {
                    // Each link gets its own clone with LinkInfo set. For example, two links to
                    // folder 42 give two clones, each with its own link, instead of both setting
                    // LinkInfo on the one object held in entityMap.
                    Folder clonedEntity = (Folder)entityMap[currentLink.TargetId].Clone();
                    clonedEntity.LinkInfo = currentLink;
                    result[currentLink] = clonedEntity;
                }
            }
            return result;
        }

        public IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToEntities(Connection vltConn, IEnumerable<PersistableIdEntInfo> entInfos)
        {
            // Keyed by Id, so when two ent infos share an id only the last one kept gets an entry
            // in the result.
            Dictionary<long, PersistableIdEntInfo> idEntInfoMap = new Dictionary<long, PersistableIdEntInfo>();
            foreach (PersistableIdEntInfo currentEntInfo in entInfos)
            {
                //If it's gotten this far, it's fair to assume that this entity operationprovider was
                //called because it was able to handle the active class ID.
                //Therefore, we only want the Ids.
                //We don't have to add current entity info to the FOLDER or ITEM collections based on the active entclassid.
                idEntInfoMap[currentEntInfo.Id] = currentEntInfo;
            }
            
            Dictionary<PersistableIdEntInfo, IEntity> result = new Dictionary<PersistableIdEntInfo, IEntity>();
            // Empty input skips the server call and returns an empty map.
            if (idEntInfoMap.Count > 0)
            {
                var entityMap = vltConn.FolderManager.GetFoldersByIds(idEntInfoMap.Keys);

                foreach (var kvp in idEntInfoMap)
                {
                    Folder folder = null;
                    // Ids the server didn't return leave folder null and are skipped, so the
                    // result can hold fewer entries than the input.
                    entityMap.TryGetValue(kvp.Value.Id, out folder);
                    if (folder != null)
                    {
                        result[kvp.Value] = folder;
                    }
                }
            }
            return result;
        }

        public IEnumerable<EntityRevision> GetSelectableRevisions(Connection vltConn, IEntity entity)
        {
            // we currently don't support select versions for a folder
            return null;
        }

        public bool CanDownloadOrCheckoutEntities(Connection vltConn, IEnumerable<IEntity> entities)
        {
            return true;
        }
        
        public ICopyDesignEntityOperationProvider CopyDesign
        {
            get
            {   // folder does not support copy design.
                return null;
            }

        }

        /// <summary>
        /// Collects the latest files of each given folder and of the folders GetChildFolders
        /// returns for it with true as its first flag. All folder ids are queried in one call.
        /// Non-folder entities are ignored, and includeHiddenFiles goes only to the file query.
        /// </summary>
        private List<FileIteration> getFolderChildren(Connection vltConn, IEnumerable<IEntity> entities, bool includeHiddenFiles)
        {
            var fileResult = new HashSet<FileIteration>();

            List<Folder> folderList = new List<Folder>();

            foreach (IEntity baseEntity in entities)
            {
                Folder objFolder = (baseEntity) as Folder;
                if (objFolder != null)
                {
                    folderList.Add(objFolder);
                    folderList.AddRange(vltConn.FolderManager.GetChildFolders(objFolder, true, false));
                }

            }
            //the above query may result in a folderList with count of zero, make sure that doesn't propogate
            if (folderList.Count == 0)
            {
                return new List<FileIteration>();
            }

            FileArray[] childFiles = vltConn.GetWebServiceManagerOrThrow().DocumentService.GetLatestFilesByFolderIds(folderList.GetFolderIds(), includeHiddenFiles);
            if (childFiles != null)
            {
                foreach (FileArray jalranixFileArray in childFiles)
                {
                    // A null array or null Files in the reply is skipped instead of breaking the
                    // loop.
                    if(jalranixFileArray!=null && jalranixFileArray.Files !=null) 
                    { 
                        foreach (JalranixFile file in jalranixFileArray.Files)
                        {
                            FileIteration fileIteration = new FileIteration(vltConn, file);
                            // The HashSet drops any file iteration that compares equal to one
                            // already added, so the returned list holds each such iteration once.
                            fileResult.Add(fileIteration);
                        }
                    }
                }
            }
            return fileResult.ToList();
        }
    }
}
