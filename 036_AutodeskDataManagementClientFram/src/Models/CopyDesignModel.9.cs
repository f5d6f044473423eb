/*
 * Turns relationship query results into definitions and references in the copy-design model, and
 * also refreshes, removes and checks them. Adding runs in two steps: new definitions and child
 * references are built from the results, then added to the model in a fixed order, with root
 * references created last. Removal first gathers every reference to drop, including those owned by
 * deleted definitions, then re-checks child definitions left without a parent. State is shared
 * through the entity-to-definition map, the added-entity set, the root-reference collections and
 * the set of copied definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using VDF = Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// A definition is created only for result entities not already in
        /// m_entityToExistingDefinitions. Every parent and every child of a relationship is
        /// expected to have a definition either among these new ones or among the existing ones.
        /// Example: results hold A and B, and A already exists, so only B gets CreateDefinition.
        /// </summary>
        private void CreateNewDefinitionsAndNewReferencesFromGetRelationshipsResults(CopyDesignGetRelationshipsResult result, out IEnumerable<CopyDesignEntityDefinition> newDefinitions, out IEnumerable<CopyDesignReference> newRealReferences)
        {
            var entityToDefinitionInfo = result.EntityToDefinitionInfo;
            var newEntityToNewDefinitions = entityToDefinitionInfo.Keys
                .Where(e => !m_entityToExistingDefinitions.ContainsKey(e))
                .Select(e => CreateDefinition(e, entityToDefinitionInfo[e]))
                .ToList()
                .ToDictionary(d => d.Entity);
            // ToDictionary keys by each definition's entity and throws if two definitions share
            // one.
            newDefinitions = newEntityToNewDefinitions.Values;

            var entityToDefinitions = newEntityToNewDefinitions.MergeWith(m_entityToExistingDefinitions);

            var entityRelationshipToReferenceInfo = result.EntityRelationshipToReferenceInfo;

            var entityRelationshipsByParentEntity = entityRelationshipToReferenceInfo.Keys.ToLookup(er => er.Parent);

            var parentEntities = entityRelationshipsByParentEntity.Keys();

            var newReferences = new List<CopyDesignReference>();
            // The caller receives this list object before it is filled, so it sees every reference
            // added in the loop below.
            newRealReferences = newReferences;

            foreach (var parentEntity in parentEntities)
            {
                var entityRelationships = entityRelationshipsByParentEntity[parentEntity];

                CopyDesignEntityDefinition parentNewDefinition;
                // A new parent has no child references yet, so every one of its relationships
                // becomes a reference.
                if (newEntityToNewDefinitions.TryGetValue(parentEntity, out parentNewDefinition))
                {
                    var newChildReferences = entityRelationships.Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], parentNewDefinition, entityToDefinitions[er.Child])).ToList();
                    newReferences.AddRange(newChildReferences);
                    parentNewDefinition.AddChildReferences(newChildReferences);
                }
                else
                {
                    var existingDefinition = m_entityToExistingDefinitions[parentEntity];

                    // Relationships are matched with m_entityRelationshipComparer so an existing
                    // parent gains no duplicates. Example: parent P already refers to X and the
                    // results list P→X and P→Y, so only P→Y is created.
                    var childReferencesEntityRelationshipsHashSet = new HashSet<IEntityRelationship>(existingDefinition.ChildReferences.Select(r => r.EntityRelationship), m_entityRelationshipComparer);

                    var newChildReferences = entityRelationships.Where(er => !childReferencesEntityRelationshipsHashSet.Contains(er))
                        .Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], existingDefinition, entityToDefinitions[er.Child]))
                        .ToList();
                    newReferences.AddRange(newChildReferences);
                    existingDefinition.AddChildReferences(newChildReferences);
                }
            }
        }

        private void AddReferencesAndDefinitionsFromGetRelationshipsResult(CopyDesignGetRelationshipsResult result, IEnumerable<IEntity> addedEntities)
        {
            IEnumerable<CopyDesignEntityDefinition> newDefinitions;
            IEnumerable<CopyDesignReference> newRealReferences;
            CreateNewDefinitionsAndNewReferencesFromGetRelationshipsResults(result, out newDefinitions, out newRealReferences);

            AddNewDefinitionsAndNewReferencesToModel(newDefinitions, newRealReferences, addedEntities);
        }

        /// <summary>
        /// The order matters: references are adjusted before any are added, and root references are
        /// built only after real references are in. The drawing-parent check in
        /// CreateRootReferences looks up references whose child is each definition.
        /// </summary>
        private void AddNewDefinitionsAndNewReferencesToModel(IEnumerable<CopyDesignEntityDefinition> newDefinitions, IEnumerable<CopyDesignReference> newRealReferences, IEnumerable<IEntity> addedEntities)
        {
            m_addedEntities.UnionWith(addedEntities);

            AdjustReferencesPriorToAddingItToTheModel(newRealReferences);
            
            AddExistingDefinitions(newDefinitions);

            // Removing children from unreferenced existing definitions can produce further
            // references, and these are added together with the original ones.
            var newerReferences = RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(newRealReferences);

            var completeListOfRealReferences = newRealReferences.Concat(newerReferences);

            AddRealReferences(completeListOfRealReferences);

            var newRootReferences = CreateRootReferences(addedEntities, newDefinitions);

            AdjustReferencesPriorToAddingItToTheModel(newRootReferences); // Called again so that the newly created root references are adjusted as well.

            // Adjusting the root references can likewise yield real references, which must be
            // added before the roots themselves.
            var realReferencesFromAdjustingRootReferences = RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(newRootReferences);

            AddRealReferences(realReferencesFromAdjustingRootReferences);

            AddRootReferences(newRootReferences);

            if (addedEntities.Any())
            {
                // Clear the DDM-only status of design-only references to drawings that have just been added to the model.
                var designOnlyPlacedRefs = new List<CopyDesignReference>();
                // Matching is by master id, so a design-only reference to any iteration of a
                // just-added drawing is affected.
                var addedMasterIds = addedEntities.Select(x => x.EntityMasterId).ToList();
                // Add all design only references matching a have-just-been added master ID to a list
                foreach (var designOnlyRef in AllDesignOnlyReferences)
                {
                    // Design-only references may have no child definition, so those are skipped
                    // before IsDrawing is read.
                    if (designOnlyRef.Child != null &&
                        designOnlyRef.Child.IsDrawing &&
                        addedMasterIds.Contains(designOnlyRef.Child.Entity.EntityMasterId))
                    {
                        designOnlyPlacedRefs.Add(designOnlyRef);
                    }
                }

                if (designOnlyPlacedRefs.Any())
                    SetReferencesDDMOnlyStatus(designOnlyPlacedRefs, false);
            }
        }

        /// <summary>
        /// For each definition, the three entity-keyed collections are refreshed with that
        /// definition's entity.
        /// </summary>
        private void UpdateDefinitionsAndReferencesInTheModel(IEnumerable<CopyDesignEntityDefinition> updatedDefinitions, IEnumerable<CopyDesignReference> updatedReferences)
        {
            foreach (var definition in updatedDefinitions)
            {
                var entity = definition.Entity;

                m_entityToExistingDefinitions.UpdateMatchingKey(entity);
                m_addedEntities.UpdateMatchingItem(entity);
                m_replacementTargetEntities.UpdateMatchingKey(entity);
            }
        }

        private void RemoveDeletedDefinitionsAndReferencesFromTheModel(IEnumerable<CopyDesignEntityDefinition> deletedDefinitions, IEnumerable<CopyDesignReference> deletedReferences)
        {
            // The references are collected once, before the removals below change the model, and
            // the same list is used again after those removals have run.
            var deletedReferencesBecauseOfDeletedDefinitions = deletedDefinitions.SelectMany(GetReferencesToDeleteForDeletedDefinition);
            // ToList fixes both the deleted references and the references owned by deleted
            // definitions while the model is still unchanged.
            var allDeletedReferences = deletedReferences.Concat(deletedReferencesBecauseOfDeletedDefinitions).ToList();

            RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReferences(allDeletedReferences);

            RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinitions(deletedDefinitions);

            // Children of removed references may now have no parent. Only children still in the
            // model are checked, since a child can itself have been one of the deleted
            // definitions.
            var definitionsReferencedByDeletedReferences = allDeletedReferences.Select(r => r.Child);
            var definitionsReferencedByDeletedDefinitionsStillInTheModel = definitionsReferencedByDeletedReferences.Where(DefinitionIsInModel);

            foreach (var definition in definitionsReferencedByDeletedDefinitionsStillInTheModel)
                CheckForAndHandleUnreferencedDefinitionRecursively(definition);
        }

        /// <summary>
        /// Copies are tracked by instance in m_copiedDefinitions, while non-copies are found by
        /// their entity key.
        /// </summary>
        private bool DefinitionIsInModel(CopyDesignEntityDefinition definition)
        {
            if (definition.IsCopy)
                return m_copiedDefinitions.Contains(definition);

            return m_entityToExistingDefinitions.ContainsKey(definition.Entity);
        }

        private IEnumerable<CopyDesignReference> GetReferencesToDeleteForDeletedDefinition(CopyDesignEntityDefinition definition)
        {
            // An unreferenced existing definition adds no references to delete, so it yields an
            // empty sequence.
            if (m_unreferencedExistingDefinitions.Contains(definition))
                return Enumerable.Empty<CopyDesignReference>();

            var childReferences = definition.ChildReferences;
            // Root references pointing to the definition are copied here so the list does not
            // change as m_rootReferences is modified.
            var rootReferencesToDefinition = m_rootReferences.Where(r => r.Child == definition).ToList();

            var allReferences = childReferences.Concat(rootReferencesToDefinition);

            return allReferences;
        }

        private bool DoRelationshipResultsConflictWithCurrentDefinitions(CopyDesignGetRelationshipsResult relationshipResults)
        {
            // True when any result entity conflicts with a definition already in the model.
            return relationshipResults.EntityToDefinitionInfo.Keys.Any(MatchingButConflictingEntityExists);
        }

        private bool MatchingButConflictingEntityExists(IEntity entity)
        {
            CopyDesignEntityDefinition existingDefinition;
            if (!m_entityToExistingDefinitions.TryGetValue(entity, out existingDefinition))
                return false;

            // A conflict means the map already holds a definition under this entity's key but at
            // another iteration. Example: stored iteration id 5 and incoming id 7 give true, while
            // equal ids give false.
            return (existingDefinition.Entity.EntityIterationId != entity.EntityIterationId);
        }

        private IEnumerable<CopyDesignReference> CreateRootReferences(IEnumerable<IEntity> newlyAddedEntities, IEnumerable<CopyDesignEntityDefinition> newDefinitions)
        {
            // New drawing definitions without a drawing as a direct parent that were not explicitly added need a root reference.
            var newDrawingDefinitionsWithoutDrawingParent = 
                    newDefinitions.Where(d => d.IsDrawing && !CreateRootReferences_DoesDefinitionHaveADrawingAsADirectParent(d) && !newlyAddedEntities.Contains(d.Entity))
                                  .Select(CreateRootReference)
                                  .ToList();

            // Existing definitions of added entities without root references need a root reference.
            var definitionsForNewlyAdded = newlyAddedEntities.Select(GetExistingDefinitionForEntity).WhereNotNull();
            // Only definitions not yet in m_definitionToRootReference get a root reference, so
            // adding an entity twice creates no second root.
            var existingDefinitionsWithoutRootReference = definitionsForNewlyAdded.Where(d => !m_definitionToRootReference.ContainsKey(d))
                .Select(CreateRootReference)
                .ToList();

            // Concatenate the root reference lists.
           return newDrawingDefinitionsWithoutDrawingParent.Concat(existingDefinitionsWithoutRootReference);
        }

        /// <summary>
        /// True if any reference whose child is this definition has a drawing as its parent. With
        /// no such reference the result is false.
        /// </summary>
        private bool CreateRootReferences_DoesDefinitionHaveADrawingAsADirectParent(CopyDesignEntityDefinition definition)
        {
            var referencesWithDefinitionAsChild = GetReferencesWithChildDefinition_(definition);
            var directParentDefinitions = referencesWithDefinitionAsChild.Select(pr => pr.Parent);
            var parentDefinitionIsDrawing = directParentDefinitions.Any(pd => pd.IsDrawing);

            return parentDefinitionIsDrawing;
        }

        private CopyDesignEntityDefinition GetExistingDefinitionForEntity(IEntity entity)
        {
            CopyDesignEntityDefinition existingDefinition;
            // Leaves null when the entity has no definition, and the caller drops those nulls with
            // WhereNotNull.
            m_entityToExistingDefinitions.TryGetValue(entity, out existingDefinition);

            return existingDefinition;
        }

        private CopyDesignReference CreateRootReference(CopyDesignEntityDefinition definition)
        {
            var rootReferenceInfo = new RootReferenceInfo();
            
            // A root reference has no entity relationship and no parent, only the child
            // definition.
            return CreateReference(null, rootReferenceInfo, null, definition);
        }
    }
}
