/*
 * Defines three kinds of design view tree node. A regular node's children come in this order: an
 * optional parents header, an optional attachments header, then one regular node for each
 * non-circular regular child relationship. Each header is created only when its filtered
 * relationships are non-empty, and it is stored in a field during that same population. A parent
 * node lists one child for each non-circular parent relationship, walking upward. The parents
 * header is a parent node that shows a fixed header entity in place of the entity it wraps.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal sealed class DesignViewTreeNodeData : BaseDesignViewTreeNodeData
    {
        private ParentHeaderDesignViewTreeNodeData m_parentHeaderNode;
        private AttachmentHeaderDesignViewTreeNodeData m_attachmentHeaderNode;

        public DesignViewTreeNodeData(EntityRelationshipTreeNode relationshipTreeNode, IDesignViewTreeNodeData parent)
            : base(relationshipTreeNode, parent)
        {
        }

        /// <summary>
        /// Population fills the header fields, so it must run first. A null result means this node
        /// has no non-circular parents.
        /// </summary>
        public override ParentHeaderDesignViewTreeNodeData GetChildParentHeaderNodeData()
        {
            PopulateChildren();
            return m_parentHeaderNode;
        }

        public override AttachmentHeaderDesignViewTreeNodeData GetChildAttachmentHeaderNodeData()
        {
            PopulateChildren();
            return m_attachmentHeaderNode;
        }

        protected override List<IDesignViewTreeNodeData> CreateChildNodes()
        {
            var children = new List<IDesignViewTreeNodeData>();

            // Add a "Parents" heading node under this node if it has Parents
            if (GetParentRelationships().Any())
            {
                // The header wraps this same relationship node, so its own children become this
                // entity's parents.
                m_parentHeaderNode = new ParentHeaderDesignViewTreeNodeData(m_relationshipTreeNode, this);
                children.Add(m_parentHeaderNode);
            }
            // Add an "Attachments" heading node under this node if it has attachments
            if (GetAttachmentRelationships().Any())
            {
                m_attachmentHeaderNode = new AttachmentHeaderDesignViewTreeNodeData(m_relationshipTreeNode, this);
                children.Add(m_attachmentHeaderNode);
            }

            // Add nodes for remaining children
            IEnumerable<IDesignViewTreeNodeData> remainingChildren =
                GetRegularChildrenRelationships().Select(n => new DesignViewTreeNodeData(n, this));
            children.AddRange(remainingChildren);

            return children;
        }
    }

    internal class ParentDesignViewTreeNodeData : BaseDesignViewTreeNodeData
    {
        public ParentDesignViewTreeNodeData(EntityRelationshipTreeNode relationshipTreeNode, IDesignViewTreeNodeData parent)
            : base(relationshipTreeNode, parent)
        {
        }

        protected override List<IDesignViewTreeNodeData> CreateChildNodes()
        {
            // Each parent becomes another parent node with this node as its display parent, so the
            // cycle filter stops the upward walk at any entity iteration already on the path.
            return GetParentRelationships().Select(n => new ParentDesignViewTreeNodeData(n, this)).ToList<IDesignViewTreeNodeData>();
        }

        public override IEnumerable<IEntity> GetAllRelatedEntitiesRecursively()
        {
            //Note: For parent nodes, we get all that is related, but cannot go deeper on the ones seen beforen, since that would be out of scope for Where Used.
            IEnumerable<IDesignViewTreeNodeData> pathToRoot = GetPathToRoot();
            IEnumerable<IEntity> entitiesOnPathToRoot = pathToRoot.Select(n => n.Entity);
            IEnumerable<EntityRelationshipTreeNode> parentRelationships = GetParentRelationships();
            // Recursion from each parent follows both its parents and its children but never
            // enters entities on the path to the root. For a parent P of node B under root A, the
            // result is P followed by everything reachable from P that avoids A and B.
            IEnumerable<EntityRelationshipTreeNode> extraRelationships =
                parentRelationships.SelectMany(n => n.GetAllRelationshipsRecursively(entitiesOnPathToRoot));
            // Direct parents come first, then the entities reached from them, and the same entity
            // can appear more than once.
            return parentRelationships.Concat(extraRelationships).Select(r => r.Entity);
        }
    }

    internal sealed class ParentHeaderDesignViewTreeNodeData : ParentDesignViewTreeNodeData, IDesignViewHeaderTreeNodeData
    {
        private readonly HeaderEntity m_parentHeaderEntity;

        public ParentHeaderDesignViewTreeNodeData(EntityRelationshipTreeNode relationshipTreeNode,
                                                  IDesignViewTreeNodeData parent)
            : base(relationshipTreeNode, parent)
        {
            // The Entity override shows this header entity in place of the wrapped one, while the
            // relationship queries still read the wrapped node directly.
            m_parentHeaderEntity = new HeaderEntity(
            	   Resource.ParentsHeader, new ImageInfo(Resource.ParentsHeader, () => FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.ParentArrow)));
        }

        public override IEntity Entity
        {
            get { return m_parentHeaderEntity; }
        }

        public HeaderEntity HeaderEntity
        {
            get { return m_parentHeaderEntity; }
        }
    }
}
