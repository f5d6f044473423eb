using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// This class contains util methods and classes extracted from various treemodels
    /// to make them more reusable/generic when used in a few different contexts. 
    /// </summary>
    internal class TreeModelUtilities
    {
        /// <summary>
        /// Tree node data for container entities, whose parent is set from outside rather than
        /// derived from the entity.
        /// </summary>
        internal interface IContainerNodeData : IVaultTreeNodeData
        {
            /// <summary>
            /// Gets all the paths to root from this node
            /// </summary>
            /// <returns></returns>
            IEnumerable<string> GetPathsToRoot();

            void SetParentNodeData(IContainerNodeData parentNodeData);
        }

        /// <summary>
        /// A VaultTreeNodeData for a container entity. We define "container entity" as any entity 
        /// that has the ability to have child entities(ex. Folders, Categories, etc). A container node can be
        /// thought of as a "header node" if shown in the Data Standard tab.
        /// </summary>
        /// <typeparam name="TEntityType"></typeparam>
        internal abstract class ContainerNodeData<TEntityType> : VaultTreeNodeData<TEntityType>, IContainerNodeData where TEntityType : IEntity
        {
            IContainerNodeData m_parentNodeData = null;

            public abstract IEnumerable<string> GetPathsToRoot();

            public ContainerNodeData(TEntityType entity) : base(entity)
            {
            }

            public void SetParentNodeData(IContainerNodeData parentNodeData)
            {
                m_parentNodeData = parentNodeData;
            }

            /// <summary>
            /// Returns null until SetParentNodeData is called, so a new container node acts as a
            /// root.
            /// </summary>
            protected override IVaultTreeNodeData GetParentNodeData_()
            {
                return m_parentNodeData;
            }
        }

        /// <summary>
        /// Base container node data type for containers that have a folder path.
        /// </summary>
        /// <typeparam name="TEntityType"></typeparam>
        internal class ContainerNodeDataWithPath<TEntityType> : ContainerNodeData<TEntityType> where TEntityType : IEntity
        {
            /// <summary>
            /// Used to lazily generate the paths to root since we may never need to calculate this
            /// </summary>
            readonly Lazy<List<string>> m_pathsToRoot;

            public ContainerNodeDataWithPath(TEntityType entity, Func<TEntityType, string> getFolderPathFunc)
                : base(entity)
            {
                // The path is computed once, on first access, from the entity the node holds. The
                // false argument makes the Lazy not thread-safe, so it should only be read from
                // one thread.
                m_pathsToRoot = new Lazy<List<string>>(() => VaultFolderUtil.CalculatePathsToRoot(getFolderPathFunc(this.Entity)), false);
            }

            public override IEnumerable<string> GetPathsToRoot()
            {
                return m_pathsToRoot.Value;
            }
        }

        internal sealed class FolderTreeNodeData : ContainerNodeDataWithPath<Folder>
        {
            public FolderTreeNodeData(Folder folder)
                : base(folder, f => f.FolderPath)
            {
            }
        }

        internal sealed class FutureFolderTreeNodeData : ContainerNodeDataWithPath<FutureFolder>
        {
            public FutureFolderTreeNodeData(FutureFolder futureFolder)
                : base(futureFolder, f => f.FolderPath)
            {
            }
        }

        /// <summary>
        /// Header for content the user cannot see; it has no folder path, so it reports no paths to
        /// root.
        /// </summary>
        internal sealed class InaccessibleHeaderNodeData : ContainerNodeData<HeaderEntity>
        {
            public InaccessibleHeaderNodeData() 
                : base(new HeaderEntity(Autodesk.DataManagement.Client.Framework.Vault.Resource.CloakedData, new ImageInfo(Autodesk.DataManagement.Client.Framework.Vault.Resource.CloakedData, ImageIds.FolderClosedLocked.GetImage())))
            {             
            }

            public override IEnumerable<string> GetPathsToRoot()
            {
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Tracks the entities seen during one bulk expand so cycles can be detected without
        /// walking to the root for every node.
        /// </summary>
        internal class CircularReferenceManager
        {
            private IVaultTreeNodeData m_rootOfBulkExpand;

            /// <summary>
            /// A hashset to keep track of all entities we have ever seen in this bulk expand
            /// </summary>
            HashSet<IEntity> m_entitiesSeenThisBulkExpand = new HashSet<IEntity>();

            /// <summary>
            /// Must be called at the start of each bulk expand; it clears the seen set, which
            /// otherwise grows across expansions.
            /// </summary>
            public void ResetExpansionRoot(IVaultTreeNodeData root)
            {
                m_rootOfBulkExpand = root;

                m_entitiesSeenThisBulkExpand.Clear();

                // for efficiency we add the root to the visited set
                // since we know it only has one parent path
                if (root != null)
                {
                    AddVisitedEntity(root.Entity);
                }
            }

            public void AddVisitedEntity(IEntity entity)
            {
                m_entitiesSeenThisBulkExpand.Add(entity);
            }

            /// <summary>
            /// Given a node, determines whether the node is contained in a circular reference.
            /// To determine if the node is contained in a circular reference, we:
            /// - check to see if we've visited this node already in this bulk expand. 
            /// - if so, traverse up the node's path to root until we either reach the root node or have reached
            /// a first instance of the entity type of the node. 
            /// If the root node, this is a safe operation, else its circular and we return true.
            /// 
            /// To make this operation efficient we keep track of the entities we've seen already in a given bulk expand operation.
            /// </summary>
            /// <param name="node"></param>
            /// <returns></returns>
            public bool IsCircularReference(IVaultTreeNodeData node)
            {
                // Without a root, no bulk expand is in progress, so nothing counts as circular.
                if (m_rootOfBulkExpand == null || node == null)
                {
                    return false;
                }

                // If this is the root node, it cannot be in a circular reference since there are no children to expand.
                if (m_rootOfBulkExpand == node)
                {
                    return false;
                }

                // For the node to be contained in a circular reference, at some point in its ancestry we must have visited it before.
                // Otherwise, the node is not in a circular reference.
                if (!m_entitiesSeenThisBulkExpand.Contains(node.Entity))
                {
                    return false;
                }

                // circular refs occur not if we just see the entity twice, but if we see the entity twice in our path
                // to root, so walk up from this node to the root and determine whether the path to root contains the entity.

                // traverse up this nodes path to root until we see that the entity of this node is seen
                HashSet<IEntity> visitedEntitiesOnPathToRoot = new HashSet<IEntity>();
                // Seeding with the root's entity means a node whose entity repeats the root's is
                // reported as circular.
                visitedEntitiesOnPathToRoot.Add(m_rootOfBulkExpand.Entity);

                // The walk stops at the root or at a null parent, so a node outside this root's
                // subtree simply ends with false.
                while (!object.Equals(node, m_rootOfBulkExpand) && node != null)
                {
                    // Meeting an entity twice on one upward path means the tree would repeat it
                    // forever.
                    if (visitedEntitiesOnPathToRoot.Contains(node.Entity))
                    {
                        return true;
                    }

                    visitedEntitiesOnPathToRoot.Add(node.Entity);
                    node = node.ParentNodeData;
                }

                return false;
            }
        }
    }
}
