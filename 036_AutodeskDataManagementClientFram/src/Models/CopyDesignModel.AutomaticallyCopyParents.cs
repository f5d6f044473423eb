/*
 * Handles two jobs for the copy-design model: copying parent definitions automatically, and
 * keeping the model's reference and definition bookkeeping in step as references are added or
 * removed. For automatic parent copying, InitializeTrackReferencesForCopyParentsAutomatically must
 * run first, because it creates the tracking sets that both Track methods fill.
 * DoAutomaticallyCopyParents then prunes the tracked references, collects qualifying parents
 * transitively, clears the sets and copies the result. Adding or removing real references updates
 * the child and original-child lookups and the DDM-only flags, and queues pending events. Removing
 * a reference can cascade down through child definitions that are no longer referenced.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
	public sealed partial class CopyDesignModel
	{
		/// <summary>
		/// The tracking sets are created only when automatic parent copying is on; while they stay
		/// null, both Track methods return at once and record nothing.
		/// </summary>
		void InitializeTrackReferencesForCopyParentsAutomatically()
		{
			if (!m_automaticallyCopyParents)
			{
				return;
			}
			m_trackedReferencesForAutomaticallyCopyParents = new HashSet<CopyDesignReference>();
			m_trackedDefinitionsExemptFromAutomaticallyCopyParents = new HashSet<CopyDesignEntityDefinition>();
		}

		/// <summary>
		/// A null set means tracking is off or has already been consumed. References whose status
		/// is Original are never recorded.
		/// </summary>
		void TrackReferenceForCopyParentsAutomatically(CopyDesignReference reference)
		{
			if (m_trackedReferencesForAutomaticallyCopyParents == null)
			{
				return;
			}
			if (reference.Status == CopyDesignReference.StatusEnum.Original)
			{
				return;
			}
			m_trackedReferencesForAutomaticallyCopyParents.Add(reference);
		}

		void TrackDefinitionsExemptFromAutomaticallyCopyParents(CopyDesignEntityDefinition definition)
		{
			if (m_trackedDefinitionsExemptFromAutomaticallyCopyParents == null)
			{
				return;
			}
			m_trackedDefinitionsExemptFromAutomaticallyCopyParents.Add(definition);
		}

		/// <summary>
		/// When automatic parent copying is on, this relies on
		/// InitializeTrackReferencesForCopyParentsAutomatically having run first, because the
		/// tracked reference set is used directly.
		/// </summary>
		void DoAutomaticallyCopyParents(string copyToFolder)
		{
			if (!m_automaticallyCopyParents)
			{
				return;
			}

			// Remove references that have been removed
			m_trackedReferencesForAutomaticallyCopyParents.RemoveWhere(r => !IsReferenceIsReferenced(r) || r.Status == CopyDesignReference.StatusEnum.Original);

			var definitions = DoAutomaticallyCopyParents_GetQualifyingParentDefinitions();

			// Both sets are nulled before CopyDefinitions_ runs, so any Track call made during the
			// copy returns early and adds nothing.
			m_trackedReferencesForAutomaticallyCopyParents = null;
			m_trackedDefinitionsExemptFromAutomaticallyCopyParents = null;

			CopyDefinitions_(definitions, copyToFolder);
		}

		/// <summary>
		/// For example, if the collected parents are an assembly and its drawing and
		/// m_linkDrawingsAndModel is set, only the assembly is returned.
		/// </summary>
		IEnumerable<CopyDesignEntityDefinition> DoAutomaticallyCopyParents_GetQualifyingParentDefinitions()
		{
			var definitions = new HashSet<CopyDesignEntityDefinition>();

			// Add the parents to the collection
			DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(m_trackedReferencesForAutomaticallyCopyParents, definitions);

			// Remove drawing files if we are linking the parent
			if (m_linkDrawingsAndModel)
			{
				definitions.RemoveWhere(d => d.IsDrawing);
			}

			return definitions;
		}

		void DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(IEnumerable<CopyDesignReference> references, HashSet<CopyDesignEntityDefinition> outDefinitions)
		{
			// Parents are skipped if they are already collected, exempt, marked do-not-edit or
			// already copies. The outDefinitions check also ends the recursion when the reference
			// graph loops back. Example: tracked reference A→B yields parent A; references whose
			// child is A then yield A's parent C; this repeats until a level adds no new
			// definitions.
			var dependentDefinitions = references.Select(r => r.Parent).WhereNotNull().Where(d => !outDefinitions.Contains(d) && !m_trackedDefinitionsExemptFromAutomaticallyCopyParents.Contains(d) && !d.IsDoNotEdit && !d.IsCopy).ToList();
			if (dependentDefinitions.Count == 0)
			{
				return;
			}

			// Add the parents to the collection
			outDefinitions.UnionWith(dependentDefinitions);

			// Each reference returned by GetReferencesWithChildDefinition_ has d as its child, so
			// its Parent is the next level up. The query is lazy and is evaluated inside the
			// recursive call, after UnionWith has run.
			var parentDefinitionsReferences = dependentDefinitions.SelectMany(d => GetReferencesWithChildDefinition_(d));

			// Recurse
			DoAutomaticallyCopyParents_GetQualifyingParentDefinitionsRecursively(parentDefinitionsReferences, outDefinitions);
		}

		void RemoveDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions)
		{
			// The reference lookup for all definitions is taken before any removal, so each
			// definition's references are fixed as they stood at that moment.
			var definitionToReferencesDictionary = GetDictionaryWithCopiedListOfReferencesWithChildDefinition(definitions);

			foreach (var definition in definitions)
			{
				using (ModifyingActionScoper_())
				{
					var references = definitionToReferencesDictionary[definition];
					RemoveReferences_(references);
				}
			}
		}

		void SetDoNotEditDefinitions_(IEnumerable<CopyDesignEntityDefinition> definitions, bool doNotEdit)
		{
			foreach (var definition in definitions)
			{
				SetDoNotEditDefinition(definition, doNotEdit);
			}
		}

		void SetDoNotEditDefinition(CopyDesignEntityDefinition definition, bool doNotEdit)
		{
			// Returning here avoids queuing a modified event when the value does not change.
			if (definition.IsDoNotEdit == doNotEdit)
			{
				return;
			}
			definition.IsDoNotEdit = doNotEdit;
			PendingEvent_DefinitionModified(definition);
		}

		/// <summary>
		/// Two distinct definition objects count as peers when they wrap equal entities.
		/// </summary>
		bool AreDefinitionsPeers(CopyDesignEntityDefinition definition1, CopyDesignEntityDefinition definition2)
		{
			IEntity entity1 = definition1.Entity;
			IEntity entity2 = definition2.Entity;
			return entity1.Equals(entity2);
		}

		bool IsDefinitionReferenced(CopyDesignEntityDefinition definition)
		{
			return m_definitionToReferencesWithChildDefinition.ContainsKey(definition);
		}

		/// <summary>
		/// A reference with no parent is a root reference and is checked in m_rootReferences; any
		/// other reference is checked in m_realReferences.
		/// </summary>
		bool IsReferenceIsReferenced(CopyDesignReference reference)
		{
			if (reference.Parent == null)
			{
				return m_rootReferences.Contains(reference);
			}
			return m_realReferences.Contains(reference);
		}

		/// <summary>
		/// If the definition still has references, only the DDM-only state is re-evaluated.
		/// Otherwise it is unreferenced, its child references are dropped from the real set, and
		/// each child is checked the same way in turn.
		/// </summary>
		void CheckForAndHandleUnreferencedDefinitionRecursively(CopyDesignEntityDefinition definition)
		{
			if (IsDefinitionReferenced(definition))
			{
				// If a definition has references to it, it is still referenced and we don't need to do anything, except
				// handle the rectifying of the unreferenced state of the target's children.
				CheckForAndHandleNDDMUnreferencedDefinitionRecursively(definition);
				return;
			}
			// This returns false when the definition was already unreferenced, which stops the
			// cascade from repeating work.
			if (!UnReferenceDefinition(definition))
			{
				return;
			}
			var childReferences = definition.ChildReferences;
			RemoveRealReferences(childReferences);
			CheckForAndHandleUnreferencedDefinitionRecursively(childReferences);
		}

		void CheckForAndHandleUnreferencedDefinitionRecursively(IEnumerable<CopyDesignReference> references)
		{
			// Distinct makes a child reached through several references get checked only once.
			foreach (var definition in references.Select(r => r.Child).Distinct())
			{
				CheckForAndHandleUnreferencedDefinitionRecursively(definition);
			}
		}

		void CheckForAndHandleNDDMUnreferencedDefinitionRecursively(CopyDesignEntityDefinition definition)
		{
			/*
			 * IMPORTANT
			 * 
			 * This code makes the critical assumption that a definition that was only in DDM has not had DDM-only behavior 
			 * undone for it or any of the defintion's children. This isn't the case as soon as we remove a drawing.
			 * The drawing loses DDM-only behavior, so its children also must. Its children can't ever return DD or NDDM-only behavior because
			 * they will always be referenced by a drawing.
			 */
			if (m_definitionsToIsDDMOnly[definition])
			{
				// A definition already marked DDM-only has nothing to propagate. The indexer above
				// expects the definition to have an entry in m_definitionsToIsDDMOnly.
				return;
			}
			if (!DetermineIfDefinitionIsDrawingDesignModeOnly(definition))
			{
				return;
			}
			// Update this definition
			if (!SetDefinitionDDMOnlyStatus(definition, true))
			{
				// Stops when SetDefinitionDDMOnlyStatus reports that nothing changed.
				return;
			}
			// Recursively update all children definitions
			var childReferences = definition.ChildReferences;
			// Child references are flagged before the recursion, so each child is re-evaluated
			// with its references already marked.
			SetReferencesDDMOnlyStatus(childReferences, true);
			CheckForAndHandleNDDMUnreferencedDefinitionRecursively(childReferences);
		}

		void CheckForAndHandleNDDMUnreferencedDefinitionRecursively(IEnumerable<CopyDesignReference> references)
		{
			// There is no Distinct here, so a repeated child is visited again; it returns early
			// once it has been marked DDM-only.
			foreach (var definition in references.Select(r => r.Child))
			{
				CheckForAndHandleNDDMUnreferencedDefinitionRecursively(definition);
			}
		}

		void RemoveRealReferences(IEnumerable<CopyDesignReference> references)
		{
			// The references leave the real set first; OnReferenceRemoved then clears the lookups
			// and queues the events.
			m_realReferences.ExceptWith(references);
			OnReferenceRemoved(references);
		}

		/// <summary>
		/// The definition is unsubscribed and its removal event is queued only when its state
		/// actually changed.
		/// </summary>
		bool UnReferenceDefinition(CopyDesignEntityDefinition definition)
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
		/// For a copy, only m_copiedDefinitions is touched; an existing definition is removed from
		/// the unreferenced set and from the entity map keyed by its entity.
		/// </summary>
		void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinition(CopyDesignEntityDefinition definition)
		{
			m_definitionsToIsDDMOnly.Remove(definition);
			UnsubscribeToModifyingDefinitionEvents(definition);

			if (definition.IsCopy)
			{
				m_copiedDefinitions.Remove(definition);
				return;
			}

			var entity = definition.Entity;
			m_unreferencedExistingDefinitions.Remove(definition);
			m_entityToExistingDefinitions.Remove(entity);
		}

		void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinitions(IEnumerable<CopyDesignEntityDefinition> definitions)
		{
			foreach (var definition in definitions)
			{
				RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveDefinition(definition);
			}
		}

		void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReference(CopyDesignReference reference)
		{
			var parent = reference.Parent;
			var child = reference.Child;
			// A root reference has a null parent and is keyed by its child in
			// m_definitionToRootReference.
			if (parent == null)
			{
				m_definitionToRootReference.Remove(child);
				m_rootReferences.Remove(reference);
			}
			else
			{
				m_realReferences.Remove(reference);
			}
			// The reference is removed from both the child lookup and the original-child lookup.
			m_definitionToReferencesWithChildDefinition.RemoveValue(child, reference);
			var originalChild = reference.OriginalChild;
			m_definitionToReferencesWithOriginalChildDefinition.RemoveValue(originalChild, reference);
			m_referencesToIsDDMOnly.Remove(reference);
		}

		void RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReferences(IEnumerable<CopyDesignReference> references)
		{
			foreach (var reference in references)
			{
				RemoveDeletedDefinitionsAndReferencesFromTheModel_RemoveReference(reference);
			}
		}

		bool ReReferenceExistingDefinition(CopyDesignEntityDefinition definition)
		{
			// Only a definition that is currently unreferenced can be re-referenced. IsDoNotEdit
			// is cleared directly here, without the modified event that SetDoNotEditDefinition
			// would queue.
			if (!m_unreferencedExistingDefinitions.Remove(definition))
			{
				return false;
			}
			definition.IsDoNotEdit = false;
			return true;
		}

		bool UnReferenceDefinition_(CopyDesignEntityDefinition definition)
		{
			/*
			 * Unreference the definition
			 */
			SetDefinitionDDMOnlyStatus(definition, false);
			// The flag is set to false first, which queues a removed-DDM event if it was true, and
			// only then is the entry dropped.
			m_definitionsToIsDDMOnly.Remove(definition);

			// The result is true only if the set actually changed: a copy leaves
			// m_copiedDefinitions, while an existing definition joins
			// m_unreferencedExistingDefinitions.
			if (definition.IsCopy)
			{
				return m_copiedDefinitions.Remove(definition);
			}
			return m_unreferencedExistingDefinitions.Add(definition);
		}

		void SetDefinitionsDDMOnlyStatus(IEnumerable<CopyDesignEntityDefinition> definitions, bool ddmOnly)
		{
			foreach (var definition in definitions)
			{
				SetDefinitionDDMOnlyStatus(definition, ddmOnly);
			}
		}

		bool SetDefinitionDDMOnlyStatus(CopyDesignEntityDefinition definition, bool ddmOnly)
		{
			// This value is null for a definition not seen before. Because null never equals a
			// bool, the first time a definition is set it always counts as dirty. Example: an
			// unseen definition set to false gives null != false, so dirty is true and
			// DefinitionsRemovedDDMOnly is queued.
			var oldValueNullAndNotDirty = IsDDMOnlyDefinition_ReturnsNullForUnknown(definition);
			bool dirty = oldValueNullAndNotDirty != ddmOnly;
			// The value is stored even when not dirty, so the definition is known from then on.
			m_definitionsToIsDDMOnly[definition] = ddmOnly;
			if (!dirty)
			{
				return false;
			}
			if (ddmOnly)
			{
				PendingEvent_DefinitionsAddedDDMOnly(definition.ToSingleItemEnumerable());
			}
			else
			{
				PendingEvent_DefinitionsRemovedDDMOnly(definition.ToSingleItemEnumerable());
			}
			return true;
		}

		/// <returns>True if the definition is DDM only; False if it isn't; and Null if the definition hasn't been seen before.</returns>
		bool? IsDDMOnlyDefinition_ReturnsNullForUnknown(CopyDesignEntityDefinition definition)
		{
			bool result;
			if (m_definitionsToIsDDMOnly.TryGetValue(definition, out result))
			{
				return result;
			}
			return null;
		}

		/// <returns>True if the reference is DDM only; False if it isn't; and Null if the reference hasn't been seen before.</returns>
		bool? IsDDMOnlyReferences_ReturnsNullForUnknown(CopyDesignReference reference)
		{
			bool result;
			if (m_referencesToIsDDMOnly.TryGetValue(reference, out result))
			{
				return result;
			}
			return null;
		}

		void SetReferencesDDMOnlyStatus(IEnumerable<CopyDesignReference> references, bool isDDMOnly)
		{
			// Unlike the definition version, this queues an event for every given reference
			// without checking whether its flag changed.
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

		void AddRealReferences(IEnumerable<CopyDesignReference> references)
		{
			m_realReferences.UnionWith(references);
			OnAddReferences(references);
		}

		void OnAddReferences(IEnumerable<CopyDesignReference> references)
		{
			PendingEvent_ReferencesAdded(references);
			// The child and original-child lookups are updated before the references are
			// classified as DDM-only or not.
			m_definitionToReferencesWithChildDefinition.AddRangeCollection(references, r => r.Child);
			m_definitionToReferencesWithOriginalChildDefinition.AddRangeCollection(references, r => r.OriginalChild);

			// Each reference is classified by DetermineIfReferenceIsDrawingDesignModeOnly.
			// DDM-only references are flagged true; the others are flagged false and passed on so
			// the DDM-only status can be cleared where needed.
			var referencesLookup = references.ToLookup(DetermineIfReferenceIsDrawingDesignModeOnly);

			var ddmReferences = referencesLookup[true];
			SetReferencesDDMOnlyStatus(ddmReferences, true);

			var drawingReferences = referencesLookup[false];
			SetReferencesDDMOnlyStatus(drawingReferences, false);
			RemoveDefinitionAndReferencesFromDDMOnlySetIfNecessaryRecursively(drawingReferences);
		}

		void OnReferenceRemoved(IEnumerable<CopyDesignReference> references)
		{
			/*
			 * IMPORTANT
			 * 
			 * Any values unique to this model need to be removed here, event if there isn't a corresponding event.
			 * The "Remove" calls must be at the very top, to ensure that the PendingEvent's have the correct
			 * access to the values.
			 */

			var ddmReferences = references.Where(r => m_referencesToIsDDMOnly[r]).ToList();
			// The indexer in the query above expects every removed reference to have an entry in
			// m_referencesToIsDDMOnly.
			SetReferencesDDMOnlyStatus(ddmReferences, false);
			m_referencesToIsDDMOnly.RemoveKeys(references);

			m_definitionToReferencesWithChildDefinition.RemoveValues(references, r => r.Child);
			m_definitionToReferencesWithOriginalChildDefinition.RemoveValues(references, r => r.OriginalChild);
			// Once the lookups no longer hold these references, each child is re-checked, since it
			// may now qualify as DDM-only.
			CheckForAndHandleNDDMUnreferencedDefinitionRecursively(references);
			PendingEvent_ReferencesRemoved(references);
		}
	}
}
