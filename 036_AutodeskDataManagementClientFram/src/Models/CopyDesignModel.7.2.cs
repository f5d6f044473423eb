using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    /// <summary>
    /// This class stores information and handles logic for the Copy Design tools of Vault.
    /// </summary>
    public sealed partial class CopyDesignModel
    {
        #region Model private helpers

        /// <summary>
        /// Checks to see if the descendents of the given References have any definitions that are no longer referenced
        /// by the descendents of any other references, and removes them and their references from the model as necessary.
        /// </summary>
        private void
            CheckForAndHandleNDDMUnreferencedDefinitionRecursively(
                IEnumerable<CopyDesignReference> references)
        {
            // Each child is checked on its own, so a definition reached through several removed
            // references may be checked more than once.
            foreach (CopyDesignEntityDefinition definition in references.Select(r => r.Child))
            {
                CheckForAndHandleNDDMUnreferencedDefinitionRecursively(definition);
            }
        }

        /// <summary>
        /// Removes the specified existing references from the model.
        /// </summary>
        /// <param name="references">The references we are removing</param>
        /// <remarks>
        /// This does not do anything about unreferenced definitions that need to be removed from the model.
        /// Please make sure the calling code is handling this logic correctly.
        /// </remarks>
        private void RemoveRealReferences(IEnumerable<CopyDesignReference> references)
        {
            // Only m_realReferences is changed here. Root references are not handled by this
            // method.
            m_realReferences.ExceptWith(references);
            OnReferenceRemoved(references);
        }

        /// <summary>
        /// Removes the specified definition from being referenced (ie. Putting it in the appropriate collection of 
        /// unreferenced definitions)
        /// </summary>
        /// <param name="definition">The definition that should no longer be referenced</param>
        /// <remarks>This does not do anything about subsequently unreferenced definitions and references that need to be
        /// removed from the model. Please make sure the calling code is handling this logic correctly.</remarks>
        /// <returns>True if the definition was successfully unreferenced. False if it was already unreferenced.</returns>
        private bool UnReferenceDefinition(CopyDesignEntityDefinition definition)
        {
            var result = UnReferenceDefinition_(definition);

            if (result)
            {
                UnsubscribeToModifyingDefinitionEvents(definition);
                PendingEvent_DefinitionRemoved(definition);
            }

            return result;
        }

        /// <summary>
        /// Helper to remove a definition that we are removing from m_unreferencedDefinitions or m_copiedDefinitions.
        /// Makes all of the appropriate updates to our other collections.
        /// </summary>
        private void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinition(CopyDesignEntityDefinition definition)
        {
            m_definitionsToIsDDMOnly.Remove(definition);
            UnsubscribeToModifyingDefinitionEvents(definition);
            if (definition.IsCopy)
            {
                m_copiedDefinitions.Remove(definition);
            }
            else
            {
                var entity = definition.Entity;
                m_unreferencedExistingDefinitions.Remove(definition);
                // The entity lookup is cleared only for existing definitions. Copies are never
                // keyed by entity here.
                m_entityToExistingDefinitions.Remove(entity);
            }
        }

        /// <summary>
        /// Helper to remove definitions that we are removing from m_unreferencedDefinitions or m_copiedDefinitions.
        /// Makes all of the appropriate updates to our other collections.
        /// </summary>
        private void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinitions(
            IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            foreach (var d in definitions)
            {
                RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinition(d);
            }
        }

        /// <summary>
        /// Helper to remove a reference that we are removing from our model.
        /// Makes all of the appropriate updates to our other collections.
        /// </summary>
        private void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReference(
            CopyDesignReference reference)
        {
            var parent = reference.Parent;
            CopyDesignEntityDefinition child = reference.Child;
            // A null parent marks a root reference. A root reference is kept in the root
            // collections, not in m_realReferences.
            if (parent == null)
            {
                m_definitionToRootReference.Remove(child);
                m_rootReferences.Remove(reference);
            }
            else
            {
                m_realReferences.Remove(reference);
            }


            // The reference is removed from both the current-child and the original-child indexes,
            // because a copied reference may point at a different child than it did at first.
            m_definitionToReferencesWithChildDefinition.RemoveValue(child, reference);
            var originalChild = reference.OriginalChild;
            m_definitionToReferencesWithOriginalChildDefinition.RemoveValue(originalChild, reference);
            m_referencesToIsDDMOnly.Remove(reference);
        }

        /// <summary>
        /// Helper to remove references that we are removing from our model. Makes all of the appropriate updates to our other collections.
        /// </summary>
        private void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReferences(
            IEnumerable<CopyDesignReference> references)
        {
            foreach (var r in references)
            {
                RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReference(r);
            }
        }

        /// <summary>
        /// Makes a previously unreferenced definition referenced (ie. removes it from m_unreferencedExistingDefinitions)
        /// </summary>
        /// <param name="definition">The definition to re-reference.</param>
        /// <returns>True if the re-referencing occurred. False if this is a no-op.</returns>
        private bool ReReferenceExistingDefinition(CopyDesignEntityDefinition definition)
        {
            // Remove returns false when the definition was not unreferenced. In that case the
            // IsDoNotEdit flag is left untouched.
            var result = m_unreferencedExistingDefinitions.Remove(definition);
            if (!result)
            {
                return false;
            }
            definition.IsDoNotEdit = false;
            return true;
        }

        private bool UnReferenceDefinition_(CopyDesignEntityDefinition definition)
        {
            // The status is reset to false before the entry is removed, so a DDM-only definition
            // raises its removed-DDM-only event first.
            SetDefinitionDDMOnlyStatus(definition, false);
            m_definitionsToIsDDMOnly.Remove(definition);
            if (definition.IsCopy)
            {
                // A copy has no unreferenced set to go to; it is just dropped from the copies.
                // False means it was not a tracked copy.
                return m_copiedDefinitions.Remove(definition);
            }
            // An existing definition is kept in the unreferenced set instead of being dropped, so
            // it can be re-referenced later. HashSet.Add returns false if it was already there,
            // which gives the "already unreferenced" result.
            return m_unreferencedExistingDefinitions.Add(definition);
        }

        private void SetDefinitionsDDMOnlyStatus(IEnumerable<CopyDesignEntityDefinition> definitions, bool ddmOnly)
        {
            foreach (var d in definitions)
            {
                SetDefinitionDDMOnlyStatus(d, ddmOnly);
            }
        }

        /// <summary>
        /// Sets whether or not the given definition is a DDM only definition, and raises appropriate events.
        /// </summary>
        /// <returns>True if the state changed, false if this was a no-op because the DDMOnly status was already correct</returns>
        private bool SetDefinitionDDMOnlyStatus(CopyDesignEntityDefinition definition, bool ddmOnly)
        {
            var wasDDMOnly = IsDDMOnlyDefinition_ReturnsNullForUnknown(definition);
            var hadStateChangeAndShouldFireEvents = wasDDMOnly != ddmOnly;
            // The flag is written even when nothing changed, so an unknown definition becomes a
            // known one. Events fire only on a real change, and a first-time status of false
            // counts as a change because null != false.
            m_definitionsToIsDDMOnly[definition] = ddmOnly;
            if (hadStateChangeAndShouldFireEvents)
            {
                if (ddmOnly)
                {
                    PendingEvent_DefinitionsAddedDDMOnly(definition.ToSingleItemEnumerable());
                }
                else
                {
                    PendingEvent_DefinitionsRemovedDDMOnly(definition.ToSingleItemEnumerable());
                }
            }
            return hadStateChangeAndShouldFireEvents;
        }
    
        private bool? IsDDMOnlyDefinition_ReturnsNullForUnknown(CopyDesignEntityDefinition definition)
        {
            bool isDDMOnly;
            if (m_definitionsToIsDDMOnly.TryGetValue(definition, out isDDMOnly))
            {
                return isDDMOnly;
            }
            return null;
        }

        private bool? IsDDMOnlyReferences_ReturnsNullForUnknown(CopyDesignReference reference)
        {
            bool isDDMOnly;
            if (m_referencesToIsDDMOnly.TryGetValue(reference, out isDDMOnly))
            {
                return isDDMOnly;
            }
            return null;
        }

        private void SetReferencesDDMOnlyStatus(IEnumerable<CopyDesignReference> references, bool isDDMOnly)
        {
            m_referencesToIsDDMOnly.SetRange(references, isDDMOnly);
            if (isDDMOnly)
            {
                PendingEvent_ReferencesAddedDDMOnly(references);
            }
            else
            {
                PendingEvent_ReferencesRemovedDDMOnly(references);
            }
        }
        
        /// <summary>
        /// Adds all of the specified real references to our model.
        /// </summary>
        private void AddRealReferences(IEnumerable<CopyDesignReference> references)
        {
            m_realReferences.UnionWith(references);
            OnAddReferences(references);
        }

        private void OnAddReferences(IEnumerable<CopyDesignReference> references)
        {

            PendingEvent_ReferencesAdded(references);
            m_definitionToReferencesWithChildDefinition.AddRangeCollection(references, r => r.Child);
            m_definitionToReferencesWithOriginalChildDefinition.AddRangeCollection(references, r => r.OriginalChild);

            // A ToLookup returns an empty sequence for a missing key, so a batch with no DDM-only
            // references still gets through both calls below.
            var ddmOnlyLookup = references.ToLookup(DetermineIfReferenceIsDrawingDesignModeOnly);
            var ddmOnly = ddmOnlyLookup[true];
            SetReferencesDDMOnlyStatus(ddmOnly, true);

            var nonDdmOnly = ddmOnlyLookup[false];
            SetReferencesDDMOnlyStatus(nonDdmOnly, false);
            // Only non-DDM-only references can clear DDM-only status further down the tree, so
            // only they are walked.
            RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(nonDdmOnly);
        }

        private void OnReferenceRemoved(IEnumerable<CopyDesignReference> references)
        {
            // Evaluated once here, so it has to run before RemoveKeys below. Each reference must
            // still have an entry in m_referencesToIsDDMOnly, or the indexer throws
            // KeyNotFoundException.
            var ddmOnly = references.Where(r => m_referencesToIsDDMOnly[r]).ToList();
            SetReferencesDDMOnlyStatus(ddmOnly, false);

            // This runs after the DDM-only flags are cleared above, so the removed-DDM-only events
            // name only references that were flagged true.
            m_referencesToIsDDMOnly.RemoveKeys(references);

            //this is going to be a linear search on average, but the HashSets should be small
            // ReSharper disable PossibleMultipleEnumeration
            m_definitionToReferencesWithChildDefinition.RemoveValues(references, r => r.Child);
            m_definitionToReferencesWithOriginalChildDefinition.RemoveValues(references, r => r.OriginalChild);
            
            // The lookups are updated first so that the orphan check sees these references as
            // gone. Otherwise a child would still count as referenced through them.
            CheckForAndHandleNDDMUnreferencedDefinitionRecursively(references);
            PendingEvent_ReferencesRemoved(references);
            // ReSharper restore PossibleMultipleEnumeration
        }
        
        /// <summary>
        /// Add specifed referencs to the appropriate set of root references.
        /// </summary>
        private void AddRootReferences(IEnumerable<CopyDesignReference> rootReferences)
        {
            m_rootReferences.UnionWith(rootReferences);
            // Each child is mapped to its root reference by r.Child. AddRange's handling of a
            // duplicate child key is not shown here.
            m_definitionToRootReference.AddRange(rootReferences, r => r.Child);
            OnAddReferences(rootReferences);
        }

        /// <summary>
        /// Creates a copy of the specified definition, and stores it in the correct collections
        /// </summary>
        private CopyDesignEntityDefinition CreateCopyOfDefinition(CopyDesignEntityDefinition definition, string destinationFolderPathOverride)
        {
            // A new definition id is made for every copy. Its child references get their ids
            // through GenerateReferenceId, which is passed in below.
            var id = GenerateDefinitionId();
            
            var copy = definition.CreateCopy(id, DefaultNumberingScheme, m_referenceToDefaultDestinationFolder,
                destinationFolderPathOverride, GenerateReferenceId);
            AddCopiedDefinition(copy);
            var childReferences = copy.ChildReferences;
            AddRealReferences(childReferences);
            return copy;
        }

        /// <summary>
        /// Copies a reference.
        /// </summary>
        private void CopyReference(CopyDesignReference reference)
        {
            CopyReference(reference, null);
        }

        /// <summary>
        /// Copies a reference.
        /// </summary>
        private void CopyReference(CopyDesignReference reference, string destinationFolderPathOverride)
        {
            var child = reference.Child;
            // Copying an existing copy never makes a second copy. At most, it moves the copy to a
            // new folder.
            if (child.IsCopy)
            {
                // already a copy -- If we are overriding the destination folder, then just do that now instead of restarting the copy.
                var childDefinition = reference.Child;
                // An empty or null override keeps the folder the copy already has. The override is
                // also skipped when it matches, so no needless folder change is made.
                if (!string.IsNullOrEmpty(destinationFolderPathOverride) && childDefinition.FolderPath != destinationFolderPathOverride)
                {
                    SetCopiedDefinitionDestinationFolderOverride(childDefinition, destinationFolderPathOverride);
                }
                return;
            }
            
            //create the copy to be referenced instead
            var newChildDefinition = CreateCopyOfDefinition(child, destinationFolderPathOverride);
            // The reference is moved onto the new copy. The copy's child references were already
            // added to the model in CreateCopyOfDefinition.
            ReplaceReference(reference, newChildDefinition);
        }

        #region Add Entity
        private ICommittableResult AddEntities(IEnumerable<IEntity> entities, CancellationToken ct)
        {
            // Entities are matched by master id, so a different version of a file that was already
            // added is not added again. When nothing new is left, the result is one that does
            // nothing.
            var newlyAddedEntities = entities
                .Where(e => !m_addedEntities.Any(ae => ae.EntityMasterId == e.EntityMasterId))
                .ToList();
            if (newlyAddedEntities.Count == 0)
            {
                return CommittableResult.DoNothingCommittableResult;
            }

            m_relationshipResult = this.EntityOperationManager_GetRelationships(newlyAddedEntities, m_gatheringOptions, ct);
            // When the fresh relationships disagree with what is already modelled, all the
            // entities are gathered again from their latest files. Gathering only the new ones
            // would not settle the conflict.
            if (DoRelationshipResultsConflictWithCurrentDefinitions(m_relationshipResult))
            {
                var entitiesToGetRegatherFor = this.EntitiesToGatherFor.Concat(newlyAddedEntities);
                var latestFiles = GetLatestFiles(entitiesToGetRegatherFor);
                m_relationshipResult = this.EntityOperationManager_GetRelationships(latestFiles, m_gatheringOptions, ct);
                // The lambda holds the result gathered by this call, so a later AddEntities call
                // before commit does not change which result is committed.
                var regatheredResult = m_relationshipResult;
                return new ActionCommittableResult(() => CommitAddEntitiesWithRegatherAsync(regatheredResult, newlyAddedEntities));
            }
            var relationshipResult = m_relationshipResult;
            return new ActionCommittableResult(() => CommitAddEntitiesAsync(relationshipResult, newlyAddedEntities));
        }

        /// <summary>
        /// Commits the adding operation of the entity, scoping events
        /// </summary>
        private void CommitAddEntitiesAsync(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
        {
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
            { 
                CommitAddEntitiesAsync_(result, newlyAddedEntities);
            }
        }

        /// <summary>
        /// Commits the adding operation of the entity, scoping events and automatically managaging copy parents as needed
        /// </summary>
        private void CommitAddEntitiesWithRegatherAsync(CopyDesignGetRelationshipsResult result, List<IEntity> newlyAddedEntities)
        {
            // The regather path tracks copy parents automatically. Unlike the plain add, it does
            // not open a begin/end events scope.
            using(TrackCopyParentsAutomaticallyScoper_())
            using(ModifyingActionScoper_())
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
        #endregion
        
        /// <summary>
        /// Whether or not the 2 given entities are the same file.
        /// </summary>
        private bool SameFileEntities(IEntity entity1, IEntity entity2)
        {
            var asEntity1 = entity1 as FileIteration;
            var asEntity2 = entity2 as FileIteration;
            // The result is true only when both are file iterations with equal checksums. Any
            // non-file entity, or a null one, gives false.
            return asEntity1 != null && asEntity2 != null &&
                   asEntity1.Checksum == asEntity2.Checksum;
        }
        #endregion
    }
}
