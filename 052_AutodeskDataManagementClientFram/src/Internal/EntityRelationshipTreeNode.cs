/*
 * Holds one entity of a relationship graph together with its parent and child links. Children go
 * into an all-children list and are also split into attachment and regular lists by each child's
 * own attachment flag. Links are only ever added, never removed, and AddChild and AddParent are
 * independent of each other, so a two-way link needs both calls. Equality and hashing combine the
 * entity with the attachment flag.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class EntityRelationshipTreeNode
    {
        private readonly IEntity m_entity;
        private bool m_isAttachment;
        private readonly List<EntityRelationshipTreeNode> m_parents = new List<EntityRelationshipTreeNode>();
        private readonly List<EntityRelationshipTreeNode> m_children = new List<EntityRelationshipTreeNode>();
        private readonly List<EntityRelationshipTreeNode> m_childrenAttachments = new List<EntityRelationshipTreeNode>();
        private readonly List<EntityRelationshipTreeNode> m_childrenRegular = new List<EntityRelationshipTreeNode>();

        public EntityRelationshipTreeNode(IEntity entity, bool isAttachment)
        {
            m_entity = entity;
            m_isAttachment = isAttachment;
        }

        public IEntity Entity { get { return m_entity; } }
        public IEnumerable<EntityRelationshipTreeNode> Parents { get { return m_parents; } }
        public IEnumerable<EntityRelationshipTreeNode> AllChildren { get { return m_children; } }
        public IEnumerable<EntityRelationshipTreeNode> RegularChildren { get { return m_childrenRegular; } }
        public IEnumerable<EntityRelationshipTreeNode> AttachmentChildren { get { return m_childrenAttachments; } }
        public bool IsAttachment { get { return m_isAttachment; } }

        public void AddChild(EntityRelationshipTreeNode node)
        {
            // Every child goes into the all-children list and into exactly one of the two split
            // lists. Adding the same node twice duplicates it in both.
            m_children.Add(node);
            if (node.IsAttachment)
                m_childrenAttachments.Add(node);
            else
                m_childrenRegular.Add(node);
        }

        public void AddParent(EntityRelationshipTreeNode node)
        {
            m_parents.Add(node);
        }

        public override bool Equals(object obj)
        {
            // An exact type match is required, so a subclass instance never equals a base
            // instance. The same entity as an attachment and as a regular child gives two unequal
            // nodes.
            if (obj == null || obj.GetType() != GetType())
                return false;
            var other = (EntityRelationshipTreeNode)obj;
            return m_entity.Equals(other.m_entity) && m_isAttachment.Equals(other.m_isAttachment);
        }

        public override int GetHashCode()
        {
            return m_entity.GetHashCode() ^ m_isAttachment.GetHashCode();
        }
    }
}
