/*
 * Builds the relationship trees shown in a design view from a flat list of file associations. The
 * static entry point creates an instance. The instance first indexes every association twice, by
 * parent id and by child id. It then walks out from each root entity, up through parent
 * associations and down through dependent and attachment associations, as the flags allow. Each
 * association placed in a tree is removed from a shared set of unhandled ones. When related
 * documents are wanted, a second pass hangs any leftover parent associations onto nodes already
 * built.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// Single-use: one instance holds the indexes and node caches for one call of
    /// CreateTreeNodesAndReturnRoots and is dropped after Execute.
    /// </summary>
    class DesignViewRelationshipTreeNodeCreator
    {
        private bool m_includeRelatedDocs;
        private bool m_includeParents;
        private bool m_recurseParents;
        private bool m_includeDependents;
        private bool m_includeAttachments;

        /// <summary>
        /// Every parent and child id in these associations must be a key of m_allEntitiesById,
        /// because nodes are created through that dictionary's indexer, which throws on a missing
        /// key.
        /// </summary>
        private readonly IEnumerable<FileAssocLite> m_allRelationships;
        private readonly IDictionary<long, IEntity> m_allEntitiesById;
        private readonly IEnumerable<IEntity> m_rootFiles;

        /// <summary>
        /// Associations grouped by child id (that file's parents) and, on the next line, by parent
        /// id (that file's children). Both are filled once in the constructor and only read
        /// afterward.
        /// </summary>
        private Dictionary<long, List<FileAssocLite>> m_parentRelationships;
        private Dictionary<long, List<FileAssocLite>> m_childRelationships;

        /// <summary>
        /// Node caches keyed by EntityIterationId, one per role. An entity can have a different
        /// node in each role, but within one role the first cached node is reused. So a file that
        /// is the parent of two roots gets one parent node shared by both.
        /// </summary>
        private readonly Dictionary<long, EntityRelationshipTreeNode> m_entityIdToRootNode;
        private readonly Dictionary<long, EntityRelationshipTreeNode> m_entityIdToChildNode;
        private readonly Dictionary<long, EntityRelationshipTreeNode> m_entityIdToAttachmentNode;
        private readonly Dictionary<long, EntityRelationshipTreeNode> m_entityIdToParentNode;

        private readonly List<EntityRelationshipTreeNode> m_designViewData;

        private DesignViewRelationshipTreeNodeCreator(
            bool includeRelatedDocs,
            bool includeParents,
            bool recurseParents,
            bool includeDependents,
            bool includeAttachments,
            IEnumerable<IEntity> rootEntities,
            IDictionary<long, IEntity> allEntitiesById,
            IEnumerable<FileAssocLite> allRelationships)
        {
            m_includeRelatedDocs = includeRelatedDocs;
            m_includeParents = includeParents;
            m_recurseParents = recurseParents;
            m_includeDependents = includeDependents;
            m_includeAttachments = includeAttachments;

            m_rootFiles = rootEntities;
            m_allRelationships = allRelationships;
            m_allEntitiesById = allEntitiesById;

            CreateParentAndChildRelationshipDictionaries();

            m_entityIdToRootNode = new Dictionary<long, EntityRelationshipTreeNode>();
            m_entityIdToChildNode = new Dictionary<long, EntityRelationshipTreeNode>();
            m_entityIdToAttachmentNode = new Dictionary<long, EntityRelationshipTreeNode>();
            m_entityIdToParentNode = new Dictionary<long, EntityRelationshipTreeNode>();

            m_designViewData = new List<EntityRelationshipTreeNode>();
        }

        /// <summary>
        /// Example: associations A→B and A→C give m_childRelationships[A] = [A→B, A→C],
        /// m_parentRelationships[B] = [A→B] and m_parentRelationships[C] = [A→C]. An entity with no
        /// association in a direction gets no key there, which the Get…Relationships and
        /// Node…Needs… methods rely on.
        /// </summary>
        private void CreateParentAndChildRelationshipDictionaries()
        {
            m_childRelationships = new Dictionary<long, List<FileAssocLite>>();
            m_parentRelationships = new Dictionary<long, List<FileAssocLite>>();
            foreach (FileAssocLite relationship in m_allRelationships)
            {
                long parentId = relationship.ParFileId;
                long childId = relationship.CldFileId;

                if (!m_childRelationships.ContainsKey(parentId))
                {
                    m_childRelationships[parentId] = new List<FileAssocLite>();
                }
                m_childRelationships[parentId].Add(relationship);

                if (!m_parentRelationships.ContainsKey(childId))
                {
                    m_parentRelationships[childId] = new List<FileAssocLite>();
                }
                m_parentRelationships[childId].Add(relationship);
            }
        }

        private void Execute()
        {
            // Starts as every association. Each one placed in a tree is removed, so whatever
            // remains was not reachable from any root under the current flags.
            HashSet<FileAssocLite> unhandledRelationships = new HashSet<FileAssocLite>(m_allRelationships);
            foreach (IEntity rootFile in m_rootFiles)
            {
                // Root nodes are never attachments. A root entity listed twice gets two nodes in
                // the result, but only the first is cached.
                EntityRelationshipTreeNode node = new EntityRelationshipTreeNode(rootFile, false);
                CacheRelationshipTreeNode(m_entityIdToRootNode, node);
                m_designViewData.Add(node);

                FindRelationships(unhandledRelationships, node);
            }

            // Second pass: every known entity, not only roots, is tried against the leftover
            // associations, and the pass stops as soon as none remain.
            if (m_includeRelatedDocs && unhandledRelationships.Any())
            {
                foreach (IEntity file in m_allEntitiesById.Values)
                {
                    FindRelatedDocs(unhandledRelationships, file);
                    if (unhandledRelationships.Count() == 0)
                    {
                        break;
                    }
                }
            }
        }

        public static IEnumerable<EntityRelationshipTreeNode> CreateTreeNodesAndReturnRoots(
            bool includeRelatedDocs,
            bool includeParents,
            bool recurseParents,
            bool includeDependents,
            bool includeAttachments,
            IEnumerable<IEntity> rootEntities,
            IDictionary<long, IEntity> allEntitiesById,
            IEnumerable<FileAssocLite> allRelationships)
        {
            DesignViewRelationshipTreeNodeCreator creator = new DesignViewRelationshipTreeNodeCreator(
                includeRelatedDocs,
                includeParents,
                recurseParents,
                includeDependents,
                includeAttachments,
                rootEntities,
                allEntitiesById,
                allRelationships);
            creator.Execute();

            return creator.m_designViewData;
        }

        /// <summary>
        /// Keeps the first node for an id and ignores later ones, so a node already shared is never
        /// replaced.
        /// </summary>
        private void CacheRelationshipTreeNode(Dictionary<long, EntityRelationshipTreeNode> entityIdToNodeDictionary, EntityRelationshipTreeNode node)
        {
            if (!entityIdToNodeDictionary.ContainsKey(node.Entity.EntityIterationId))
            {
                entityIdToNodeDictionary.Add(node.Entity.EntityIterationId, node);
            }
        }

        private EntityRelationshipTreeNode FindEntityRelationshipTreeNode(Dictionary<long, EntityRelationshipTreeNode> entityIdToNodeDictionary, long entityId)
        {
            if (!entityIdToNodeDictionary.ContainsKey(entityId))
            {
                return null; // Not found.
            }

            return entityIdToNodeDictionary[entityId];
        }

        /// <summary>
        /// Each direction starts with its own empty path stack, so the parent search and the child
        /// search do not block each other.
        /// </summary>
        private void FindRelationships(HashSet<FileAssocLite> unhandledRelationships, EntityRelationshipTreeNode node)
        {
            Stack<long> processedRelationships = new Stack<long>();

            if (m_includeParents)
            {
                FindParents(unhandledRelationships, node, processedRelationships);
            }
            if (m_includeDependents || m_includeAttachments)
            {
                FindChildren(unhandledRelationships, node, processedRelationships);
            }
        }

        /// <summary>
        /// The stack holds the entity ids on the current path from the root. Pushing before the
        /// recursive step and popping after it means an id blocks only its own ancestors' search,
        /// not its siblings'.
        /// </summary>
        private void FindParents(HashSet<FileAssocLite> unhandledRelationships, EntityRelationshipTreeNode node, Stack<long> processedRelationships)
        {
            processedRelationships.Push(node.Entity.EntityIterationId);
            FindParents_(unhandledRelationships, node, processedRelationships);
            processedRelationships.Pop();
        }

        private void FindParents_(HashSet<FileAssocLite> unhandledRelationships, EntityRelationshipTreeNode node, Stack<long> processedRelationships)
        {
            IEnumerable<FileAssocLite> relationships = GetParentRelationships(node.Entity.EntityIterationId);

            if (!relationships.Any())
            {
                return;
            }

            foreach (FileAssocLite relationship in relationships)
            {
                // Skips a parent already on the path, which stops cycles. Example: with A→B and
                // B→A and root B, the walk adds A as parent of B. From A it then finds parent B on
                // the stack and leaves B→A unhandled.
                if (!processedRelationships.Contains(relationship.ParFileId))
                {
                    EntityRelationshipTreeNode parentNode = FindEntityRelationshipTreeNode(m_entityIdToParentNode, relationship.ParFileId);
                    if (parentNode == null)
                    {
                        parentNode = CreateEntityRelationshipTreeNodeFromId(relationship.ParFileId, false);
                        CacheRelationshipTreeNode(m_entityIdToParentNode, parentNode);
                    }
                    node.AddParent(parentNode);
                    unhandledRelationships.Remove(relationship);
                }
            }

            // Upward recursion happens only with recurseParents, and only into parent nodes that
            // have no parents yet, so a shared parent node is expanded once.
            if (m_recurseParents)
            {
                foreach (EntityRelationshipTreeNode parentNode in node.Parents)
                {
                    if (NodeNeedsParent(parentNode))
                    {
                        FindParents(unhandledRelationships, parentNode, processedRelationships);
                    }
                }
            }
        }

        private void FindChildren(HashSet<FileAssocLite> unhandledRelationships, EntityRelationshipTreeNode node, Stack<long> processedRelationships)
        {
            processedRelationships.Push(node.Entity.EntityIterationId);
            FindChildren_(unhandledRelationships, node, processedRelationships);
            processedRelationships.Pop();
        }

        private void FindChildren_(HashSet<FileAssocLite> unhandledRelationships, EntityRelationshipTreeNode node, Stack<long> processedRelationships)
        {
            IEnumerable<FileAssocLite> relationships = GetChildRelationships(node.Entity.EntityIterationId);

            if (!relationships.Any())
            {
                return;
            }

            foreach (FileAssocLite relationship in relationships)
            {
                // The two filters below: with dependents only, attachment associations are
                // skipped; with attachments only, every non-attachment is skipped; with both,
                // nothing is skipped.
                bool isAttachment = relationship.Typ == AssociationType.Attachment;

                if (!m_includeAttachments && isAttachment)
                    continue;

                if (!(m_includeDependents || isAttachment))
                    continue;

                if (!processedRelationships.Contains(relationship.CldFileId))
                {
                    // Attachments and dependents use separate caches, so the same file reached
                    // both ways gets two distinct nodes.
                    Dictionary<long, EntityRelationshipTreeNode> destinationDictionary = isAttachment ? m_entityIdToAttachmentNode : m_entityIdToChildNode;
                    EntityRelationshipTreeNode childNode = FindEntityRelationshipTreeNode(destinationDictionary, relationship.CldFileId);
                    if (childNode == null)
                    {
                        childNode = CreateEntityRelationshipTreeNodeFromId(relationship.CldFileId, isAttachment);
                        CacheRelationshipTreeNode(destinationDictionary, childNode);
                    }
                    node.AddChild(childNode);
                    unhandledRelationships.Remove(relationship);
                }
            }

            // Unlike parents, children are always followed downward, with no flag.
            // NodeNeedsChildren stops a cached child that already has children from being expanded
            // again.
            foreach (EntityRelationshipTreeNode childNode in node.AllChildren)
            {
                if (NodeNeedsChildren(childNode))
                {
                    FindChildren(unhandledRelationships, childNode, processedRelationships);
                }
            }
        }

        private EntityRelationshipTreeNode CreateEntityRelationshipTreeNodeFromId(long entityId, bool isAttachment)
        {
            return new EntityRelationshipTreeNode(m_allEntitiesById[entityId], isAttachment);
        }

        /// <summary>
        /// Attaches parentToAdd only to a node that already exists in the given cache. The
        /// Parents.Contains check keeps the same parent from being added twice when FindRelatedDocs
        /// revisits an entity.
        /// </summary>
        private void IfEntityNodeExistsThenAddParentNode(IEntity entity, EntityRelationshipTreeNode parentToAdd, Dictionary<long, EntityRelationshipTreeNode> idToTreeNode)
        {
            long entityId = entity.EntityIterationId;

            if (!idToTreeNode.ContainsKey(entityId))
            {
                return; // Not found.
            }

            EntityRelationshipTreeNode node = idToTreeNode[entityId];
            if (node.Parents.Contains(parentToAdd))
            {
                return;
            }

            node.AddParent(parentToAdd);
        }

        /// <summary>
        /// Attaches the entity's unhandled parent associations to whichever of its nodes exist in
        /// the four caches, then repeats for each new parent's entity, climbing until the set is
        /// empty. An association is removed even when the entity has no node anywhere, so it is not
        /// tried again.
        /// </summary>
        private void FindRelatedDocs(HashSet<FileAssocLite> unhandledRelationships, IEntity entity)
        {
            IEnumerable<FileAssocLite> relationships = GetParentRelationships(entity.EntityIterationId);

            if (!relationships.Any())
            {
                return;
            }

            List<EntityRelationshipTreeNode> nodesToRecurseOn = new List<EntityRelationshipTreeNode>();
            foreach (FileAssocLite relationship in relationships)
            {
                if (unhandledRelationships.Contains(relationship))
                {
                    EntityRelationshipTreeNode parentNode = FindEntityRelationshipTreeNode(m_entityIdToParentNode, relationship.ParFileId);
                    if (parentNode == null)
                    {
                        parentNode = CreateEntityRelationshipTreeNodeFromId(relationship.ParFileId, false);
                        CacheRelationshipTreeNode(m_entityIdToParentNode, parentNode);
                    }
                    nodesToRecurseOn.Add(parentNode);

                    // The parent-cache call links a grandparent found during the recursion onto
                    // the parent node built one level below, so the chain grows upward.
                    IfEntityNodeExistsThenAddParentNode(entity, parentNode, m_entityIdToParentNode);
                    IfEntityNodeExistsThenAddParentNode(entity, parentNode, m_entityIdToRootNode);
                    IfEntityNodeExistsThenAddParentNode(entity, parentNode, m_entityIdToChildNode);
                    IfEntityNodeExistsThenAddParentNode(entity, parentNode, m_entityIdToAttachmentNode);

                    unhandledRelationships.Remove(relationship);

                    if (!unhandledRelationships.Any())
                    {
                        return;
                    }
                }
            }

            // Recursion runs only after the loop, once all of this entity's parents are placed.
            // Each parent entity's own parent associations are then handled the same way.
            foreach (EntityRelationshipTreeNode node in nodesToRecurseOn)
            {
                FindRelatedDocs(unhandledRelationships, node.Entity);
                if (!unhandledRelationships.Any())
                {
                    return;
                }
            }
        }

        private IEnumerable<FileAssocLite> GetParentRelationships(long entityId)
        {
            if (!m_parentRelationships.ContainsKey(entityId))
            {
                return Enumerable.Empty<FileAssocLite>();
            }
            return m_parentRelationships[entityId];
        }

        private IEnumerable<FileAssocLite> GetChildRelationships(long entityId)
        {
            if (!m_childRelationships.ContainsKey(entityId))
            {
                return Enumerable.Empty<FileAssocLite>();
            }
            return m_childRelationships[entityId];
        }

        /// <summary>
        /// True only for a node that has no parents yet and whose entity has at least one parent
        /// association. A node already expanded, or one with no parents at all, returns false.
        /// </summary>
        private bool NodeNeedsParent(EntityRelationshipTreeNode node)
        {
            if (node.Parents.Any())
            {
                return false;
            }
            return m_parentRelationships.ContainsKey(node.Entity.EntityIterationId);
        }

        private bool NodeNeedsChildren(EntityRelationshipTreeNode node)
        {
            if (node.AllChildren.Any())
            {
                return false;
            }
            return m_childRelationships.ContainsKey(node.Entity.EntityIterationId);
        }
    }
}
