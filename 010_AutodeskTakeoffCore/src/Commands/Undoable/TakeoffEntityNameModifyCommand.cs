/*
 * Renames one or more takeoff entities as an undoable command and keeps each entity's former name
 * so Undo can restore it. DoExecute and Undo walk the same recorded entities and expand each
 * through GetUpdatedEntities to its linked item and components. They rename and write every one,
 * then raise NameModify for the de-duplicated set and update modified times with the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
	#region TakeoffEntityNameModifyCommand Class
	
	[DataOperation]
	public class TakeoffEntityNameModifyCommand : AChangeModifiedTimeCmd
	{
		#region Private Fields
		private string mNewName = null;
		/// <summary>
		/// Maps each entity to its name before the change; entities already carrying the new name
		/// are left out, so a rename to the same name records nothing.
		/// </summary>
		private IDictionary<ITakeoffEntity, string> mTakeoffEntities = new Dictionary<ITakeoffEntity, string>();
		#endregion	// Private Fields
		#region Constructor
		
		/// <summary>
		/// Creates new instance of TakeoffEntityNameModifyCommand class.
		/// </summary>
		/// <param name="takeoffInstance">Instance of TakeoffInstance.</param>
		/// <param name="takeoffEntity">Takeoff - entity whose name is to be changed.</param>
		/// <param name="newName">TakeoffEntity's new name.</param>
		public TakeoffEntityNameModifyCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeoffEntity, string newName)
			: base(takeoffInstance, false, true, false)
		{
			mNewName = newName;

			if (!String.Equals(takeoffEntity.Name, newName))
			{
				mTakeoffEntities.Add(takeoffEntity, takeoffEntity.Name);
			}
		}

		
		/// <summary>
		/// Creates new instance of TakeoffEntityNameModifyCommand class.
		/// </summary>
		/// <param name="takeoffInstance">Instance of TakeoffInstance.</param>
		/// <param name="takeoffEntities">List of TakeoffEntitys - entity whose name is to be changed.</param>
		/// <param name="newName">TakeoffEntity's new name.</param>
		public TakeoffEntityNameModifyCommand(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> takeoffEntities, string newName)
			: base(takeoffInstance, false, true, false)
		{
			mNewName = newName;
			// Names are compared ordinally and case-sensitively; an entity listed twice whose name
			// differs from the new one makes Dictionary.Add throw.
			foreach (ITakeoffEntity eachEntity in takeoffEntities)
			{
				if (!String.Equals(eachEntity.Name, newName))
				{
					mTakeoffEntities.Add(eachEntity, eachEntity.Name);
				}
			}

		}

		#endregion	// Constructor

		#region IUndoableCommand Interface Implementation Methods
		/// <summary>
		/// Undoes TakeoffEntityNameModifyCommand.
		/// </summary>
		public override void Undo()
		{
			if (mTakeoffEntities == null) return;

			IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
			foreach (KeyValuePair<ITakeoffEntity, string> pair in mTakeoffEntities)
			{
				IList<ITakeoffEntity> updatedEntities = GetUpdatedEntities(pair.Key);
				foreach (ITakeoffEntity child in updatedEntities)
				{
					// Every entity related to a key gets that key's old name, so linked components
					// revert together with their item.
					child.Name = pair.Value;
					child.ModifyInDatabase();
					// GetUpdatedEntities can return an entity more than once, for several keys or
					// within one key, so the list is de-duplicated before the event.
					if (!entities.Contains(child))
						entities.Add(child);
				}
			}

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify(
				"NameModify", new NameModifyEventArgs(entities));

			UpdateLastModifiedTime(entities, DateTime.Now);
		}

		/// <summary>
		/// Executes TakeoffEntityNameModifyCommand.
		/// </summary>
		public override void DoExecute()
		{
			if (mTakeoffEntities == null) return;

			IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
			foreach (KeyValuePair<ITakeoffEntity, string> pair in mTakeoffEntities)
			{
				IList<ITakeoffEntity> updatedEntities = GetUpdatedEntities(pair.Key);
				foreach (ITakeoffEntity child in updatedEntities)
				{
					child.Name = mNewName;
					child.ModifyInDatabase();
					if( !entities.Contains( child ) )
						entities.Add( child );
				}
			}

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify(
				"NameModify", new NameModifyEventArgs(entities));

			UpdateLastModifiedTime(entities, DateTime.Now);
		}


		/// <summary>
		/// Collects the entity plus those renamed with it. For a component with a Reference, that
		/// is the referenced item; for an item, it is the components the entity processor lists for
		/// it. Example: a component whose referenced item has two components yields the component,
		/// the item and both components, one of which is the starting component again.
		/// </summary>
		private IList<ITakeoffEntity> GetUpdatedEntities(ITakeoffEntity entity)
		{
			List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
			if (entity == null)
				return entities;

			entities.Add(entity);

			ITakeoffItem item = entity as ITakeoffItem;
			ITakeoffComponent component = entity as ITakeoffComponent;

			if (component != null && component.Reference != null)
			{
				entities.Add(component.Reference);
				item = component.Reference;
			}
			if (item != null)
			{
				ITakeoffEntityProcessor entityProcessor = EntityProcessor;
				if (entityProcessor != null)
				{
					foreach (ITakeoffComponent cmp in entityProcessor.GetCompnents(item))
					{
						entities.Add(cmp);
					}
				}
			}
			return entities;
		}
		
		#endregion // IUndoableCommand Interface Implementation Methods
	}
	#endregion	// TakeoffEntityNameModifyCommand Class
}
