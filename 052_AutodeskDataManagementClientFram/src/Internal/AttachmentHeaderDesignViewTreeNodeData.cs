/*
 * Represents the attachments header node in a design-view relationship tree. It wraps a synthetic
 * HeaderEntity, with the attachments label and icon, in place of a real Vault entity. It builds
 * one DesignViewTreeNodeData child for each attachment relationship. Recursive queries start from
 * those same relationships and pass along the entities on this node's path to root.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class AttachmentHeaderDesignViewTreeNodeData : BaseDesignViewTreeNodeData, IDesignViewHeaderTreeNodeData
    {
        private readonly HeaderEntity m_attachmentHeaderEntity;

        public AttachmentHeaderDesignViewTreeNodeData(EntityRelationshipTreeNode relationshipTreeNode, IDesignViewTreeNodeData parent)
            : base(relationshipTreeNode, parent)
        {
            // The header entity is built once per node, so Entity and HeaderEntity return the same
            // instance for the node's whole lifetime.
            m_attachmentHeaderEntity = new HeaderEntity(Resource.AttachmentsHeader, new ImageInfo(Resource.AttachmentsHeader, ImageIds.Attachments.GetImage()));
        }

        public override IEntity Entity
        {
            get { return m_attachmentHeaderEntity; }
        }

        public HeaderEntity HeaderEntity
        {
            get { return m_attachmentHeaderEntity; }
        }

        protected override List<IDesignViewTreeNodeData> CreateChildNodes()
        {
            // Each attachment relationship becomes its own child node, with this header set as its
            // parent.
            return GetAttachmentRelationships()
                .Select(n => new DesignViewTreeNodeData(n, this))
                .ToList<IDesignViewTreeNodeData>();
        }

        public override IEnumerable<IEntity> GetAllRelatedEntitiesRecursively()
        {
            // This is deferred, so the path-to-root entities are evaluated only when the recursive
            // walk enumerates them.
            var entitiesOnPathToRoot = GetPathToRoot().Select(n => n.Entity);

            // attachments only contain their relationships
            var attachmentRelationships = GetAttachmentRelationships();
            // SelectMany is also deferred, so the recursion runs only when the caller enumerates
            // the result, which lists the direct attachment entities first and the nested ones
            // after them.
            var childAttachmentRelationships = attachmentRelationships
                .SelectMany(n => n.GetAllRelationshipsRecursively(entitiesOnPathToRoot));

            // query both child and nested child relationships
            return
                attachmentRelationships
                    .Concat(childAttachmentRelationships)
                    .Select(r => r.Entity);
        }
    }
}
