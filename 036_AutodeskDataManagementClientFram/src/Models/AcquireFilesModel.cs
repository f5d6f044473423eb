/*
 * Turns a set of chosen vault entities into per-file acquisition operations through a chain of six
 * cached stages: the chosen entities, their flattened file ids, ids reached through links, ids
 * reached through file associations, loaded file iterations with one per master id, and per-file
 * operations with vault path, local path and option. Each stage's manager builds its snapshot on
 * first request, and the snapshot does its server work only when one of its properties is first
 * read. A change to the entities or to settings clears one stage, whose event clears every stage
 * below it and the combined model snapshot. All managers share one lock object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// Entry point for the acquisition model. Its constructor is private, so instances come only
    /// from AttachToSettings. The file-operations stage reads OnAcquisitionOptionChanged back
    /// through settings.Model, so the model must be stored on its settings before file operations
    /// are first requested.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class AcquireFilesModel
    {
        /// <summary>
        /// Vault path prefix tested in CalculateLocalPath: a vault path that does not begin with it
        /// is swapped for the file's own name before the local path is built.
        /// </summary>
        private const string ROOT_DIR = "$";
        /// <summary>
        /// Property names raised through PropertyChanged when the file-operations stage is cleared,
        /// and for checkouts also after SetCheckout, so listeners know to re-read the counts.
        /// </summary>
        public const string DownloadCountProperty = "DownloadCount";
        public const string CheckOutCountProperty = "CheckOutCount";

        /// <summary>
        /// Creates a model for the settings, stores it on settings.Model and returns it. Calling it
        /// again puts a fresh model with empty caches on the settings; nothing here removes the
        /// earlier model's subscriptions to the settings' events.
        /// </summary>
        public static AcquireFilesModel AttachToSettings(AcquireFilesSettings settings)
        {
            settings.Model = new AcquireFilesModel(settings);
            return settings.Model;
        }

        /// <summary>
        /// Static test that reads no model state: a file in a consumable lifecycle state, or one
        /// that is the tip version of its current revision, yields false; any other file yields
        /// true.
        /// </summary>
        public static bool ShouldUseDateBiased(FileIteration fileIteration)
        {
            if (fileIteration.LifecycleInfo.IsConsumable)
                return false;
            if (fileIteration.RevisionInfo.IsTipVersionOfCurrentRevision)
                return false;

            return true;
        }

        /// <summary>
        /// Single lock handed to every manager and used by the model itself, so clearing and
        /// rebuilding any stage is serialized with all the others. Clear calls nest, because one
        /// stage's Clear raises the event that runs the next stage's Clear on the same thread; this
        /// works because C# locks are re-entrant for the thread that holds them.
        /// </summary>
        private readonly object m_syncObject = new object();

        private readonly AcquireFilesSettings m_settings;

        /// <summary>
        /// Stages in pipeline order. Each one is constructed with the stage or stages it reads from
        /// and subscribes to their change events in its own constructor.
        /// </summary>
        private readonly InitialEntitiesManager m_initialEntitiesManager;
        private readonly InitialFileIdsManager m_initialFileIdManager;
        private readonly InitialFileIdsWithLinksManager m_initialFileIdsWithLinksManager;
        private readonly RelatedFileIdsManager m_relatedFileIdManager;
        private readonly FilesManager m_filesManager;
        private readonly FileOpsManager m_fileOpsManager;

        /// <summary>
        /// Composite of the six stage snapshots handed out by GetSnapshot. clearSnapshot sets it to
        /// null whenever any stage is cleared, so the next GetSnapshot rebuilds it.
        /// </summary>
        private AcquireFilesModelSnapshot m_acquireFilesModelSnapshot;

        #region InitialEntitiesManager

        /// <summary>
        /// First stage: holds the entities the caller asked for and, per master id, an explicit
        /// acquisition option with an optional local path. Every change builds a new snapshot from
        /// copies instead of editing the current one, so snapshots already handed out keep their
        /// contents; the change event then clears the later stages.
        /// </summary>
        private class InitialEntitiesManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            /// <summary>
            /// Null until first requested; afterwards it is only replaced, never edited in place.
            /// </summary>
            private InitialEntitiesSnapshot m_initialEntitiesSnapshot;

            public InitialEntitiesManager(AcquireFilesSettings settings, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
            }

            /// <summary>
            /// Returns the current snapshot, creating an empty one (no entities, empty option map)
            /// on first use.
            /// </summary>
            public InitialEntitiesSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_initialEntitiesSnapshot != null)
                        return m_initialEntitiesSnapshot;

                    m_initialEntitiesSnapshot = new InitialEntitiesSnapshot();
                    return m_initialEntitiesSnapshot;
                }
            }

            /// <summary>
            /// Raised under the shared lock after every change. InitialFileIdsManager clears its
            /// ids on it, and the model drops its composite snapshot.
            /// </summary>
            public event EventHandler OnInitialEntitiesChanged;

            /// <summary>
            /// Adds an entity with no explicit option or path, so the file-operations stage uses
            /// the settings' default acquisition option for it. Adding an entity already present
            /// leaves the set unchanged, as decided by the entity type's own equality.
            /// </summary>
            public void AddEntityToAcquire(IEntity entity)
            {
                lock (m_syncObject)
                {
                    var initialEntities = CreateNewCopyOfInitialEntitiesToAcquire();
                    initialEntities.Add(entity);

                    // The option map is carried over as the same object instead of a copy; this
                    // overload adds no entry to it, and no method edits a map once it sits in a
                    // snapshot.
                    var initialEntityMasterIdToAcqOpAndLocalPath = GetSnapshot().InitialEntityMasterIdToAcqOpAndLocalPathMap;

                    m_initialEntitiesSnapshot = new InitialEntitiesSnapshot(initialEntities, initialEntityMasterIdToAcqOpAndLocalPath);
                    fireOnInitialEntitiesChangedEvent();
                }
            }

            /// <summary>
            /// Adds a file together with an explicit acquisition option and an optional local path,
            /// which the file-operations stage later applies to every loaded iteration sharing the
            /// same master id. A later call for the same master id overwrites the earlier option
            /// and path.
            /// </summary>
            public void AddEntityToAcquire(FileIteration file,
                AcquireFilesSettings.AcquisitionOption acqOption, FilePathAbsolute localPath = null)
            {
                lock (m_syncObject)
                {
                    var initialEntities = CreateNewCopyOfInitialEntitiesToAcquire();
                    initialEntities.Add(file);

                    // For a link, the link itself goes into the entity set, but the option is
                    // keyed by the master id of the link target, fetched by its iteration id.
                    // First throws InvalidOperationException if that lookup returns nothing.
                    if (file.LinkInfo != null)
                    {
                        file = m_settings.VaultConnection.FileManager.GetFilesByIterationIds(new List<long> {file.LinkInfo.TargetId}).First().Value;
                    }

                    var initialEntityIdToAcqOpAndLocalPath = CreateNewCopyOfInitialEntityToAcqOpAndLocalPathMap();
                    initialEntityIdToAcqOpAndLocalPath[file.EntityMasterId] =
                       new Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>(acqOption, localPath);

                    m_initialEntitiesSnapshot = new InitialEntitiesSnapshot(initialEntities, initialEntityIdToAcqOpAndLocalPath);
                    fireOnInitialEntitiesChangedEvent();
                }
            }

            /// <summary>
            /// Swaps the entity with the same master id for the given iteration. Throws
            /// InvalidOperationException when no entity with that master id was added, and returns
            /// without raising the change event when the held iteration is already the given one,
            /// so nothing downstream is cleared in that case.
            /// </summary>
            public void ChangeEntityVersionToDownload(IEntity entity)
            {
                // In this case, the entity passed in is a download only. It is ok to assume the original 
                // version was the download version as well, because that's all that's going to get downloaded.
                // for entities passed in via Add to Download or Checkout.

                lock (m_syncObject)
                {
                    var existingEntity = GetSnapshot().InitialEntitiesToAcquire.FirstOrDefault(otherEntity => 
                        otherEntity.EntityMasterId == entity.EntityMasterId);

                    if (existingEntity == null)
                        throw new InvalidOperationException("ChangeEntityVersionToAcquire called with an entity that doesn't exist in the intial entities to acquire.");

                    if (existingEntity.EntityIterationId == entity.EntityIterationId)
                        return;

                    var newlyAddedEnitites = CreateNewCopyOfInitialEntitiesToAcquire();
                    newlyAddedEnitites.Remove(existingEntity);
                    newlyAddedEnitites.Add(entity);

                    // The option map is copied unchanged: it is keyed by master id, so the
                    // swapped-in iteration inherits the option and path of the one it replaces.
                    var newlyAddedEntityIdToAcqOpAndLocalPath = CreateNewCopyOfInitialEntityToAcqOpAndLocalPathMap();

                    m_initialEntitiesSnapshot = new InitialEntitiesSnapshot(newlyAddedEnitites, newlyAddedEntityIdToAcqOpAndLocalPath);
                    fireOnInitialEntitiesChangedEvent();
                }
            }

            /// <summary>
            /// Fresh copies of the current collections, used to build the next snapshot so the
            /// current snapshot's collections are never edited.
            /// </summary>
            private ISet<IEntity> CreateNewCopyOfInitialEntitiesToAcquire()
            {
                return new HashSet<IEntity>(GetSnapshot().InitialEntitiesToAcquire);
            }

            private IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>>
                CreateNewCopyOfInitialEntityToAcqOpAndLocalPathMap()
            {
                return
                    new Dictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>>(
                        GetSnapshot().InitialEntityMasterIdToAcqOpAndLocalPathMap);
            }

            private void fireOnInitialEntitiesChangedEvent()
            {
                // Copied to a local so a handler removed on another thread between the null test
                // and the call cannot lead to invoking null.
                var evtHandler = OnInitialEntitiesChanged;
                if (evtHandler != null)
                    evtHandler(this, new EventArgs());
            }

            #region InitialEntitiesData

            /// <summary>
            /// Pair of the entity set and the master-id-to-option map. The manager never edits
            /// these collections after building a snapshot around them; any change produces a new
            /// snapshot.
            /// </summary>
            public class InitialEntitiesSnapshot
            {
                private readonly ISet<IEntity> m_initialEntitiesToAcquire;
                private readonly IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>>
                    m_initialEntityMasterIdToAcqOpAndLocalPathMap;

                public InitialEntitiesSnapshot()
                {
                    m_initialEntitiesToAcquire = new HashSet<IEntity>();
                    m_initialEntityMasterIdToAcqOpAndLocalPathMap =
                        new Dictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>>();
                }

                /// <summary>
                /// Keeps the given collections without copying them; the manager passes in copies
                /// that it no longer touches.
                /// </summary>
                public InitialEntitiesSnapshot(ISet<IEntity> initialEntitiesToAcquire, IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>> initialEntityMasterIdToAcqOpAndLocalPathMap)
                {
                    m_initialEntitiesToAcquire = initialEntitiesToAcquire;
                    m_initialEntityMasterIdToAcqOpAndLocalPathMap = initialEntityMasterIdToAcqOpAndLocalPathMap;
                }

                public ISet<IEntity> InitialEntitiesToAcquire
                {
                    get { return m_initialEntitiesToAcquire; }
                }

                public IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>>
                    InitialEntityMasterIdToAcqOpAndLocalPathMap
                {
                    get { return m_initialEntityMasterIdToAcqOpAndLocalPathMap; }
                }
            }

            #endregion
        }

        #endregion

        #region InitialFileIdsManager

        /// <summary>
        /// Second stage: turns the chosen entities into file iteration ids by flattening change
        /// orders, items, files, folders and custom entities. It also records which folders it
        /// visited and which containers it found, so the link stage can continue from them without
        /// revisiting. Its snapshot is discarded only when the entity set changes.
        /// </summary>
        private class InitialFileIdsManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            private readonly InitialEntitiesManager m_initialEntitiesManager;
            private InitialFileIdSnapshot m_initialFileIdSnapshot;

            public InitialFileIdsManager(AcquireFilesSettings settings, InitialEntitiesManager initialEntitiesManager, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
                m_initialEntitiesManager = initialEntitiesManager;
                m_initialEntitiesManager.OnInitialEntitiesChanged += m_initialEntitiesManager_OnChanged;
            }

            /// <summary>
            /// Creates the snapshot cheaply under the shared lock; the server calls happen later,
            /// on the first read of one of its properties. The hidden-entities flag is read here
            /// once and kept by the snapshot.
            /// </summary>
            public InitialFileIdSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_initialFileIdSnapshot != null)
                        return m_initialFileIdSnapshot;

                    var connection = m_settings.VaultConnection;
                    var initialEntities = m_initialEntitiesManager.GetSnapshot();
                    bool fileRelationshipSettingsIncludeHidden = m_settings.OptionsRelationshipGathering.FileRelationshipSettings.IncludeHiddenEntities;

                    m_initialFileIdSnapshot = new InitialFileIdSnapshot(connection, initialEntities.InitialEntitiesToAcquire, fileRelationshipSettingsIncludeHidden);
                    return m_initialFileIdSnapshot;
                }
            }

            public event EventHandler OnInitialFileIdsChanged;
            /// <summary>
            /// A change to the chosen entities invalidates the flattened ids. Clear also raises
            /// OnInitialFileIdsChanged, so the link stage clears in turn.
            /// </summary>
            private void m_initialEntitiesManager_OnChanged(object sender, EventArgs e)
            {
                Clear();
            }

            /// <summary>
            /// Converts entities grouped by server class id into file iteration ids. Keys handled
            /// are CO, ITEM, FILE, FLDR and CUSTENT; other keys are ignored. visitedContainers is
            /// read and extended in place, and containers first seen in this call come back in
            /// newContainersEncountered for link following. Example: with nothing visited, FLDR {5}
            /// whose child folder is 6 leaves visitedContainers as {5, 6}, returns the latest files
            /// of folders 5 and 6, and reports both folders as new.
            /// </summary>
            public static IEnumerable<long> FlattenEntitiesToFileIds(Connection connection,
                Dictionary<string, HashSet<Entity>> entitiesByClass, HashSet<long> visitedContainers,
                out HashSet<Entity> newContainersEncountered, bool bIncludeHidden)
            {
                newContainersEncountered = new HashSet<Entity>();

                HashSet<long> resultFileIds = new HashSet<long>();
                // Nothing to flatten: returns an empty id set and an empty container set, with
                // visitedContainers untouched.
                if (entitiesByClass.Count == 0)
                    return resultFileIds;

                IEnumerable<long> CoItemfileIds = null;

                // Change orders add their associated files directly, and their associated items
                // are folded into the item branch below.
                if (entitiesByClass.ContainsKey("CO"))
                {
                    long[] coIds = Entity.GetIds(entitiesByClass["CO"]);
                    var coFileIds = coIds.GetFilesAssociatedWithChangeOrders(connection);

                    foreach (long coFileId in coFileIds)
                        resultFileIds.Add(coFileId);

                    CoItemfileIds = coIds.GetItemsAssociatedWithChangeOrders(connection);

                    // Adds an empty ITEM group so the item branch runs for change-order items even
                    // when no items were chosen; note that this edits the caller's dictionary.
                    if(!entitiesByClass.ContainsKey("ITEM"))
                    {
                        entitiesByClass["ITEM"] = new HashSet<Entity>();
                    }
                }

                // Item ids from the selection and from change orders are merged through a set, so
                // each item is queried once; each returned primary or standard-component
                // association adds its child file id.
                if (entitiesByClass.ContainsKey("ITEM"))
                {
                    var itemIds = Entity.GetIds(entitiesByClass["ITEM"]);
                    var itemIdsHashSet = new HashSet<long>(itemIds);
                    if (CoItemfileIds != null)
                    {
                        foreach (long id in CoItemfileIds)
                        {
                            itemIdsHashSet.Add(id);
                        }
                    }
                    itemIds = itemIdsHashSet.ToArray();

                    var itemFileAssociations = ThrottledServerCalls.GetItemFileAssociationsByItemIds(connection,
                        itemIds,
                        ItemFileLnkTypOpt.Primary | ItemFileLnkTypOpt.StandardComponent);

                    if (itemFileAssociations != null)
                    {
                        foreach (var itemFileAssoc in itemFileAssociations)
                        {
                            resultFileIds.Add(itemFileAssoc.CldFileId);
                        }
                    }
                }

                // Chosen files are taken as given, by iteration id, with no version change at this
                // stage.
                if (entitiesByClass.ContainsKey("FILE"))
                {
                    long[] fileIds = Entity.GetIds(entitiesByClass["FILE"]);
                    foreach (long fileId in fileIds)
                    {
                        resultFileIds.Add(fileId);
                    }
                }

                // A folder is expanded only if it was not visited before. A folder seen in an
                // earlier call adds no files again, which also keeps link following from looping
                // back through the same folder.
                if (entitiesByClass.ContainsKey("FLDR"))
                {
                    HashSet<long> newFolders = new HashSet<long>();

                    // start out by getting more folders
                    foreach (Entity folderId in entitiesByClass["FLDR"])
                    {
                        if (!visitedContainers.Contains(folderId.ID))
                        {
                            visitedContainers.Add(folderId.ID);
                            newContainersEncountered.Add(folderId);
                            newFolders.Add(folderId.ID);
                        }
                    }

                    // Unvisited child folders returned for the newly seen folders are added too,
                    // and then the latest file ids of all of them are fetched in one call,
                    // honouring the hidden-entities flag.
                    if (newFolders.Count > 0)
                    {
                        //  get take newly parsed folders and recursively expand them
                        var childFolderMap =
                        connection.FolderManager.GetChildFolders(newFolders, true, true);

                        foreach (IEnumerable<long> childFolder_IDs in childFolderMap.Values)
                        {
                            foreach (long childFolderId in childFolder_IDs)
                            {
                                if (!visitedContainers.Contains(childFolderId))
                                {
                                    visitedContainers.Add(childFolderId);
                                    newContainersEncountered.Add(new Entity(childFolderId, "FLDR"));
                                    newFolders.Add(childFolderId);
                                }
                            }
                        }

                        var fileIterIds = ThrottledServerCalls.GetLatestFileIdsByFolderIds(connection, newFolders.ToArray(), bIncludeHidden);
                        foreach (long fileIterId in fileIterIds)
                        {
                            resultFileIds.Add(fileIterId);
                        }
                    }
                }

                // Custom entities contribute no files here; they are only marked visited and
                // reported as new containers, so their files arrive later through link following.
                if (entitiesByClass.ContainsKey("CUSTENT"))
                {
                    foreach (Entity customEntityId in entitiesByClass["CUSTENT"])
                    {
                        if (!visitedContainers.Contains(customEntityId.ID))
                        {
                            visitedContainers.Add(customEntityId.ID);
                            newContainersEncountered.Add(customEntityId);
                        }
                    }
                }

                return resultFileIds;
            }

            /// <summary>
            /// Drops the cached snapshot and raises the change event while still holding the shared
            /// lock, so the Clear calls of later stages run inside the same lock.
            /// </summary>
            public void Clear()
            {
                lock (m_syncObject)
                {
                    m_initialFileIdSnapshot = null;

                    if (OnInitialFileIdsChanged != null)
                        OnInitialFileIdsChanged(this, new EventArgs());
                }
            }

            /// <summary>
            /// Groups entities by server class id when the flag is set, otherwise by class id. The
            /// Entity wrapper stores the class id either way; only the dictionary key differs.
            /// </summary>
            private static Dictionary<string, HashSet<Entity>> getEntitiesGroupedByClass(IEnumerable<IEntity> entities, bool groupByServerEntityClassId)
            {
                Dictionary<string, HashSet<Entity>> resultEntitiesByEntityClassIds = new Dictionary<string, HashSet<Entity>>();

                foreach(var entity in entities)
                {
                    var entityClassId = groupByServerEntityClassId ? entity.EntityClass.ServerId : entity.EntityClass.Id;

                    if (!resultEntitiesByEntityClassIds.ContainsKey(entityClassId))
                    {
                        resultEntitiesByEntityClassIds[entityClassId] = new HashSet<Entity>();
                    }

                    // Entity equality looks only at the id, so two inputs with the same iteration
                    // id in one group collapse into one entry.
                    resultEntitiesByEntityClassIds[entityClassId].Add(new Entity(entity));
                }

                return resultEntitiesByEntityClassIds;
            }

            /// <summary>
            /// Lazily computed result of flattening one fixed entity set. All three properties
            /// trigger the same single computation, so they describe the same pass.
            /// </summary>
            public class InitialFileIdSnapshot
            {
                private readonly object m_syncObject = new object();
                private readonly Connection m_conn;
                private readonly ISet<IEntity> m_initialEntitiesToAcquire;
                private readonly bool m_bIncludeHidden;
                /// <summary>
                /// Null until computed; it serves as the computed marker, so the two other fields
                /// are valid whenever it is set.
                /// </summary>
                private IEnumerable<long> m_initialFileIds;
                private HashSet<long> m_initialVisitedFolders;
                private HashSet<Entity> m_newlyEncounteredContainers;

                public InitialFileIdSnapshot(Connection connection, ISet<IEntity> initialEntitiesToAcquire, bool bIncludeHidden)
                {
                    m_conn = connection;
                    m_initialEntitiesToAcquire = initialEntitiesToAcquire;
                    m_bIncludeHidden = bIncludeHidden;
                }

                public IEnumerable<long> InitialFileIds
                {
                    get
                    {
                        getInitialFileIdsToAcquireIfNecessary_UnderLock();

                        return m_initialFileIds;
                    }
                }

                public ISet<long> InitialVisitedFolders
                {
                    get
                    {
                        getInitialFileIdsToAcquireIfNecessary_UnderLock();

                        return m_initialVisitedFolders;
                    }
                }

                public ISet<Entity> NewlyEncounteredContainers
                {
                    get
                    {
                        getInitialFileIdsToAcquireIfNecessary_UnderLock();

                        return m_newlyEncounteredContainers;
                    }
                }

                /// <summary>
                /// Runs the server work once, under this snapshot's own lock rather than the shared
                /// manager lock.
                /// </summary>
                private void getInitialFileIdsToAcquireIfNecessary_UnderLock()
                {
                    lock (m_syncObject)
                    {
                        if (m_initialFileIds != null)
                            return;

                        getInitialFileIdsToAcquire();
                    }
                }

                private void getInitialFileIdsToAcquire()
                {
                    // The manager hands over the entity set of an existing snapshot, which is at
                    // least empty, so null is treated as a broken precondition.
                    if (m_initialEntitiesToAcquire == null)
                        throw new InvalidOperationException("initial entities never expected to be null");

                    // Grouping uses server class ids because FlattenEntitiesToFileIds looks up
                    // fixed server keys such as FILE and FLDR.
                    var entitiesByClass = getEntitiesGroupedByClass(m_initialEntitiesToAcquire, true);

                    // Visited folders start empty for the initial pass; the link stage later
                    // copies this set and extends its copy.
                    m_initialVisitedFolders = new HashSet<long>();
                    m_initialFileIds = FlattenEntitiesToFileIds(m_conn, entitiesByClass,
                       m_initialVisitedFolders,
                       out m_newlyEncounteredContainers, m_bIncludeHidden);
                }
            }
        }

        #endregion

        #region FileIdWithLinks

        /// <summary>
        /// Third stage: starting from the containers the previous stage found, follows links
        /// (optionally filtered by entity class) to more files, folders and custom entities until
        /// no new container appears, then optionally swaps non-chosen files for their latest
        /// versions. It clears when the flattened ids clear or when the link settings change.
        /// </summary>
        private class InitialFileIdsWithLinksManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            private readonly InitialEntitiesManager m_initialEntitiesManager;
            private readonly InitialFileIdsManager m_initialFileIdsManager;
            private InitialFileIdsWithLinksSnapshot m_initialFileIdWithLinksData;

            public InitialFileIdsWithLinksManager(AcquireFilesSettings settings, InitialEntitiesManager initialEntitiesManager,
                InitialFileIdsManager initialFileIdsManager, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
                // Any property change on the link settings discards the cached snapshot, whichever
                // property it was.
                m_settings.OptionsRelationshipGathering.IncludeLinksSettings.PropertyChanged += IncludeLinksSettings_PropertyChanged;

                m_initialEntitiesManager = initialEntitiesManager;
                m_initialFileIdsManager = initialFileIdsManager;
                m_initialFileIdsManager.OnInitialFileIdsChanged += m_initialFileIdsManager_OnInitialFileIdsChanged;
            }

            /// <summary>
            /// Captures the current link settings, version gathering option and hidden flag into
            /// the snapshot, so later settings changes only take effect after a Clear.
            /// </summary>
            public InitialFileIdsWithLinksSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_initialFileIdWithLinksData != null)
                        return m_initialFileIdWithLinksData;

                    var initialEntitiesData = m_initialEntitiesManager.GetSnapshot();
                    var initialFileIdData = m_initialFileIdsManager.GetSnapshot();

                    var linkSettings = new LinkGatheringSettings(m_settings.OptionsRelationshipGathering.IncludeLinksSettings);
                    var versionGatheringOption = m_settings.OptionsRelationshipGathering.FileRelationshipSettings.VersionGatheringOption;
                    bool includeHidden = m_settings.OptionsRelationshipGathering.FileRelationshipSettings.IncludeHiddenEntities;

                    m_initialFileIdWithLinksData =
                        new InitialFileIdsWithLinksSnapshot(m_settings.VaultConnection, initialEntitiesData,
                            initialFileIdData, linkSettings, includeHidden, versionGatheringOption);

                    return m_initialFileIdWithLinksData;
                }
            }

            public void Clear()
            {
                lock (m_syncObject)
                {
                    m_initialFileIdWithLinksData = null;

                    if (OnInitialFileIdsWithLinksChange != null)
                        OnInitialFileIdsWithLinksChange(this, new EventArgs());
                }
            }

            public event EventHandler OnInitialFileIdsWithLinksChange;

            /// <summary>
            /// Recursive link walk. Queries the links whose parents are the given containers,
            /// flattens the targets with FlattenEntitiesToFileIds into resultFileIds, and recurses
            /// on containers not visited before. Because visitedContainers only grows, each
            /// container is expanded once and the recursion ends. Example: folder 5 links to custom
            /// entity 9, which links file 40 and folder 7; the first call finds 9, the second adds
            /// 40 and the files of folder 7, the third follows folder 7's links, and the walk stops
            /// once no unvisited container turns up.
            /// </summary>
            private static void followLinksInContainers(Connection connection, IEnumerable<Entity> entities, HashSet<long> visitedContainers, HashSet<long> resultFileIds, LinkGatheringSettings linkGatheringSettings, bool bIncludeHidden)
            {
                // Stops at once when there is nothing to expand or link gathering is switched off.
                if (entities == null || entities.Count() == 0 || !linkGatheringSettings.IncludeLinks)
                    return;

                long[] entityIds = Entity.GetIds(entities);

                // A null list of link types means no filter, and null is passed to the server.
                // Otherwise each configured class id must resolve to an entity class, else
                // InvalidOperationException is thrown, and the distinct server ids become the
                // filter.
                var eclassIds = linkGatheringSettings.LinkTypesToInclude;
                string[] eClsIds = null;
                if (eclassIds != null)
                {
                    var configManger = connection.ConfigurationManager;
                    var entityClasses = eclassIds.Select(e => configManger.GetEntityClass(e));
                    if (entityClasses.Any(entityClass => entityClass == null))
                        throw new InvalidOperationException(
                            "LinkSettings.LinkTypesToInclude contains an invalid entity class id");

                    eClsIds = entityClasses.Select(e => e.ServerId).Distinct().ToArray();
                }
                var documentService = connection.GetWebServiceManagerOrThrow().DocumentService;
                // A null reply from the server means no links, and this branch of the walk ends.
                var links = documentService.GetLinksByParentIds(entityIds, eClsIds);
                if (links == null)
                    return;

                Dictionary<string, HashSet<Entity>> resultEntitiesByClass = new Dictionary<string, HashSet<Entity>>();

                // Link targets are grouped by their server class id so they can go straight into
                // FlattenEntitiesToFileIds.
                foreach (var link in links)
                {
                    HashSet<Entity> entitiesForClass = null;
                    if (!resultEntitiesByClass.TryGetValue(link.ToEntClsId, out entitiesForClass))
                    {
                        entitiesForClass = new HashSet<Entity>();
                        resultEntitiesByClass[link.ToEntClsId] = entitiesForClass;
                    }

                    entitiesForClass.Add(new Entity(link.ToEntId, link.ToEntClsId));
                }

                // The server query was filtered by server class ids only, so linked custom objects
                // are loaded and kept only if their own class id is in the configured list; the
                // others are dropped before flattening.
                if (eclassIds != null && resultEntitiesByClass.ContainsKey("CUSTENT"))
                {
                    HashSet<Entity> customEnts = resultEntitiesByClass["CUSTENT"];
                    var customEntIds = customEnts.Select(e => e.ID);
                    var customObjects = connection.CustomObjectManager.GetCustomObjectsByIds(customEntIds).Values;
                    var configuredCustomObjectsToKeep = customObjects.Where((c) => eclassIds.Contains(c.EntityClass.Id));
                    var customObjectIdsToKeep = configuredCustomObjectsToKeep.Select(c => c.EntityIterationId);
                    customEnts.RemoveWhere((e) => !customObjectIdsToKeep.Contains(e.ID));
                }

                HashSet<Entity> newContainersEncountered;
                // Files, items, change orders and folders among the link targets become file ids;
                // newly met folders and custom entities come back for the next round.
                IEnumerable<long> flattenedFileIds = InitialFileIdsManager.FlattenEntitiesToFileIds(connection,
                    resultEntitiesByClass, visitedContainers, out newContainersEncountered,
                    bIncludeHidden);

                foreach (long fileId in flattenedFileIds)
                    resultFileIds.Add(fileId);

                if (newContainersEncountered.Count > 0)
                {
                    followLinksInContainers(connection, newContainersEncountered, visitedContainers, resultFileIds,
                        linkGatheringSettings, bIncludeHidden);
                }
            }

            private void m_initialFileIdsManager_OnInitialFileIdsChanged(object sender, EventArgs e)
            {
                Clear();
            }

            private void IncludeLinksSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Clear();
            }

            /// <summary>
            /// Lazily computed link expansion for one fixed pair of upstream snapshots and the
            /// settings captured when it was created.
            /// </summary>
            public class InitialFileIdsWithLinksSnapshot
            {
                private readonly Connection m_conn;
                private readonly InitialEntitiesManager.InitialEntitiesSnapshot m_initialEntitiesSnapshot;
                private readonly InitialFileIdsManager.InitialFileIdSnapshot m_initialFileIdSnapshot;
                private readonly LinkGatheringSettings m_linkGatheringSettings;
                private readonly VersionGatheringOption m_versionGatheringOption;
                private readonly bool m_bIncludeHidden;
                private IEnumerable<long> m_initialFileIdsWithLinks;
                private readonly object m_syncObject = new object();

                public IEnumerable<long> InitialFileIdsWithLinks
                {
                    get
                    {
                        getInitialFileIdsWithLinksIfNecessary_UnderLock();

                        return m_initialFileIdsWithLinks;
                    }
                }

                /// <summary>
                /// Resolved from the connection on each use rather than stored.
                /// </summary>
                private WebServiceManager webServiceManager
                {
                    get { return m_conn.GetWebServiceManagerOrThrow(); }
                }

                public InitialFileIdsWithLinksSnapshot(Connection connection, InitialEntitiesManager.InitialEntitiesSnapshot initialEntitiesData, InitialFileIdsManager.InitialFileIdSnapshot initialFileIdData,
                    LinkGatheringSettings linkGatheringSettings, bool bIncludeHidden,
                    VersionGatheringOption versionGatheringOption)
                {
                    m_conn = connection;
                    m_initialEntitiesSnapshot = initialEntitiesData;
                    m_initialFileIdSnapshot = initialFileIdData;
                    m_linkGatheringSettings = linkGatheringSettings;
                    m_bIncludeHidden = bIncludeHidden;
                    m_versionGatheringOption = versionGatheringOption;
                }

                private void getInitialFileIdsWithLinksIfNecessary_UnderLock()
                {
                    lock (m_syncObject)
                    {
                        if (m_initialFileIdsWithLinks == null)
                            getInitialFileIdsWithLinks();
                    }
                }

                /// <summary>
                /// Builds the ids reached through links, then applies the version gathering rule.
                /// </summary>
                private void getInitialFileIdsWithLinks()
                {
                    // Both sets are copied because the walk edits them in place; the upstream
                    // snapshot's sets stay as computed for its other readers.
                    HashSet<long> fileIdsWithLinks = new HashSet<long>(m_initialFileIdSnapshot.InitialFileIds);
                    HashSet<long> visitedContainers = new HashSet<long>(m_initialFileIdSnapshot.InitialVisitedFolders);

                    followLinksInContainers(m_conn, m_initialFileIdSnapshot.NewlyEncounteredContainers, visitedContainers,
                       fileIdsWithLinks, m_linkGatheringSettings, m_bIncludeHidden);

                    // With the Latest option, every id that is not an explicitly chosen FILE
                    // entity is replaced by its latest iteration. Example: chosen file 10 plus
                    // folder files 20 and 21, where the latest of 20 is 25 and 21 is already
                    // latest, gives {10, 25, 21}.
                    if (m_versionGatheringOption == VersionGatheringOption.Latest)
                    {
                        // remove all files that aren't top level selected files and replace
                        // them with the latest versions.  We can only differentiate explicitly
                        // selected files by entity id.  This is lacking in both folders and item
                        // selections or in search results.  
                        var fileIdsToAcquire =
                           m_initialEntitiesSnapshot.InitialEntitiesToAcquire.Where(entity => entity.EntityClass.Id.Equals("FILE"))
                              .Select(entity => entity.EntityIterationId);


                        // We need to replace all of the fileIds with versions of the files that are being changed in the CO.
                        // Compute the latest file ids for fileIds that are not in our explicit selection.
                        // Always remove IDs.
                        var possibleFileIdsToDiscard = fileIdsWithLinks.Except(fileIdsToAcquire);
                        // When every id came from the explicit file selection, the set is kept as
                        // it is and no server call is made.
                        if (possibleFileIdsToDiscard.Any())
                        {
                            // Get the latest iterations of files that are not in our explicit selection list.
                            var latestIterationIds =
                                getLatestIterationIdsFromIterationIds(possibleFileIdsToDiscard);
                            // Filter any files that were actually explicitly selected
                            // merge with our explicit selection list.
                            fileIdsWithLinks = new HashSet<long>(latestIterationIds.Concat(fileIdsToAcquire));
                        }
                    }

                    // Stored as a list; a non-null value marks the computation as done.
                    m_initialFileIdsWithLinks = new List<long>(fileIdsWithLinks);
                }

                private IEnumerable<long> getLatestIterationIdsFromIterationIds(IEnumerable<long> iterationIds)
                {
                    return webServiceManager.DocumentService.GetLatestFileIdsByIds(iterationIds.ToArray());
                }
            }
        }

        #endregion

        #region RelatedFileIdsManager

        /// <summary>
        /// Fourth stage: widens the linked file ids with the files related to them through file
        /// associations, using the relationship gathering settings, and indexes those associations
        /// by file id. It clears when the linked ids clear or when any relationship setting
        /// changes.
        /// </summary>
        private class RelatedFileIdsManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            private readonly InitialFileIdsWithLinksManager m_initialFileIdsWithLinksManager;
            private RelatedFileIdsSnapshot m_relatedFileIdsSnapshot;

            public RelatedFileIdsManager(AcquireFilesSettings settings, InitialFileIdsWithLinksManager initialFileIdsWithLinksManager, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
                m_settings.OptionsRelationshipGathering.FileRelationshipSettings.PropertyChanged += FileRelationshipSettings_PropertyChanged;

                m_initialFileIdsWithLinksManager = initialFileIdsWithLinksManager;
                m_initialFileIdsWithLinksManager.OnInitialFileIdsWithLinksChange += onInitialFileIdsChanged;
            }

            public RelatedFileIdsSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_relatedFileIdsSnapshot != null)
                        return m_relatedFileIdsSnapshot;

                    var connection = m_settings.VaultConnection;
                    var fileIdsWithLinkData = m_initialFileIdsWithLinksManager.GetSnapshot();
                    // The current relationship settings are passed to a new
                    // FileRelationshipGatheringSettings that the snapshot keeps and exposes
                    // read-only.
                    var fileRelationshipGatheringSettingss = new FileRelationshipGatheringSettings(m_settings.OptionsRelationshipGathering.FileRelationshipSettings);

                    m_relatedFileIdsSnapshot = new RelatedFileIdsSnapshot(connection, fileIdsWithLinkData,
                       fileRelationshipGatheringSettingss);

                    return m_relatedFileIdsSnapshot;
                }
            }

            public void Clear()
            {
                lock (m_syncObject)
                {
                    m_relatedFileIdsSnapshot = null;

                    if (OnRelatedFileIdsCleared != null)
                        OnRelatedFileIdsCleared(this, new EventArgs());
                }
            }

            public event EventHandler OnRelatedFileIdsCleared;

            private void onInitialFileIdsChanged(object sender, EventArgs e)
            {
                Clear();
            }

            private void FileRelationshipSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Clear();
            }

            /// <summary>
            /// Lazily computed association expansion. m_fileRelationshipsById doubles as the
            /// computed marker and is set even for empty input, to an empty sequence.
            /// </summary>
            public class RelatedFileIdsSnapshot
            {
                private readonly object m_syncObject = new object();
                private readonly Connection m_conn;
                private readonly InitialFileIdsWithLinksManager.InitialFileIdsWithLinksSnapshot m_initialFileIdsWithLinkData;
                private readonly IFileRelationshipGatheringSettingsReadOnly m_relationshipGatheringSettings;
                private IEnumerable<long> m_allFileIds;
                private IEnumerable<FileAssocLite> m_fileRelationshipsById;
                /// <summary>
                /// Each association indexed under both its parent and its child id, so a lookup by
                /// any file returns every association touching it.
                /// </summary>
                private Dictionary<long, HashSet<FileAssocLite>> m_idToFileRelationship;
                private ILookup<long, FileAssocLite> m_idToFileRelationshipLookup;

                public RelatedFileIdsSnapshot(Connection connection, InitialFileIdsWithLinksManager.InitialFileIdsWithLinksSnapshot initialFileIdsWithLinkData,
                    IFileRelationshipGatheringSettingsReadOnly relationshipGatheringSettings)
                {
                    m_conn = connection;
                    m_initialFileIdsWithLinkData = initialFileIdsWithLinkData;
                    m_relationshipGatheringSettings = relationshipGatheringSettings;
                }

                public IFileRelationshipGatheringSettingsReadOnly FileRelationshipGatheringSettings
                {
                    get { return m_relationshipGatheringSettings; }
                }

                public IEnumerable<long> AllFileIds
                {
                    get
                    {
                        getAllFileIdsIfNecessary_UnderLock();
                        return m_allFileIds;
                    }
                }

                public IEnumerable<FileAssocLite> FileRelationshipsById
                {
                    get
                    {
                        getAllFileIdsIfNecessary_UnderLock();

                        return m_fileRelationshipsById;
                    }
                }

                /// <summary>
                /// Built once from the per-id map on first read. The lock is held across the
                /// computation and the conversion, so two readers cannot build it twice. Reading an
                /// id with no associations from an ILookup yields an empty sequence rather than an
                /// error.
                /// </summary>
                public ILookup<long, FileAssocLite> IdToFileRelationshipsLookup
                {
                    get
                    {
                        lock (m_syncObject)
                        {
                            getAllFileIdsIfNecessary();

                            if (m_idToFileRelationshipLookup == null)
                                m_idToFileRelationshipLookup = m_idToFileRelationship.ToLookup<long, FileAssocLite, HashSet<FileAssocLite>>();

                            return m_idToFileRelationshipLookup;
                        }
                    }
                }

                private void getAllFileIdsIfNecessary_UnderLock()
                {
                    lock (m_syncObject)
                    {
                        getAllFileIdsIfNecessary();
                    }
                }

                /// <summary>
                /// The caller must hold m_syncObject; the lookup property calls this directly
                /// because it already holds the lock.
                /// </summary>
                private void getAllFileIdsIfNecessary()
                {
                    if (m_fileRelationshipsById != null)
                        return;

                    getAllFileIds();
                }

                /// <summary>
                /// Empty input short-circuits to empty results with no server call. Otherwise
                /// associations are fetched for the linked ids and both ends of each association
                /// join the id set, so the result holds the linked ids plus every file the fetch
                /// returned as related; how far the fetch reaches is decided by the gathering
                /// settings passed to it.
                /// </summary>
                private void getAllFileIds()
                {
                    IEnumerable<long> fileIdsWithLinks = m_initialFileIdsWithLinkData.InitialFileIdsWithLinks;

                    m_idToFileRelationship = new Dictionary<long, HashSet<FileAssocLite>>();

                    if (!fileIdsWithLinks.Any())
                    {
                        m_allFileIds = Enumerable.Empty<long>();
                        m_fileRelationshipsById = Enumerable.Empty<FileAssocLite>();

                        return;
                    }

                    HashSet<long> resultFileIds = new HashSet<long>(fileIdsWithLinks);

                    // get the latest files' relationships
                    m_fileRelationshipsById = getFileIterationIdRelationships(resultFileIds);

                    foreach (FileAssocLite fileRelationship in m_fileRelationshipsById)
                    {
                        // Adding each association under both ends is what lets a file's lookup
                        // return associations where that file is either parent or child.
                        m_idToFileRelationship.Add(fileRelationship.ParFileId, fileRelationship);
                        m_idToFileRelationship.Add(fileRelationship.CldFileId, fileRelationship);

                        resultFileIds.Add(fileRelationship.ParFileId);
                        resultFileIds.Add(fileRelationship.CldFileId);
                    }

                    m_allFileIds = resultFileIds;
                }

                /// <summary>
                /// Null input yields no associations; otherwise the traversal is left to
                /// FileManager with the captured settings.
                /// </summary>
                private IEnumerable<FileAssocLite> getFileIterationIdRelationships(IEnumerable<long> fileIterationIds)
                {
                    if (fileIterationIds == null)
                        return Enumerable.Empty<FileAssocLite>();

                    return m_conn.FileManager.GetFileAssociationLites(fileIterationIds, m_relationshipGatheringSettings);
                }
            }
        }

        #endregion

        #region FilesManager

        /// <summary>
        /// Fifth stage: loads FileIteration objects for every related id, reusing the entities the
        /// caller supplied, and keeps one iteration per master id. It clears when the related ids
        /// clear and raises OnFilesCleared for the operations stage and the model.
        /// </summary>
        private class FilesManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            private readonly InitialEntitiesManager m_initialEntitiesManager;
            private readonly RelatedFileIdsManager m_relatedFileIdsManager;
            private FilesSnapshot m_filesSnapshot;

            public FilesManager(AcquireFilesSettings settings, InitialEntitiesManager initialEntitiesManager, RelatedFileIdsManager relatedFileIdsManager, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
                m_initialEntitiesManager = initialEntitiesManager;

                m_relatedFileIdsManager = relatedFileIdsManager;
                m_relatedFileIdsManager.OnRelatedFileIdsCleared += m_relatedFileIdsManager_OnRelatedFileIdsCleared;
            }

            public FilesSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_filesSnapshot != null)
                        return m_filesSnapshot;

                    var connection = m_settings.VaultConnection;
                    var initialEntities = m_initialEntitiesManager.GetSnapshot();
                    var relatedFileIds = m_relatedFileIdsManager.GetSnapshot();

                    m_filesSnapshot = new FilesSnapshot(connection, initialEntities, relatedFileIds);

                    return m_filesSnapshot;
                }
            }

            /// <summary>
            /// Lets extensibility handlers choose the common vault folder of the given files. The
            /// event args start from the settings' default behaviour, and whatever CommonVaultPath
            /// holds after the handlers run is returned. The operations stage calls it through a
            /// delegate once the vault paths are known.
            /// </summary>
            public string DetermineCommonVaultPath(IEnumerable<FileIteration> files)
            {
                var eventArgs = new AcquireFilesSettings.AcquireFileExtensibilityOptions.DetermineCommonVaultPathEventArgs(
                    m_settings.VaultConnection, files,
                    m_settings.DefaultDetermineCommonVaultPathBehavior);

                m_settings.OptionsExtensibility.FireDetermineCommonVaultPathEvent(this, eventArgs);

                return eventArgs.CommonVaultPath;
            }

            /// <summary>
            /// Clears under the shared lock and raises OnFilesCleared, which clears the file
            /// operations and makes the model raise FilesToAcquireChanged.
            /// </summary>
            public void Clear()
            {
                lock (m_syncObject)
                {
                    m_filesSnapshot = null;

                    fireOnFilesCleared();
                }
            }

            public event EventHandler OnFilesCleared;

            private void fireOnFilesCleared()
            {
                var events = OnFilesCleared;
                if (events != null)
                    events(this, EventArgs.Empty);
            }

            private void m_relatedFileIdsManager_OnRelatedFileIdsCleared(object sender, EventArgs e)
            {
                Clear();
            }

            #region FilesData

            /// <summary>
            /// Lazily loaded file objects for one fixed related-id snapshot and one fixed entity
            /// snapshot.
            /// </summary>
            public class FilesSnapshot
            {
                private readonly object m_syncObject = new object();
                private readonly Connection m_conn;
                private readonly RelatedFileIdsManager.RelatedFileIdsSnapshot m_relatedFileIdsSnapshot;
                private readonly InitialEntitiesManager.InitialEntitiesSnapshot m_initialEntitiesSnapshot;

                /// <summary>
                /// m_files holds one iteration per master id and doubles as the computed marker;
                /// m_allFileIterations keeps every loaded iteration, including several per master.
                /// </summary>
                private HashSet<FileIteration> m_files;
                private HashSet<FileIteration> m_allFileIterations;

                public FilesSnapshot(Connection connection, InitialEntitiesManager.InitialEntitiesSnapshot initialEntitiesSnapshot, RelatedFileIdsManager.RelatedFileIdsSnapshot relatedFileIdsSnapshot)
                {
                    m_conn = connection;
                    m_initialEntitiesSnapshot = initialEntitiesSnapshot;
                    m_relatedFileIdsSnapshot = relatedFileIdsSnapshot;
                }

                public ISet<FileIteration> AllFileIterations
                {
                    get
                    {
                        populateFilesToAcquireIfNecessary_UnderLock();

                        return m_allFileIterations;
                    }
                }

                public ISet<FileIteration> FilesToAcquire
                {
                    get
                    {
                        populateFilesToAcquireIfNecessary_UnderLock();

                        return m_files;
                    }
                }

                private void populateFilesToAcquireIfNecessary_UnderLock()
                {
                    lock (m_syncObject)
                    {
                        if (m_files != null)
                            return;

                        populateFilesToAcquire();
                    }
                }

                /// <summary>
                /// Supplied entities whose iteration id is among the related ids are matched by a
                /// join and reused as they are; only the remaining ids are fetched from the server,
                /// and both groups are merged before deduplication.
                /// </summary>
                private void populateFilesToAcquire()
                {
                    IEnumerable<long> fileIterationIds = m_relatedFileIdsSnapshot.AllFileIds;

                    var fileIterationsToSave =
                        m_initialEntitiesSnapshot.InitialEntitiesToAcquire.Join(fileIterationIds, entity => entity.EntityIterationId, iterationId => iterationId,
                            (entity, iterationId) => entity as FileIteration);

                    IEnumerable<long> persistentIdsToFetchFileIterationsFor =
                        fileIterationIds.Except(fileIterationsToSave.Select(fileIt => fileIt.EntityIterationId));

                    // When every id was already supplied by the caller, no fetch is made.
                    if (persistentIdsToFetchFileIterationsFor.Any())
                    {
                        var retrievedFileIterations =
                            m_conn.FileManager.GetFilesByIterationIds(persistentIdsToFetchFileIterationsFor);
                        m_allFileIterations = new HashSet<FileIteration>(fileIterationsToSave.Union(retrievedFileIterations.Values));
                    }
                    else
                    {
                        m_allFileIterations = new HashSet<FileIteration>(fileIterationsToSave);
                    }

                    IEnumerable<FileIteration> result =
                        removeFilesWithDuplicateMasterIdsChooseHigherVersion(m_allFileIterations,
                            m_initialEntitiesSnapshot.InitialEntitiesToAcquire);
                    m_files = new HashSet<FileIteration>(result);
                }

                /// <summary>
                /// Keeps one iteration per master id. Explicitly chosen iterations win; next come
                /// the highest-version children of associations touching a chosen entity; for
                /// masters covered by either of those, any other iteration is skipped; for all
                /// other masters the highest version number wins. Example: master K arrives as
                /// iteration 21 (version 2, child of a chosen assembly) and 41 (version 4, found
                /// elsewhere). The keep list holds 21, so 21 stays in either visiting order.
                /// </summary>
                private IEnumerable<FileIteration> removeFilesWithDuplicateMasterIdsChooseHigherVersion(IEnumerable<FileIteration> fileIterations, ISet<IEntity> initialEntitiesToAcquire)
                {
                    // Master ids of the chosen entities; a master in this list never has its
                    // stored iteration replaced by the higher-version rule.
                    long[] entityMasterIdForInitialEntities = initialEntitiesToAcquire != null ?
                        initialEntitiesToAcquire.Select(x => x.EntityMasterId).ToArray() : new long[0];

                    // get a list of all files explicitly selected.
                    var cldFileIdForInitialEntities =
                        initialEntitiesToAcquire
                            .Select(x => x.EntityIterationId)
                            .SelectMany(x => m_relatedFileIdsSnapshot.IdToFileRelationshipsLookup[x])
                    // get child files referenced
                        .Select(x => x.CldFileId)
                        .ToArray();

                    // start the process of selecting the later version of files -- group by MasterId and find maximum VersionNumber
                    // if the version number is the same, take the first element in the group.
                    // The logic from here applies to selecting the latest revision in some cases, and selecting an arbitrary revision
                    // in specific circumstances where we encounter a top level selection that matches a file in a group.  This does mean
                    // if user selects two different versions of a file the first of the two versions will be kept arbitrarily.
                    var latestFileIterationIdAndMasterIdSelection = fileIterations
                        .Where(x => cldFileIdForInitialEntities.Contains(x.EntityIterationId))
                        .Select(x => new {x.EntityMasterId, x.EntityIterationId, x.VersionNumber})
                        .GroupBy(x => x.EntityMasterId)
                        .Select(x => x.Single(y => y.VersionNumber == x.Max(z => z.VersionNumber)))
                        .Select(x => new { EntityIterationId = x.EntityIterationId, EntityMasterId = x.EntityMasterId })
                        .ToArray();

                    // Split into master ids and iteration ids for the membership tests in the loop
                    // below.
                    long[] entityMasterIdToKeep = latestFileIterationIdAndMasterIdSelection.Select(x => x.EntityMasterId).ToArray();
                    long[] entityIterationIdToKeep = latestFileIterationIdAndMasterIdSelection.Select(x => x.EntityIterationId).ToArray();

                    Dictionary<long, FileIteration> fileIterationsByMasterId = new Dictionary<long, FileIteration>();

                    // The first iteration met for a master is stored as it is; later ones replace
                    // it only through the rules that follow.
                    foreach (FileIteration fileIteration in fileIterations)
                    {
                        long fileMasterId = fileIteration.EntityMasterId;

                        if (!fileIterationsByMasterId.ContainsKey(fileMasterId))
                        {
                            // no element stored with given key
                            fileIterationsByMasterId.Add(fileMasterId, fileIteration);
                            continue;
                        }

                        // Membership is tested against the chosen entity set itself, using the
                        // entity type's own equality.
                        if (initialEntitiesToAcquire != null && initialEntitiesToAcquire.Contains(fileIteration))
                        {
                            // always use explicitly selected versions of files
                            fileIterationsByMasterId[fileMasterId] = fileIteration;
                            continue;
                        }

                        if (entityIterationIdToKeep.Contains(fileIteration.EntityIterationId))
                        {
                            // Special case for findselectivein and download checked out files options.  This is important for solids support
                            // If a top level file exists whose entity id is defined by a matching master id, and normal filtering granted that 
                            // the version of the file must be the one we want.
                            fileIterationsByMasterId[fileMasterId] = fileIteration;
                            continue;
                        }

                        // Masters in the keep list or chosen directly hold their stored iteration
                        // even when this one has a higher version.
                        if (entityMasterIdToKeep.Contains(fileMasterId))
                            continue; // this guarantees a top level files version will be kept
                        if (entityMasterIdForInitialEntities.Contains(fileMasterId))
                            continue; // this guarantees a top level files version will be kept.

                        FileIteration currentFileIterationForMasterId = fileIterationsByMasterId[fileMasterId];

                        // Plain higher-version rule for masters nobody chose: versions 2 then 5
                        // leave 5, and 5 then 2 also leave 5.
                        if (fileIteration.VersionNumber > currentFileIterationForMasterId.VersionNumber)
                        {
                            // if given file has higher version number that then currently selected, replace it
                            fileIterationsByMasterId[fileMasterId] = fileIteration;
                        }
                    }

                    return fileIterationsByMasterId.Values;
                }
            }

            #endregion
        }

        #endregion

        #region FileOpsManager

        /// <summary>
        /// Last stage: builds one FileOperation per deduplicated file with its vault path, local
        /// path and acquisition option. It clears when the files clear or when LocalPath,
        /// OrganizeFilesRelativeToCommonVaultRoot or DefaultAcquisitionOption change on the
        /// settings, and it carries each file's checkout choice over to the next rebuild.
        /// </summary>
        private class FileOpsManager
        {
            private readonly object m_syncObject;
            private readonly AcquireFilesSettings m_settings;
            private readonly InitialEntitiesManager m_initialEntitiesManager;
            private readonly FilesManager m_filesManager;
            private FileOpsSnapshot m_fileOpsSnapshot;

            /// <summary>
            /// Checkout flag per file iteration id, taken from the last fully computed snapshot on
            /// Clear and applied to matching files in the next snapshot. It is keyed by iteration
            /// id, so a file that comes back as another iteration gets no remembered flag.
            /// </summary>
            private Dictionary<long, bool> m_fileIdToCheckOutStatusMap = new Dictionary<long, bool>();

            public FileOpsManager(AcquireFilesSettings settings, InitialEntitiesManager initialEntitiesManager,  FilesManager filesManager, object syncObject)
            {
                m_syncObject = syncObject;
                m_settings = settings;
                m_initialEntitiesManager = initialEntitiesManager;

                m_filesManager = filesManager;
                m_filesManager.OnFilesCleared += m_filesManager_OnFilesCleared;

                m_settings.PropertyChanged += m_settings_PropertyChanged;
            }

            /// <summary>
            /// Captures the current default option, the model's OnAcquisitionOptionChanged
            /// handlers, the path settings, overwrite option and checkout map. Delegates are
            /// immutable, so handlers added to the event after this point do not affect the options
            /// this snapshot computes.
            /// </summary>
            public FileOpsSnapshot GetSnapshot()
            {
                lock (m_syncObject)
                {
                    if (m_fileOpsSnapshot != null)
                        return m_fileOpsSnapshot;

                    var connection = m_settings.VaultConnection;
                    var filesSnapshot = m_filesManager.GetSnapshot();
                    var initialEntityMasterIdToAcqOpAndLocalPath = m_initialEntitiesManager.GetSnapshot().InitialEntityMasterIdToAcqOpAndLocalPathMap;

                    m_fileOpsSnapshot = new FileOpsSnapshot(connection, filesSnapshot, initialEntityMasterIdToAcqOpAndLocalPath,
                        m_settings.DefaultAcquisitionOption, m_settings.Model.OnAcquisitionOptionChanged,
                        m_settings.OrganizeFilesRelativeToCommonVaultRoot,
                        m_settings.OptionsResolution.OverwriteOption, m_settings.LocalPath, m_filesManager.DetermineCommonVaultPath, 
                        m_fileIdToCheckOutStatusMap);
                    return m_fileOpsSnapshot;
                }
            }

            public void Clear()
            {
                lock (m_syncObject)
                {
                    // Only a snapshot whose operations were fully computed is harvested, so the
                    // current checkout choices survive the rebuild. If no computed snapshot
                    // exists, the previous map stays and its flags carry forward. A new dictionary
                    // is assigned instead of clearing the old one, because the old snapshot still
                    // refers to that one.
                    if (m_fileOpsSnapshot != null && m_fileOpsSnapshot.HasCompletedCalculating())
                    {
                        m_fileIdToCheckOutStatusMap = new Dictionary<long, bool>();
                        foreach (var op in m_fileOpsSnapshot.FileOps.Values)
                        {
                            bool isCheckOut = (op.AcquisitionOption & AcquireFilesSettings.AcquisitionOption.Checkout) == AcquireFilesSettings.AcquisitionOption.Checkout;
                            m_fileIdToCheckOutStatusMap[op.File.EntityIterationId] = isCheckOut;
                        }
                    }

                    m_fileOpsSnapshot = null;

                    fireOnFileOpsCleared();
                }
            }

            public event EventHandler OnFileOpsCleared;

            private void fireOnFileOpsCleared()
            {
                var evtHandler = OnFileOpsCleared;
                if (evtHandler != null)
                    evtHandler(this, EventArgs.Empty);
            }

            private void m_filesManager_OnFilesCleared(object sender, EventArgs e)
            {
                Clear();
            }

            /// <summary>
            /// Other property names on the settings do not clear this stage.
            /// </summary>
            private void m_settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "LocalPath" ||
                    e.PropertyName == "OrganizeFilesRelativeToCommonVaultRoot" ||
                    e.PropertyName == "DefaultAcquisitionOption")
                    Clear();
            }

            #region FileOpsData

            /// <summary>
            /// Lazily computed file operations for one fixed files snapshot, keyed by file
            /// iteration id. Local paths still unset after population are filled in on demand by
            /// GetFileOp.
            /// </summary>
            public class FileOpsSnapshot
            {
                private readonly object m_syncObject = new object();
                private readonly Connection m_conn;
                private readonly FilesManager.FilesSnapshot m_filesSnapshot;
                private readonly IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>> m_initialEntityMasterIdToAcqOpAndLocalPathMap;
                private readonly AcquireFilesSettings.AcquisitionOption m_defaultAcquisitionOption;
                private readonly AdjustAcquisitionOptionDelegate m_adjustAcquisitionOptionDelegate;
                private readonly bool m_bOrganizeFilesRelativeToCommonVaultRoot;
                private readonly AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions m_overwriteOption;
                private readonly Dictionary<long, bool> m_fileIdToCheckOutStatusMap;
                private readonly FolderPathAbsolute m_LocalPath;
                private readonly Func<IEnumerable<FileIteration>, string> m_determineCommonVaultPath;
                private string m_commonVaultPath;
                private Dictionary<long, FileOperation> m_fileOps;
                /// <summary>
                /// Set once population has finished; FileOpsManager.Clear checks it before
                /// harvesting checkout flags.
                /// </summary>
                private bool m_bDoneCalculating;

                /// <summary>
                /// Counts operations carrying the Download flag. Example: A with Download, B with
                /// Download|Checkout on a file not checked out, and C with Download|Checkout on a
                /// file already checked out give a DownloadCount of 3 and a CheckoutCount of 1.
                /// </summary>
                public int DownloadCount
                {
                    get
                    {
                        populateFileOpsIfNecessary_UnderLock();

                        return
                           m_fileOps.Count(kvp => kvp.Value.AcquisitionOption.HasFlag(AcquireFilesSettings.AcquisitionOption.Download));
                    }
                }

                /// <summary>
                /// Files already checked out are left out even when their option includes Checkout.
                /// </summary>
                public int CheckoutCount
                {
                    get
                    {
                        populateFileOpsIfNecessary_UnderLock();

                        return
                           m_fileOps.Count(kvp => !kvp.Value.File.IsCheckedOut && kvp.Value.AcquisitionOption.HasFlag(AcquireFilesSettings.AcquisitionOption.Checkout));
                    }
                }

                /// <summary>
                /// Returns null for an unknown id. A found operation without a usable local path
                /// gets one computed now; cloaked files get a null path again, so their path is
                /// recomputed on every call.
                /// </summary>
                public FileOperation GetFileOp(long fileIterationId)
                {
                    lock (m_syncObject)
                    {
                        populateFileOpsIfNecessary_UnderLock();

                        FileOperation fileOp = null;
                        m_fileOps.TryGetValue(fileIterationId, out fileOp);

                        // compute localpath lazily and 
                        if (fileOp != null && (fileOp.LocalPath == null || fileOp.LocalPath.FullPath == null))
                        {
                            CalculateLocalPath(fileOp);
                        }

                        return fileOp;
                    }
                }

                public IDictionary<long, FileOperation> FileOps
                {
                    get
                    {
                        populateFileOpsIfNecessary_UnderLock();

                        return m_fileOps;
                    }
                }

                public bool HasCompletedCalculating()
                {
                    return m_bDoneCalculating;
                }

                public FileOpsSnapshot(Connection connection, FilesManager.FilesSnapshot filesSnapshot, IDictionary<long, Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute>> initialEntityMasterIdToAcqOpAndLocalPathMap,
                    AcquireFilesSettings.AcquisitionOption defaultAcquisitionOption, AdjustAcquisitionOptionDelegate adjustAcquisitionOptionDelegate,
                    bool organizeFilesRelativeToCommonVaultRoot,
                    AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions forceOverwrite,
                    FolderPathAbsolute localPath, Func<IEnumerable<FileIteration>, string> determineCommonVaultPath, Dictionary<long, bool> fileIdToCheckOutStatusMap
                    )
                {
                    m_conn = connection;
                    m_filesSnapshot = filesSnapshot;
                    m_initialEntityMasterIdToAcqOpAndLocalPathMap = initialEntityMasterIdToAcqOpAndLocalPathMap;

                    m_defaultAcquisitionOption = defaultAcquisitionOption;
                    m_adjustAcquisitionOptionDelegate = adjustAcquisitionOptionDelegate;
                    m_bOrganizeFilesRelativeToCommonVaultRoot = organizeFilesRelativeToCommonVaultRoot;
                    m_overwriteOption = forceOverwrite;
                    m_LocalPath = localPath;
                    m_determineCommonVaultPath = determineCommonVaultPath;
                    m_fileIdToCheckOutStatusMap = fileIdToCheckOutStatusMap;
                }

                /// <summary>
                /// m_bDoneCalculating is set only on the path that actually populated: the early
                /// return leaves the whole method, so re-entrant calls made during population leave
                /// the flag untouched.
                /// </summary>
                private void populateFileOpsIfNecessary_UnderLock()
                {
                    lock (m_syncObject)
                    {
                        if (m_fileOps != null)
                            return;

                        populateFileOps();
                    }

                    m_bDoneCalculating = true;
                }

                private void populateFileOps()
                {
                    // Assigned before it is filled, so that the GetFileOp calls further down,
                    // which re-enter populateFileOpsIfNecessary_UnderLock on the same thread, see
                    // a non-null dictionary and return instead of recursing.
                    m_fileOps = new Dictionary<long, FileOperation>();

                    var files = m_filesSnapshot.FilesToAcquire;

                    foreach (var file in files)
                    {
                        var fileOp = new FileOperation(file);
                        Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute> fileAcqOpAndLocalPath;
                        // An explicit local path given for the file's master id is applied first,
                        // so such a file skips local path calculation below.
                        if (m_initialEntityMasterIdToAcqOpAndLocalPathMap.TryGetValue(file.EntityMasterId, out fileAcqOpAndLocalPath))
                        {
                            fileOp.LocalPath = fileAcqOpAndLocalPath.Item2;
                        }

                        m_fileOps.Add(file.EntityIterationId, fileOp);
                    }

                    // Files with no path object, or with one whose FullPath is null, need a local
                    // path calculated.
                    var filesThatRequirePathing = m_fileOps.Where(file => file.Value.LocalPath == null || file.Value.LocalPath.FullPath == null)
                        .Select(file => file.Value.File).ToArray();

                    // Vault paths are skipped only when overwrite is ForceOverwriteAll and every
                    // file already has a local path; with any other overwrite option they are
                    // computed even when no local path is needed.
                    if (m_overwriteOption != AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll ||
                        filesThatRequirePathing.Any())
                    {
                        computeVaultPaths();
                    }
                    
                    // Parent folders of all files are loaded first; then GetFileOp computes each
                    // missing local path.
                    if (filesThatRequirePathing.Any())
                    {
                        m_conn.FileManager.LoadParentFolders(files);

                        foreach (var fileThatRequiresPathing in filesThatRequirePathing)
                        {
                            GetFileOp(fileThatRequiresPathing.EntityIterationId);
                        }
                    }

                    // Options are assigned after the local paths because the option setter strips
                    // Download from a file whose local path is empty, which can only take effect
                    // once the path is set.
                    foreach (var op in m_fileOps.Values)
                    {
                        AcquireFilesSettings.AcquisitionOption acquisitionOption;

                        Tuple<AcquireFilesSettings.AcquisitionOption, FilePathAbsolute> entityAcqOpAndLocalPath;

                        // Base option: the explicit option given for this master id, otherwise the
                        // settings' default.
                        if (m_initialEntityMasterIdToAcqOpAndLocalPathMap.TryGetValue(op.File.EntityMasterId, out entityAcqOpAndLocalPath))
                        {
                            acquisitionOption = entityAcqOpAndLocalPath.Item1;
                        }
                        else
                        {
                            acquisitionOption = m_defaultAcquisitionOption;
                        }

                        bool checkOutStatus;
                        // A remembered checkout flag overrides only the Checkout bit of the base
                        // option and bypasses the option handlers. Example: a default of Download
                        // with a remembered true gives Download|Checkout; Download|Checkout with a
                        // remembered false gives Download.
                        if(m_fileIdToCheckOutStatusMap.TryGetValue(op.File.EntityIterationId, out checkOutStatus))
                        {
                            AcquireFilesSettings.AcquisitionOption newAcquisitionOption = acquisitionOption;
                            if(checkOutStatus)
                            {
                                newAcquisitionOption |= AcquireFilesSettings.AcquisitionOption.Checkout;
                            }
                            else
                            {
                                newAcquisitionOption &= ~AcquireFilesSettings.AcquisitionOption.Checkout;
                            }
                            op.AcquisitionOption = newAcquisitionOption;
                        }
                        else
                        {
                            SetAcquisitionOption(op, acquisitionOption);
                        }
                    }
                }
                
                /// <summary>
                /// Lets the captured handlers adjust the option through the ref parameter before it
                /// is stored; with several handlers, each sees the value left by the one before it.
                /// </summary>
                private void SetAcquisitionOption(FileOperation fileOp, AcquireFilesSettings.AcquisitionOption eAcquisitionOption)
                {
                    if (m_adjustAcquisitionOptionDelegate != null)
                    {
                        m_adjustAcquisitionOptionDelegate(fileOp, ref eAcquisitionOption);
                    }

                    fileOp.AcquisitionOption = eAcquisitionOption;
                }

                /// <summary>
                /// Reads the FullPath property of every file in one request, stores it as each
                /// operation's VaultPath, then asks the common-vault-path delegate for the folder
                /// they share; localPathFromVirtualPath uses both.
                /// </summary>
                private void computeVaultPaths()
                {
                    // create a list of one item, a propdef for fullpath.
                    var vaultPath = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("FullPath");

                    var vaultPathPropertyDef = new List<PropertyDefinition>();
                    vaultPathPropertyDef.Add(vaultPath);

                    var result = m_conn.PropertyManager.GetPropertyValues(m_fileOps.Values.Select(fileOp => fileOp.File), vaultPathPropertyDef, null);

                    // get values for the vaultpath propdef (our one element list above) from the IEntity->PropertyDefinition-
                    // >PropertyValue mapping
                    var propDict = result.GetValues(vaultPath);

                    // Values for entities that are not file iterations are skipped; operations are
                    // looked up by iteration id.
                    foreach (var propertyValue in propDict.Values)
                    {
                        // we only care about FileIteration,we can't display masters.
                        if (propertyValue.Entity is FileIteration)
                            m_fileOps[propertyValue.Entity.EntityIterationId].VaultPath = propertyValue.Value as string;
                    }

                    m_commonVaultPath = m_determineCommonVaultPath(m_fileOps.Values.Select(fileOp => fileOp.File));
                }

                /// <summary>
                /// Maps a vault path to a path under localRoot. Inside the common root, a file
                /// keeps its folder layout below that root or is placed flat by file name,
                /// depending on m_bOrganizeFilesRelativeToCommonVaultRoot; outside it, the whole
                /// vault path is appended and fileOutOfScope is set. Example on Windows: vault
                /// '$/Designs/Proj/a.ipt', root '$/Designs' and local 'C:\Work' give
                /// 'C:\Work\Proj\a.ipt' when organizing and 'C:\Work\a.ipt' when flat.
                /// </summary>
                private FilePathAbsolute localPathFromVirtualPath(string vaultFilePath, string commonVaultRoot, FolderPathAbsolute localRoot, out bool fileOutOfScope)
                {
                    var localPath = string.Empty;

                    if (!string.IsNullOrEmpty(vaultFilePath) && vaultFilePath.StartsWith(commonVaultRoot))
                    {
                        if (m_bOrganizeFilesRelativeToCommonVaultRoot)
                        {
                            // Skips the root and the separator after it unless the root already
                            // ends in one: root '$/Designs' is 9 characters, so the kept part
                            // starts at index 10. Vault separators '/' then become the platform
                            // separator.
                            int beginIndex = commonVaultRoot.EndsWith(Path.AltDirectorySeparatorChar.ToString()) ? commonVaultRoot.Length : commonVaultRoot.Length + 1;
                            localPath = vaultFilePath.Remove(0, beginIndex);
                            localPath = localPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        }
                        else
                        {
                            // A name is taken only after a separator beyond index 0; otherwise
                            // localPath stays empty and the result is the local root followed by a
                            // separator.
                            var lastDelimeterIndex = vaultFilePath.LastIndexOf(Path.AltDirectorySeparatorChar);
                            if (lastDelimeterIndex > 0)
                                localPath = vaultFilePath.Substring(lastDelimeterIndex + 1);
                        }

                        fileOutOfScope = false;
                    }
                    else
                    {
                        // An empty or null vault path also lands here; string concatenation below
                        // treats null as empty.
                        localPath = vaultFilePath;
                        fileOutOfScope = true;
                    }

                    // Joins root and relative part with exactly one separator between them.
                    if (localRoot.FullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        localPath = localRoot.FullPath + localPath;
                    else
                        localPath = localRoot.FullPath + Path.DirectorySeparatorChar + localPath;

                    return new FilePathAbsolute(localPath);
                }

                /// <summary>
                /// Cloaked files get no local path. With a local root set, the path comes from the
                /// vault path and the common vault root; without one, the file's working-folder
                /// location is used.
                /// </summary>
                private void CalculateLocalPath(FileOperation op)
                {
                    if (op.File.IsCloaked)
                    {
                        op.LocalPath = null;
                        return;
                    }

                    if (m_LocalPath != null)
                    {
                        // A vault path without the root prefix is replaced by the file's name, so
                        // the file ends up directly under the local root.
                        var vaultFilePath = op.VaultPath;

                        // If it is not a root then it's a working folder file, so use the file name
                        if (!vaultFilePath.StartsWith(ROOT_DIR))
                            vaultFilePath = op.File.EntityName;

                        bool fileOutOfScope;
                        op.LocalPath = localPathFromVirtualPath(vaultFilePath, m_commonVaultPath, m_LocalPath, out fileOutOfScope);
                        op.FileOutOfScope = fileOutOfScope;
                    }
                    else
                    {
                        IWorkingFoldersManagerInternal workingFoldersManager = m_conn.WorkingFoldersManagerInternal;
                        op.LocalPath = workingFoldersManager.GetPathOfFileInWorkingFolder_Internal(op.File);
                    }
                }
            }

            #endregion
        }

        #endregion

        #region FileOperation

        /// <summary>
        /// Mutable per-file operation handed out through the snapshots. Assigning an option to a
        /// cloaked file stores NoAction, and a file whose local path is empty loses the Download
        /// flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private class FileOperation : IFileAcquisitionOperationWithVaultPath
        {
            private FilePathAbsolute m_localPath;
            private AcquireFilesSettings.AcquisitionOption m_acquisitionOption;

            /// <summary>
            /// New operations start with Download; populateFileOps sets the final option
            /// afterwards.
            /// </summary>
            public FileOperation(FileIteration file)
            {
                File = file;
                m_acquisitionOption = AcquireFilesSettings.AcquisitionOption.Download;
            }

            public FileIteration File { get; private set; }

            public FilePathAbsolute LocalPath
            {
                get { return m_localPath; }
                // Setting an empty path after the option also removes Download from the stored
                // option, so the empty-path rule holds whichever of the two is set last.
                internal set
                {
                    m_localPath = value;

                    // if the path is empty, default to no action.
                    // a local path with no path is nonsensical.  This occurs
                    // in the working folder download at root case.
                    if (m_localPath != null && m_localPath.FullPath == string.Empty)
                        m_acquisitionOption &= ~AcquireFilesSettings.AcquisitionOption.Download;
                }
            }

            public bool FileOutOfScope { get; internal set; }
            public string VaultPath { get; internal set; }

            public AcquireFilesSettings.AcquisitionOption AcquisitionOption
            {
                get
                {
                    return m_acquisitionOption;
                }
                internal set
                {
                    // Cloaked files ignore any requested option.
                    if (File.IsCloaked)
                    {
                        m_acquisitionOption = AcquireFilesSettings.AcquisitionOption.NoAction;
                        return;
                    }

                    // if the path is empty, default to no action.
                    // a local path with no path is nonsensical.  This occurs
                    // in the working folder download at root case.
                    if (m_localPath != null && m_localPath.FullPath == string.Empty)
                        value &= ~AcquireFilesSettings.AcquisitionOption.Download;

                    m_acquisitionOption = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the stages upstream first, because each stage's constructor needs the one before
        /// it and subscribes to its events there. All stages share m_syncObject.
        /// </summary>
        private AcquireFilesModel(AcquireFilesSettings settings)
        {
            m_settings = settings;
            
            // initial entities manager
            m_initialEntitiesManager = new InitialEntitiesManager(m_settings, m_syncObject);

            // manages FileIds known directly from input
            m_initialFileIdManager = new InitialFileIdsManager(m_settings, m_initialEntitiesManager, m_syncObject);

            // gets links for fileids found
            m_initialFileIdsWithLinksManager = new InitialFileIdsWithLinksManager(m_settings, m_initialEntitiesManager, m_initialFileIdManager, m_syncObject);

            // gets expanded set of fileids found via links + relationships
            m_relatedFileIdManager = new RelatedFileIdsManager(m_settings, m_initialFileIdsWithLinksManager, m_syncObject);

            // gets Files for ids
            m_filesManager = new FilesManager(m_settings, m_initialEntitiesManager, m_relatedFileIdManager, m_syncObject);

            // gets operations for files
            m_fileOpsManager = new FileOpsManager(m_settings, m_initialEntitiesManager, m_filesManager, m_syncObject);

            // Model-level notifications: clearing the operations announces both count properties,
            // and clearing the files raises FilesToAcquireChanged.
            m_fileOpsManager.OnFileOpsCleared += m_fileOpsManager_OnFileOpsCleared;
            m_filesManager.OnFilesCleared += m_filesManager_OnFilesCleared;

            // handle propagating changed okay.
            m_initialEntitiesManager.OnInitialEntitiesChanged += clearSnapshot;

            // clearSnapshot is hooked to every stage's event, so a change at any stage drops the
            // composite snapshot and the next GetSnapshot rebuilds it from the stages' current
            // snapshots.
            m_initialFileIdManager.OnInitialFileIdsChanged += clearSnapshot;

            m_initialFileIdsWithLinksManager.OnInitialFileIdsWithLinksChange += clearSnapshot;

            m_relatedFileIdManager.OnRelatedFileIdsCleared += clearSnapshot;

            m_filesManager.OnFilesCleared += clearSnapshot;

            m_fileOpsManager.OnFileOpsCleared += clearSnapshot;
        }

        private void m_fileOpsManager_OnFileOpsCleared(object sender, EventArgs e)
        {
            firePropertyChangedEvent(CheckOutCountProperty);
            firePropertyChangedEvent(DownloadCountProperty);
        }

        private void m_filesManager_OnFilesCleared(object sender, EventArgs e)
        {
            fireFilesToAcquireChanged();
        }

        /// <summary>
        /// Only drops the reference; the stage snapshots themselves are cleared by their own
        /// managers.
        /// </summary>
        private void clearSnapshot(object sender, EventArgs e)
        {
            lock (m_syncObject)
            {
                m_acquireFilesModelSnapshot = null;
            }
        }

        private void fireFilesToAcquireChanged()
        {
            var evtHandler = FilesToAcquireChanged;
            if (evtHandler != null)
                evtHandler(this, EventArgs.Empty);
        }

        private void firePropertyChangedEvent(string propertyName)
        {
            var evtHandler = PropertyChanged;
            if (evtHandler != null)
                evtHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the cached composite or assembles one from all six managers under the shared
        /// lock. Each manager's GetSnapshot reuses the cached upstream snapshots, so the six parts
        /// refer to one another consistently. Assembly is cheap; the server work happens when the
        /// parts are first read.
        /// </summary>
        public IAcquireFilesModelSnapshot GetSnapshot()
        {
            lock (m_syncObject)
            {
                if (m_acquireFilesModelSnapshot != null)
                    return m_acquireFilesModelSnapshot;

                m_acquireFilesModelSnapshot = new AcquireFilesModelSnapshot(m_initialEntitiesManager.GetSnapshot(),
                    m_initialFileIdManager.GetSnapshot(), m_initialFileIdsWithLinksManager.GetSnapshot(),
                    m_relatedFileIdManager.GetSnapshot(), m_filesManager.GetSnapshot(),
                    m_fileOpsManager.GetSnapshot());
                return m_acquireFilesModelSnapshot;
            }
        }

        /// <summary>
        /// Each of these methods fetches the current composite on its own, so two calls in a row
        /// can read different snapshots if something changed between them; callers needing
        /// consistent results should keep one GetSnapshot result.
        /// </summary>
        public IEnumerable<IEntity> GetInitialEntitiesToAcquire()
        {
            return GetSnapshot().GetInitialEntitiesToAcquire();
        }

        public IEnumerable<long> GetInitialFileIds()
        {
            return GetSnapshot().GetInitialFileIds();
        }

        public IEnumerable<long> GetInitialFileIdsWithLinks()
        {
            return GetSnapshot().GetInitialFileIdsWithLinks();
        }

        public IEnumerable<long> GetFileIdsToAcquire()
        {
            return GetSnapshot().GetFileIdsToAcquire();
        }

        public IEnumerable<FileAssocLite> GetFileRelationships()
        {
            return GetSnapshot().GetFileRelationships();
        }

        public ILookup<long, FileAssocLite> GetIdToFileRelationshipsLookup()
        {
            return GetSnapshot().GetIdToFileRelationshipsLookup();
        }

        public IEnumerable<FileIteration> GetFilesToAcquire()
        {
            return GetSnapshot().GetFilesToAcquire();
        }

        public IEnumerable<IFileAcquisitionOperation> GetFileOperations()
        {
            return GetSnapshot().GetFileOperations();
        }

        public IEnumerable<FileIteration> GetAllFileIterationsToAcquire()
        {
            return GetSnapshot().GetAllFileIterationsToAcquire();
        }

        /// <summary>
        /// Returns null when the file is not among the operations.
        /// </summary>
        public IFileAcquisitionOperation GetFileOperation(FileIteration file)
        {
            return GetSnapshot().GetFileOperation(file);
        }

        public IFileAcquisitionOperation GetFileOperation(long fileIterationId)
        {
            return GetSnapshot().GetFileOperation(fileIterationId);
        }

        /// <summary>
        /// Replaces the chosen entity with the same master id and throws InvalidOperationException
        /// if none was added. An actual change of iteration clears every later stage.
        /// </summary>
        public void ChangeEntityVersionToAcquire(IEntity entity)
        {
            m_initialEntitiesManager.ChangeEntityVersionToDownload(entity);
        }

        /// <summary>
        /// Reading a count runs the whole pipeline if it has not run yet.
        /// </summary>
        public int GetDownloadCount()
        {
            return GetSnapshot().GetDownloadCount();
        }

        public int GetCheckoutCount()
        {
            return GetSnapshot().GetCheckoutCount();
        }

        /// <summary>
        /// Lets OnAcquisitionOptionChanged handlers adjust the requested option through ref, then
        /// stores it on the operation. The operation is changed in place in the current snapshot;
        /// no stage is cleared and no property change is raised here.
        /// </summary>
        public void SetFileAcquisitionOption(IFileAcquisitionOperation fileOp, AcquireFilesSettings.AcquisitionOption option)
        {
            var eventHandler = OnAcquisitionOptionChanged;

            if (eventHandler != null)
                eventHandler(fileOp, ref option);

            // Operations of other types are passed to the handlers but not updated.
            var fileOpInternal = fileOp as FileOperation;
            if (fileOpInternal != null)
                fileOpInternal.AcquisitionOption = option;
        }

        /// <summary>
        /// Applies the path in place; an empty path removes Download from the operation.
        /// </summary>
        public void SetFileLocalPath(IFileAcquisitionOperation fileOp, FilePathAbsolute localPath)
        {
            var fileOpInternal = fileOp as FileOperation;
            if (fileOpInternal != null)
                fileOpInternal.LocalPath = localPath;
        }

        /// <summary>
        /// Sets or clears only the Checkout bit of each listed file's option, running each change
        /// through SetFileAcquisitionOption so the handlers see it; ids with no operation are
        /// skipped.
        /// </summary>
        public void SetCheckout(bool checkout, IEnumerable<long> fileIds)
        {
            var snapshot = GetSnapshot();
            foreach (var fileId in fileIds)
            {
                var op = snapshot.GetFileOperation(fileId);
                if (op != null)
                {
                    var opt = op.AcquisitionOption;
                    if (checkout)
                        opt |= AcquireFilesSettings.AcquisitionOption.Checkout;
                    else
                        opt &= ~AcquireFilesSettings.AcquisitionOption.Checkout;
                    SetFileAcquisitionOption(op, opt);
                }
            }

            // CheckOutCount is announced whenever the id list is non-empty, even if no id matched
            // an operation. Count enumerates fileIds again, which for the entity overload re-runs
            // its projection.
            if (fileIds.Count() > 0)
                firePropertyChangedEvent(CheckOutCountProperty);
        }

        /// <summary>
        /// Converts the entities to their iteration ids and defers to the id overload.
        /// </summary>
        public void SetCheckout(bool checkout, IEnumerable<IEntity> entities)
        {
            var fileIds = entities.Select(e => e.EntityIterationId);
            SetCheckout(checkout, fileIds);
        }

        /// <summary>
        /// Entry points that add to the first stage and thereby clear every later stage.
        /// </summary>
        internal void AddEntityToAcquire(IEntity entity)
        {
            m_initialEntitiesManager.AddEntityToAcquire(entity);
        }

        internal void AddEntityToAcquire(FileIteration file,
            AcquireFilesSettings.AcquisitionOption acquisitionOp, FilePathAbsolute localPath = null)
        {
            m_initialEntitiesManager.AddEntityToAcquire(file, acquisitionOp, localPath);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler FilesToAcquireChanged;

        /// <summary>
        /// Signature for option handlers; the option is passed by ref so a handler can change what
        /// gets stored.
        /// </summary>
        public delegate void AdjustAcquisitionOptionDelegate(IFileAcquisitionOperation fileOp, ref AcquireFilesSettings.AcquisitionOption acquisitionOption);

        /// <summary>
        /// Read in two places: by SetFileAcquisitionOption at each call, and by FileOpsManager,
        /// which hands its current handlers to each new operations snapshot.
        /// </summary>
        public event AdjustAcquisitionOptionDelegate OnAcquisitionOptionChanged;

        /// <summary>
        /// Minimal id-plus-class record used while flattening. Equality and hash use only ID, so a
        /// set holding entities of different classes keeps one entry per id.
        /// </summary>
        private class Entity
        {
            public long ID { get; private set; }
            public string EntityClassID { get; private set; }

            /// <summary>
            /// Takes the iteration id and the class id, not the server class id.
            /// </summary>
            public Entity(IEntity entity)
            {
                ID = entity.EntityIterationId;
                EntityClassID = entity.EntityClass.Id;
            }

            public Entity(long id, string eclassId)
            {
                ID = id;
                EntityClassID = eclassId;
            }

            public override bool Equals(object obj)
            {
                var other = obj as Entity;

                if (other == null)
                    return false;

                return other.ID == ID;
            }

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }

            /// <summary>
            /// Ids in the input's enumeration order.
            /// </summary>
            public static long[] GetIds(IEnumerable<Entity> entities)
            {
                List<long> ids = new List<long>();
                foreach (var entity in entities)
                {
                    ids.Add(entity.ID);
                }

                return ids.ToArray();
            }
        }

        /// <summary>
        /// Read-only view of one pass through the pipeline; each getter reads one stage and may
        /// trigger that stage's computation, and its upstream stages', on first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public interface IAcquireFilesModelSnapshot
        {
            IFileRelationshipGatheringSettingsReadOnly GetFileRelationshipGatheringSettings();
            IEnumerable<IEntity> GetInitialEntitiesToAcquire();
            IEnumerable<long> GetInitialFileIds();
            IEnumerable<long> GetInitialFileIdsWithLinks();
            IEnumerable<long> GetFileIdsToAcquire();
            IEnumerable<FileAssocLite> GetFileRelationships();
            ILookup<long, FileAssocLite> GetIdToFileRelationshipsLookup();
            IEnumerable<FileIteration> GetFilesToAcquire();
            IEnumerable<IFileAcquisitionOperation> GetFileOperations();
            IEnumerable<FileIteration> GetAllFileIterationsToAcquire();
            IFileAcquisitionOperation GetFileOperation(FileIteration file);
            IFileAcquisitionOperation GetFileOperation(long fileIterationId);
            int GetDownloadCount();
            int GetCheckoutCount();
        }

        #region Snapshot

        /// <summary>
        /// Holds the six stage snapshots taken together and forwards each getter to the stage that
        /// owns the data.
        /// </summary>
        private class AcquireFilesModelSnapshot : IAcquireFilesModelSnapshot
        {
            private readonly InitialEntitiesManager.InitialEntitiesSnapshot m_initialEntitiesSnapshot;
            private readonly InitialFileIdsManager.InitialFileIdSnapshot m_initialFileIdsSnapshot;
            private readonly InitialFileIdsWithLinksManager.InitialFileIdsWithLinksSnapshot m_initialFileIdsWithLinksSnapshot;
            private readonly RelatedFileIdsManager.RelatedFileIdsSnapshot m_relatedFileIdsSnapshot;
            private readonly FilesManager.FilesSnapshot m_filesSnapshot;
            private readonly FileOpsManager.FileOpsSnapshot m_fileOpsSnapshot;

            public AcquireFilesModelSnapshot(InitialEntitiesManager.InitialEntitiesSnapshot initialEntitiesSnapshot, InitialFileIdsManager.InitialFileIdSnapshot initialFileIdsSnapshot, InitialFileIdsWithLinksManager.InitialFileIdsWithLinksSnapshot initialFileIdsWithLinksSnapshot, RelatedFileIdsManager.RelatedFileIdsSnapshot relatedFileIdsSnapshot, FilesManager.FilesSnapshot filesSnapshot, FileOpsManager.FileOpsSnapshot fileOpsSnapshot)
            {
                m_initialEntitiesSnapshot = initialEntitiesSnapshot;
                m_initialFileIdsSnapshot = initialFileIdsSnapshot;
                m_initialFileIdsWithLinksSnapshot = initialFileIdsWithLinksSnapshot;
                m_relatedFileIdsSnapshot = relatedFileIdsSnapshot;
                m_filesSnapshot = filesSnapshot;
                m_fileOpsSnapshot = fileOpsSnapshot;
            }

            public IFileRelationshipGatheringSettingsReadOnly GetFileRelationshipGatheringSettings()
            {
                return m_relatedFileIdsSnapshot.FileRelationshipGatheringSettings;
            }

            public IEnumerable<IEntity> GetInitialEntitiesToAcquire()
            {
                return m_initialEntitiesSnapshot.InitialEntitiesToAcquire;
            }

            public IEnumerable<long> GetInitialFileIds()
            {
                return m_initialFileIdsSnapshot.InitialFileIds;
            }

            public IEnumerable<long> GetInitialFileIdsWithLinks()
            {
                return m_initialFileIdsWithLinksSnapshot.InitialFileIdsWithLinks;
            }

            public IEnumerable<long> GetFileIdsToAcquire()
            {
                return m_relatedFileIdsSnapshot.AllFileIds;
            }

            public IEnumerable<FileAssocLite> GetFileRelationships()
            {
                return m_relatedFileIdsSnapshot.FileRelationshipsById;
            }

            public ILookup<long, FileAssocLite> GetIdToFileRelationshipsLookup()
            {
                return m_relatedFileIdsSnapshot.IdToFileRelationshipsLookup;
            }

            public IEnumerable<FileIteration> GetFilesToAcquire()
            {
                return m_filesSnapshot.FilesToAcquire;
            }

            /// <summary>
            /// Returns the live values of the operations dictionary; the operations in it can still
            /// change through SetFileAcquisitionOption, SetFileLocalPath or SetCheckout.
            /// </summary>
            public IEnumerable<IFileAcquisitionOperation> GetFileOperations()
            {
                return m_fileOpsSnapshot.FileOps.Values;
            }

            public IEnumerable<FileIteration> GetAllFileIterationsToAcquire()
            {
                return m_filesSnapshot.AllFileIterations;
            }

            /// <summary>
            /// Looks up by iteration id and may compute a local path that is not yet set.
            /// </summary>
            public IFileAcquisitionOperation GetFileOperation(FileIteration file)
            {
                return m_fileOpsSnapshot.GetFileOp(file.EntityIterationId);
            }

            public IFileAcquisitionOperation GetFileOperation(long fileIterationId)
            {
                return m_fileOpsSnapshot.GetFileOp(fileIterationId);
            }

            /// <summary>
            /// Both counts are recalculated on each call from the current operations, so they
            /// reflect option changes made in place.
            /// </summary>
            public int GetDownloadCount()
            {
                return m_fileOpsSnapshot.DownloadCount;
            }

            public int GetCheckoutCount()
            {
                return m_fileOpsSnapshot.CheckoutCount;
            }
        }

        #endregion
    }
}
