/*
 * Public entry points of the copy-design model for copying, replacing, reverting and removing
 * definitions and references. Most of them check their arguments, often confirm the items belong
 * to the model, and then hand the work to an underscore-suffixed worker inside a scope from
 * BeginEndEventsScoper_, so the events of one call are grouped together. Replace operations return
 * a Task of ICommittableResult. If the replacement's relationships are already gathered, the task
 * is already complete and the change waits until the result is committed; otherwise the
 * replacement runs on the default task scheduler. The private helpers at the end collect and prune
 * entries in the model's shared dictionaries and sets.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AF = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinitionIds.Client;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Flattens a reference tree. The result holds the given references first, then, for each
        /// of them in turn, everything beneath its child definition, gathered by recursion.
        /// Example: roots A and B, where A's child has reference C and C's child has none; the
        /// result is A, B, C. Recursion stops at children with no child references.
        /// </summary>
        private List<CopyDesignReference> GetAllReferencesByParent(IEnumerable<CopyDesignReference> references)
        {
            List<CopyDesignReference> targets = new List<CopyDesignReference>(references);
            foreach (CopyDesignReference r in references)
            {
                IEnumerable<CopyDesignReference> c = r.Child.ChildReferences;
                targets.AddRange(GetAllReferencesByParent(c));
            }

            return targets;
        }

        /// <summary>Copies each definition where it is used (the views' copy action).</summary>
        public void CopyDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions, string copyToFolder = null)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");
            // The check runs before the events scope is opened, so an invalid definition throws
            // before any scope begins.
            AssertDefinitionsAreReferenced(definitions, "CopyDefinitions");

            // The using block disposes the scope even if CopyDefinitions_ throws; copyToFolder is
            // given to the scope as well as to the worker.
            using (var scopeGuard = BeginEndEventsScoper_(copyToFolder))
            {
                CopyDefinitions_(definitions, copyToFolder);
            }
        }

        /// <summary>
        /// Copies each definition (a copy stays as it is) into the destination folder (the folder
        /// view's copy-to and destination-path edit).
        /// </summary>
        public void CopyDefinitionsTo(IEnumerable<CopyDesignEntityDefinition> definitions, string destinationFolder)
        {
            // Delegates so validation, the events scope and copying are shared, with
            // destinationFolder passed as copyToFolder.
            CopyDefinitions(definitions, destinationFolder);
        }

        /// <summary>Copies each definition into its own destination folder, in one events scope.</summary>
        public void CopyDefinitionsTo(IReadOnlyDictionary<CopyDesignEntityDefinition, string> definitionToDestinationFolder)
        {
            if (definitionToDestinationFolder == null)
                throw new ArgumentNullException("definitionToDestinationFolder");
            AssertDefinitionsAreReferenced(definitionToDestinationFolder.Keys, "CopyDefinitionsTo");

            // One scope covers every pair, so it gets a null folder; each pair is copied alone
            // with its own folder, in dictionary enumeration order.
            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                foreach (var pair in definitionToDestinationFolder)
                    CopyDefinitions_(new[] { pair.Key }, pair.Value);
            }
        }

        /// <summary>The scheme of copies named without a numbering scheme.</summary>
        public NumberingScheme NoneNumberingScheme
        {
            get { return m_noneNumberingScheme; }
        }

        /// <summary>
        /// Same validation and scoping as CopyDefinitions, but the work goes to
        /// CopyBranchDefinitions_.
        /// </summary>
        public void CopyBranchDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions, string copyToFolder = null)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");
            AssertDefinitionsAreReferenced(definitions, "CopyBranchDefinitions");

            using (var scopeGuard = BeginEndEventsScoper_(copyToFolder))
            {
                CopyBranchDefinitions_(definitions, copyToFolder);
            }
        }

        public Task<ICommittableResult> ReplaceReferencesAsync(IEnumerable<CopyDesignReference> references, CopyDesignEntityDefinition replacementDefinition, CancellationToken ct)
        {
            if (references == null)
                throw new ArgumentNullException("references");
            if (replacementDefinition == null)
                throw new ArgumentNullException("replacementDefinition");
            AssertReferencesAreReferenced(references, "ReplaceReferences");

            // Fast path: no background work is started; the returned task is already complete and
            // the replacement runs only when the caller commits the result.
            if (HasAllRelationshipsGathered(replacementDefinition))
            {
                return TaskUtil.CompletedTaskWithResult<ICommittableResult>(
                    new ActionCommittableResult(() =>
                    {
                        CommitReplaceReferencesWithEntityAsync(references, replacementDefinition.Entity, null);
                    })
                );
            }

            // Otherwise ReplaceReferencesWithEntity runs on the thread pool; because ct is also
            // passed to StartNew, a token cancelled before the task starts cancels the task
            // without running it.
            return Task.Factory.StartNew<ICommittableResult>(() => ReplaceReferencesWithEntity(references, replacementDefinition.Entity, ct), ct, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<ICommittableResult> ReplaceDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> definitions, CopyDesignEntityDefinition replacementDefinition, CancellationToken ct)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");
            if (replacementDefinition == null)
                throw new ArgumentNullException("replacementDefinition");
            AssertDefinitionsAreReferenced(definitions, "ReplaceDefinitions");

            // Same two paths as ReplaceReferencesAsync, applied to whole definitions.
            if (HasAllRelationshipsGathered(replacementDefinition))
            {
                return TaskUtil.CompletedTaskWithResult<ICommittableResult>(
                    new ActionCommittableResult(() =>
                    {
                        CommitReplaceDefinitionWithEntityAsync(definitions, replacementDefinition.Entity, null);
                    })
                );
            }

            return Task.Factory.StartNew<ICommittableResult>(() => ReplaceDefinitionWithEntity(definitions, replacementDefinition.Entity, ct), ct, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<ICommittableResult> ReplaceReferencesWithEntityAsync(IEnumerable<CopyDesignReference> references, IEntity replacementEntity, CancellationToken ct)
        {
            if (references == null)
                throw new ArgumentNullException("references");
            if (replacementEntity == null)
                throw new ArgumentNullException("replacementEntity");
            AssertReferencesAreReferenced(references, "ReplaceReferencesWithEntityAsync");

            CopyDesignEntityDefinition existingDefinition;
            // An entity that already has a definition in the model is routed through
            // ReplaceReferencesAsync, so its gathered-relationships fast path can apply; the
            // argument checks run again there.
            if (m_entityToExistingDefinitions.TryGetValue(replacementEntity, out existingDefinition))
                return ReplaceReferencesAsync(references, existingDefinition, ct);

            return Task.Factory.StartNew<ICommittableResult>(() => ReplaceReferencesWithEntity(references, replacementEntity, ct), ct, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public Task<ICommittableResult> ReplaceDefinitionsWithEntityAsync(IEnumerable<CopyDesignEntityDefinition> definitions, IEntity replacementEntity, CancellationToken ct)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");
            if (replacementEntity == null)
                throw new ArgumentNullException("replacementEntity");
            AssertDefinitionsAreReferenced(definitions, "ReplaceDefinitionsWithEntityAsync");

            CopyDesignEntityDefinition existingDefinition;
            // As in the reference overload, a known entity reuses its existing definition and the
            // definition-based path.
            if (m_entityToExistingDefinitions.TryGetValue(replacementEntity, out existingDefinition))
                return ReplaceDefinitionsAsync(definitions, existingDefinition, ct);

            return Task.Factory.StartNew<ICommittableResult>(() => ReplaceDefinitionWithEntity(definitions, replacementEntity, ct), ct, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public void RevertReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException("references");

            // No membership assertion is made here; the references go straight to
            // RevertReferences_ inside the scope.
            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                RevertReferences_(references);
            }
        }

        public void RevertDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");

            // Modified properties for these definitions are cleaned up first, outside the events
            // scope.
            CleanupModifiedProperties(definitions);
            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                RevertDefinitions_(definitions);
            }
        }

        public void RevertBranchReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException("references");
            AssertReferencesAreReferenced(references, "RevertBranchReferences");

            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                RevertBranchReferences_(references);
            }
        }

        public void RevertAll()
        {
            // Clears all modified properties, then reverts every root reference's child as a
            // branch with libraries set to false. The Select is lazy, so root references are read
            // when RevertBranchDefinitions enumerates them.
            CleanupModifiedProperties();
            var definitions = m_rootReferences.Select(r => r.Child);
            RevertBranchDefinitions(definitions, false);
        }

        public void RevertLibraryFiles(Boolean isBranch, IEnumerable<CopyDesignEntityDefinition> defs = null)
        {
            // Branch revert is chosen when isBranch is set or no definitions were given. Traced
            // cases: isBranch false, defs null gives the library entries of m_copiedDefinitions,
            // reverted as branches with libraries true. isBranch false with defs given keeps only
            // library entries and reverts them singly. isBranch true with defs reverts all of defs
            // as branches. isBranch true with defs null does nothing.
            bool revertBranches = (defs == null) || isBranch;
            // If defs is null and m_copiedDefinitions is also null, defs stays null and the method
            // does nothing.
            if(!isBranch)
                defs = defs?.Where(x => CopyDesignUtils.IsEntityLibrary(x.Entity)) ?? m_copiedDefinitions?.Where(x => CopyDesignUtils.IsEntityLibrary(x.Entity));

            // An empty set after filtering is a no-op, so no events scope is opened.
            if ((defs != null) && defs.Any())
            {
                if (revertBranches)
                {
                    RevertBranchDefinitions(defs, true); // Revert all the copies/Library in the Selected Tree
                    return;
                }
                RevertDefinitions(defs); // Revert the Libray copies
            }
        }

        public void RevertBranchDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions, bool libraries = false)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");
            AssertDefinitionsAreReferenced(definitions, "RevertBranchDefinitions");

            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                RevertBranchDefinitions_(definitions, libraries);
            }
        }

        public void RemoveReferences(IEnumerable<CopyDesignReference> references)
        {
            if (references == null)
                throw new ArgumentNullException("references");

            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                // The modifying-action scope is nested inside the events scope and is disposed
                // first.
                using (ModifyingActionScoper_())
                {
                    RemoveReferences_(references);
                }
            }
        }

        public void RemoveDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            if (definitions == null)
                throw new ArgumentNullException("definitions");

            using (var scopeGuard = BeginEndEventsScoper_(null))
            {
                RemoveDefinitions_(definitions);
            }
        }


        public void RemoveAddedEntity(CopyDesignReference refEntity, CancellationToken ct)
        {
            var entityToRemove = refEntity.Child.Entity;
            // Only an entity that was in m_addedEntities is pruned; for any other entity the
            // method does nothing.
            var isSucesss = m_addedEntities.Remove(entityToRemove);
            if (isSucesss)
            {
                HashSet<CopyDesignReference> referencesToDelete;
                HashSet<CopyDesignEntityDefinition> definitionsToDelete;
                HashSet<IEntity> entitiesToDelete;

                // Gathers the references, definitions and entities that the removal leaves
                // unneeded, then strips them from every index before the refresh.
                CollectUnnecessaryElements(refEntity, out referencesToDelete, out definitionsToDelete, out entitiesToDelete);
                RemoveUnnecessaryElementsFromModel(referencesToDelete, definitionsToDelete, entitiesToDelete);

                // A full refresh is asked for only once the last added entity is gone.
                bool refreshAll = !m_addedEntities.Any();
                RefreshModel(ct, true, refreshAll);
            }
        }

        public CopyDesignRelationshipGatheringOptions CreateRelationshipGatheringOptions(bool isHistoricalMode, CopyDesignRevisionSettings revisionSettings, bool includeAttachments, bool includeLibraryContents)
        {
            // The version option is picked as follows: not historical gives Latest; historical on
            // a connection whose configuration manager supports revisions gives Revision; any
            // other historical case gives Actual.
            VersionGatheringOption versionGatheringOption;
            if (!isHistoricalMode)
                versionGatheringOption = VersionGatheringOption.Latest;
            else if (m_connection.ConfigurationManager.SupportsRevisions)
                versionGatheringOption = VersionGatheringOption.Revision;
            else
                versionGatheringOption = VersionGatheringOption.Actual;

            return new CopyDesignRelationshipGatheringOptions(revisionSettings, versionGatheringOption, includeAttachments, includeLibraryContents);
        }

        /// <summary>
        /// For each branch definition, it finds references to that definition whose parent is a
        /// drawing. For each such drawing it takes the first reference whose child is the drawing,
        /// and keeps that reference only if the drawing is outside the branch. The HashSet drops
        /// duplicates when several branch definitions share one drawing.
        /// </summary>
        private IEnumerable<CopyDesignReference> FindDesignDocsAsChildren(IEnumerable<CopyDesignEntityDefinition> branchDefinitions)
        {
            HashSet<CopyDesignReference> designDocs = new HashSet<CopyDesignReference>();
            foreach (var branchDef in branchDefinitions)
                foreach (var drawing in GetReferencesWithChildDefinition(branchDef).Where(r => (r.Parent != null) && r.Parent.IsDrawing))
                {
                    var designDoc = GetReferencesWithChildDefinition(drawing.Parent).FirstOrDefault();
                    if ((designDoc != null) && !branchDefinitions.Contains(designDoc.Child))
                        designDocs.Add(designDoc);
                }

            return designDocs;
        }

        /// <summary>
        /// Removes references first, then definitions, then entities, from each index that can hold
        /// them.
        /// </summary>
        private void RemoveUnnecessaryElementsFromModel(HashSet<CopyDesignReference> referencesToDelete, HashSet<CopyDesignEntityDefinition> definitionsToDelete, HashSet<IEntity> entitiesToDelete)
        {
            foreach (var refToDelete in referencesToDelete)
            {
                m_realReferences.Remove(refToDelete);
                m_referencesToIsDDMOnly.Remove(refToDelete);

                // Removing a root reference also drops the root mapping for its child definition.
                if (m_rootReferences.Remove(refToDelete))
                    m_definitionToRootReference.Remove(refToDelete.Child);

                // A reference can sit in any definition's list, so every list is checked.
                foreach (var referencesWithChildDefinition in m_definitionToReferencesWithChildDefinition.Values)
                {
                    if (referencesWithChildDefinition.Contains(refToDelete))
                        referencesWithChildDefinition.Remove(refToDelete);
                }

                foreach (var referencesOriginalWithChildDefinition in m_definitionToReferencesWithOriginalChildDefinition.Values)
                {
                    if (referencesOriginalWithChildDefinition.Contains(refToDelete))
                        referencesOriginalWithChildDefinition.Remove(refToDelete);
                }
                // The null-conditional allows for the tracking set not being present.
                m_trackedReferencesForAutomaticallyCopyParents?.Remove(refToDelete);
            }

            foreach (var definitionToDelete in definitionsToDelete)
            {
                // A deleted definition is also dropped as a key of both reference-list maps, along
                // with its copy, DDM-only and unreferenced-existing entries.
                m_definitionToRootReference.Remove(definitionToDelete);
                m_copiedDefinitions.Remove(definitionToDelete);
                m_definitionsToIsDDMOnly.Remove(definitionToDelete);
                m_unreferencedExistingDefinitions.Remove(definitionToDelete);
                m_definitionToReferencesWithChildDefinition.Remove(definitionToDelete);
                m_definitionToReferencesWithOriginalChildDefinition.Remove(definitionToDelete);
            }

            foreach (var entityToDelete in entitiesToDelete)
            {
                // Entities leave both the existing-definition lookup used by the entity replace
                // overloads and the replacement-target set.
                m_entityToExistingDefinitions.Remove(entityToDelete);
                m_replacementTargetEntities.Remove(entityToDelete);
            }
        }
    }
}
