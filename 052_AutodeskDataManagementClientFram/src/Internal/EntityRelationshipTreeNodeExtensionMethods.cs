/*
 * Walks a relationship graph depth first in both directions, yielding the nodes reachable through
 * parent and child links without revisiting an entity already on the current walk path. The public
 * overloads seed a fresh visited set, either empty or from the given entities. The private
 * iterator adds each entity to that set on entry and removes it on exit.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal static class EntityRelationshipTreeNodeExtensionMethods
    {
        public static IEnumerable<EntityRelationshipTreeNode> GetAllRelationshipsRecursively(this EntityRelationshipTreeNode node)
        {
            return node.GetAllRelationshipsRecursively(Enumerable.Empty<IEntity>());
        }

        public static IEnumerable<EntityRelationshipTreeNode> GetAllRelationshipsRecursively(this EntityRelationshipTreeNode node, IEnumerable<IEntity> alreadyVisited)
        {
            // Copying into a new set means the caller's sequence is read once and is never
            // modified.
            var visited = new HashSet<IEntity>(alreadyVisited);
            return GetAllRelationshipsRecursively(node, visited);
        }

        private static IEnumerable<EntityRelationshipTreeNode> GetAllRelationshipsRecursively(
            EntityRelationshipTreeNode node, HashSet<IEntity> alreadyVisited)
        {
            IEntity nodeEntity = node.Entity;
            alreadyVisited.Add(nodeEntity);

            IEnumerable<EntityRelationshipTreeNode> nonVisitedRelationships =
                node.Parents.Concat(node.AllChildren)
                            .Where(n => !alreadyVisited.Contains(n.Entity));

            foreach (EntityRelationshipTreeNode directRelationshipNode in nonVisitedRelationships)
            {
                yield return directRelationshipNode;
                // Go one level deeper to get Entities related to this one.
                IEnumerable<EntityRelationshipTreeNode> remainingRelationships =
                    GetAllRelationshipsRecursively(directRelationshipNode, alreadyVisited);
                foreach (EntityRelationshipTreeNode recursiveRelationship in remainingRelationships)
                    yield return recursiveRelationship;
            }
            // Because entities are removed on the way back, the set only guards the current path.
            // An entity reachable by two routes is therefore yielded once per route.
            alreadyVisited.Remove(nodeEntity);
        }
    }
}
