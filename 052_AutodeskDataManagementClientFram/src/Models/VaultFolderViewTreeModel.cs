/*
 * Builds an in-memory tree of Vault folders and files from a flat set of file iterations, for
 * display in a tree view. LoadFiles gathers each file's parent folder and every ancestor folder
 * into a LoadData snapshot, fetching ancestors in one batched call by path, and links each node to
 * its parent container. The snapshot is then swapped in on an optional event scheduler and
 * RootContentChanged is raised; SetContentLoading swaps in an empty snapshot and raises
 * ContentLoading instead. Files whose folder path does not start with "$" are grouped under one
 * inaccessible header node. Root, child, expand and parent queries all read whichever snapshot is
 * current, and fast folder properties are fetched per child request using definitions stored
 * between BeginGetChildren and EndGetChildren.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    /// <summary>
    /// Subclasses choose where events are raised by overriding GetEventTaskScheduler and
    /// GetEventSynchronizationContext; the tree structure itself comes entirely from the current
    /// LoadData.
    /// </summary>
    internal abstract class VaultFolderViewTreeModel : IVaultTreeModel
    {
        #region Properties

        public event EventHandler ContentLoading;
        public event EventHandler RootContentChanged;

        private readonly Connection m_conn;
        /// <summary>
        /// Keyed by request id: BeginGetChildren adds an entry, EndGetChildren removes it, and
        /// GetChildren reads it in between to decide which folder properties to fetch.
        /// </summary>
        private readonly Dictionary<Guid, PropertyDefinitionDictionary> m_visiblePropDefs = new Dictionary<Guid, PropertyDefinitionDictionary>();
        /// <summary>
        /// Used only to push the icon of the inaccessible header node into the caller's property
        /// values, since that node has no server-side properties.
        /// </summary>
        private readonly PropertyDefinition m_entityIconPropDef;
        /// <summary>
        /// Replaced as a whole, never edited in place, so each query sees one complete graph,
        /// either the old one or the new one.
        /// </summary>
        private LoadData m_loadData = s_EmptyLoadData;

        #endregion

        #region Constructor(s)

        public VaultFolderViewTreeModel(Connection conn)
        {
            m_conn = conn;
            m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
        }

        #endregion

        #region Methods

        /// <summary>
        /// With no scheduler from the subclass, the reset and the event run synchronously on the
        /// calling thread.
        /// </summary>
        public void SetContentLoading()
        {
            var scheduler = GetEventTaskScheduler();
            if (scheduler != null)
            {
                var context = GetEventSynchronizationContext();
                Task.Factory.StartNew_UsingSyncContextWorkaround(() => ContentLoading_OnEventTaskScheduler(), CancellationToken.None, TaskCreationOptions.None, scheduler, context);
            }
            else
            {
                ContentLoading_OnEventTaskScheduler();
            }
        }


        /// <summary>
        /// The snapshot, including its server calls, is built on the calling thread; only the swap
        /// and the event are marshalled to the scheduler. Passing the token to StartNew also lets a
        /// token cancelled before the task starts prevent the swap.
        /// </summary>
        public void LoadFiles(IEnumerable<FileIteration> files, CancellationToken cancellationToken)
        {
            var loadData = new LoadData(m_conn, files);

            var scheduler = GetEventTaskScheduler();
            if (scheduler != null)
            {
                var context = GetEventSynchronizationContext();
                Task.Factory.StartNew_UsingSyncContextWorkaround(() => LoadFiles_OnEventTaskScheduler(loadData, cancellationToken), cancellationToken, TaskCreationOptions.None, scheduler, context);
            }
            else
            {
                LoadFiles_OnEventTaskScheduler(loadData, cancellationToken);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A node that is not a container, or a container with no recorded contents, yields an
        /// empty sequence. Otherwise the snapshot's own set is returned.
        /// </summary>
        protected IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData nodeData)
        {
            var container = nodeData as IContainerNodeData;
            if (container == null) return Enumerable.Empty<IVaultTreeNodeData>();

            HashSet<IVaultTreeNodeData> children;
            if (!m_loadData.ContainerContents.TryGetValue(container, out children))
                return Enumerable.Empty<IVaultTreeNodeData>();

            return children;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Yields the direct children first, then each child's descendants in turn; the nested
        /// lookups are deferred until the result is enumerated.
        /// </summary>
        protected IEnumerable<IVaultTreeNodeData> GetChildrenRecursively(IVaultTreeNodeData nodeData)
        {
            var children = GetChildren(nodeData);
            var recurse = children.SelectMany(n => GetChildrenRecursively(n));
            var final = children.Concat(recurse);
            return final;
        }

        /// <summary>
        /// Folder nodes are found by their entity; the inaccessible header is matched separately
        /// because it is not stored in the folder map. Any other entity throws.
        /// </summary>
        protected IVaultTreeNodeData GetNodeDataForContainer(IEntity entity)
        {
            var map = m_loadData.FolderToNodeData;
            if (map.ContainsKey(entity))
                return map[entity];

            var accessible = m_loadData.InaccessibleHeaderNodeData;
            if (accessible != null && accessible.Entity == entity)
                return accessible;

            throw new InvalidOperationException("Unknown container");
        }

        /// <summary>
        /// Null means events are raised inline on the caller's thread.
        /// </summary>
        protected virtual TaskScheduler GetEventTaskScheduler()
        {
            return null;
        }

        protected virtual SynchronizationContext GetEventSynchronizationContext()
        {
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null both for top-level nodes and for nodes unknown to the current snapshot,
        /// which ends the walk in GetParentNodesRecursively.
        /// </summary>
        private IVaultTreeNodeData GetParentNode(IVaultTreeNodeData nodeData)
        {
            var map = m_loadData.NodeDataToParentContainerNodeData;
            if (!map.ContainsKey(nodeData))
                return null;

            return map[nodeData];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Yields the nearest parent first and excludes the node itself. For a file in $/A/B it
        /// yields the nodes for $/A/B, $/A and $.
        /// </summary>
        protected IEnumerable<IVaultTreeNodeData> GetParentNodesRecursively(IVaultTreeNodeData nodeData)
        {
            var node = nodeData;
            while (true)
            {
                node = GetParentNode(node);
                if (node == null)
                    break;

                yield return node;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns at most two roots: the "$" folder node, present when some file lies under the
        /// root, and the inaccessible header. With the empty snapshot the list is empty.
        /// </summary>
        public IEnumerable<IVaultTreeNodeData> GetRootNodeDatas(PropertyValues cheapProperties)
        {
            var roots = new List<IVaultTreeNodeData>();

            FolderTreeNodeData node;
            var map = m_loadData.PathToFolderMap;
            if (map.TryGetValue(RootFolderPath, out node))
                roots.Add(node);

            var inaccessible = m_loadData.InaccessibleHeaderNodeData;
            if (inaccessible != null)
            {
                roots.Add(inaccessible);

                // The header's icon is supplied here because no property lookup on the server can
                // provide it.
                cheapProperties.SetValue(inaccessible.Entity, m_entityIconPropDef, inaccessible.ImageInfo);
            }

            return roots;
        }

        #endregion

        #region Constants

        private const string RootFolderPath = "$";

        #endregion

        #region IVaultTreeModel implementation

        /// <summary>
        /// True only for containers that have recorded contents; files and unknown nodes give
        /// false. It never returns null.
        /// </summary>
        public bool? CanExpand(IVaultTreeNodeData node)
        {
            var container = node as VaultFolderViewTreeModel.IContainerNodeData;
            return (container != null) && m_loadData.ContainerContents.ContainsKey(container);
        }

        /// <summary>
        /// A repeated request id overwrites the earlier definitions.
        /// </summary>
        public void BeginGetChildren(IVaultTreeNodeData node, int depth, Guid requestId, PropertyDefinitionDictionary visiblePropDefs)
        {
            m_visiblePropDefs[requestId] = visiblePropDefs;
        }

        public void EndGetChildren(IVaultTreeNodeData node, Guid requestId)
        {
            if (m_visiblePropDefs.ContainsKey(requestId))
                m_visiblePropDefs.Remove(requestId);
        }

        /// <summary>
        /// Children come from the snapshot; in addition, visible properties whose retrieval for
        /// "FLDR" is Fast are fetched for all children in one batched call and copied into
        /// cheapProperties. Slower properties are not fetched here.
        /// </summary>
        public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData nodeData, Guid requestId, PropertyValues cheapProperties)
        {
            var children = GetChildren(nodeData);
            // Deferred projection over the child set, enumerated again by Any, by the property
            // query and by the copy loop.
            var entities = children.Select(n => n.Entity);

            PropertyValues folderProperties = null;

            if (m_visiblePropDefs.ContainsKey(requestId))
            {
                var folderVisibleProperties = new List<PropertyDefinition>(); 
                foreach (var propDef in m_visiblePropDefs[requestId].Values)
                {
                    if(propDef.GetRetrievalAlgorithm("FLDR") == PropertyDefinition.ERetrievalAlgorithm.Fast)
                        folderVisibleProperties.Add(propDef); 
                }
                // Skips the server call when no fast property is visible or the node has no
                // children.
                if (folderVisibleProperties.Count > 0 && entities.Any()) 
                    folderProperties = m_conn.PropertyManager.GetPropertyValues(entities, folderVisibleProperties, null); 
            }
            
            if(folderProperties != null)
            {
                foreach (var entity in entities)
                {
                    foreach (var pv in folderProperties.GetValues(entity).Values)
                        cheapProperties.SetValue(pv);
                }
            }

            return children;
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// A cancellation seen here throws OperationCanceledException before the swap, so the
        /// previous snapshot and the tree stay as they were.
        /// </summary>
        private void LoadFiles_OnEventTaskScheduler(LoadData loadData, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            m_loadData = loadData;

            var handler = RootContentChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clearing the snapshot first means queries made by ContentLoading handlers see an empty
        /// tree.
        /// </summary>
        private void ContentLoading_OnEventTaskScheduler()
        {
            m_loadData = s_EmptyLoadData;

            var handler = ContentLoading;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Shared by every instance; only the second constructor fills a LoadData, so this one
        /// stays empty.
        /// </summary>
        private static readonly LoadData s_EmptyLoadData = new LoadData();

        #endregion

        #region Inner Types

        /// <summary>
        /// One immutable-after-construction snapshot of the tree: node lookups by folder entity and
        /// by path, each container's contents, and each node's parent container.
        /// </summary>
        private class LoadData
        {
            #region Constructor(s)

            public LoadData()
            {
            }

            public LoadData(Connection conn, IEnumerable<FileIteration> files)
            {
                conn.FileManager.LoadParentFolders(files);

                // Cache all root folder ancestors to look me up later, this is required since in the constructor below 
                // may load the IContainerNodeData via the IContainerNodeData.Parent property and the last thing we 
                // want is to call the server 100 times due to 100 files being returned from the server

                var recursePaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                // Direct parent containers of the files; the final loop links each of them upward
                // to its ancestors.
                var allContainers = new HashSet<IContainerNodeData>();

                // Find which folders will be heading up the folder chain to resolve

                foreach (var file in files)
                {
                    var folder = file.Parent;
                    var path = folder.FullName;

                    // For a file outside "$" this returns the shared inaccessible header, so all
                    // such files become its children.
                    var container = GetOrCreateContainerNodeData(folder, path);

                    allContainers.Add(container);

                    // Store the node -> folder pair

                    var child = new FileTreeNodeData(file);
                    // The file node becomes a child of its folder's container.
                    addContainerContent(container, child);

                    // Find all recursive parents of this item

                    var paths = container.GetPathsToRoot();
                    foreach (var ancestor in paths)
                        recursePaths.Add(ancestor);
                }

                // Now lets walk up all the recursion paths and get the folder info for all of them

                if (recursePaths.Count > 0)
                {
                    var recurseArray = recursePaths.ToArray();
                    // A single request for all ancestor paths; results are paired with paths by
                    // array index, so both arrays must stay in the same order.
                    var folderInfos = conn.GetWebServiceManagerOrThrow().DocumentService.GetFoldersByPaths(recurseArray);

                    // Sanity check

                    if (recurseArray.Length == folderInfos.Length)
                    {
                        // When the counts differ, no folder from the response is used.
                        for (var i = 0; i < folderInfos.Length; i++)
                        {
                            var folder = folderInfos[i];
                            var path = recurseArray[i];

                            var @object = new Folder(conn, folder);
                            // Registers a path-to-node entry for each ancestor so the linking loop
                            // below can find it by path.
                            GetOrCreateContainerNodeData(@object, path);
                        }
                    }
                }

                foreach (var container in allContainers)
                {
                    // Empty for the inaccessible header, so the header is never linked under a
                    // folder and stays a root.
                    var paths = container.GetPathsToRoot();
                    var child = container;

                    // Walks the paths in order, adding the current child under the node registered
                    // for each path, then moving up to that node.
                    foreach (var ancestor in paths)
                    {
                        var parent = m_pathToFolderMap[ancestor];
                        addContainerContent(parent, child);
                        child = parent;
                    }
                }
            }

            #endregion

            #region Properties

            public Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> ContainerContents { get { return m_containerContents; } }

            public Dictionary<IEntity, FolderTreeNodeData> FolderToNodeData { get { return m_folderToNodeData; } }

            public InaccessibleHeaderNodeData InaccessibleHeaderNodeData { get { return m_inaccessibleHeaderNodeData; } }

            public Dictionary<IVaultTreeNodeData, IContainerNodeData> NodeDataToParentContainerNodeData { get { return m_nodeDataToParentContainerNodeData; } }

            public Dictionary<string, FolderTreeNodeData> PathToFolderMap { get { return m_pathToFolderMap; } }

            #endregion

            #region Methods

            /// <summary>
            /// Every folder whose path does not start with "$" maps to one shared header node,
            /// created on first need. Otherwise there is one node per folder entity, and the path
            /// map records the path under which it was first created.
            /// </summary>
            private IContainerNodeData GetOrCreateContainerNodeData(Folder folder, string path)
            {
                // Create a folder node for this folder if required

                if (!path.StartsWith(RootFolderPath))
                {
                    if (m_inaccessibleHeaderNodeData == null)
                        m_inaccessibleHeaderNodeData = new InaccessibleHeaderNodeData();

                    return m_inaccessibleHeaderNodeData;
                }
                else
                {
                    if (!m_folderToNodeData.ContainsKey(folder))
                    {
                        var node = new FolderTreeNodeData(folder);

                        m_folderToNodeData[folder] = node;
                        m_pathToFolderMap[path] = node;
                    }

                    return m_folderToNodeData[folder];
                }
            }

            /// <summary>
            /// The set ignores a repeated child, while the parent map keeps the last container
            /// given for that child.
            /// </summary>
            private void addContainerContent(IContainerNodeData container, IVaultTreeNodeData content)
            {
                HashSet<IVaultTreeNodeData> inner = null;
                if (!m_containerContents.TryGetValue(container, out inner))
                {
                    inner = new HashSet<IVaultTreeNodeData>();
                    m_containerContents[container] = inner;
                }

                inner.Add(content);
                m_nodeDataToParentContainerNodeData[content] = container;
            }

            #endregion

            #region Fields

            private InaccessibleHeaderNodeData m_inaccessibleHeaderNodeData;

            private readonly Dictionary<string, FolderTreeNodeData> m_pathToFolderMap = new Dictionary<string, FolderTreeNodeData>();
            private readonly Dictionary<IEntity, FolderTreeNodeData> m_folderToNodeData = new Dictionary<IEntity, FolderTreeNodeData>();
            private readonly Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> m_containerContents = new Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>>();
            private readonly Dictionary<IVaultTreeNodeData, IContainerNodeData> m_nodeDataToParentContainerNodeData = new Dictionary<IVaultTreeNodeData, IContainerNodeData>();

            #endregion
        }

        /// <summary>
        /// Nodes that can hold children; GetPathsToRoot lists the paths used to link a container to
        /// its ancestors.
        /// </summary>
        private interface IContainerNodeData : IVaultTreeNodeData
        {
            IEnumerable<string> GetPathsToRoot();
        }

        private class FileTreeNodeData : VaultTreeNodeData<FileIteration>
        {
            public FileTreeNodeData(FileIteration file)
                : base(file)
            {
            }
        }

        private class FolderTreeNodeData : VaultTreeNodeData<Folder>, IContainerNodeData
        {
            public FolderTreeNodeData(Folder folder)
                : base(folder)
            {
            }

            /// <summary>
            /// Computed once per node and cached, since the loader asks for it in two passes.
            /// </summary>
            public IEnumerable<string> GetPathsToRoot()
            {
                if (m_pathsToRoot == null)
                    m_pathsToRoot = CalculatePathsToRoot();

                return m_pathsToRoot;
            }

            /// <summary>
            /// Strips one trailing segment per pass. For "$/A/B": the last '/' is at index 3,
            /// giving "$/A"; then index 1 gives "$"; then no '/' is found (-1), the path becomes
            /// empty and the loop ends, returning "$/A/B", "$/A", "$".
            /// </summary>
            private List<string> CalculatePathsToRoot()
            {
                var paths = new List<string>();

                var path = Entity.FolderPath; // We know all this string starts with '$'

                while (path.Length > 0)
                {
                    paths.Add(path);

                    var index = path.LastIndexOf('/');
                    if (index <= 0)
                        path = String.Empty;
                    else
                        path = path.Remove(index);
                }

                return paths;
            }

            private List<string> m_pathsToRoot;
        }

        /// <summary>
        /// A single header node standing for folders outside "$"; its entity is named with the
        /// cloaked-data resource string.
        /// </summary>
        private class InaccessibleHeaderNodeData : VaultTreeNodeData<Internal.HeaderEntity>, IContainerNodeData
        {
            public InaccessibleHeaderNodeData()
                : base(new Internal.HeaderEntity(Vault.Resource.CloakedData))
            {
            }

            public IEnumerable<string> GetPathsToRoot()
            {
                return Enumerable.Empty<string>();
            }

            /// <summary>
            /// Builds a new ImageInfo with the locked closed-folder image on every read.
            /// </summary>
            public ImageInfo ImageInfo
            {
                get { return new ImageInfo(Vault.Resource.CloakedData, ImageExtensionMethods.GetImage(Internal.ImageIds.FolderClosedLocked)); }
            } 
        } 
        #endregion
    }
}
