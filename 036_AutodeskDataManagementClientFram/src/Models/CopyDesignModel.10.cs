using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models {
    /// <summary>
    /// The model that contains all of the information used for the custom Copy Design implementation.
    /// </summary>
    /// <remarks>
    /// NOTE: This is for internal use only!
    /// </remarks>
    public sealed partial class CopyDesignModel {
        #region Autocopying Functionality

        /// <summary>
        /// Re-references the existing definitions of the given definition's children if necessary.
        /// </summary>
        /// <remarks>
        /// This will do this recursively to all of the definition's children and their children - basically all of the definitions
        /// that this definition brings in.
        /// </remarks>
        /// <param name="definition">The definition.</param>
        /// <returns>The newly generated references.</returns>
        private List<CopyDesignReference> RemoveDefinitionFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively
            (CopyDesignEntityDefinition definition) {
            // Copied definitions are never re-referenced, so the recursion stops at the first copy
            // on each branch and returns nothing for it.
            if (definition.IsCopy) {
                return new List<CopyDesignReference>();
            }
            // Only an existing definition that was actually re-referenced has its subtree walked.
            // When nothing changed here, the children are not visited from this path.
            bool reReferenced = ReReferenceExistingDefinition(definition);
            if (!reReferenced) {
                return new List<CopyDesignReference>();
            }
            // The re-referenced definition goes through the same add logic as a new one: its
            // DDM-only status is recomputed, it is subscribed to, and a pending add event is
            // queued.
            OnAddDefinitions(definition.ToSingleItemEnumerable());
            IEnumerable<CopyDesignReference> childReferences = definition.ChildReferences;
            // Each child reference must be adjusted before the recursive call below, because that
            // call walks r.Child. The child chosen here (sibling copy, replacement or original)
            // decides which definitions get visited next.
            foreach (CopyDesignReference reference in childReferences) {
                AdjustReferencePriorToAddingItToTheModel(reference);
            }
            var newChildReferences = RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively(childReferences);
            // The result lists this definition's own child references first, then everything found
            // deeper down.
            return childReferences.Concat(newChildReferences).ToList();
        }

        /// <summary>
        /// Adjusts a reference to replace existing children and set it as a copy if they're all copies or delete it if all of the other parents are delete.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to adjust.</param>
        /// <returns>
        /// <c>true</c> if the child reference was set to something, else <c>false</c> (it wasn't changed).
        /// </returns>
        private bool AdjustReferencePriorToAddingItToTheModel(CopyDesignReference reference) {
            // When no sibling rule applies, the reference falls back to its original child and
            // loses any remove flag, so a reference left alone always points at what it originally
            // pointed at.
            bool result = AdjustReferencePriorToAddingItToTheModel_Helper(reference);
            if (!result) {
                reference.SetChild(reference.OriginalChild);
                reference.IsRemove = false;
                return result;
            }
            // Only references that took their child or remove flag from their siblings are tracked
            // for automatic copy-parent handling.
            TrackReferenceForCopyParentsAutomatically(reference);
            return result;
        }

        /// <summary>
        /// Adjusts all of the given references to replace existing children and set them as copies if they're all copies or delete it if all of the
        /// other parents are delete.
        /// </summary>
        /// <param name="references">The <see cref="CopyDesignReference"/>s to adjust.</param>
        private void AdjustReferencesPriorToAddingItToTheModel(IEnumerable<CopyDesignReference> references) {
            foreach (var reference in references) {
                AdjustReferencePriorToAddingItToTheModel(reference);
            }
        }

        /// <summary>
        /// Adjusts a reference to replace existing children and set it as a copy if they're all copies or delete it if all of the other parents are delete.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to adjust.</param>
        /// <returns>
        /// <c>true</c> if the child reference was set to something, else <c>false</c> (it wasn't changed).
        /// </returns>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper(CopyDesignReference reference) {
            CopyDesignEntityDefinition originalChildDefinition = reference.OriginalChild;
            // Siblings are the references sharing this reference's original child. With none,
            // there is nothing to follow, and the caller resets the reference.
            IEnumerable<CopyDesignReference> referencesWithOriginalChildDefinition = GetReferencesWithOriginalChildDefinition_(originalChildDefinition);
            if (!referencesWithOriginalChildDefinition.Any()) {
                return false;
            }
            // The rules are tried in order Copy, Replace, Remove, and the first that matches wins.
            // Only the Copy rule considers root references.
            bool result = AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllCopies(reference, referencesWithOriginalChildDefinition);
            if (result) {
                return result;
            }
            // A root reference (no parent) can only follow copies; it is never set to a
            // replacement or marked for removal.
            if (reference.Parent == null) {
                return false;
            }
            IEnumerable<CopyDesignReference> nonRootReferencesWithOriginalChildDefinition =
                referencesWithOriginalChildDefinition.Where(r => r.Parent != null);
            // If every sibling is a root reference, there is nothing left to compare against for
            // Replace or Remove.
            if (!nonRootReferencesWithOriginalChildDefinition.Any()) {
                return false;
            }
            result = AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllReplaces(reference, nonRootReferencesWithOriginalChildDefinition);
            if (result) {
                return result;
            }
            result = AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllRemoves(reference, nonRootReferencesWithOriginalChildDefinition);
            if (result) {
                return result;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if all of the given <paramref name="referencesWithOriginalChildDefinition"/> have a <see cref="CopyDesignReference.
        /// StatusEnum.Copy"/> and if so then set <paramref name="reference"/> to this parent too.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to fix if possible by changing its child.</param>
        /// <param name="referencesWithOriginalChildDefinition">
        /// All of the references that have <paramref name="reference"/>'s <see cref="CopyDesignReference.
        /// OriginalChild"/>'s definition as their copied child.
        /// </param>
        /// <returns><c>true</c> if the replacement occurred, else <c>false</c>.</returns>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllCopies(CopyDesignReference reference,
            IEnumerable<CopyDesignReference> referencesWithOriginalChildDefinition) {
            return AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch(reference,
                referencesWithOriginalChildDefinition, CopyDesignReference.StatusEnum.Copy);
        }

        /// <summary>
        /// Checks to see if all of the given <paramref name="nonRootReferencesWithOriginalChildDefinition"/> have a <see cref="CopyDesignReference.
        /// StatusEnum.Replace"/> and if so then set <paramref name="reference"/> to this parent too. Since there's no root reference,
        /// <paramref name="reference"/> can't be the root reference.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to fix if possible by changing its child.</param>
        /// <param name="nonRootReferencesWithOriginalChildDefinition">
        /// All of the references that have <paramref name="reference"/>'s <see cref="CopyDesignReference.
        /// OriginalChild"/>'s definition as their copied child.
        /// </param>
        /// <returns><c>true</c> if the replacement occurred, else <c>false</c>.</returns>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllReplaces(CopyDesignReference reference, 
            IEnumerable<CopyDesignReference> nonRootReferencesWithOriginalChildDefinition) {
            return AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch(reference,
                nonRootReferencesWithOriginalChildDefinition, CopyDesignReference.StatusEnum.Replace);
        }

        /// <summary>
        /// Checks to see if all of the given <paramref name="references"/> have <see cref="CopyDesignReference.IsRemove"/> set to
        /// <c>true</c> and if so then set <paramref name="reference"/> to this parent too.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to fix if possible by changing its child.</param>
        /// <param name="references">
        /// All of the references that have <paramref name="reference"/>'s <see cref="CopyDesignReference.
        /// OriginalChild"/>'s definition as their copied child.
        /// </param>
        /// <returns><c>true</c> if the replacement occurred, else <c>false</c>.</returns>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper_CheckForAllRemoves(CopyDesignReference reference,
            IEnumerable<CopyDesignReference> references) {
            // All() is true for an empty sequence, but the caller has already checked that the
            // sequence is non-empty.
            if (!references.All(r => r.IsRemove)) {
                return false;
            }
            // Removal keeps the original child and only raises the flag, so the reference still
            // names what it would have removed.
            reference.SetChild(reference.OriginalChild);
            reference.IsRemove = true;
            return true;
        }

        /// <summary>
        /// Checks to see if all of the given <paramref name="references"/> have <paramref name="status"/> and if so then
        /// if the child definitions of all the given <paramref name="references"/> are all the same and if so then
        /// set <paramref name="reference"/>'s child to this child too.
        /// </summary>
        /// <param name="reference">The <see cref="CopyDesignReference"/> to fix if possible by changing its child.</param>
        /// <param name="references">
        /// All of the references that have <paramref name="reference"/>'s <see cref="CopyDesignReference.
        /// OriginalChild"/>'s definition as their copied child.
        /// </param>
        /// <param name="status">The status that all of the given <paramref name="references"/> must match before this parent can match.</param>
        /// <returns><c>true</c> if the replacement occurred, else <c>false</c>.</returns>
        private bool AdjustReferencePriorToAddingItToTheModel_Helper_IfAllReferencesMatchStatusAndHaveSameChildThenSetChildToMatch
        (CopyDesignReference reference, IEnumerable<CopyDesignReference> references, CopyDesignReference.StatusEnum status) {
            // First() throws on an empty sequence, and both callers check Any() beforehand. The
            // status is read from the first reference only; the remaining ones are matched by
            // child alone.
            CopyDesignReference firstReference = references.First();
            if (firstReference.Status != status) {
                return false;
            }
            var remainingReferences = references.Skip(1);
            CopyDesignEntityDefinition firstReferenceChildDefinition = firstReference.Child;
            // With a single sibling, Skip(1) is empty and All() is true, so this reference simply
            // adopts that sibling's child. For example, one sibling with status Copy and child X
            // means this reference becomes X.
            if (!remainingReferences.All(r => r.Child == firstReferenceChildDefinition)) {
                return false;
            }
            reference.SetChild(firstReferenceChildDefinition);
            return true;
        }

        /// <summary>
        /// Removes the definition and all of its references from DDM only set to <c>false</c> if necessary. This is computed based on whether
        /// the references in the definition it references are for DDM even though this definition isn't for DDM. If this is the case then this
        /// definition needs to be copied for DM.
        /// </summary>
        /// <param name="definition">The definition.</param>
        private void RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(CopyDesignEntityDefinition definition) {
            // Only a definition currently flagged DDM-only can be switched off. Stopping at
            // definitions already off bounds the recursive walk.
            if (!m_definitionsToIsDDMOnly[definition]) {
                return;
            }
            // The definition stays DDM-only while it still qualifies, even though a change
            // elsewhere triggered the check.
            bool shouldStayDDMOnly = DetermineIfDefinitionIsDrawingDesignModeOnly(definition);
            if (shouldStayDDMOnly) {
                return;
            }
            bool justChanged = SetDefinitionDDMOnlyStatus(definition, false);
            // Recursing only when the flag really flipped keeps a definition from being processed
            // twice and stops cycles in the reference graph.
            if (!justChanged) {
                return;
            }
            // ToList fixes the set of DDM-only references before their flags are switched below.
            // The recursion then uses the references that were DDM-only at this moment, rather
            // than a filter re-evaluated after the change.
            List<CopyDesignReference> referencesDDMOnlyFlagSwitched = definition.ChildReferences
                .Where(IsReferenceForDrawingDesignModeOnly)
                .ToList();
            SetReferencesDDMOnlyStatus(referencesDDMOnlyFlagSwitched, false);
            // Definitions reached through the references just switched may now also need to leave
            // the DDM-only set.
            RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(referencesDDMOnlyFlagSwitched);
        }

        /// <summary>
        /// Removes the definition and all of its references from DDM only set to <c>false</c> if necessary. This is computed based on whether
        /// the references in the definition it references are for DDM even though this definition isn't for DDM. If this is the case then this
        /// definition needs to be copied for DM.
        /// </summary>
        /// <param name="references">The references to consider.</param>
        private void RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(IEnumerable<CopyDesignReference> references) {
            // A child reached through several references is visited once per reference. Later
            // visits return early once its flag is off.
            foreach (var definition in references.Select(r => r.Child)) {
                RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(definition);
            }
        }

        /// <summary>
        /// Removes the definitions of all of the given <paramref name="references"/>' <see cref="CopyDesignReference.Child" />'s and all of their children
        /// from unreferenced existing definitions if necessary by re-referencing them recursively if
        /// applicable. Then returns all of the newly created references.
        /// </summary>
        /// <param name="references">The references to consider.</param>
        /// <returns>All of the newly created <see cref="CopyDesignReference"/>s.</returns>
        private List<CopyDesignReference> RemoveChildDefinitionsFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively
            (IEnumerable<CopyDesignReference> references) {
            // ToList runs the side-effecting recursion immediately instead of deferring it to
            // whoever enumerates the result.
            return references.Select(r => r.Child)
                .SelectMany(RemoveDefinitionFromUnreferencedExistingDefinitionsIfNecessaryAndReturnNewReferencesRecursively)
                .ToList();
        }

        #endregion Autocopying Functionality

        #region Management Functionality

        /// <summary>
        /// Adds the given definition to this model if it's new to this model, else does nothing.
        /// </summary>
        /// <param name="newDefinitions">The new definitions to add.</param>
        private void AddExistingDefinitions(IEnumerable<CopyDesignEntityDefinition> newDefinitions) {
            // OnAddDefinitions runs for every definition passed in, whether or not the map already
            // held its entity.
            m_entityToExistingDefinitions.AddRange(newDefinitions, d => d.Entity);
            OnAddDefinitions(newDefinitions);
        }

        /// <summary>
        /// Adds the given definition as a copy to this model.
        /// </summary>
        /// <param name="copiedDefinition">The copied <see cref="CopyDesignEntityDefinition"/> to add.</param>
        private void AddCopiedDefinition(CopyDesignEntityDefinition copiedDefinition) {
            m_copiedDefinitions.Add(copiedDefinition);
            OnAddDefinitions(copiedDefinition.ToSingleItemEnumerable());
        }

        /// <summary>
        /// Does business logic for when a definition is added.
        /// </summary>
        /// <param name="newDefinitions">The new <see cref="CopyDesignEntityDefinition"/> just added.</param>
        private void OnAddDefinitions(IEnumerable<CopyDesignEntityDefinition> newDefinitions) {
            // A definition counts as DDM-only when no reference points at it in the non-DDM mode
            // (the false argument).
            ILookup<bool, CopyDesignEntityDefinition> newDefinitionsToIsDDMOnly = newDefinitions
                .ToLookup(d => !GetReferencesWithChildDefinition_ForMode(d, false).Any());
            // Indexing an ILookup with a missing key yields an empty sequence, so both calls below
            // work when all definitions fall on one side.
            IEnumerable<CopyDesignEntityDefinition> ddmOnlyDefinitions = newDefinitionsToIsDDMOnly[true];
            SetDefinitionsDDMOnlyStatus(ddmOnlyDefinitions, true);
            IEnumerable<CopyDesignEntityDefinition> definitionsNotDDMOnly = newDefinitionsToIsDDMOnly[false];
            SetDefinitionsDDMOnlyStatus(definitionsNotDDMOnly, false);
            // Subscribing before queuing the add event means later IsAutoCopied or RequiresEdit
            // changes on these definitions are also queued.
            SubscribeToModifyingDefinitionEvents(newDefinitions);
            // we could acknowledge that things like IsAutoCopied can change when adding this definition but that's not guaranteed.
            PendingEvent_DefinitionsAdded(newDefinitions);
        }

        /// <summary>
        /// Subscribes to a bunch of definitions to listen to events that are caused due to modifying the definition.
        /// </summary>
        /// <param name="definitions">The definition to subscribe.</param>
        private void SubscribeToModifyingDefinitionEvents(IEnumerable<CopyDesignEntityDefinition> definitions) {
            foreach (var definition in definitions) {
                SubscribeToModifyingDefinitionEvents(definition);
            }
        }

        /// <summary>
        /// Subscribes to a definition to listen to events that are caused due to modifying the definition.
        /// </summary>
        /// <param name="definition">The definition to subscribe.</param>
        private void SubscribeToModifyingDefinitionEvents(CopyDesignEntityDefinition definition) {
            definition.IsAutoCopiedChanged += definition_IsAutoCopiedOrRequiresEditChanged;
            definition.RequiresEditChanged += definition_IsAutoCopiedOrRequiresEditChanged;
        }

        /// <summary>
        /// Unsubscribes to a definition to stop listening to events that are caused due to modifying the definition.
        /// </summary>
        /// <param name="definition">The definition to unsubscribe.</param>
        private void UnsubscribeToModifyingDefinitionEvents(CopyDesignEntityDefinition definition) {
            definition.IsAutoCopiedChanged -= definition_IsAutoCopiedOrRequiresEditChanged;
            definition.RequiresEditChanged -= definition_IsAutoCopiedOrRequiresEditChanged;
        }

        /// <summary>
        /// Handles when the <see cref="CopyDesignEntityDefinition.IsAutoCopiedChanged"/> or <see cref="CopyDesignEntityDefinition.
        /// RequiresEditChanged"/> event is raised.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CopyDesignEntityDefinition.DefinitionModifiedEventArgs"/> instance containing the event data.</param>
        private void definition_IsAutoCopiedOrRequiresEditChanged(object sender, CopyDesignEntityDefinition.DefinitionModifiedEventArgs e) {
            // The modification is only queued here; it is delivered with the rest of the batch
            // through FirePendingEvents.
            CopyDesignEntityDefinition modifiedDefinition = e.Definition;
            // NOTE: We don't need to call PendingEvent_DefinitionsAdded because IsAutoCopied and RequiresEdit can't change if its a new definition
            PendingEvent_DefinitionModified(modifiedDefinition);
        }

        /// <summary>
        /// Assertion hook for checking that all of the given <paramref name="definitions"/> are referenced; it performs no check.
        /// </summary>
        /// <param name="definitions">The <see cref="CopyDesignEntityDefinition"/> to assert are referenced.</param>
        /// <param name="methodName">The method being called outside of this class to assert are referenced.</param>
        private void AssertDefinitionsAreReferenced(IEnumerable<CopyDesignEntityDefinition> definitions, string methodName) {
            string.Format("Calling {0} with a definition that is not currently referenced", methodName);
        }

        /// <summary>
        /// Assertion hook for checking that all of the given <paramref name="references"/> are referenced; it performs no check.
        /// </summary>
        /// <param name="references">The <see cref="CopyDesignReference"/> to assert are referenced.</param>
        /// <param name="methodName">The method being called outside of this class to assert are referenced.</param>
        private void AssertReferencesAreReferenced(IEnumerable<CopyDesignReference> references, string methodName) {
            string.Format("Calling {0} with a reference that is not currently referenced", methodName);
        }

        #endregion Management Functionality

        #region Factory Methods

        /// <summary>
        /// Generates the reference id and returns it.
        /// </summary>
        /// <remarks>
        /// This method generates the <see cref="CopyDesignReference.ReferenceId"/> to use for a newly created reference.
        /// </remarks>
        /// <returns>A unique ID for a reference.</returns>
        private uint GenerateReferenceId() {
            // Post-increment returns the current value and then advances, so the first ID is the
            // counter's starting value. In the default unchecked context the counter wraps to 0
            // after uint.MaxValue.
            return m_nextReferenceId++;
        }

        /// <summary>
        /// Generates the definition id and returns it.
        /// </summary>
        /// <remarks>
        /// This method generates the definitionId to use for a newly created definition.
        /// </remarks>
        /// <returns>A unique ID for a definition.</returns>
        private uint GenerateDefinitionId() {
            // Same scheme as reference IDs, but with its own counter, so a definition ID and a
            // reference ID can hold the same number.
            return m_nextDefinitionId++;
        }

        /// <summary>
        /// Creates the definition.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="definitionInfo">The definition information.</param>
        /// <returns>The new definition.</returns>
        private CopyDesignEntityDefinition CreateDefinition(IEntity entity, CopyDesignEntityDefinition.IDefinitionInfo definitionInfo) {
            uint definitionId = GenerateDefinitionId();
            // Every call consumes a new ID, even for an entity that already has a definition.
            return new CopyDesignEntityDefinition(this, definitionId, entity, definitionInfo);
        }

        /// <summary>
        /// Creates a new reference.
        /// </summary>
        /// <param name="entityRelationship">The relationship between the two entities.</param>
        /// <param name="referenceInfo">The reference info.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="child">The child.</param>
        /// <returns>The new reference.</returns>
        private CopyDesignReference CreateReference(IEntityRelationship entityRelationship, CopyDesignReference.IReferenceInfo referenceInfo,
            CopyDesignEntityDefinition parent, CopyDesignEntityDefinition child) {
            return new CopyDesignReference(GenerateReferenceId(), entityRelationship, referenceInfo, parent, child);
        }

        /// <summary>
        /// Gets the has model state property.
        /// </summary>
        /// <returns>The <see cref="PropertyDefinition"/>.</returns>
        private PropertyDefinition GetHasModelStateProperty() {
            // The lookup runs once per model and is then cached. If it returns null, it is retried
            // on the next call.
            if (m_propertyDefinitionHasModelState == null) {
                m_propertyDefinitionHasModelState = m_connection.PropertyManager.GetPropertyDefinitionBySystemName("HasModelState");
            }
            return m_propertyDefinitionHasModelState;
        }

        /// <summary>
        /// Gets the is true model state property.
        /// </summary>
        /// <returns>The <see cref="PropertyDefinition"/>.</returns>
        private PropertyDefinition GetIsTrueModelStateProperty() {
            // Cached the same way as the HasModelState property.
            if (m_proeprtyIsTrueModelState == null) {
                m_proeprtyIsTrueModelState = m_connection.PropertyManager.GetPropertyDefinitionBySystemName("IsTrueModelState");
            }
            return m_proeprtyIsTrueModelState;
        }

        #endregion Factory Methods

        #region IDisposable Support

        /// <summary>
        /// Creates a <see cref="ModifyingActionScoper"/> to return.
        /// </summary>
        /// <returns>The <see cref="ModifyingActionScoper"/>.</returns>
        private IDisposable ModifyingActionScoper_() {
            // Returned as IDisposable so callers can bracket a modifying action with using.
            return new ModifyingActionScoper(this);
        }

        /// <summary>
        /// Creates a <see cref="BeginEndEventsScoper"/> to return.
        /// </summary>
        /// <param name="copyToFolder">The new value of the CopyToFolder property.</param>
        /// <returns>The <see cref="BeginEndEventsScoper"/>.</returns>
        private IDisposable BeginEndEventsScoper_(string copyToFolder = null) {
            // The optional folder is handed to the scoper; a null default means no folder value is
            // supplied.
            return new BeginEndEventsScoper(this, copyToFolder);
        }

        /// <summary>
        /// Creates a <see cref="TrackCopyParentsAutomaticallyScoper"/> to return.
        /// </summary>
        /// <returns>The <see cref="TrackCopyParentsAutomaticallyScoper"/> .</returns>
        private IDisposable TrackCopyParentsAutomaticallyScoper_() {
            return new TrackCopyParentsAutomaticallyScoper(this, null);
        }

        #endregion IDisposable Support

        #region Events
        
        /// <summary>
        /// Goes through and fires the pending events.
        /// </summary>
        /// <param name="pendingEventArgsData">The event args datas from the pending events to fire.</param>
        private void FirePendingEvents(EventArgsData pendingEventArgsData) {
            // A pending reset replaces the whole batch: none of the name, folder or
            // reference/definition changes are fired separately.
            if (pendingEventArgsData.Reset) {
                FireResetEvent();
                return;
            }
            // Events fire in a fixed order: names, destination folders, then the combined
            // reference and definition event.
            FireDefinitionsNameChangedEvent(pendingEventArgsData.DefinitionsNameChanged);
            FireDefinitionsDestinationFolderChangedEvent(pendingEventArgsData.DefinitionsDestinationFolderChanged);
            FireReferencesAndDefinitionsChanged(pendingEventArgsData);
        }

        /// <summary>
        /// Fires the <see cref="ReferencesAndDefinitionsChanged"/> event with the given <paramref name="pendingEventArgsData"/>.
        /// </summary>
        /// <param name="pendingEventArgsData">The event args datas from the pending events to fire.</param>
        private void FireReferencesAndDefinitionsChanged(EventArgsData pendingEventArgsData) {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from causing a NullReferenceException.
            EventHandler<ReferencesAndDefinitionChangesEventArgs> ev = ReferencesAndDefinitionsChanged;
            if (ev == null) {
                return;
            }
            // Each calculation is materialized once, because the lists are tested with Any() and
            // searched with Contains() below.
            var referencesAdded = pendingEventArgsData.CalculateReferencesAddedForCurrentMode().ToList();
            var referencesRemoved = pendingEventArgsData.CalculateReferencesRemovedForCurrentMode().ToList();
            var referencesModified = pendingEventArgsData.CalculateReferencesModifiedForCurrentMode().ToList();
            var definitionsAdded = pendingEventArgsData.CalculateDefinitionsAddedForCurrentMode().ToList();
            var definitionsRemoved = pendingEventArgsData.CalculateDefinitionsRemovedForCurrentMode().ToList();
            var definitionsModified = pendingEventArgsData.CalculateDefinitionsModifiedForCurrentMode().ToList();

            // Filtering after this check cannot leave every list empty. Any modified item removed
            // by the filter is itself in an added or removed list.
            bool shouldFireEvent = referencesAdded.Any()
                || referencesRemoved.Any()
                || referencesModified.Any()
                || definitionsAdded.Any()
                || definitionsRemoved.Any()
                || definitionsModified.Any();
            if (!shouldFireEvent) {
                return;
            }

            // An item added or removed in the same batch is reported only as added or removed,
            // never also as modified. Contains is a linear search per item.
            referencesModified = referencesModified.Where(mr => !referencesAdded.Contains(mr.Reference) && !referencesRemoved.Contains(mr.Reference))
                .ToList();
            definitionsModified = definitionsModified.Where(md => !definitionsAdded.Contains(md) && !definitionsRemoved.Contains(md))
                .ToList();

            var eventArgs = new ReferencesAndDefinitionChangesEventArgs(referencesAdded, referencesRemoved, referencesModified, definitionsAdded,
                definitionsRemoved, definitionsModified);
            ev(this, eventArgs);
        }

        /// <summary>
        /// Fires the definitions name changed event.
        /// </summary>
        /// <param name="definitionsNameChanged">The definitions that have been changed.</param>
        private void FireDefinitionsNameChangedEvent(IEnumerable<CopyDesignEntityDefinition> definitionsNameChanged) {
            // An empty batch raises nothing, even when handlers are attached.
            if (!definitionsNameChanged.Any()) {
                return;
            }
            EventHandler<CopyDesignDefinitionsEventArgs> ev = DefinitionsNameChanged;
            if (ev == null) {
                return;
            }
            var args = new CopyDesignDefinitionsEventArgs(definitionsNameChanged);
            ev(this, args);
        }

        #endregion Events
    }
}
