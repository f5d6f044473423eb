/*
 * Supplies a tree of Vault file relationships to a tree view from a snapshot of root nodes built
 * once per load. LoadFiles builds that snapshot from root files, relationship records and
 * gathering settings, installs it and raises RootContentLoaded; SetContentLoading installs an
 * empty snapshot and raises RootContentLoading. Both run on the scheduler a subclass returns from
 * GetEventTaskScheduler, or inline when that is null. Children are never fetched separately: the
 * model reports itself as the relationship reporter and reads each node's own Children, recording
 * header nodes it meets in the current snapshot so subclasses can look them up by header entity
 * iteration id.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    internal abstract class VaultDesignViewTreeModel : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
    {
        private readonly Connection m_conn;
        private readonly PropertyDefinition m_entityIconPropDef;
        internal const string RelationTypePropDefId = "RelationshipType";

        /// <summary>
        /// Shared empty snapshot used before any load and after SetContentLoading, so m_loadData is
        /// never null and the tree sees no roots until a load completes.
        /// </summary>
        private static readonly LoadData s_EmptyLoadData = new LoadData();
        private LoadData m_loadData = s_EmptyLoadData;

        public VaultDesignViewTreeModel(Connection conn)
        {
            m_conn = conn;
            m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
        }
        
        public event EventHandler RootContentLoaded;
        public event EventHandler RootContentLoading;

        /// <summary>
        /// These interface events ignore subscriptions: handlers are neither stored nor raised by
        /// this class.
        /// </summary>
        public event EventHandler<TreeRelationshipEventArgs> NodesAdded
        {
            add { }
            remove { }
        }
        public event EventHandler<EntitiesEventArgs> EntitiesUpdated
        {
            add {}
            remove {}
        }
        public event EventHandler<EntitiesEventArgs> EntitiesRemoved
        {
            add {}
            remove {}
        }
        public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced
        {
            add {}
            remove { }
        }

        public event EventHandler BeginUpdates
        {
            add { }
            remove { }
        }
        public event EventHandler EndUpdates
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Clears the current tree and raises RootContentLoading, on the event scheduler when a
        /// subclass supplies one, otherwise synchronously on the caller's thread.
        /// </summary>
        public void SetContentLoading()
        {
            var scheduler = this.GetEventTaskScheduler();
            if (scheduler != null)
            {
                Task.Factory.StartNew(()=> ContentLoading_OnEventTaskScheduler(), CancellationToken.None, TaskCreationOptions.None, scheduler);
            }
            else
            {
                this.ContentLoading_OnEventTaskScheduler();
            }
        }

        public Task LoadFiles(IEnumerable<FileIteration> rootFiles,
                                    IEnumerable<FileAssocLite> relationshipsById,
                                    IEnumerable<FileIteration> allFileIterationsToAcquire,
                                    IFileRelationshipGatheringSettingsReadOnly fileRelationshipGatheringSettings,
                                    CancellationToken cancellationToken)
        {
            // The whole node tree is built here on the caller's thread; only the snapshot swap and
            // event are moved onto the scheduler.
            var loadData = new LoadData(rootFiles, relationshipsById, allFileIterationsToAcquire, fileRelationshipGatheringSettings);
            var scheduler = this.GetEventTaskScheduler();
            if(scheduler != null)
            {
                // The token goes to StartNew as well, so a load cancelled before it starts yields
                // a canceled task without running.
                return Task.Factory.StartNew(() => LoadFiles_OnEventTaskScheduler(loadData, cancellationToken), cancellationToken, TaskCreationOptions.None, scheduler);
            }
            else
            {
                // Without a scheduler, a cancellation raises OperationCanceledException directly
                // to the caller instead of through the returned task.
                this.LoadFiles_OnEventTaskScheduler(loadData, cancellationToken);
                return TaskUtil.CompletedTask;
            }
        }

        /// <summary>
        /// A node can expand when its design-view children enumeration has at least one element.
        /// </summary>
        public  bool? CanExpand(IVaultTreeNodeData nodeData)
        {
            return GetChildren(nodeData).Any();
        }

        /// <summary>
        /// Children are already held in memory by the node data, so the model returns itself as the
        /// reporter in a completed task.
        /// </summary>
        public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
        {
            return TaskUtil.CompletedTaskWithResult<IVaultTreeNodeRelationshipReporter>(this);
        }

        IEnumerable<IVaultTreeNodeData> IVaultTreeNodeRelationshipReporter.GetChildren(IVaultTreeNodeData parent)
        {
            // A null parent asks for the top level, which is the root list of the current
            // snapshot.
            if (parent == null)
            {
                return m_loadData.RootNodeDatas;
            }
            ParentHeaderDesignViewTreeNodeData parentHeader;
            AttachmentHeaderDesignViewTreeNodeData attachmentHeader;
            return GetChildren(parent, out parentHeader, out attachmentHeader);
        }

        private void LoadFiles_OnEventTaskScheduler(LoadData loadData, CancellationToken cancellationToken)
        {
            // Checked before the swap, so a cancelled load leaves the previous snapshot and raises
            // no event.
            cancellationToken.ThrowIfCancellationRequested();

            m_loadData = loadData;
            var handler = this.RootContentLoaded;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void ContentLoading_OnEventTaskScheduler()
        {
            m_loadData = s_EmptyLoadData;
            
            var handler = this.RootContentLoading;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the design-view node's children and, as a side effect, registers its parent and
        /// attachment header nodes so GetNodeDataForHeader can find them later; any other node type
        /// yields null and null headers.
        /// </summary>
        private IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData nodeData,
                                                            out ParentHeaderDesignViewTreeNodeData parentHeader,
                                                            out AttachmentHeaderDesignViewTreeNodeData attachmentHeader)
        {
            var designData = nodeData as IDesignViewTreeNodeData;
            if (designData == null)
            {
                parentHeader = null;
                attachmentHeader = null;
                return null;
            }
            parentHeader = designData.GetChildParentHeaderNodeData();
            TrackHeaderNode(parentHeader);
            attachmentHeader = designData.GetChildAttachmentHeaderNodeData();
            TrackHeaderNode(attachmentHeader);

            return designData.Children;
        }

        protected IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData nodeData)
        {
            ParentHeaderDesignViewTreeNodeData parentHeader;
            AttachmentHeaderDesignViewTreeNodeData attachmentHeader;
            return GetChildren(nodeData, out parentHeader, out attachmentHeader);
        }

        /// <summary>
        /// Registers a header node under its header entity's iteration id; a null header is ignored
        /// and, for a repeated id, the first node registered is kept.
        /// </summary>
        private void TrackHeaderNode<THeaderNodeType>(THeaderNodeType headerNode)
                where THeaderNodeType : IDesignViewHeaderTreeNodeData, IDesignViewTreeNodeData
        {
            if (headerNode == null)
            {
                return;
            }
            var nextId = headerNode.HeaderEntity.EntityIterationId;
            var headerNodeDictionary = m_loadData.HeaderIdToHeaderNodes;
            if (headerNodeDictionary.ContainsKey(nextId))
            {
                return;
            }
            headerNodeDictionary.Add(nextId, headerNode);
        }

        /// <summary>
        /// Only headers already reached through GetChildren in the current snapshot are present;
        /// any other id throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        protected IVaultTreeNodeData GetNodeDataForHeader(HeaderEntity headerEntity)
        {
            var id = headerEntity.EntityIterationId;
            return m_loadData.HeaderIdToHeaderNodes[id];
        }

        protected IEnumerable<IDesignViewHeaderTreeNodeData> GetAllHeaderNodeData()
        {
            return m_loadData.HeaderIdToHeaderNodes.Values;
        }

        /// <summary>
        /// Delegates to the design-view node; other node types yield null rather than an empty
        /// sequence.
        /// </summary>
        internal IEnumerable<IEntity> GetAllRealChildEntitiesRecursively(IVaultTreeNodeData nodeData)
        {
            var designNode = nodeData as IDesignViewTreeNodeData;
            if(designNode != null)
            {
                return designNode.GetAllRelatedEntitiesRecursively();
            }
            return null;
        }

        /// <summary>
        /// Default null makes loading and clearing run synchronously on the calling thread;
        /// override to marshal them, for example onto a UI scheduler.
        /// </summary>
        protected virtual TaskScheduler GetEventTaskScheduler()
        {
            return null;
        }

        /// <summary>
        /// One load's state: the root node list and the header lookup that fills as the tree is
        /// walked, replaced as a whole on each load or clear.
        /// </summary>
        private class LoadData
        {
            private readonly List<IVaultTreeNodeData> m_rootNodeDatas;
            private readonly Dictionary<long, IDesignViewHeaderTreeNodeData> m_headerIdToHeaderNodes = new Dictionary<long, IDesignViewHeaderTreeNodeData>();

            public LoadData()
            {
                m_rootNodeDatas = new List<IVaultTreeNodeData>();
            }
             
            public LoadData(IEnumerable<FileIteration> rootFiles, 
                            IEnumerable<FileAssocLite> relationshipsById,
                            IEnumerable<FileIteration> allFileIterationsToAcquire,
                            IFileRelationshipGatheringSettingsReadOnly fileRelationshipGatheringSettings)
            {
                // ToDictionary throws ArgumentException if two iterations share an
                // EntityIterationId.
                var fileIterariationsMap = allFileIterationsToAcquire.ToDictionary((f) => f.EntityIterationId, (f) => f as IEntity);
                var allRootTreeNodes = DesignViewRelationshipTreeNodeCreator.CreateTreeNodesAndReturnRoots(
                                        fileRelationshipGatheringSettings.IncludeRelatedDocumentation,
                                        fileRelationshipGatheringSettings.IncludeParents, 
                                        fileRelationshipGatheringSettings.RecurseParents, 
                                        fileRelationshipGatheringSettings.IncludeChildren, 
                                        fileRelationshipGatheringSettings.IncludeAttachments, 
                                        rootFiles,
                                        fileIterariationsMap,
                                        relationshipsById);

                // ToList materializes the deferred Select once, so every GetChildren(null) returns
                // the same node objects rather than new wrappers on each enumeration.
                var nodes = allRootTreeNodes.Select((n) => new DesignViewTreeNodeData(n, null) as IVaultTreeNodeData);
                m_rootNodeDatas = nodes.ToList();
            }

            public Dictionary<long, IDesignViewHeaderTreeNodeData> HeaderIdToHeaderNodes
            {
                get { return m_headerIdToHeaderNodes; }
            }
            public List<IVaultTreeNodeData> RootNodeDatas
            {
                get { return m_rootNodeDatas; }
            }
        }
    }
}
