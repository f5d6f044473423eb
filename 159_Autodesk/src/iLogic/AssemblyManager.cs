/*
 * Tracks which assembly items (component occurrences, occurrence patterns, constraints and iMate
 * results) the current rule run adds, and later deletes the items it did not add when their manage
 * attributes mark them for deletion. Each Added call records the item. It then either stamps
 * manage attributes carrying the active group, rule name and document, or strips them when
 * managing is inactive. Removed calls strip the attributes and drop the record. CleanManagedItems
 * relies on the Added calls having already been made, since anything not recorded becomes a
 * deletion candidate; it sweeps iMate results, constraints, patterns and then occurrences,
 * clearing each record afterwards.
 */
using System;
using System.Collections.Generic;
using Inventor;

namespace iLogic
{
	internal class AssemblyManager : ItemsManager
	{
		internal AssemblyManager(string internalRuleName, Document document) : base(internalRuleName, document)
		{
			this._addedManagedCompOccs = new HashSet<ComponentOccurrence>();
			this._addedManagedPatterns = new HashSet<OccurrencePattern>();
			// Constraints and iMate results share this one set and are keyed by name rather than
			// by object, compared case-insensitively, so "Mate:1" and "MATE:1" are the same entry.
			this._addedManagedConstraints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		internal void AddedOcc(ComponentOccurrence occ)
		{
			this._addedManagedCompOccs.Add(occ);
			if (base.IsManageActive)
			{
				ManagedComponentsUtil.AddManageAttributes(occ, base.ActiveManageGroupName, base.m_internalRuleName, base.m_document);
				return;
			}
			// With managing off, any existing manage attribute set is removed. The item stays
			// recorded, so the cleanup sweep still spares it.
			ManagedComponentsUtil.DeleteManageAttributes(ManagedComponentsUtil.GetManageAttributeSet(occ, false));
		}

		internal void RemovedOcc(ComponentOccurrence occ)
		{
			ManagedComponentsUtil.DeleteManageAttributes(occ);
			this._addedManagedCompOccs.Remove(occ);
		}

		internal void AddedPattern(OccurrencePattern patt)
		{
			this._addedManagedPatterns.Add(patt);
			if (base.IsManageActive)
			{
				ManagedComponentsUtil.AddManageAttributes(patt, base.ActiveManageGroupName, base.m_internalRuleName, base.m_document);
				return;
			}
			ManagedComponentsUtil.DeleteManageAttributes(ManagedComponentsUtil.GetManageAttributeSet(patt, false));
		}

		internal void RemovedPattern(OccurrencePattern patt)
		{
			ManagedComponentsUtil.DeleteManageAttributes(patt);
			this._addedManagedPatterns.Remove(patt);
		}

		internal void AddedConstraint(AssemblyConstraint constraint)
		{
			this._addedManagedConstraints.Add(constraint.Name);
			if (base.IsManageActive)
			{
				ManagedComponentsUtil.AddManageAttributes(constraint, base.ActiveManageGroupName, base.m_internalRuleName, base.m_document);
				return;
			}
			ManagedComponentsUtil.DeleteManageAttributes(ManagedComponentsUtil.GetManageAttributeSet(constraint, false));
		}

		internal void AddediMate(iMateResult iMateResult)
		{
			this._addedManagedConstraints.Add(iMateResult.Name);
			if (base.IsManageActive)
			{
				ManagedComponentsUtil.AddManageAttributes(iMateResult, base.ActiveManageGroupName, base.m_internalRuleName, base.m_document);
				return;
			}
			ManagedComponentsUtil.DeleteManageAttributes(ManagedComponentsUtil.GetManageAttributeSet(iMateResult, false));
		}

		/// <summary>
		/// Passing false for removeManagedName strips the attributes but keeps the name recorded,
		/// so a later cleanup still spares any constraint or iMate result with that name.
		/// </summary>
		internal void RemovedConstraint(AssemblyConstraint constraint, bool removeManagedName)
		{
			ManagedComponentsUtil.DeleteManageAttributes(constraint);
			if (removeManagedName)
			{
				this._addedManagedConstraints.Remove(constraint.Name);
			}
		}

		internal void RemovediMateResult(iMateResult iMateRes, bool removeManagedName)
		{
			ManagedComponentsUtil.DeleteManageAttributes(iMateRes);
			if (removeManagedName)
			{
				this._addedManagedConstraints.Remove(iMateRes.Name);
			}
		}

		/// <summary>
		/// An item is deleted only when it is absent from its record and ShouldBeDeleted approves
		/// its manage attribute set; its attributes are removed before the item itself is deleted.
		/// </summary>
		internal void CleanManagedItems(AssemblyDocument document)
		{
			foreach (iMateResult iMateResult in document.ComponentDefinition.iMateResults)
			{
				if (!this._addedManagedConstraints.Contains(iMateResult.Name) && ShouldBeDeleted(ManagedComponentsUtil.GetManageAttributeSet(iMateResult, false)))
				{
					ManagedComponentsUtil.DeleteManageAttributes(iMateResult);
					iMateResult.Delete();
				}
			}
			foreach (AssemblyConstraint assemblyConstraint in document.ComponentDefinition.Constraints)
			{
				if (!this._addedManagedConstraints.Contains(assemblyConstraint.Name) && ShouldBeDeleted(ManagedComponentsUtil.GetManageAttributeSet(assemblyConstraint, false)))
				{
					ManagedComponentsUtil.DeleteManageAttributes(assemblyConstraint);
					assemblyConstraint.Delete();
				}
			}
			// Cleared only after both the iMate and constraint sweeps, because both sweeps read
			// this shared name set.
			this._addedManagedConstraints.Clear();
			HashSet<OccurrencePattern> checkedPatterns = new HashSet<OccurrencePattern>();
			int deletedCount;
			// Deleting a pattern can change the pattern collection mid-scan, so the scan repeats
			// until a full pass deletes nothing; checkedPatterns makes sure each pattern is checked only
			// once across passes.
			do
			{
				deletedCount = 0;
				foreach (OccurrencePattern occurrencePattern in document.ComponentDefinition.OccurrencePatterns)
				{
					if (!checkedPatterns.Contains(occurrencePattern))
					{
						checkedPatterns.Add(occurrencePattern);
						if (!this._addedManagedPatterns.Contains(occurrencePattern) && ShouldBeDeleted(ManagedComponentsUtil.GetManageAttributeSet(occurrencePattern, false)))
						{
							ManagedComponentsUtil.DeleteManageAttributes(occurrencePattern);
							occurrencePattern.Delete();
							deletedCount++;
						}
					}
				}
			}
			while (deletedCount > 0);
			// Each record is emptied after its sweep, so the next run starts with nothing recorded
			// and must re-add every item it wants to keep.
			this._addedManagedPatterns.Clear();
			foreach (ComponentOccurrence componentOccurrence in document.ComponentDefinition.Occurrences)
			{
				string name = componentOccurrence.Name;
				if (!this._addedManagedCompOccs.Contains(componentOccurrence) && ShouldBeDeleted(ManagedComponentsUtil.GetManageAttributeSet(componentOccurrence, false)))
				{
					ManagedComponentsUtil.DeleteManageAttributes(componentOccurrence);
					// Occurrences go through a helper that also takes the document, rather than a
					// direct Delete call like the other item kinds.
					ManagedComponentsUtil.DeleteCompOcc(document, componentOccurrence);
				}
			}
			this._addedManagedCompOccs.Clear();
		}

		/// <summary>
		/// A null item is ignored. Otherwise the base overload receives whether this run already
		/// recorded the item, along with its current attribute set, and decides what counts as a
		/// duplicate.
		/// </summary>
		internal void CheckDuplicateItemManage(ComponentOccurrence occ, string itemName)
		{
			if (occ == null)
			{
				return;
			}
			AttributeSet manageAttributeSet = ManagedComponentsUtil.GetManageAttributeSet(occ, false);
			this.CheckDuplicateItemManage(this._addedManagedCompOccs.Contains(occ), manageAttributeSet, itemName);
		}

		internal void CheckDuplicateItemManage(OccurrencePattern patt, string itemName)
		{
			if (patt == null)
			{
				return;
			}
			AttributeSet manageAttributeSet = ManagedComponentsUtil.GetManageAttributeSet(patt, false);
			this.CheckDuplicateItemManage(this._addedManagedPatterns.Contains(patt), manageAttributeSet, itemName);
		}

		internal void CheckDuplicateItemManage(AssemblyConstraint constraint, string itemName)
		{
			if (constraint == null)
			{
				return;
			}
			AttributeSet manageAttributeSet = ManagedComponentsUtil.GetManageAttributeSet(constraint, false);
			// Membership is tested with the itemName argument, not the constraint's own Name, so
			// the check depends on the caller passing the matching name.
			this.CheckDuplicateItemManage(this._addedManagedConstraints.Contains(itemName), manageAttributeSet, itemName);
		}

		internal void CheckDuplicateItemManage(iMateResult iMateResult, string itemName)
		{
			if (iMateResult == null)
			{
				return;
			}
			AttributeSet manageAttributeSet = ManagedComponentsUtil.GetManageAttributeSet(iMateResult, false);
			this.CheckDuplicateItemManage(this._addedManagedConstraints.Contains(itemName), manageAttributeSet, itemName);
		}

		/// <summary>
		/// Occurrences recorded as added or kept during the current run; CleanManagedItems treats
		/// everything not in this set as a deletion candidate.
		/// </summary>
		private HashSet<ComponentOccurrence> _addedManagedCompOccs;

		private HashSet<OccurrencePattern> _addedManagedPatterns;

		private HashSet<string> _addedManagedConstraints;
	}
}
