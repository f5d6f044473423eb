/*
 * Undoable command that removes the assignments between a source item and some of the items
 * assigned to it. DoExecute maps each unassigned item to the source's child objects whose
 * assignment history has that item's database ID on top. For each item it drops the link in the
 * assignment manager and the AssignedItem list, pops that history entry, and removes those
 * children from the project and the database. Undo walks the same map to re-add the children, push
 * the IDs back, and restore the links and empty flags. Both directions store the changed entities,
 * refresh modified times and raise an event naming the unassigned items and the source.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Utilities.Attributes;
namespace Autodesk.Takeoff.Core.Commands.Undoable.TakeoffListPalette
{
   /// <summary>
   /// Unassign item from another one so that they will display in the same level in Explorer
   /// </summary>
   [DataOperationAttribute]
   internal class UnassignmentCommand : AChangeModifiedTimeCmd
    {
      private ITakeoffItem mSourceItem;
      /// <summary>
      /// The constructor replaces this with its argument, so the caller's list is shared, not
      /// copied.
      /// </summary>
      private IList<ITakeoffItem> mUnassignedItems = new List<ITakeoffItem>();
      /// <summary>
      /// Items that were empty by assignment before DoExecute cleared the flag; Undo sets the flag
      /// back only for these.
      /// </summary>
      private List<ITakeoffEntity> mEmptyChangedItems = new List<ITakeoffEntity>();
      /// <summary>
      /// Rebuilt on each DoExecute and kept for Undo; each key is an unassigned item, and each
      /// value holds the source children tied to it.
      /// </summary>
      private Dictionary<ITakeoffEntity, IList<ITakeoffEntity>> mUnassignedDic = new Dictionary<ITakeoffEntity,IList<ITakeoffEntity>>();
      /// <summary>
      /// Markups collected from the unassigned items during DoExecute; their geometry is duplicated
      /// there and deleted again in Undo.
      /// </summary>
      private IList<Markup> mUnassignedMarkups = new List<Markup>();
      /// <summary>
      /// Built in the constructor only when the unassigned items have markups off model sections;
      /// otherwise it stays null and both directions skip it.
      /// </summary>
      private DeleteTakeoffGeomCommand mDeleteGeomCmd;
      private List<ITakeoffEntity> mDataModifiedEntities = new List<ITakeoffEntity>();

      public UnassignmentCommand(ITakeoffInstance instance, ITakeoffItem sourceItem, IList<ITakeoffItem> unassignedItems) : base(instance, false, true, false)
      {
         mSourceItem = sourceItem;
         mUnassignedItems = unassignedItems;

         IList<Markup> allMarkups = new List<Markup>();
         foreach (ITakeoffItem item in mUnassignedItems)
         {
            // Markups are gathered here from the items as they stand when the command is created.
            GetMarkups(item, allMarkups);
         }
         if (allMarkups.Count > 0)
         {
            mDeleteGeomCmd = new DeleteTakeoffGeomCommand(allMarkups, instance.TakeoffCore.GeometryProcessor);
         }
      }

      public override void Undo()
      {
         if (mUnassignedMarkups.Count > 0)
         {
            // Undo runs in reverse order: the duplicated geometry is deleted first, then the
            // deleted geometry comes back through the inner command.
            mTakeoffInstance.TakeoffCore.GeometryProcessor.DeleteGeometryData(mUnassignedMarkups, true);
         }
         if (mDeleteGeomCmd != null)
         {
            mDeleteGeomCmd.Undo();
         }
         foreach (KeyValuePair<ITakeoffEntity, IList<ITakeoffEntity>> item in mUnassignedDic)
         {
            ITakeoffItem unassignedItem = item.Key as ITakeoffItem;
            // Children go back under the source item before their history is pushed, and each one
            // is stored again afterwards so the pushed ID reaches the database.
            AddEntity(mSourceItem, item.Value);
            foreach (ITakeoffObject entity in item.Value)
            {
               entity.AssignmentHistory.Push(((ITakeoffEntity)unassignedItem).DatabaseID);
               StoreTakeoffEntities(entity);
            }
            mSourceItem.AssignedItem.Add(unassignedItem);
            StoreTakeoffEntities(mSourceItem);
            // Add empty status back
            if (mEmptyChangedItems.Contains(unassignedItem))
            {
               SetEmptyByAssignmentProperty(unassignedItem, true);
            }
            // Registers the item's auto-takeoff path again under the source item's ID and template
            // path, reversing the Remove in DoExecute.
            AssignmentManager.Instance.Add(unassignedItem.AutoTakeoffPath, mSourceItem.ID, mSourceItem.TemplatePath);
         }

         UpdateLastModifiedTime(mDataModifiedEntities, DateTime.Now);

         mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesAssigned", new EntityAssignedEventArgs(ItemList2EntityList(), TargetItemList2EntityList()));
      }

      public override void DoExecute()
      {
         // Clearing first lets the command run again after an Undo without stale entries.
         mUnassignedDic.Clear();
         mUnassignedMarkups.Clear();
         InitUnassignedDic();

         mDataModifiedEntities.Clear();
         mDataModifiedEntities.Add(mSourceItem);

         foreach (KeyValuePair<ITakeoffEntity, IList<ITakeoffEntity>> item in mUnassignedDic)
         {
            ITakeoffItem unassignedItem = item.Key as ITakeoffItem;
            // Collected before any change is made, so the markups of the item and its whole
            // subtree are known.
            GetMarkups(unassignedItem, mUnassignedMarkups);

            AssignmentManager.Instance.Remove(item.Key.AutoTakeoffPath, mSourceItem.ID);
            if (unassignedItem.EmptyByAssignment)
            {
               mEmptyChangedItems.Add(unassignedItem);
            }
            // The old flag is recorded just above, since the flag is cleared for every unassigned
            // item.
            SetEmptyByAssignmentProperty(unassignedItem, false);
            mSourceItem.AssignedItem.Remove(unassignedItem);

            mDataModifiedEntities.Add(unassignedItem);

            StoreTakeoffEntities(mSourceItem);
            foreach (ITakeoffObject entity in item.Value)
            {
               // Pops the top history entry, which InitUnassignedDic matched to this item's ID, so
               // the child's previous assignment is on top again.
               entity.AssignmentHistory.Pop();
               StoreTakeoffEntities(entity);
            }
            // The children are removed last, after the source and the children's own changes are
            // stored.
            RemoveEntity(item.Value);
         }

         // Geometry captured at construction is deleted before the freshly gathered markups have
         // their geometry duplicated.
         if (mDeleteGeomCmd != null)
         {
            mDeleteGeomCmd.DoExecute();
         }
         if (mUnassignedMarkups.Count > 0)
         {
            mTakeoffInstance.TakeoffCore.GeometryProcessor.DuplicateGeometryData(mUnassignedMarkups, false);
         }

         UpdateLastModifiedTime(mDataModifiedEntities, DateTime.Now);

         mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesUnassigned", new EntityUnassignedEventArgs(ItemList2EntityList(), TargetItemList2EntityList()));
      }

      private void InitUnassignedDic()
      {
         foreach (ITakeoffItem unassginedItem in mUnassignedItems)
         {
            mUnassignedDic.Add(unassginedItem, new List<ITakeoffEntity>());
            foreach (ITakeoffObject child in mSourceItem.Children)
            {
               // Peek reads only the top of each child's history, so a child that went through
               // several assignments maps only to the most recently pushed item.
               if (child.AssignmentHistory.Peek() == unassginedItem.DatabaseID)
               {
                  mUnassignedDic[unassginedItem].Add(child);
               }
            }
         }
      }

      private void RemoveEntity(IList<ITakeoffEntity> entities)
      {
         // Removes the entities from the project's entity processor, deletes each one from the
         // database, then raises one DeleteEntity event for the whole list.
         this.TakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(entities);
         foreach (ITakeoffEntity entity in entities)
         {
            entity.DeleteFromDatabase();
         }
         this.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(entities));
      }

      private void StoreTakeoffEntities(ITakeoffEntity entity)
      {
         // Stores the entity and then, recursively, its whole subtree, so storing a parent also
         // rewrites every descendant.
         entity.StoreInDatabase();
         IEnumerable<ITakeoffEntity> children = entity.Children;
         foreach (ITakeoffEntity childEntity in children)
         {
            StoreTakeoffEntities(childEntity);
         }
      }

      private void SetEmptyByAssignmentProperty(ITakeoffItem item, bool value)
      {
         // A null item is ignored, which covers a dictionary key that is not an ITakeoffItem.
         if (item == null)
         {
            return;
         }

         item.EmptyByAssignment = value;
         StoreTakeoffEntities(item);
      }

      private void AddEntity(ITakeoffEntity newParent, IList<ITakeoffEntity> entities)
      {
         foreach (ITakeoffEntity entity in entities)
         {
            // Each entity is attached under the new parent and stored, and one CreateEntity event
            // covers the whole list.
            this.TakeoffInstance.ActiveProject.EntityProcessor.AddEntity(newParent, entity);
            this.StoreTakeoffEntities(entity);
         }
         this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(entities));
      }

      private IList<ITakeoffEntity> ItemList2EntityList()
      {
         // Lists the unassigned items as entities for the event arguments.
         IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
         foreach (ITakeoffItem item in this.mUnassignedItems)
         {
            entities.Add(item);
         }
         return entities;
      }

      private IList<ITakeoffEntity> TargetItemList2EntityList()
      {
         IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
         entities.Add(this.mSourceItem);
         return entities;
      }

      private void GetMarkups(ITakeoffEntity entity, IList<Markup> markups)
      {
         // Markups are taken only from takeoff objects and only when they are not on a model
         // section, but the recursion into children runs for every entity.
         if (entity is ITakeoffObject)
         {
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            foreach (Markup m in takeoffObject.MarkupInstanceBrokerList)
            {
               if (!m.IsOnModelSection)
               {
                  markups.Add(m);
               }
            }
         }
         {           IEnumerable<ITakeoffEntity> children = entity.Children;
            foreach (ITakeoffEntity child in children)
            {
               GetMarkups(child, markups);
            }
         }
      }
   }
}
