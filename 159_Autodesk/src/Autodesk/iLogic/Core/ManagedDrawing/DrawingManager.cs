/*
 * Tracks, case-insensitively, the names of the drawing items a rule adds during a run, and keeps
 * their manage attributes in step with whether managing is active. It relies on the ItemsManager
 * base for the rule name, document, group names and deletion test. AddedItem and RemovedItem
 * update the shared name set during the run. CleanManagedItems then deletes every managed item in
 * the groups that the deletion test selects and whose name was not recorded.
 */
using System;
using System.Collections.Generic;
using iLogic;
using Inventor;
using Autodesk.iLogic.Types;
using EntityName = iLogic.EntityNameStorage;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
	class DrawingManager : ItemsManager
	{
		readonly HashSet<string> _addedManagedItems;

		internal DrawingManager (string internalRuleName, Document document)
			: base (internalRuleName, document)
		{
			_addedManagedItems = new HashSet<string> (StringComparer.OrdinalIgnoreCase);
		}

		internal void AddedItem (object item, string itemName)
		{
			// The name is recorded even when managing is inactive, so cleanup still keeps the
			// item. The attributes are added or removed to match IsManageActive.
			_addedManagedItems.Add (itemName);
			if (IsManageActive)
				ManagedComponentsUtil.AddManageAttributes (item, itemName, ActiveManageGroupName, m_internalRuleName, m_document);
			else
				ManagedComponentsUtil.DeleteManageAttributes (ManagedComponentsUtil.GetManageAttributeSet (item, false));
		}

		internal void RemovedItem (object item, string itemName, bool removeManagedName)
		{
			// The attributes are always removed. The name is dropped only on request, and a name
			// left in the set still protects a same-named item from cleanup.
			ManagedComponentsUtil.DeleteManageAttributes (item);
			if (removeManagedName)
			    _addedManagedItems.Remove (itemName);
		}

		internal void CheckDuplicateItemManage (object item, string itemName)
		{
			if (item == null)
			    return;
			var attributeSet = ManagedComponentsUtil.GetManageAttributeSet (item, false);
			// Combines whether this run already added the name with the item's existing attribute
			// set, which is not created here.
			CheckDuplicateItemManage (_addedManagedItems.Contains (itemName), attributeSet, itemName);
		}

		internal void CleanManagedItems (DrawingDocument drawingDocument)
		{
			var document = drawingDocument as Document;
			var entities = new NamedEntitiesImplementation (document);

			foreach (string groupName in m_managedGroupNames)
				foreach (AttributeSet attset in ManagedComponentsUtil.GetManagedGroupAttributeSets (document, groupName))
					if (ShouldBeDeleted (attset))
					    if (attset.Parent is AttributeSets) {
						    var parent = (AttributeSets)attset.Parent;
						    object namedObject;
						    object contextObject = null;
						    // Cleanup needs the named object that owns the attribute set. Sets
						    // without an AttributeSets parent, or without an available parent, are
						    // skipped.
						    if (parent.ParentAvailable (out namedObject, out contextObject)) {
							    string name = EntityName.EntityNameListAttributeSet.GetEntityNameFromAttribute (namedObject);
							    if (!_addedManagedItems.Contains (name)) {
								    // The entity name and manage attributes are removed before the
								    // object itself is deleted through a late-bound Delete call.
								    entities.DeleteName (namedObject);
								    ManagedComponentsUtil.DeleteManageAttributes (attset);
								    ((dynamic)namedObject).Delete ();
							    }
						    }
					    }
		}
	}
}
