using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    public sealed partial class CopyDesignModel
    {
        private void AddNewDefinitionsAndNewReferencesToModel(
            IEnumerable<CopyDesignEntityDefinition> newDefinitions,
            IEnumerable<CopyDesignReference> newRealReferences,
            IEnumerable<IEntity> addedEntities)
        {
            m_addedEntities.UnionWith(addedEntities);

            // Adjusting before the references are added means each new reference is compared only
            // against references already in the model, not against its own batch.
            AdjustReferencesPriorToAddingItToTheModel(newRealReferences);

            AddExistingDefinitions(newDefinitions);

            // Existing definitions that had dropped out of the model may become referenced again
            // here; their child references are returned so they are added along with the new ones.
            var referencesForUnreferencedExistingDefinitionsThatWereReReferenced =
                RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(newRealReferences);

            var allRealReferences = newRealReferences.Concat(referencesForUnreferencedExistingDefinitionsThatWereReReferenced);

            AddRealReferences(allRealReferences);

            // Root references are built only after the real references are added, because
            // CreateRootReferences skips drawings that already have a drawing as a direct parent.
            var newRootReferences = CreateRootReferences(addedEntities, newDefinitions);

            AdjustReferencesPriorToAddingItToTheModel(newRootReferences);

            var referencesForUnreferencedExistingDefinitionsThatWereReReferenced_RootReferences =
                RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(newRootReferences);

            AddRealReferences(referencesForUnreferencedExistingDefinitionsThatWereReReferenced_RootReferences);

            AddRootReferences(newRootReferences);

            // A drawing added directly by the user must no longer be treated as
            // drawing-design-mode only, so design-only references whose child is such a drawing
            // are switched off.
            if (addedEntities.Any())
            {
                var drawingReferencesWhichMustBeNonDesignOnly = new List<CopyDesignReference>();

                // Compares by master id so that any iteration of an added entity matches.
                var addedEntityMasterIds = addedEntities.Select(x => x.EntityMasterId).ToList();
                foreach (var designOnlyReference in this.AllDesignOnlyReferences)
                {
                    if (designOnlyReference.Child != null &&
                        designOnlyReference.Child.IsDrawing &&
                        addedEntityMasterIds.Contains(designOnlyReference.Child.Entity.EntityMasterId))
                    {
                        drawingReferencesWhichMustBeNonDesignOnly.Add(designOnlyReference);
                    }
                }

                if (drawingReferencesWhichMustBeNonDesignOnly.Any())
                {
                    SetReferencesDDMOnlyStatus(drawingReferencesWhichMustBeNonDesignOnly, false);
                }
            }
        }

        private void UpdateDefinitionsAndReferencesInTheModel(
            IEnumerable<CopyDesignEntityDefinition> updatedDefinitions,
            IEnumerable<CopyDesignReference> updatedReferences)
        {
            // Only the entity keys are refreshed; the definitions and references themselves keep
            // their place in the model, and updatedReferences is not read here.
            foreach (var definition in updatedDefinitions)
            {
                var newDefinitionEntity = definition.Entity;

                m_entityToExistingDefinitions.UpdateMatchingKey(newDefinitionEntity);
                m_addedEntities.UpdateMatchingItem(newDefinitionEntity);
                m_replacementTargetEntities.UpdateMatchingKey(newDefinitionEntity);
            }
        }

        private void RemoveDeletedDefinitionsAndReferencesFromTheModel(
            IEnumerable<CopyDesignEntityDefinition> deletedDefinitions,
            IEnumerable<CopyDesignReference> deletedReferences)
        {
            //
            // Combine the passed in deletedReferences with the deleted references for each deleted definition (so that
            // we know all references to remove).
            //
            var referencesToRemove =
                deletedDefinitions.SelectMany(GetReferencesToDeleteForDeletedDefinition);

            // A reference may appear twice here, once passed in and once through its deleted child
            // definition.
            var allReferencesToRemove = deletedReferences.Concat(referencesToRemove).ToList();

            //
            // Remove the references given
            //
            RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReferences(allReferencesToRemove);

            //
            // It's OK to remove the references first without doing anything because we don't need to "handle" a deleted child, because
            // we always start from a parent and check to see if its children can be deleted
            //

            //
            // Remove the given definitions
            //
            RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinitions(deletedDefinitions);

            //
            // Check the remaining, existing definitions that were children of the references removed and remove them / re-reference them to a deleted def, if needed.
            // Note that I may be double-checking definitions that were explicitly removed because there may be a situation where
            // the defintions were created through construction (thus multiple defintions that resolve under equality
            // (so not explicitly removed upon iteration) will be in this list).
            //
            // For example, consider the case where we have a drawing definition A and a part definition P1 in the model that are not explicitly referenced (existing defs).
            // If the user constructs the modified child A' from the drawing definition, and replaces P1 with P1', and then we remove the definition of A' from the model, then
            // we will have two definitions in this list -- one definition equivalent to A that references P1 and one definition equivalent to A that references P1'.  If we do not
            // check the second one, because it is equal to the first one (cool to remove -- removed in this case via removing child definitions), due to CopyDesignEntityDefinition.Equals,
            // bad things would happen.
            //
            foreach (var child in
                allReferencesToRemove.Select(r => r.Child).Where(DefinitionIsInModel))
            {
                CheckForAndHandleUnreferencedDefinitionRecursively(child);
            }
        }

        /// <summary>
        /// Copies are tracked in one set and existing definitions by entity, so membership is
        /// checked differently for each kind.
        /// </summary>
        private bool DefinitionIsInModel(CopyDesignEntityDefinition definition)
        {
            if (definition.IsCopy)
            {
                return m_copiedDefinitions.Contains(definition);
            }

            return m_entityToExistingDefinitions.ContainsKey(definition.Entity);
        }

        private IEnumerable<CopyDesignReference> GetReferencesToDeleteForDeletedDefinition(CopyDesignEntityDefinition definition)
        {
            //
            // If the definition is found in unreferenced definitions, then there are no references to delete
            //
            if (m_unreferencedExistingDefinitions.Contains(definition))
            {
                return Enumerable.Empty<CopyDesignReference>();
            }

            //
            // To be a candidate for deletion, the definition must be a child in a real reference or a root reference (a reference with a null parent).
            //
            var realReferencesToDelete = definition.ChildReferences;

            // ToList takes a snapshot so the root reference set can be changed later while this
            // result is enumerated.
            var rootReferencesToDelete = m_rootReferences.Where(r => r.Child == definition).ToList();

            return realReferencesToDelete.Concat(rootReferencesToDelete);
        }

        private bool DoRelationshipResultsConflictWithCurrentDefinitions(CopyDesignGetRelationshipsResult relationshipResults)
        {
            //
            // If there's no matching entity we're OK
            //
            // Else, if there is a matching entity as there is in the relationship results, we're not OK
            // if the child definition for the matching entity we by the relatinoship results is
            // equal to a child definition for an entity in the model
            //
            // Else if there is a matching entity as there is in the relationship results, then
            // it's ok to continue (we'll merge the child assembly definitions).
            //

            return relationshipResults
                .EntityToDefinitionInfo
                .Keys
                .Any(MatchingButConflictingEntityExists);
        }

        /// <summary>
        /// An entity conflicts only when the model already holds a definition for it at a different
        /// iteration; the same iteration can be merged.
        /// </summary>
        private bool MatchingButConflictingEntityExists(IEntity entity)
        {
            CopyDesignEntityDefinition existingDefinition;

            if (!m_entityToExistingDefinitions.TryGetValue(entity, out existingDefinition))
            {
                return false;
            }

            return existingDefinition.Entity.EntityIterationId != entity.EntityIterationId;
        }

        private IEnumerable<CopyDesignReference> CreateRootReferences(
            IEnumerable<IEntity> newlyAddedEntities,
            IEnumerable<CopyDesignEntityDefinition> newDefinitions)
        {
            // Drawings get their own root reference unless a drawing already parents them or the
            // entity was added directly, since added entities are handled below.
            var newDrawingDefinitions =
                newDefinitions
                    .Where(d => d.IsDrawing &&
                                !CreateRootReferences_DoesDefinitionHaveADrawingAsADirectParent(d) &&
                                !newlyAddedEntities.Contains(d.Entity));

            var rootReferences = newDrawingDefinitions.Select(CreateRootReference).ToList();

            // Added entities that have no existing definition are skipped by WhereNotNull.
            var existingDefinitions = newlyAddedEntities.Select(GetExistingDefinitionForEntity).WhereNotNull();
            // Despite the name, this keeps the definitions that do not yet have a root reference,
            // so no definition gets a second one.
            var existingDefinitionsWithRootReferences = existingDefinitions.Where(d => !m_definitionToRootReference.ContainsKey(d));

            var rootReferences2 =
                existingDefinitionsWithRootReferences.Select(CreateRootReference).ToList();

            return rootReferences.Concat(rootReferences2);
        }

        private bool CreateRootReferences_DoesDefinitionHaveADrawingAsADirectParent(CopyDesignEntityDefinition definition)
        {
            return GetReferencesWithChildDefinition_(definition).Select(pr => pr.Parent).Any(pd => pd.IsDrawing);
        }

        private CopyDesignEntityDefinition GetExistingDefinitionForEntity(IEntity entity)
        {
            CopyDesignEntityDefinition result;
            m_entityToExistingDefinitions.TryGetValue(entity, out result);
            return result;
        }

        private CopyDesignReference CreateRootReference(CopyDesignEntityDefinition definition)
        {
            var rootReferenceInfo =
                new RootReferenceInfo();

            // A root reference has a null parent, which is how root references are told apart
            // elsewhere in this class.
            return CreateReference(null, rootReferenceInfo, null, definition);
        }

        /// <summary>
        /// Recursion stops at copies and at definitions that are not being re-referenced, so each
        /// unreferenced existing subtree is restored at most once per call chain.
        /// </summary>
        private List<CopyDesignReference> RemoveDefinitionFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(
            CopyDesignEntityDefinition definition)
        {
            if (definition.IsCopy)
            {
                return new List<CopyDesignReference>();
            }

            if (!ReReferenceExistingDefinition(definition))
            {
                return new List<CopyDesignReference>();
            }

            // The definition is re-registered before its children are processed so that lookups
            // during the recursion find it in the model.
            OnAddDefinitions(definition.ToSingleItemEnumerable());

            //
            // Adjust child references before "relisting" children -- note that replacement, which has already been
            // applied previously as part of the addition of definitions, should not need to be changed here because
            // that replacement is unaffected by adding the existing definition back to the model
            //
            var definitionsChildReferences = definition.ChildReferences;

            foreach (var r in definitionsChildReferences)
            {
                AdjustReferencePriorToAddingItToTheModel(r);
            }

            var result = RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(definitionsChildReferences);

            // Returns this definition's child references followed by those of every restored
            // descendant, ready to be added in one pass.
            return definitionsChildReferences.Concat(result).ToList();
        }

        /// <summary>
        /// Returns true when the reference inherited a copy, replace or remove choice from
        /// references already in the model that share its original child.
        /// </summary>
        private bool AdjustReferencePriorToAddingItToTheModel(CopyDesignReference reference)
        {
            var isStillNecessary =
                AdjustReferencePriorToAddingItToTheModel_Helper(reference);

            if (isStillNecessary)
            {
                TrackReferenceForCopyParentsAutomatically(reference);

                return isStillNecessary;
            }

            // When no existing choice applies, the reference is reset to its original child and
            // not removed, so stale choices from earlier states are not kept.
            reference.SetChild(reference.OriginalChild);
            reference.IsRemove = false;

            return false;
        }

        private void AdjustReferencesPriorToAddingItToTheModel(IEnumerable<CopyDesignReference> references)
        {
            foreach (var r in references)
            {
                AdjustReferencePriorToAddingItToTheModel(r);
            }
        }

        /// <summary>
        /// Order matters: copy is checked against every reference, root ones included, while
        /// replace and remove are checked only against references that have a parent.
        /// </summary>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper(CopyDesignReference reference)
        {
            var originalReferenceChild = reference.OriginalChild;

            var referencesWithOriginalChildDefinition =
                GetReferencesWithOriginalChildDefinition_(originalReferenceChild);

            if (!referencesWithOriginalChildDefinition.Any())
            {
                return false;
            }

            var isStillNecessary =
                AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllCopies(
                    reference,
                    referencesWithOriginalChildDefinition);

            if (isStillNecessary)
            {
                return isStillNecessary;
            }

            // Root references cannot be replaced or removed, so after the copy check they have
            // nothing further to inherit.
            if (reference.Parent == null)
            {
                return false;
            }

            var nonRootReferencesWithOriginalChildDefinition =
                referencesWithOriginalChildDefinition.Where(r => r.Parent != null);

            if (!nonRootReferencesWithOriginalChildDefinition.Any())
            {
                return false;
            }

            isStillNecessary =
                AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllReplaces(
                    reference,
                    nonRootReferencesWithOriginalChildDefinition);

            if (isStillNecessary)
            {
                return isStillNecessary;
            }

            isStillNecessary =
                AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllRemoves(
                    reference,
                    nonRootReferencesWithOriginalChildDefinition);

            if (isStillNecessary)
            {
                return isStillNecessary;
            }

            return false;
        }

        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllCopies(
            CopyDesignReference reference,
            IEnumerable<CopyDesignReference> referencesWithOriginalChildDefinition)
        {
            return AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch(
                    reference,
                    referencesWithOriginalChildDefinition,
                    CopyDesignReference.StatusEnum.Copy);
        }

        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllReplaces(
            CopyDesignReference reference,
            IEnumerable<CopyDesignReference> nonRootReferencesWithOriginalChildDefinition)
        {
            return AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch(
                    reference,
                    nonRootReferencesWithOriginalChildDefinition,
                    CopyDesignReference.StatusEnum.Replace);
        }

        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllRemoves(
            CopyDesignReference reference,
            IEnumerable<CopyDesignReference> references)
        {
            // The remove choice is applied only when every non-root reference to the same original
            // child is marked remove; an empty sequence also passes All, but callers never pass
            // one because they check Any first.
            if (!references.All(r => r.IsRemove))
            {
                return false;
            }

            reference.SetChild(reference.OriginalChild);
            reference.IsRemove = true;

            return true;
        }

        /// <summary>
        /// Inherits a copy or replace choice only when the first reference carries the given status
        /// and every reference shares the same child object; mixed choices leave the reference
        /// untouched and return false.
        /// </summary>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch(
            CopyDesignReference reference,
            IEnumerable<CopyDesignReference> references,
            CopyDesignReference.StatusEnum status)
        {
            // First throws on an empty sequence, so callers must check that at least one reference
            // exists before calling.
            var firstReference = references.First();

            if (firstReference.Status != status)
            {
                return false;
            }

            var rest = references.Skip(1);

            var firstReferenceChildDefinition = firstReference.Child;

            // Compares by reference equality, so two definitions that are equal under Equals but
            // are distinct objects still count as different children.
            if (!rest.All(r => r.Child == firstReferenceChildDefinition))
            {
                return false;
            }

            reference.SetChild(firstReferenceChildDefinition);

            return true;
        }

        /// <summary>
        /// Works top-down: a definition leaves the drawing-design-mode-only set only if it is
        /// currently in it and no longer qualifies, and then its design-only child references are
        /// released in turn.
        /// </summary>
        private void RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(CopyDesignEntityDefinition definition)
        {
            // The indexer throws if the definition was never recorded in the map.
            if (!m_definitionsToIsDDMOnly[definition])
            {
                return;
            }

            if (DetermineIfDefinitionIsDrawingDesignModeOnly(definition))
            {
                return;
            }

            var statusChanged = SetDefinitionDDMOnlyStatus(definition, false);

            // Stops when the status did not change, which keeps the walk from repeating through
            // shared children.
            if (!statusChanged)
            {
                return;
            }

            var designReferencesToRemove =
                definition.ChildReferences.Where(IsReferenceForDrawingDesignModeOnly).ToList();

            SetReferencesDDMOnlyStatus(designReferencesToRemove, false);

            RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(designReferencesToRemove);
        }

        private void RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(IEnumerable<CopyDesignReference> references)
        {
            foreach (var definition in
                    references.Select(r => r.Child))
            {
                RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(definition);
            }
        }
    }
}
