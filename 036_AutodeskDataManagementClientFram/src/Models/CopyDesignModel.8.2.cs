/*
 * Reconciles a fresh set of copy-design relationship results against the model's current
 * definitions and references, and sorts the outcome into new, updated and deleted sets.
 * Definitions are handled first. Entities with no existing definition get a new one, matched ones
 * (with their copied originals) are refreshed when the iteration or file differs, and definitions
 * that no result entity matches are reported as deleted. A merged entity-to-definition map is then
 * re-keyed for updated definitions, and references are rebuilt per parent, reusing existing ones
 * where the relationship still matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.EqualityComparers;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Updated definitions and references are changed in place; the out parameters only report
        /// what was created, changed or dropped.
        /// </summary>
        private void CreateAndUpdateDefinitionsAndReferencesBasedOnRelationshipResults(
            CopyDesignGetRelationshipsResult relationshipResults,
            out IEnumerable<CopyDesignEntityDefinition> newDefinitions, out IEnumerable<CopyDesignReference> newReferences,
            out IEnumerable<CopyDesignEntityDefinition> updatedDefinitions, out IEnumerable<CopyDesignReference> updatedReferences,
            out IEnumerable<CopyDesignEntityDefinition> deletedDefinitions, out IEnumerable<CopyDesignReference> deletedReferences)
        {
            var newIterationEntitiesToDefinitions = new Dictionary<IEntity, CopyDesignEntityDefinition>();
            var updatedDefinitionsList = new List<CopyDesignEntityDefinition>();
            // Starts with every definition, and each one matched by a result entity is removed
            // below, so whatever remains is reported as deleted; empty results mark all
            // definitions deleted.
            var potentiallyDeletedDefinitions = new HashSet<CopyDesignEntityDefinition>(AllDefinitionsIncludingUnReferenced);
            // Indexing an ILookup with a key that has no copies yields an empty sequence, so
            // entities that were never copied simply use their existing definition alone.
            ILookup<IEntity, CopyDesignEntityDefinition> fileMasterIdToOriginalDefinitions = m_copiedDefinitions.ToLookup(d => d.Entity, m_entityComparer);
            IEnumerable<IEntity> addedEntities = relationshipResults.EntityToDefinitionInfo.Keys;

            foreach (IEntity addedEntity in addedEntities)
            {
                CopyDesignEntityDefinition existingDefinition;
                // A hit here can still carry a different iteration id or file than the result
                // entity, which is checked below.
                if (!m_entityToExistingDefinitions.TryGetValue(addedEntity, out existingDefinition))
                {
                    CopyDesignEntityDefinition.IDefinitionInfo definitionInfo = relationshipResults.EntityToDefinitionInfo[addedEntity];
                    CopyDesignEntityDefinition newDefinition = CreateDefinition(addedEntity, definitionInfo);

                    newIterationEntitiesToDefinitions.Add(addedEntity, newDefinition);
                }
                else
                {
                    // Copied originals of the same entity are updated together with the existing
                    // definition so they stay in step.
                    IEnumerable<CopyDesignEntityDefinition> definitionsToUpdate = fileMasterIdToOriginalDefinitions[addedEntity].Concat(existingDefinition.ToSingleItemEnumerable());

                    potentiallyDeletedDefinitions.ExceptWith(definitionsToUpdate);

                    IEntity currentDefinitionEntity = existingDefinition.Entity;
                    // With the same iteration and the same file, nothing is updated or reported,
                    // but the parent's references are still reconciled in the second loop.
                    if (currentDefinitionEntity.EntityIterationId != addedEntity.EntityIterationId ||
                        !SameFileEntities(currentDefinitionEntity, addedEntity))
                    {
                        CopyDesignEntityDefinition.IDefinitionInfo newDefinitionInfo = relationshipResults.EntityToDefinitionInfo[addedEntity];
                        UpdateDefinitionsEntityAndDefinitionInfo(definitionsToUpdate, addedEntity, newDefinitionInfo);
                        updatedDefinitionsList.AddRange(definitionsToUpdate);
                    }
                }
            }

            newDefinitions = newIterationEntitiesToDefinitions.Values;
            updatedDefinitions = updatedDefinitionsList;
            deletedDefinitions = potentiallyDeletedDefinitions;
            var newReferencesList = new List<CopyDesignReference>();
            var updatedReferencesList = new List<CopyDesignReference>();
            var deletedReferencesList = new List<CopyDesignReference>();

            // Children of a parent may have either new or pre-existing definitions, so reference
            // creation needs both in one map.
            IDictionary<IEntity, CopyDesignEntityDefinition> entityToDefinitions = newIterationEntitiesToDefinitions.MergeWith(m_entityToExistingDefinitions);

            foreach (CopyDesignEntityDefinition updatedDefinition in updatedDefinitionsList)
            {
                // Example: a definition keyed by entity A at iteration 5 was updated to A at
                // iteration 6; the old key still shares A's master id with a different iteration,
                // so the entry is re-keyed to the iteration-6 entity and child lookups by the new
                // entity resolve.
                if (entityToDefinitions.Keys.Any(d => d.EntityMasterId == updatedDefinition.Entity.EntityMasterId && d.EntityIterationId != updatedDefinition.Entity.EntityIterationId))
                {
                    // Copied originals are not values of m_entityToExistingDefinitions, so for
                    // them kOldEntity is null and no re-keying happens.
                    IEntity kOldEntity = m_entityToExistingDefinitions.FirstOrDefault(x => x.Value.Equals(updatedDefinition)).Key;
                    if (kOldEntity != null)
                    {
                        entityToDefinitions.Remove(kOldEntity);
                        entityToDefinitions.Add(updatedDefinition.Entity, updatedDefinition);
                    }
                }
            }

            IDictionaryReadonly<IEntityRelationship, CopyDesignReference.IReferenceInfo> entityRelationshipToReferenceInfo = relationshipResults.EntityRelationshipToReferenceInfo;
            // A parent with no relationships gets an empty sequence: a new definition gets no
            // references, and an existing one ends with no children, all old references reported
            // deleted.
            var entityToEntityRelationshipsLookup = entityRelationshipToReferenceInfo.Keys.ToLookup(er => er.Parent);

            foreach (IEntity parentEntity in addedEntities)
            {
                IEnumerable<IEntityRelationship> entityRelationships = entityToEntityRelationshipsLookup[parentEntity];
                CopyDesignEntityDefinition parentNewDefinition;
                if (newIterationEntitiesToDefinitions.TryGetValue(parentEntity, out parentNewDefinition)) //if its a new definition, turn everything into a new reference
                {
                    // Every child must have a definition in entityToDefinitions, otherwise the
                    // indexer throws KeyNotFoundException.
                    var newParentReferences = entityRelationships.Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], parentNewDefinition, entityToDefinitions[er.Child])).ToList();
                    newReferencesList.AddRange(newParentReferences);
                    parentNewDefinition.AddChildReferences(newParentReferences);
                }
                else //if its an updated definition, the new relationships might have differences with the previously existing ones, so we need to update them
                {
                    // The parent is not new, so the first loop found it in
                    // m_entityToExistingDefinitions and this lookup succeeds.
                    CopyDesignEntityDefinition oldDefinition = m_entityToExistingDefinitions[parentEntity];
                    foreach (CopyDesignEntityDefinition currentDefinitionToUpdate in fileMasterIdToOriginalDefinitions[parentEntity].Concat(oldDefinition.ToSingleItemEnumerable()))
                    {
                        IEnumerable<CopyDesignReference> oldDefinitionReferences = currentDefinitionToUpdate.ChildReferences;
                        // ToDictionary throws if two child references have relationships equal
                        // under m_entityRelationshipComparer.
                        var oldReferencesDictionary = oldDefinitionReferences.ToDictionary(cr => cr.EntityRelationship, m_entityRelationshipComparer);
                        // Collects the references this definition keeps, both reused and newly
                        // created; it becomes the full child set below.
                        var newReferenceList = new HashSet<CopyDesignReference>();
                        foreach (IEntityRelationship entityRelationship in entityRelationships)
                        {
                            CopyDesignReference.IReferenceInfo referenceInfo = entityRelationshipToReferenceInfo[entityRelationship];
                            IEntity child = entityRelationship.Child;
                            CopyDesignEntityDefinition childDefinition = entityToDefinitions[child];

                            CopyDesignReference existingReference;
                            if (!oldReferencesDictionary.TryGetValue(entityRelationship, out existingReference))
                            {
                                CopyDesignReference newReference = CreateReference(entityRelationship, referenceInfo, currentDefinitionToUpdate, childDefinition);
                                newReferenceList.Add(newReference);
                                newReferencesList.Add(newReference);
                            }
                            else
                            {
                                newReferenceList.Add(existingReference);
                                IEntityRelationship oldReferenceER = existingReference.EntityRelationship;
                                // The match came from m_entityRelationshipComparer, but
                                // EntityRelationshipEntityComparer may still see a difference;
                                // only then is the reference updated and reported.
                                if (!EntityRelationshipEntityComparer.Equals(entityRelationship, oldReferenceER))
                                {
                                    existingReference.UpdateEntityRelationshipAndReferenceInfo(entityRelationship, referenceInfo);
                                    updatedReferencesList.Add(existingReference);
                                }
                            }
                        }
                        // Replaces the child set so relationships missing from the results are
                        // dropped from the definition.
                        currentDefinitionToUpdate.SetChildReferences(newReferenceList);

                        // Old references that were not kept are the deleted ones for this
                        // definition.
                        var deletedReferencesSet = new HashSet<CopyDesignReference>(oldDefinitionReferences);
                        deletedReferencesSet.ExceptWith(newReferenceList);
                        deletedReferencesList.AddRange(deletedReferencesSet);
                    }
                }
            }

            newReferences = newReferencesList;
            updatedReferences = updatedReferencesList;
            deletedReferences = deletedReferencesList;
        }

        /// <summary>
        /// Gives every passed definition the same entity and definition info, so an existing
        /// definition and its copies change together.
        /// </summary>
        private void UpdateDefinitionsEntityAndDefinitionInfo(IEnumerable<CopyDesignEntityDefinition> definitions, IEntity entity, CopyDesignEntityDefinition.IDefinitionInfo definitionInfo)
        {
            foreach (CopyDesignEntityDefinition definition in definitions)
            {
                definition.UpdateEntityAndDefinitionInfo(entity, definitionInfo);
            }
        }
    }
}
