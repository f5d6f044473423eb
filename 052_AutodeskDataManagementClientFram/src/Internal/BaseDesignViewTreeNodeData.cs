/*
 * Lazily builds and caches the child nodes of one design view tree node, where each node wraps an
 * EntityRelationshipTreeNode and keeps a link to its display parent. Subclasses supply
 * CreateChildNodes, and Children goes through PopulateChildren, which runs it once and keeps the
 * result. The relationship queries drop any related node whose entity iteration already appears on
 * the path from this node to the root, so a cyclic relationship graph still produces a finite
 * tree. GetAllRelatedEntitiesRecursively walks the relationship graph and treats the entities on
 * that path as already visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// Defines common behavior for all tree nodes being displayed in Design View Tree.
    /// </summary>
    internal abstract class BaseDesignViewTreeNodeData : IDesignViewTreeNodeData
    {
        protected readonly EntityRelationshipTreeNode m_relationshipTreeNode;
        /// <summary>
        /// Null for the root node, and GetPathToRoot stops when it reaches null.
        /// </summary>
        protected readonly IDesignViewTreeNodeData m_parent;
        /// <summary>
        /// Stays null until the first population; AreChildrenPopulated reads this state without
        /// creating anything.
        /// </summary>
        private List<IDesignViewTreeNodeData> m_children;

        protected abstract List<IDesignViewTreeNodeData> CreateChildNodes();

        public BaseDesignViewTreeNodeData(EntityRelationshipTreeNode relationshipTreeNode,
                                          IDesignViewTreeNodeData parent)
        {
            m_parent = parent;
            m_relationshipTreeNode = relationshipTreeNode;
        }

        #region IDesignViewTreeNodeData Implementation

        public virtual IEntity Entity
        {
            get { return m_relationshipTreeNode.Entity; }
        }

        public IEnumerable<IDesignViewTreeNodeData> Children
        {
            get
            {
                PopulateChildren();
                return m_children;
            }
        }

        IVaultTreeNodeData IVaultTreeNodeData.ParentNodeData
        {
            get { return m_parent; }
        }

        public IDesignViewTreeNodeData ParentNodeData
        {
            get { return m_parent; }
        }

        public virtual ParentHeaderDesignViewTreeNodeData GetChildParentHeaderNodeData()
        {
            return null;
        }

        public virtual AttachmentHeaderDesignViewTreeNodeData GetChildAttachmentHeaderNodeData()
        {
            return null;
        }

        public virtual IEnumerable<IEntity> GetAllRelatedEntitiesRecursively()
        {
            // Seeding the walk with the entities from this node up to the root keeps it from
            // returning into the current branch.
            IEnumerable<IEntity> alreadyVisited = GetPathToRoot().Select(n => n.Entity);
            IEnumerable<IEntity> entityRelations =
                m_relationshipTreeNode.GetAllRelationshipsRecursively(alreadyVisited).Select(r => r.Entity);
            return entityRelations;
        }

        #endregion

        public bool AreChildrenPopulated()
        {
            return m_children != null;
        }

        protected void PopulateChildren()
        {
            // Creation runs at most once per node, and later reads return the cached list even if
            // the underlying relationships change afterwards.
            if (m_children != null)
                return;

            m_children = CreateChildNodes();
        }

        protected IEnumerable<EntityRelationshipTreeNode> GetAttachmentRelationships()
        {
            return m_relationshipTreeNode.AttachmentChildren.Where(n => !WouldCauseCircularReference(n));
        }

        protected IEnumerable<EntityRelationshipTreeNode> GetParentRelationships()
        {
            return m_relationshipTreeNode.Parents.Where(n => !WouldCauseCircularReference(n));
        }

        protected IEnumerable<EntityRelationshipTreeNode> GetRegularChildrenRelationships()
        {
            return m_relationshipTreeNode.RegularChildren.Where(n => !WouldCauseCircularReference(n));
        }

        /// <summary>
        /// Returns all IDesignViewTreeNodeData objects from current nodes back to the root node of the design tree.
        /// </summary>
        protected IEnumerable<IDesignViewTreeNodeData> GetPathToRoot()
        {
            // The walk starts with this node itself, so a root node's path has exactly one
            // element.
            var node = (IDesignViewTreeNodeData)this;
            while (node != null)
            {
                yield return node;
                node = node.ParentNodeData;
            }
        }

        private bool WouldCauseCircularReference(EntityRelationshipTreeNode node)
        {
            long nodeIterationId = node.Entity.EntityIterationId;
            // The cycle check compares EntityIterationId values rather than entity equality. For
            // example, with the path C, B, A (root), a relationship pointing back to A's iteration
            // is dropped.
            return GetPathToRoot().Select(n => n.Entity.EntityIterationId).Contains(nodeIterationId);
        }
    }
}
