/*
 * Replaces, reverts and removes references and definitions in the copy-design model, and purges
 * removed elements from the model's lookup tables. The replace methods check their arguments and
 * assert that the inputs belong to the model. When the model already holds a definition for the
 * replacement entity, they reuse it; otherwise they run the work on a background task and return
 * an ICommittableResult. The public revert and remove methods call private workers inside
 * BeginEndEventsScoper_, so each change is bracketed by begin and end events, even when a worker
 * throws. RemoveAddedEntity drops an added entity, collects the elements it leaves unneeded,
 * clears them from every map and set, and refreshes the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        public Task<ICommittableResult> ReplaceDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> definitions, CopyDesignEntityDefinition replacementDefinition, CancellationToken ct)
        {
            if (definitions == null)
                throw new ArgumentNullException(nameof(definitions));
            if (replacementDefinition == null)
                throw new ArgumentNullException(nameof(replacementDefinition));

            AssertDefinitionsAreReferenced(definitions, "ReplaceDefinitions");

            // If the replacement definition's relationships are already gathered, no background
            // work is needed. The method returns a task that is already complete, and the
            // replacement happens only when the result is committed.
            if (HasAllRelationshipsGathered(replacementDefinition))
            {
                return TaskUtil.CompletedTaskWithResult((ICommittableResult)new ActionCommittableResult(() =>
                {
                    // This runs at commit time and passes no cancellation token, so ct has no
                    // effect on this path.
                    CommitReplaceDefinitionWithEntityAsync(definitions, replacementDefinition.Entity, null);
                }));
            }

            // Using TaskScheduler.Default sends the work to the thread pool rather than to the
            // caller's current scheduler. Passing ct to StartNew cancels the task only if it has
            // not started yet.
            return Task.Factory.StartNew(() =>
            {
                return ReplaceDefinitionWithEntity(definitions, replacementDefinition.Entity, ct);
            }, ct, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<ICommittableResult> ReplaceReferencesWithEntityAsync(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CancellationToken ct)
        {
            if (references == null)
                throw new ArgumentNullException(nameof(references));
            if (replacementEntity == null)
                throw new ArgumentNullException(nameof(replacementEntity));

            AssertReferencesAreReferenced(references, nameof(ReplaceReferencesWithEntityAsync));

            // NOTE use the existing definition if there is one.
            if (m_entityToExistingDefinitions.TryGetValue(replacementEntity, out CopyDesignEntityDefinition definition))
            {
                // Delegating here reuses the existing definition instead of building a new one for
                // the entity.
                return ReplaceReferencesAsync(references, definition, ct);
            }
            else
            {
                return Task.Factory.StartNew(() =>
                {
                    return ReplaceReferencesWithEntity(references, replacementEntity, ct);
                }, ct, TaskCreationOptions.None, TaskScheduler.Default);
            }
        }

        public Task<ICommittableResult> ReplaceDefinitionsWithEntityAsync(IEnumerable<CopyDesignEntityDefinition> definitions, IEntity replacementEntity, CancellationToken ct)
        {
            if (definitions == null)
                throw new ArgumentNullException(nameof(definitions));
            if (replacementEntity == null)
                throw new ArgumentNullException(nameof(replacementEntity));

            AssertDefinitionsAreReferenced(definitions, nameof(ReplaceDefinitionsWithEntityAsync));

            // NOTE use the existing definition if there is one.
            if (m_entityToExistingDefinitions.TryGetValue(replacementEntity, out CopyDesignEntityDefinition definition))
            {
                // This goes back through ReplaceDefinitionsAsync, so the completed-task path
                // applies when the existing definition already has its relationships gathered.
                return ReplaceDefinitionsAsync(definitions, definition, ct);
            }
            else
            {
                return Task.Factory.StartNew(() =>
                {
                    return ReplaceDefinitionWithEntity(definitions, replacementEntity, ct);
                }, ct, TaskCreationOptions.None, TaskScheduler.Default);
            }
        }

        public void RevertReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException(nameof(references));

            // The scoper is disposed even if the worker throws, so the end event is still raised.
            using (BeginEndEventsScoper_(null))
                RevertReferences_(references);
        }

        public void RevertDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            if (definitions == null)
                throw new ArgumentNullException(nameof(definitions));

            using (BeginEndEventsScoper_(null))
                RevertDefinitions_(definitions);
        }

        public void RevertBranchReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException(nameof(references));

            // Unlike RevertReferences, this branch variant first asserts that the references
            // belong to the model.
            AssertReferencesAreReferenced(references, nameof(RevertBranchReferences));

            using (BeginEndEventsScoper_(null))
                RevertBranchReferences_(references);
        }

        public void RevertAll()
        {
            // The query is lazy and is enumerated inside RevertBranchDefinitions, so it reflects
            // m_rootReferences at that time.
            var definitions = from r in m_rootReferences
                select r.Child;

            RevertBranchDefinitions(definitions);
        }

        public void RevertLibraryFiles(bool isBranch, IEnumerable<CopyDesignEntityDefinition> defs = null)
        {
            // This is computed before defs is reassigned, so it reflects the caller's argument. If
            // isBranch is false and defs is null, all copied library definitions are reverted as
            // branches. If isBranch is false and defs is given, only the library entries of defs
            // are reverted, and not as branches. If isBranch is true, defs is used unfiltered.
            var shouldCallRevertBranch = (defs == null || isBranch);

            if (!isBranch)
            {
                // When both defs and m_copiedDefinitions are null, the result is null and nothing
                // is reverted.
                var targetDefinitions = defs?.Where(x => CopyDesignUtils.IsEntityLibrary(x.Entity)) ?? m_copiedDefinitions?.Where(x => CopyDesignUtils.IsEntityLibrary(x.Entity));            

                defs = targetDefinitions;
            }

            // With isBranch true and defs null, this check skips everything, so the call does
            // nothing.
            if (defs != null && defs.Any())
            {
                if (shouldCallRevertBranch)
                    RevertBranchDefinitions(defs, true);
                else
                    RevertDefinitions(defs);
            }
        }

        public void RevertBranchDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions, bool libraries = false)
        {
            if (definitions == null)
                throw new ArgumentNullException(nameof(definitions));

            AssertDefinitionsAreReferenced(definitions, nameof(RevertBranchDefinitions));

            // The libraries flag is passed through unchanged to the branch worker.
            using (BeginEndEventsScoper_(null))
                RevertBranchDefinitions_(definitions, libraries);
        }

        public void RemoveReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException(nameof(references));

            // The modifying-action scope is nested inside the events scope, so it is disposed
            // before the end event is raised.
            using (BeginEndEventsScoper_(null))
            using (ModifyingActionScoper_())
            {
                RemoveReferences_(references);
            }
        }

        public void RemoveDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            if (definitions == null)
                throw new ArgumentNullException(nameof(definitions));

            using (BeginEndEventsScoper_(null))
                RemoveDefinitions_(definitions);
        }

        public void RemoveAddedEntity(CopyDesignReference refEntity, CancellationToken ct)
        {
            var entity = refEntity.Child.Entity;

            // Remove returns false when the entity was not added, so the call then does nothing.
            if (m_addedEntities.Remove(entity))
            {
                CollectUnnecessaryElements(refEntity, out var referencesToDelete, out var definitionsToDelete,
                                           out var entitiesToDelete);

                RemoveUnnecessaryElementsFromModel(referencesToDelete, definitionsToDelete, entitiesToDelete);

                // The model looks for missing parents only once no added entities remain.
                RefreshModel(ct, emitCopyEndEvent: true, tryFindMissingParents: !m_addedEntities.Any());
            }
        }


        /// <summary>
        /// Finds the references to drawings that reference the given definitions, where the drawing is not itself part of the branch.
        /// </summary>
        private IEnumerable<CopyDesignReference> FindDesignDocsAsChildren(IEnumerable<CopyDesignEntityDefinition> branchDefinitions)
        {
            // A HashSet keeps a drawing's reference from being returned twice when several branch
            // definitions lead to it.
            var parentIdwReferences = new HashSet<CopyDesignReference>();

            foreach (var client in branchDefinitions)
            {
                var idwReferences = from r in GetReferencesWithChildDefinition(client)
                                    where r.Parent != null && r.Parent.IsDrawing
                                    select r;

                foreach (var idwReference in idwReferences)
                {
                    // Only the first reference found whose child is the drawing's definition is
                    // used.
                    var idw = GetReferencesWithChildDefinition(idwReference.Parent).FirstOrDefault();

                    // The drawing is skipped when its own definition is inside the branch.
                    if (idw != null && !branchDefinitions.Contains(idw.Child))
                        parentIdwReferences.Add(idw);
                }
            }

            return parentIdwReferences;
        }

        /// <summary>
        /// Removes all the listed stuff from the model.
        /// </summary>
        private void RemoveUnnecessaryElementsFromModel(
            HashSet<CopyDesignReference> referencesToDelete,
            HashSet<CopyDesignEntityDefinition> definitionsToDelete,
            HashSet<IEntity> entitiesToDelete)
        {
            foreach (var r in referencesToDelete)
            {
                m_realReferences.Remove(r);
                m_referencesToIsDDMOnly.Remove(r);

                // The root lookup is cleared only when the reference was actually a root.
                if (m_rootReferences.Remove(r))
                    m_definitionToRootReference.Remove(r.Child);

                // Every list in the map is scanned, because the reference may be stored under any
                // definition key.
                foreach (var referencesWithChildDefinition in m_definitionToReferencesWithChildDefinition.Values)
                {
                    if (referencesWithChildDefinition.Contains(r))
                        referencesWithChildDefinition.Remove(r);
                }

                foreach (var references in m_definitionToReferencesWithOriginalChildDefinition.Values)
                {
                    if (references.Contains(r))
                        references.Remove(r);
                }

                // The null-conditional covers the case where this tracking collection was never
                // created.
                m_trackedReferencesForAutomaticallyCopyParents?.Remove(r);
            }

            // Definitions are removed as keys here; references pointing to them were removed in
            // the loop above.
            foreach (var d in definitionsToDelete)
            {
                m_definitionToRootReference.Remove(d);
                m_copiedDefinitions.Remove(d);
                m_definitionsToIsDDMOnly.Remove(d);
                m_unreferencedExistingDefinitions.Remove(d);
                m_definitionToReferencesWithChildDefinition.Remove(d);
                m_definitionToReferencesWithOriginalChildDefinition.Remove(d);
            }

            foreach (var e in entitiesToDelete)
            {
                // After this, the replace-with-entity methods no longer find an existing
                // definition for this entity.
                m_entityToExistingDefinitions.Remove(e);
                m_replacementTargetEntities.Remove(e);
            }
        }
    }
}
