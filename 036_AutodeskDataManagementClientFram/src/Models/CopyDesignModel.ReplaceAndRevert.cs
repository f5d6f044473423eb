/*
 * Implements the replace and revert operations of the copy-design model and queues the change
 * notifications they produce. A replace call gathers relationships for the replacement entity
 * right away, regathering for the whole set plus the replacement if the first result conflicts. It
 * then returns an ActionCommittableResult whose action applies the change inside event and
 * modifying-action scopes. Reverting points references back at their original child and decrements
 * the per-entity counter in m_replacementTargetEntities. It also records files whose parent folder
 * must be reset afterwards. Every path reports its changes into m_pendingEventArgs through the
 * PendingEvent_ helpers, where opposite changes to the same item cancel out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Collections;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        #region EventHelpers

		#region PendingEvent Helpers

		/// <summary>
		/// A definition leaving DDM-only cancels a pending "added to DDM-only" entry if there is
		/// one; only otherwise is it recorded as removed, so an add followed by a remove in one
		/// batch reports nothing.
		/// </summary>
		private void PendingEvent_DefinitionsRemovedDDMOnly(IEnumerable<CopyDesignEntityDefinition> notDDMOnlyDefinitions)
		{
			foreach (CopyDesignEntityDefinition definitionThatIsNoLongerDDMOnly in notDDMOnlyDefinitions)
			{
				bool wasInDDMOnly = m_pendingEventArgs.DefinitionsAddedToDDMOnly.Remove(definitionThatIsNoLongerDDMOnly);
				if (!wasInDDMOnly)
					m_pendingEventArgs.DefinitionsRemovedFromDDMOnly.Add(definitionThatIsNoLongerDDMOnly);
			}
		}

		/// <summary>
		/// Mirror of the rule above for references: an add cancels a pending removal instead of
		/// being recorded, so remove-then-add reports nothing.
		/// </summary>
		private void PendingEvent_ReferencesAddedDDMOnly(IEnumerable<CopyDesignReference> ddmOnlyReferences)
		{
			foreach (CopyDesignReference reference in ddmOnlyReferences)
			{
				bool wasRemovedFromDDMOnly = m_pendingEventArgs.ReferencesRemovedFromDDMOnly.Remove(reference);
				if (!wasRemovedFromDDMOnly)
					m_pendingEventArgs.ReferencesAddedToDDMOnly.Add(reference);
			}
		}

		/// <summary>
		/// A removal cancels a pending add of the same reference and is recorded only when no add
		/// was pending.
		/// </summary>
		private void PendingEvent_ReferencesRemovedDDMOnly(IEnumerable<CopyDesignReference> notDDMOnlyReferences)
		{
			foreach (CopyDesignReference reference in notDDMOnlyReferences)
			{
				bool wasAddedToDDMOnly = m_pendingEventArgs.ReferencesAddedToDDMOnly.Remove(reference);
				if (!wasAddedToDDMOnly)
					m_pendingEventArgs.ReferencesRemovedFromDDMOnly.Add(reference);
			}
		}

		private void PendingEvent_DefinitionModified(CopyDesignEntityDefinition definition)
		{
			m_pendingEventArgs.DefinitionsModified.Add(definition);
		}

		private void PendingEvent_DefinitionRemoved(CopyDesignEntityDefinition definition)
		{
			m_pendingEventArgs.DefinitionsRemoved.Add(definition);
		}

		private void PendingEvent_DefinitionsNameChanged(CopyDesignEntityDefinition definition)
		{
			m_pendingEventArgs.DefinitionsNameChanged.Add(definition);
		}

		/// <summary>
		/// UnionWith merges the whole batch into the set of folder-changed definitions.
		/// </summary>
		private void PendingEvent_DefinitionsDestinationFolderChanged(IEnumerable<CopyDesignEntityDefinition> definitions)
		{
			m_pendingEventArgs.DefinitionsDestinationFolderChanged.UnionWith(definitions);
		}

		private void PendingEvent_DefinitionDestinationFolderChanged(CopyDesignEntityDefinition definition)
		{
			m_pendingEventArgs.DefinitionsDestinationFolderChanged.Add(definition);
		}

		private void PendingEvent_ReferencesAdded(IEnumerable<CopyDesignReference> references)
		{
			m_pendingEventArgs.ReferencesAdded.UnionWith(references);
		}

		private void PendingEvent_ReferencesRemoved(IEnumerable<CopyDesignReference> references)
		{
			m_pendingEventArgs.ReferencesRemoved.UnionWith(references);
		}

		/// <summary>
		/// Keeps one entry per ReferenceId across a batch, so the event always reports the child
		/// the reference had before its first change in the batch.
		/// </summary>
		private void PendingEvent_ModifiedReference(
			CopyDesignReference reference, 
			CopyDesignEntityDefinition previousChildDefinition,
			bool newChildHasEquivalentReferences)
		{
			ReferencesAndDefinitionChangesEventArgs.ModifiedReference entry;
			
			Dictionary<uint, ReferencesAndDefinitionChangesEventArgs.ModifiedReference> referenceIdToModifiedReference 
				= m_pendingEventArgs.ReferenceIdToModifiedReference;

			// First change for this reference: the given previous child is recorded as the
			// baseline.
			if (!referenceIdToModifiedReference.TryGetValue(reference.ReferenceId, out entry))
			{
				ReferencesAndDefinitionChangesEventArgs.ModifiedReference newEntry 
					= new ReferencesAndDefinitionChangesEventArgs.ModifiedReference(
						reference,
						previousChildDefinition, 
						newChildHasEquivalentReferences);

				referenceIdToModifiedReference[reference.ReferenceId] = newEntry;
			}
			else
			{
				// On later changes the original PreviousChildDefinition is kept, and a false flag
				// overwrites a true one while a true never overwrites a false. For example, calls
				// with true, then false, then true leave the entry at false.
				if (!newChildHasEquivalentReferences)
				{
					var newEntry = new ReferencesAndDefinitionChangesEventArgs.ModifiedReference(
						reference, 
						entry.PreviousChildDefinition, 
						newChildHasEquivalentReferences);

					referenceIdToModifiedReference[reference.ReferenceId] = newEntry;
				}
			}
		}

		/// <summary>
		/// Used when only flags such as IsRemove change: the current child is passed as its own
		/// previous child, together with a true equivalence flag.
		/// </summary>
		private void PendingEvent_ModifiedReference_ChildDidNotChange(
			CopyDesignReference reference)
		{
			PendingEvent_ModifiedReference(
				reference, 
				reference.Child, 
				true);
		}

		#endregion

		#endregion

		/// <summary>
		/// Non-drawings always count as fully gathered. A drawing counts only if its entity was
		/// added to the model or is currently a replacement target.
		/// </summary>
		private bool HasAllRelationshipsGathered(CopyDesignEntityDefinition definition)
        {
            return !definition.IsDrawing
                || m_addedEntities.Contains(definition.Entity)
                || m_replacementTargetEntities.ContainsKey(definition.Entity);
        }

        /// <summary>
        /// The relationship gathering, and any regather, runs now and can be cancelled through ct.
        /// Only the change to the model is put off into the returned result's action.
        /// </summary>
        private ICommittableResult ReplaceDefinitionWithEntity(
			IEnumerable<CopyDesignEntityDefinition> definitions, 
			IEntity replacementEntity, 
			CancellationToken ct)
		{
			var result = EntityOperationManager_GetRelationships(
				replacementEntity, 
				ct);

			// On a conflict the single-entity result is dropped and relationships are regathered
			// from the latest files of every entity being gathered plus the replacement. The
			// commit then goes through the regather path.
			if (DoRelationshipResultsConflictWithCurrentDefinitions(result))
			{
				var entitiesToGatherFor = EntitiesToGatherFor.Concat(replacementEntity.ToSingleItemEnumerable());
				var latestFiles = GetLatestFiles(entitiesToGatherFor);

				result = EntityOperationManager_GetRelationships(
					(IEnumerable<IEntity>)latestFiles, 
					m_gatheringOptions,
					ct);

				// The lambda captures the regathered result, because result is reassigned before
				// the lambda is built.
				return new ActionCommittableResult(() =>
				{
					CommitReplaceDefinitionWithEntityWithRegatherAsync(
						definitions,
						replacementEntity,
						result);
				});
			}
			else
			{
				return new ActionCommittableResult(() =>
				{
					CommitReplaceDefinitionWithEntityAsync(
						definitions,
						replacementEntity,
						result);
				});
			}
		}

		/// <summary>
		/// Both scopes wrap the whole commit, so the regather and the replacement form one
		/// modifying action that also tracks copy parents automatically.
		/// </summary>
		private void CommitReplaceDefinitionWithEntityWithRegatherAsync(
			IEnumerable<CopyDesignEntityDefinition> definitions,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult result)
		{
			using (TrackCopyParentsAutomaticallyScoper_())
			using (ModifyingActionScoper_())
				CommitReplaceDefinitionWithEntityWithRegatherAsync_(definitions, replacementEntity, result);
		}

		/// <summary>
		/// The helper merges the regathered relationships and resolves the definition first,
		/// because ReplaceDefinitions_ needs that definition as its target.
		/// </summary>
		private void CommitReplaceDefinitionWithEntityWithRegatherAsync_(
			IEnumerable<CopyDesignEntityDefinition> definitions,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatheringResults)
		{
			var newDefinition = CommitReplaceWithEntityWithRegatherAsync_Helper(replacementEntity, gatheringResults);

			ReplaceDefinitions_(definitions, newDefinition, false);
		}

		/// <summary>
		/// Events raised while committing are grouped by BeginEndEventsScoper_. The
		/// modifying-action scopes are opened inside the inner method.
		/// </summary>
		private void CommitReplaceDefinitionWithEntityAsync(
			IEnumerable<CopyDesignEntityDefinition> definitions,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatheringResults)
		{
			using (BeginEndEventsScoper_())
				CommitReplaceDefinitionsWithEntityAsync_(definitions, replacementEntity, gatheringResults);
		}

		/// <summary>
		/// Keeps a count of how many replacements currently point at each entity; RevertReference
		/// decrements it. For example, replacing two definitions with entity E gives E a count of
		/// 2, and one revert leaves 1.
		/// </summary>
		private void AddOrUpdateReplacementTargetEntities(IEntity replacementEntity)
        {
            if (!m_replacementTargetEntities.ContainsKey(replacementEntity))
                m_replacementTargetEntities.Add(replacementEntity, 1);
            else
            {
                // The count is read with a linear search using Equals, then the entry is removed
                // and re-added with the incremented value.
                long numReplacements = m_replacementTargetEntities.FirstOrDefault(r => r.Key.Equals(replacementEntity)).Value;
                m_replacementTargetEntities.Remove(replacementEntity);
                m_replacementTargetEntities.Add(replacementEntity, ++numReplacements);
            }
        }

		/// <summary>
		/// Prefers a copied definition whose Entity is the replacement entity, found with ==.
		/// Otherwise it looks the entity up in m_entityToExistingDefinitions.
		/// </summary>
		private CopyDesignEntityDefinition GetReplacementDefinition(IEntity replacementEntity)
		{
			CopyDesignEntityDefinition newDefinition = null;
			if (CopiedDefinitions.Any())
				newDefinition = CopiedDefinitions.FirstOrDefault(c => c.Entity == replacementEntity);
			
			if (newDefinition == null)
				return m_entityToExistingDefinitions[replacementEntity];

			return newDefinition;
		}

		/// <summary>
		/// Per definition, every reference whose child is that definition is retargeted at the
		/// replacement's definition.
		/// </summary>
		private void CommitReplaceDefinitionsWithEntityAsync_(
			IEnumerable<CopyDesignEntityDefinition> definitions,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatheringResults)
		{
			// This scope is opened before the counter update and the gathering, so those steps
			// share one modifying action with the first definition's replacement.
			IDisposable modifyingActionScoper = ModifyingActionScoper_();
			try
			{

			AddOrUpdateReplacementTargetEntities(replacementEntity);

			// A snapshot of all references is taken before merging, so that the references added
			// by the gathering can be told apart afterwards.
			var originalReferencesArray = AllReferences.ToArray();

			if (gatheringResults != null)
				AddReferencesAndDefinitionsFromGetRelationshipsResult(gatheringResults, Enumerable.Empty<IEntity>());

			// References that arrived with the gathering result are left out of the retargeting
			// below.
			var deltaReferences = AllReferences.Except(originalReferencesArray);

			var newDefinition = GetReplacementDefinition(replacementEntity);
            // The per-definition reference lists are built before any replacement, so retargeting
            // references cannot change the lists being looped over.
            var copiedListOfReferences = GetDictionaryWithCopiedListOfReferencesWithChildDefinition(definitions);

            foreach (var definitionBeingReplaced in definitions)
			{
                // The first pass reuses the scope opened above; later passes open a new one, so
                // each definition after the first is its own modifying action. The using statement
                // disposes the value it captured, even though the variable is cleared.
                using (modifyingActionScoper ?? (modifyingActionScoper = ModifyingActionScoper_()))
                {
                    // Cleared at once so that the finally block does not dispose a scope the using
                    // statement already owns, even if the replacement throws.
                    modifyingActionScoper = null;
                    var references = copiedListOfReferences[definitionBeingReplaced];
                    ReplaceReferencesInBulk(references.Except(deltaReferences), newDefinition);
                }

                modifyingActionScoper = null;
			}
			}
			finally
			{
				// Reached with a live scope only when the loop never ran, for example with no
				// definitions, or when an exception came before it.
				if (modifyingActionScoper != null)
					modifyingActionScoper.Dispose();
			}
		}

		/// <summary>
		/// Same gather, check and regather flow as ReplaceDefinitionWithEntity, but it targets the
		/// given references instead of every reference to a set of definitions.
		/// </summary>
		private ICommittableResult ReplaceReferencesWithEntity(
			IEnumerable<CopyDesignReference> references,
			IEntity replacementEntity,
			CancellationToken ct)
		{
			var result = EntityOperationManager_GetRelationships(
				replacementEntity,
				ct);

			if (DoRelationshipResultsConflictWithCurrentDefinitions(result))
			{
				var entitiesToGatherFor = EntitiesToGatherFor.Concat(replacementEntity.ToSingleItemEnumerable());
				var latestFiles = GetLatestFiles(entitiesToGatherFor);

				result = EntityOperationManager_GetRelationships(
					(IEnumerable<IEntity>)latestFiles,
					m_gatheringOptions,
					ct);

				return new ActionCommittableResult(() =>
				{
					CommitReplaceReferencesWithEntityWithRegatherAsync(
						references,
						replacementEntity,
						result);
				});
			}
			else
			{
				return new ActionCommittableResult(() =>
				{
					CommitReplaceReferencesWithEntityAsync(
						references,
						replacementEntity,
						result);
				});
			}
		}

		/// <summary>
		/// Opens the same two scopes as the definition variant, so the whole regathered replacement
		/// is one modifying action.
		/// </summary>
		private void CommitReplaceReferencesWithEntityWithRegatherAsync(
			IEnumerable<CopyDesignReference> references,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult result)
		{
			using (TrackCopyParentsAutomaticallyScoper_())
			using (ModifyingActionScoper_())
				CommitReplaceReferencesWithEntityWithRegatherAsync_(references, replacementEntity, result);
		}

		private void CommitReplaceReferencesWithEntityWithRegatherAsync_(
			IEnumerable<CopyDesignReference> references,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatheringResults)
		{
			var newDefinition = CommitReplaceWithEntityWithRegatherAsync_Helper(replacementEntity, gatheringResults);

			ReplaceReferences_(references, newDefinition, false);
		}

		/// <returns>The new definition to replace the original references.</returns>
		private CopyDesignEntityDefinition CommitReplaceWithEntityWithRegatherAsync_Helper(
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatheringResults)
		{
			// The counter is raised before merging so the replacement entity is already a
			// replacement target while the regathered relationships are processed.
			AddOrUpdateReplacementTargetEntities(replacementEntity);

			ProcessRegatheredRelationships(
				gatheringResults, 
				Enumerable.Empty<IEntity>());

            // Resolved after the merge, because the merge may create the copied definition being
            // looked for.
            return GetReplacementDefinition(replacementEntity);
		}

		/// <summary>
		/// Groups events for the whole commit, like the definition variant.
		/// </summary>
		private void CommitReplaceReferencesWithEntityAsync(
			IEnumerable<CopyDesignReference> references,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult referencesForReplacementEntity)
		{
			using (BeginEndEventsScoper_())
				CommitReplaceReferencesWithEntityAsync_(references, replacementEntity, referencesForReplacementEntity);
		}

		/// <summary>
		/// Uses the same scope hand-off as the definition variant. The gathering shares the first
		/// reference's modifying action, and each later reference gets its own.
		/// </summary>
		private void CommitReplaceReferencesWithEntityAsync_(
			IEnumerable<CopyDesignReference> references,
			IEntity replacementEntity,
			CopyDesignGetRelationshipsResult gatherRelationshipResults)
		{
			IDisposable modifyingActionScoper = ModifyingActionScoper_();
			try
			{

			AddOrUpdateReplacementTargetEntities(replacementEntity);

			// Unlike the definition variant, no snapshot is taken here, so references brought in
			// by the gathering are not singled out.
			if (gatherRelationshipResults != null)
				AddReferencesAndDefinitionsFromGetRelationshipsResult(gatherRelationshipResults, Enumerable.Empty<IEntity>());

			var newDefinition = GetReplacementDefinition(replacementEntity);

			foreach (var reference in references)
			{
				// The first reference reuses the scope opened before gathering; every later one
				// opens a fresh scope.
				using (modifyingActionScoper ?? (modifyingActionScoper = ModifyingActionScoper_()))
				{
					modifyingActionScoper = null;
					ReplaceReference(
						reference,
						newDefinition);
				}

				modifyingActionScoper = null;
			}
			}
			finally
			{
				if (modifyingActionScoper != null)
					modifyingActionScoper.Dispose();
			}
		}

		/// <summary>
		/// Gathers for a single entity with the model's own gathering options and drawing design
		/// mode.
		/// </summary>
		private CopyDesignGetRelationshipsResult EntityOperationManager_GetRelationships(IEntity entity, CancellationToken ct)
        {
			return m_copyDesignEntityOperationManager.GetRelationships(
				entity.ToSingleItemEnumerable(),
                m_gatheringOptions,
                m_drawingDesignMode,
				ct);
		}

		/// <summary>
		/// The caller supplies the gathering options; the regather paths pass m_gatheringOptions.
		/// </summary>
		private CopyDesignGetRelationshipsResult EntityOperationManager_GetRelationships(IEnumerable<IEntity> entities, CopyDesignRelationshipGatheringOptions gatheringOptions, CancellationToken ct)
		{
			return m_copyDesignEntityOperationManager.GetRelationships(
				entities,
				gatheringOptions,
				m_drawingDesignMode,
				ct);
		}

		/// <summary>
		/// Each reference is reverted in its own modifying action, so each can be undone
		/// separately.
		/// </summary>
		private void RevertReferences_(IEnumerable<CopyDesignReference> references)
		{
            foreach (var reference in references)
                using (ModifyingActionScoper_())
                    RevertReference(reference);
		}

        /// <summary>
        /// Opens no scope; the caller is expected to supply the surrounding modifying action.
        /// </summary>
        private void RevertReferencesInBulk(IEnumerable<CopyDesignReference> references)
        {
            foreach (var reference in references)
                RevertReference(reference);
        }

        /// <summary>
        /// Applies the folder resets recorded by reverts and then discards them. It makes one
        /// FindFoldersByPaths call for all recorded original paths.
        /// </summary>
        private void ResetEntitiesParentFolders()
        {
            if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders == null || !m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Any())
                return;

            var orginalPaths = m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Keys.ToList();
            if (orginalPaths == null || !orginalPaths.Any())
                return;

            // The returned folders are matched to paths by position, so folders[i] belongs to
            // orginalPaths[i].
            var folders = m_connection.WebServiceManager.DocumentService.FindFoldersByPaths(orginalPaths.ToArray());
            for (int index = 0; index < folders.Count(); index++)
            {
                var folder = folders[index];
                var origianlPath = orginalPaths[index];
                var files = m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders[origianlPath];

                // Folders whose Id is -1 are skipped, and their files keep their current parent.
                if (folder.Id != -1L)
                {
                    var test = new Currency.Entities.Folder(m_connection, folder);
                    foreach (var item in files)
                    {
                        item.Parent = test;

                    }
                }
            }

            // Set back to null so the next revert starts a new map; both early returns leave the
            // map unchanged.
            m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders = null;
        }

        /// <summary>
        /// Maps an original folder path to the file iterations that must get that folder back as
        /// their Parent. It stays null until a revert records something.
        /// </summary>
        private Dictionary<string, HashSet<FileIteration>> m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders = null;

        /// <summary>
        /// Records a file only when it is a FileIteration whose current parent path differs from
        /// its original folder path.
        /// </summary>
        private void PopulateOriginalFolderPathToFilesThatNeedsToResetTheirParents(CopyDesignEntityDefinition originalChild)
        {
            if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders == null)
                m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders = new Dictionary<string, HashSet<FileIteration>>();

            var fileIter = originalChild.Entity as FileIteration;
            // The path comparison ignores case, so "$/A" and "$/a" count as the same folder and
            // nothing is recorded.
            if (fileIter == null || string.Compare(fileIter.Parent.FullName, originalChild.OriginalFolderPath, true) == 0)
                return;

            // An existing non-null set for the path gets the file added; otherwise a new entry is
            // added for the path with this file.
            HashSet<FileIteration> hashSet = null;
            if (m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.TryGetValue(originalChild.OriginalFolderPath, out hashSet) && hashSet != null)
                m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders[originalChild.OriginalFolderPath].Add(fileIter);
            else
                m_originalFolderPathToFilesThatNeedsToResetTheirParentFolders.Add(originalChild.OriginalFolderPath, fileIter);
        }

		/// <remarks>
		/// If you're implementing a public-facing API for a model, you should call this method via
		/// <see cref="RevertReferences_(IEnumerable{CopyDesignReference})"/>, which will add changes to the undo/redo stack.
		/// 
		/// Whereas, when you revert references as part of another action that puts changes onto the undo stack, you should call this 
		/// method in its own method (don't put it inside a ModifyingActionScoper_ because the outer action is already doing it), since
		/// this will be usually be called in multiple different circumstances, such as by itself or as part of modifying a definition's 
		/// properties, etc.
		/// 
		/// This method does not add to the undo/redo stack, unless you wrap this call in ModifyingActionScoper_.
		/// </remarks>
		/// <param name="reference"></param>
		private void RevertReference(CopyDesignReference reference)
		{
			if (reference.Child == null)
				return; // unresolved references can't be reverted, because nothing is linked at all

            CopyDesignEntityDefinition originalChildDef;
            // If the current child is a replacement target, its count drops by one, and the entry
            // is removed when the count was 1. With a count of 2 it falls to 1; with a count of 1
            // the entity stops being a replacement target, and HasAllRelationshipsGathered can
            // change for drawings.
            if (m_replacementTargetEntities.ContainsKey(reference.Child.Entity))
            {
                long numReplacements = m_replacementTargetEntities.FirstOrDefault(r => r.Key.Equals(reference.Child.Entity)).Value;
                m_replacementTargetEntities.Remove(reference.Child.Entity);
                if(numReplacements > 1)
                    m_replacementTargetEntities.Add(reference.Child.Entity, --numReplacements);

                originalChildDef = reference.OriginalChild;
            }
            else
                originalChildDef = reference.OriginalChild;

            // Recorded before the reference is changed, from the original child's folder state at
            // this point.
            PopulateOriginalFolderPathToFilesThatNeedsToResetTheirParents(originalChildDef);

            ReplaceReference(reference, originalChildDef);
			// The child's modified properties are cleaned up once the reference is pointed back at
			// its original child.
			CleanupModifiedProperties(reference.Child);

			// The parent is cleaned up only when it is neither auto-copied nor edited, so changes
			// the user made to the parent are kept.
			if (reference.Parent != null && !reference.Parent.IsAutoCopied() && !reference.Parent.IsEdited())
				CleanupModifiedProperties(reference.Parent);
		}

		/// <summary>
		/// Reverts every reference whose child is the definition, grouped as one modifying action
		/// per definition.
		/// </summary>
		private void RevertDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions)
		{
            foreach (var definition in definitions)
                using (ModifyingActionScoper_())
                {
                    // The reference list is taken before any revert, so retargeting during the
                    // revert cannot change the list being iterated.
                    var references = GetCopiedListOfReferencesWithChildDefintion(definition);
                    RevertReferencesInBulk(references);
                }
		}

		/// <summary>
		/// Adds no scope of its own; undo grouping depends on the caller.
		/// </summary>
		private void RemoveReferences_(IEnumerable<CopyDesignReference> references)
		{
            foreach (var reference in references)
				RemoveReference(reference);
		}

		private void RemoveReference(CopyDesignReference reference)
		{
			Reference_SetRemove(reference, true);
		}

		/// <summary>
		/// Called before other changes to a reference, so a reference marked for removal becomes a
		/// normal reference again before it is modified.
		/// </summary>
		private void PreModifyingAReference_ExceptSettingRemove(CopyDesignReference reference)
		{
			Reference_SetRemove(reference, false);
		}

		/// <summary>
		/// Does nothing when removal is not allowed or the flag already has the requested value, so
		/// repeated calls queue no duplicate events.
		/// </summary>
		private void Reference_SetRemove(CopyDesignReference reference, bool remove)
		{
			if (!reference.IsRemoveAllowed)
				return;

			if (reference.IsRemove == remove)
				return;

			// The revert runs while IsRemove is still false, before the flag is set.
			if (remove)
				RevertReference(reference); // if we're setting to remove, we also need to revert it b/c I think that makes more sense than leaving it
			
			reference.IsRemove = remove;

			// Only setting removal registers the reference for automatic copy-parent tracking;
			// clearing the flag does not undo that registration.
			if (remove)
				TrackReferenceForCopyParentsAutomatically(reference);

			// The child itself does not change here, so the event entry records the current child
			// with a true equivalence flag.
			PendingEvent_ModifiedReference_ChildDidNotChange(
				reference);
		}
	}
}
