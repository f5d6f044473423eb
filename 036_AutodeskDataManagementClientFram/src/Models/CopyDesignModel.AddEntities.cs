using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
	public sealed partial class CopyDesignModel
	{
		#region Methods
		/// <summary>
		/// The event is raised only after both the set and the child map hold the new references.
		/// </summary>
		private void AddRootReferences(IEnumerable<CopyDesignReference> rootReferences)
		{
			// Add the references to the RootReferences
			m_rootReferences.UnionWith(rootReferences);

			// Add the references to the Root Referenecs child dictionary
			m_definitionToRootReference.AddRange(rootReferences, r => r.Child);

			// Raise event
			OnAddReferences(rootReferences);
		}

		private CopyDesignEntityDefinition CreateCopyOfDefinition(CopyDesignEntityDefinition definition, string destinationFolderPathOverride)
		{
			var entityDefinitionId = GenerateDefinitionId();
			var newDefinition = definition.CreateCopy(
				entityDefinitionId,
				DefaultNumberingScheme,
				m_referenceToDefaultDestinationFolder,
				destinationFolderPathOverride,
				GenerateReferenceId
			);

			// Record that the definition has been copied and map new definition to depedencies
			AddCopiedDefinition(newDefinition);

			// Add the child references
			var childReferences = newDefinition.ChildReferences;
			AddRealReferences(childReferences);

			return newDefinition;
		}

		private void CopyReference(CopyDesignReference reference)
		{
			CopyReference(reference, null);
		}

		/// <summary>
		/// An empty or null override leaves the folder unchanged; a definition that is already a
		/// copy is only retargeted, never copied again.
		/// </summary>
		private void CopyReference(CopyDesignReference reference, string destinationFolderPathOverride)
		{

			var def = reference.Child;
			CopyDesignEntityDefinition copiedDef;

			// Add the definitions
			if (def.IsCopy)
			{
				// It's already been copied, no need to create a new definition reference
				var existingCopiedDefinition = reference.Child;

				// Change the target path if we're supposed to
				if (!string.IsNullOrEmpty(destinationFolderPathOverride) && existingCopiedDefinition.FolderPath != destinationFolderPathOverride)
				{
					// There is a mapping for this entity already
					SetCopiedDefinitionDestinationFolderOverride(existingCopiedDefinition, destinationFolderPathOverride);
				}
			}
			else
			{
				// Create a copy of the definition
				copiedDef = CreateCopyOfDefinition(def, destinationFolderPathOverride);

				// Replace the original child for the copy
				ReplaceReference(reference, copiedDef);
			}
		}

		#region AddEntities
		/// <summary>
		/// Adds the entities that have not been added yet and gathers their relationships.
		/// </summary>
		/// <param name="entities"> entities to evaluate.</param>
		/// <param name="ct"> CancellationToken used to allow for task to be cancelled. </param>
		public ICommittableResult AddEntities(IEnumerable<IEntity> entities, System.Threading.CancellationToken ct)
		{
			// Matches on EntityMasterId against everything already added, so another iteration of
			// an added entity is dropped too; duplicates within the input itself are not removed.
			var newlyAddedEntities = entities.Where(e => !m_addedEntities.Any(ae => ae.EntityMasterId == e.EntityMasterId)).ToList();

			// Nothing new means no gathering and a result that does nothing on commit.
			if (newlyAddedEntities.Count == 0)
			{
				return CommittableResult.DoNothingCommittableResult;
			}
			m_relationshipResult = EntityOperationManager_GetRelationships(newlyAddedEntities, m_gatheringOptions, ct);


			// When the new results clash with current definitions, everything is regathered
			// together using the latest files, and the commit takes the regather path.
			if (DoRelationshipResultsConflictWithCurrentDefinitions(m_relationshipResult))
			{
				var combinedEntities = EntitiesToGatherFor.Concat(newlyAddedEntities);
				var combinedFiles = GetLatestFiles(combinedEntities);
				m_relationshipResult = EntityOperationManager_GetRelationships(combinedFiles, m_gatheringOptions, ct);
				var regatheredResult = m_relationshipResult;

				// The lambda holds the result gathered by this call, so a later AddEntities call
				// before commit does not change which result is committed.
				return new ActionCommittableResult(() => CommitAddEntitiesWithRegatherAsync(regatheredResult, newlyAddedEntities));
			}

			var relationshipResult = m_relationshipResult;
			return new ActionCommittableResult(() => CommitAddEntitiesAsync(relationshipResult, newlyAddedEntities));
		}

		private void CommitAddEntitiesAsync(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
		{
			// Only the plain commit raises begin and end events; the regather commit tracks copy
			// parents automatically instead.
			using (BeginEndEventsScoper_(null))
			using (ModifyingActionScoper_())
			{
				CommitAddEntitiesAsync_(result, newlyAddedEntities);
			}
		}

		private void CommitAddEntitiesWithRegatherAsync(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
		{
			using (TrackCopyParentsAutomaticallyScoper_())
			using (ModifyingActionScoper_())
			{
				CommitAddEntitiesAsyncWithRegatherAsync_(result, newlyAddedEntities);
			}
		}

		private void CommitAddEntitiesAsyncWithRegatherAsync_(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
		{
			ProcessRegatheredRelationships(result, newlyAddedEntities);
		}

		private void CommitAddEntitiesAsync_(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
		{
			AddReferencesAndDefinitionsFromGetRelationshipsResult(result, newlyAddedEntities);
		}

		private bool SameFileEntities(IEntity entity1, IEntity entity2)
		{
            FileIteration file1 = entity1 as FileIteration;
            FileIteration file2 = entity2 as FileIteration;
            // Non-file entities never count as the same, so a non-file entity found again is
            // always treated as updated.
            return (file1 != null && file2 != null && file1.Checksum == file2.Checksum);
        }

		private void CreateAndUpdateDefinitionsAndReferencesBasedOnRelationshipResults(
			CopyDesignGetRelationshipsResult relationshipResults,
			out IEnumerable<CopyDesignEntityDefinition> newDefinitions,
			out IEnumerable<CopyDesignReference> newReferences,
			out IEnumerable<CopyDesignEntityDefinition> updatedDefinitions,
			out IEnumerable<CopyDesignReference> updatedReferences,
			out IEnumerable<CopyDesignEntityDefinition> deletedDefinitions,
			out IEnumerable<CopyDesignReference> deletedReferences)
		{
			/* Step 1: Gather new definitions for retrieved entities (or update existing ones) */
			var newlyCreatedDefinitions = new Dictionary<IEntity, CopyDesignEntityDefinition>();
			var updatedDefinitionsList = new List<CopyDesignEntityDefinition>();
			// Starts with every definition; those whose entity is in the new results are taken out
			// below, so whatever remains is reported as deleted.
			var deletedDefinitionsSet = new HashSet<CopyDesignEntityDefinition>(AllDefinitionsIncludingUnReferenced);

			// Copy dependencies map so that it can be conveniently filtered based on the entity
			var entityToCopiedDefinitions = m_copiedDefinitions.ToLookup(d => d.Entity, m_entityComparer);

			var entities = relationshipResults.EntityToDefinitionInfo.Keys;
			foreach (var entity in entities)
			{
				CopyDesignEntityDefinition existingDefinition;
				if (!m_entityToExistingDefinitions.TryGetValue(entity, out existingDefinition))
				{
					// We don't already have a definition for this entity, so create it
					var definitionInfo = relationshipResults.EntityToDefinitionInfo[entity];
					var definition = CreateDefinition(entity, definitionInfo);

					// Add the new definition
					newlyCreatedDefinitions.Add(entity, definition);

					continue;
				}

				/* he have the entity already, make sure we update:
				 *  1) The entity
				 *  2) The definition info
				 */

				var definitionsForEntity = entityToCopiedDefinitions[entity].Concat(existingDefinition.ToSingleItemEnumerable());
				deletedDefinitionsSet.ExceptWith(definitionsForEntity);
				var existingEntity = existingDefinition.Entity;

				// Don't need to update definition if the entity is the same, and it's a file then the files are the same as well
				if (existingEntity.EntityIterationId == entity.EntityIterationId && SameFileEntities(existingEntity, entity))
				{
					continue;
				}

				// update the entity and definition info on the definition
				var updatedDefinitionInfo = relationshipResults.EntityToDefinitionInfo[entity];
				UpdateDefinitionsEntityAndDefinitionInfo(definitionsForEntity, entity, updatedDefinitionInfo);
				updatedDefinitionsList.AddRange(definitionsForEntity);
			}

			newDefinitions = newlyCreatedDefinitions.Values;
			updatedDefinitions = updatedDefinitionsList;
			deletedDefinitions = deletedDefinitionsSet;

			/* Step 2: Create new references by mapping parent definition info to children definitions */
			var newReferencesList = new List<CopyDesignReference>();
			var updatedReferencesList = new List<CopyDesignReference>();
			var deletedReferencesList = new List<CopyDesignReference>();
			IEqualityComparer<IEntityRelationship> comparer = new Internal.EqualityComparers.EntityRelationshipEntityComparer();
			var entityDefinitions = newlyCreatedDefinitions.MergeWith(m_entityToExistingDefinitions);

			/* HACK: We need to update our entityDefinitions dictionary based off of the relationship IDs
			 * Currently this can lead to a few problems:
			 * Problem 1: We have A (version 1) <- B <- C The design version updates C to be the latest. We say C needs to be updated (see above).
			 *  But A needs to be updated too because we need to update version 1 of A to be 2. Currently, we have 4 as the best version of A in our results dictionary. We need to update it to 3.
			 * Problem 2: We add an entity for C. We start by getting C's children (A). We then get dependencies of A. But since C hasn't been saved yet, we re-query it, the definition on the IEntity will change.
			 * We need to store C to be 4 under the new key, but also remove the old key, otherwise things break when we go build the dictionary for the new references.
			 * Problem 3: More generally when relaoding definitions we need to make sure that we are using the latest ids. But when we reload, we have the old ids.
			*/
			foreach (var updatedDefinition in updatedDefinitionsList)
			{
				// This is a flag, not a key: it is true when some key has the same master id but a
				// different iteration id.
				var keyThatTheUpdatedDefinitionGoesUnder = entityDefinitions.Keys.Any(d => d.EntityMasterId == updatedDefinition.Entity.EntityMasterId && d.EntityIterationId != updatedDefinition.Entity.EntityIterationId);
				if (keyThatTheUpdatedDefinitionGoesUnder)
				{
					// FirstOrDefault on pairs yields a default pair with a null key when nothing
					// matches, which the null check below relies on.
					var entityDefinitionPair = m_entityToExistingDefinitions.Where(x => x.Value.Equals(updatedDefinition)).FirstOrDefault();
					var oldEntityWithTheUpdatedDefinition = entityDefinitionPair.Key;
					if (oldEntityWithTheUpdatedDefinition != null)
					{
						// The old entity key is dropped before the new one is added, so child
						// lookups below find the definition under its current entity.
						entityDefinitions.Remove(oldEntityWithTheUpdatedDefinition);
						entityDefinitions.Add(updatedDefinition.Entity, updatedDefinition);
					}
				}
			}
			var entityRelationshipToReferenceInfo =
				relationshipResults.EntityRelationshipToReferenceInfo;
			var entityToChildRelationShips =
				entityRelationshipToReferenceInfo
				.Keys
				.ToLookup(er => er.Parent);
			foreach (var entity in entities)
			{
				CopyDesignEntityDefinition parentNewDefinition;
				var childRelationships = entityToChildRelationShips[entity];
				CopyDesignEntityDefinition parentDefinition;
				if (newlyCreatedDefinitions.TryGetValue(entity, out parentNewDefinition))
				{
					// Turn each related entity into a reference, and add the references to the new definition
					var newChildReferences = childRelationships
						.Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], parentNewDefinition, entityDefinitions[er.Child]))
						.ToList(); // Make a copy because we will modify the IEnumerable

					newReferencesList.AddRange(newChildReferences);

					// If this is a new definition, all of the references will be new
					parentNewDefinition.AddChildReferences(newChildReferences);
				}
				else
				{
					// Add new references and modify any existing references
					parentDefinition = m_entityToExistingDefinitions[entity];

					// References are reconciled separately on the original and on each copy.
					var parentDefinitions = entityToCopiedDefinitions[entity].Concat(parentDefinition.ToSingleItemEnumerable());

					foreach (var updatedParentDefinition in parentDefinitions)
					{
						var existingReferences = updatedParentDefinition.ChildReferences;
						// ToDictionary throws if two child references share a relationship under
						// m_entityRelationshipComparer.
						var existingReferencesByRelationship = existingReferences.ToDictionary(cr => cr.EntityRelationship, m_entityRelationshipComparer);

						var updatedChildReferences = new HashSet<CopyDesignReference>();

						// create all of the new references and move them over
						foreach (var child in childRelationships)
						{
							var referenceInfo = entityRelationshipToReferenceInfo[child];
							var entity1 = child.Child;
							var childDefinition = entityDefinitions[entity1];

							CopyDesignReference existingReference;

							if (!existingReferencesByRelationship.TryGetValue(child,
								out existingReference))
							{
								var newReference = CreateReference(child, referenceInfo, updatedParentDefinition, childDefinition);
								updatedChildReferences.Add(newReference);
								newReferencesList.Add(newReference);
							}
							else
							{
								updatedChildReferences.Add(existingReference);

								var predExistingRelationship = existingReference.EntityRelationship;
								// The reference was found by m_entityRelationshipComparer; it is
								// only rewritten when the entity comparer also sees a difference.
								if (!comparer.Equals(child, predExistingRelationship))
								{
									existingReference.UpdateEntityRelationshipAndReferenceInfo(child, referenceInfo);
									updatedReferencesList.Add(existingReference);
								}
							}
						}

						// Existing references that no regathered relationship claimed are dropped
						// here and reported as deleted below.
						updatedParentDefinition.SetChildReferences(updatedChildReferences);

						// Remove anything that doesn't have a relationship
						var deleted = new HashSet<CopyDesignReference>(existingReferences);
						deleted.ExceptWith(updatedChildReferences);
						deletedReferencesList.AddRange(deleted);
					}
				}
			}

			newReferences = newReferencesList;
			updatedReferences = updatedReferencesList;
			deletedReferences = deletedReferencesList;
		}

		private void UpdateDefinitionsEntityAndDefinitionInfo(IEnumerable<CopyDesignEntityDefinition> definitions, IEntity entity, CopyDesignEntityDefinition.IDefinitionInfo definitionInfo)
		{
			foreach (var updatedDefinition in definitions)
			{
				updatedDefinition.UpdateEntityAndDefinitionInfo(entity, definitionInfo);
			}
		}

        /// <summary>
        /// Additive only: unlike the reconcile method above, it creates missing definitions and
        /// references but never updates or deletes existing ones.
        /// </summary>
        private void CreateNewDefinitionsAndNewReferencesFromGetRelationshipsResults(CopyDesignGetRelationshipsResult result, out IEnumerable<CopyDesignEntityDefinition> newDefinitions, out IEnumerable<CopyDesignReference> newRealReferences)
        {
            IDictionaryReadonly<IEntity, CopyDesignEntityDefinition.IDefinitionInfo> entityToDefinitionInfo = result.EntityToDefinitionInfo;
            // ToDictionary keyed by d.Entity throws if two created definitions share an entity
            // under the default comparer.
            Dictionary<IEntity, CopyDesignEntityDefinition> newIterationEntitiesToDefinitions = entityToDefinitionInfo.Keys.Where(e => !m_entityToExistingDefinitions.ContainsKey(e))
                .Select(e => CreateDefinition(e, entityToDefinitionInfo[e]))
                .ToList().ToDictionary(d => d.Entity);
            newDefinitions = newIterationEntitiesToDefinitions.Values;

            IDictionary<IEntity, CopyDesignEntityDefinition> entityToDefinitions = newIterationEntitiesToDefinitions.MergeWith(m_entityToExistingDefinitions);

            IDictionaryReadonly<IEntityRelationship, CopyDesignReference.IReferenceInfo> entityRelationshipToReferenceInfo = result.EntityRelationshipToReferenceInfo;
            var entityToEntityRelationshipsLookup = entityRelationshipToReferenceInfo.Keys.ToLookup(er => er.Parent);
            // Iterates over parents that have relationships, so entities without any relationship
            // get a definition but no references.
            IEnumerable<IEntity> affectedEntities = entityToEntityRelationshipsLookup.Keys();

            var realReferences = new List<CopyDesignReference>();
            newRealReferences = realReferences;

            foreach (IEntity parentEntity in affectedEntities)
            {
                IEnumerable<IEntityRelationship> entityRelationships = entityToEntityRelationshipsLookup[parentEntity];

                CopyDesignEntityDefinition parentNewDefinition;
                if (newIterationEntitiesToDefinitions.TryGetValue(parentEntity, out parentNewDefinition)) //if its a new definition, turn everything into a new reference
                {
                    var newParentReferences = entityRelationships.Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], parentNewDefinition, entityToDefinitions[er.Child])).ToList();
                    realReferences.AddRange(newParentReferences);
                    parentNewDefinition.AddChildReferences(newParentReferences);
                }
                else //if its an existing definition, turn all unmatched new relationships into real references
                {
                    CopyDesignEntityDefinition existingDefinition = m_entityToExistingDefinitions[parentEntity];
                    // Existing relationships are matched with m_entityRelationshipComparer so that
                    // only relationships not already present become new references.
                    IEnumerable<IEntityRelationship> childReferencesEntityRelationships = existingDefinition.ChildReferences.Select(r => r.EntityRelationship);
                    var childReferencesEntityRelationshipsHashSet = new HashSet<IEntityRelationship>(childReferencesEntityRelationships, m_entityRelationshipComparer);
                    IEnumerable<CopyDesignReference> newlyCreatedReferences = entityRelationships.Where(er => !childReferencesEntityRelationshipsHashSet.Contains(er))
                        .Select(er => CreateReference(er, entityRelationshipToReferenceInfo[er], existingDefinition,
                            entityToDefinitions[er.Child])).ToList();
                    realReferences.AddRange(newlyCreatedReferences);
                    existingDefinition.AddChildReferences(newlyCreatedReferences);
                }
            }
        }

        private void AddReferencesAndDefinitionsFromGetRelationshipsResult(CopyDesignGetRelationshipsResult result, IEnumerable<IEntity> addedEntities)
        {
            IEnumerable<CopyDesignEntityDefinition> newDefinitions;
            IEnumerable<CopyDesignReference> newRealReferences;

            CreateNewDefinitionsAndNewReferencesFromGetRelationshipsResults(result, out newDefinitions, out newRealReferences);
            // Creation and registration are split so the model is changed only after all new
            // definitions and references have been built.
            AddNewDefinitionsAndNewReferencesToModel(newDefinitions, newRealReferences, addedEntities);
        }
		#endregion
		#endregion
	}
}
