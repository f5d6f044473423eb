/*
 * Moves dragged takeoff entities under a destination entity as one undoable step. The constructor
 * records each dragged entity's original parent. DoExecute either renames and moves an entity or,
 * when a takeoff object is dropped onto an item of a different type, removes it and redefines it
 * as a new object of that item, keeping the new objects for Undo and Redo. Each path makes hidden
 * ancestors visible, refreshes draw properties and modified times, and ends in UpdateUI, which
 * raises move, delete and create events and selects the affected entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.UI;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class DragDropEntityCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Maps each dragged entity to the parent it had before the drop. The keys are the set of
        /// entities every step walks, and the values are the parents Undo restores.
        /// </summary>
        private Dictionary<ITakeoffEntity, ITakeoffEntity> mSouceEntity2OldParentDic;
        private ITakeoffEntity mDestEntity;
        /// <summary>
        /// Holds the WBS value each entity had before DoExecute renamed it, so Undo can restore it.
        /// </summary>
        private Dictionary<ITakeoffEntity, string> mSouceEntity2OldNameDic = new Dictionary<ITakeoffEntity, string>();
        /// <summary>
        /// Holds the objects created by redefinition; Undo removes them and Redo re-adds them
        /// instead of redefining again.
        /// </summary>
        private List<ITakeoffEntity> mNewObjects = new List<ITakeoffEntity>();

        #region ctor
        public DragDropEntityCmd(ITakeoffInstance instance
            , IList<ITakeoffEntity> draggedEntities, ITakeoffEntity destEntity)
            : base(instance, false, true, false)
        {
            mSouceEntity2OldParentDic = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            foreach (ITakeoffEntity entity in draggedEntities)
            {
                // Duplicates in the dragged list are kept once, so each entity is processed only
                // one time.
                if (!mSouceEntity2OldParentDic.ContainsKey(entity))
                {
                    mSouceEntity2OldParentDic.Add(entity, entity.Parent);
                }
            }
            mDestEntity = destEntity;
        }
        #endregion
        #region ICommand Members

        public override void DoExecute()
        {
            // Lists the objects to redefine, each mapped to the destination's type, which drives
            // the property lookup below.
            Dictionary<ITakeoffObject, TakeoffEntityType> needRedefineObjects = new Dictionary<ITakeoffObject, TakeoffEntityType>();
            List<ITakeoffEntity> movedItems = new List<ITakeoffEntity>();
            List<ITakeoffEntity> needRemoveMarkupObjs = new List<ITakeoffEntity>();

            foreach (ITakeoffEntity entity in mSouceEntity2OldParentDic.Keys)
            {
                mSouceEntity2OldNameDic.Add(entity, entity.WBS);

                // There are three cases. A type-mismatched object dropped onto an item is
                // redefined, an entity whose parent already is the destination is left in place,
                // and anything else is renamed and moved.
                if (this.IsNeed2Redefine(entity, mDestEntity))
                {
                    if (entity is ITakeoffObject)
                    {
                        needRedefineObjects.Add(entity as ITakeoffObject, mDestEntity.Type);
                        // Redefined originals are reported to listeners as deleted, since new
                        // objects replace them.
                        needRemoveMarkupObjs.Add(entity);
                    }
                }
                else if(entity.Parent != mDestEntity)
                {
                    this.EntityProcessor.ResetNameForChild(entity, mDestEntity);
                    this.EntityProcessor.MoveEntity(entity, mDestEntity);

                    movedItems.Add(entity);
                }

                // This runs for every entity, including ones left in place, so a visible entity
                // does not stay under a hidden parent.
                this.UpdateVisible(entity);
            }

            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> objectProperties = null;

            if (needRedefineObjects.Count > 0)
            {
                // Properties are fetched for all objects in one call; the loop below indexes this
                // map by each original object.
                objectProperties = TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetMappableObjectProperties(needRedefineObjects);
            }

            List<ITakeoffEntity> newObjects = new List<ITakeoffEntity>();

            if (needRedefineObjects.Keys.Count > 0)
            {
                // The cast is non-null here because IsNeed2Redefine returns true only when the
                // destination is an ITakeoffItem.
                ITakeoffItem destTakeoffItem = mDestEntity as ITakeoffItem;

                foreach (ITakeoffObject originalTakeoffObject in needRedefineObjects.Keys)
                {
                    ITakeoffObject newTakeoffObject = null; // Declared each time because RedefineObject() change the references
                    // The original is detached and renamed for the destination before
                    // RedefineObject produces its replacement.
                    this.EntityProcessor.RemoveEntity(originalTakeoffObject);
                    this.EntityProcessor.ResetNameForChild(originalTakeoffObject, mDestEntity);
                    //Redefine entity
                    destTakeoffItem.RedefineObject(originalTakeoffObject, objectProperties[originalTakeoffObject], out newTakeoffObject);

                    newObjects.Add(newTakeoffObject);
                    mNewObjects.Add(newTakeoffObject);
                    // Both objects go through UpdateVisible so the ancestors of the new object are
                    // shown as well.
                    UpdateVisible(originalTakeoffObject);
                    UpdateVisible(newTakeoffObject);
                }
            }
            
            this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(mDestEntity as ITakeoffItem);

            // Entities left under their current parent are in neither list, so their modified time
            // is not touched.
            this.UpdateLastModifiedTime(movedItems, DateTime.Now);
            this.UpdateLastModifiedTime(newObjects, DateTime.Now);

            Dictionary<ITakeoffEntity, List<ITakeoffEntity>> movedEntitiesDic = new Dictionary<ITakeoffEntity, List<ITakeoffEntity>>();
            // All moves share one destination, so a single entry, and at most one MoveEntity
            // event, covers them.
            movedEntitiesDic.Add(mDestEntity, movedItems);
            this.UpdateUI(movedEntitiesDic, mSouceEntity2OldParentDic, needRemoveMarkupObjs, newObjects);
        }

        public override void Undo()
        {
            // New objects are removed before the originals are added back, so originals and
            // replacements are not both in the tree.
            foreach (ITakeoffObject item in mNewObjects)
            {
                this.EntityProcessor.RemoveEntity(item);
            }

            Dictionary<ITakeoffEntity, List<ITakeoffEntity>> dictUIEnity = new Dictionary<ITakeoffEntity, List<ITakeoffEntity>>();
            Dictionary<ITakeoffEntity, ITakeoffEntity> deleteEntityDic = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            List<ITakeoffEntity> needAdds2DataManagerEnties = new List<ITakeoffEntity>();
            IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();
            foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> item in mSouceEntity2OldParentDic)
            {
                ITakeoffEntity entity = item.Key;
                ITakeoffEntity changedEntity = item.Value;
                modifiedEntities.Add(entity);

                // This is the same test as in DoExecute, so each entity is reversed the way it was
                // changed. It reads the current types, which must still match those seen at
                // execution.
                if (this.IsNeed2Redefine(entity, mDestEntity))
                {
                    needAdds2DataManagerEnties.Add(entity);
                    ITakeoffObject takeoffObject = entity as ITakeoffObject;
                    // Each markup in the object's broker list is re-linked to the original object
                    // before the object is added back under its old parent.
                    foreach (Markup item_markup in takeoffObject.MarkupInstanceBrokerList)
                    {
                        item_markup.TakeoffObject = takeoffObject;
                    }
                    this.EntityProcessor.AddEntity(changedEntity, entity);
                }
                else
                {
                    // Moved entities are grouped by their old parent so UpdateUI raises one
                    // MoveEntity event per parent. deleteEntityDic maps each entity to the
                    // destination it is leaving.
                    List<ITakeoffEntity> movedEntities = null;
                    if (!dictUIEnity.TryGetValue(changedEntity, out movedEntities))
                    {
                        movedEntities = new List<ITakeoffEntity>();
                        dictUIEnity.Add(changedEntity, movedEntities);
                    }
                    movedEntities.Add(entity);
                    // Entities that DoExecute left in place also land here; their recorded parent
                    // equals the destination, so the move back leaves them where they are.
                    deleteEntityDic.Add(entity, mDestEntity);
                    this.EntityProcessor.MoveEntity(entity, changedEntity);
                }
                this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(
                    changedEntity as ITakeoffItem);
                // Restores the WBS captured before DoExecute renamed the entity.
                entity.WBS = mSouceEntity2OldNameDic[entity];

                this.UpdateVisible(entity);
            }

            this.UpdateLastModifiedTime(modifiedEntities, DateTime.Now);
            // The roles are reversed here: mNewObjects are reported deleted, and the restored
            // originals are reported created.
            this.UpdateUI(dictUIEnity, deleteEntityDic, mNewObjects, needAdds2DataManagerEnties);
        }

        public override void Redo()
        {
            List<ITakeoffEntity> needAdds2DataManager = new List<ITakeoffEntity>();
            List<ITakeoffEntity> needDeleted4DataManager = new List<ITakeoffEntity>();
            List<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();
            // Redo replays the recorded results instead of calling RedefineObject again, so the
            // objects in mNewObjects keep their identity across undo and redo cycles.
            foreach (ITakeoffEntity entity in mSouceEntity2OldParentDic.Keys)
            {
                if (this.IsNeed2Redefine(entity, mDestEntity))
                {
                    // The original is removed again; its replacement from mNewObjects is added
                    // back in the next loop.
                    needDeleted4DataManager.Add(entity);
                    //Remove the object
                    this.EntityProcessor.RemoveEntity(entity);
                }
                else
                {
                    // Renames again for the destination; the old names stay in
                    // mSouceEntity2OldNameDic from the first execution.
                    this.EntityProcessor.ResetNameForChild(entity, mDestEntity);
                    this.EntityProcessor.MoveEntity(entity, mDestEntity);
                    modifiedEntities.Add(entity);
                    needAdds2DataManager.Add(entity);
                }
                this.UpdateVisible(entity);
            }

            foreach (ITakeoffEntity entity in mNewObjects)
            {
                ITakeoffObject takeoffObject = entity as ITakeoffObject;
                // Markups are re-linked to the new object before it is added under the
                // destination.
                foreach (Markup item_markup in takeoffObject.MarkupInstanceBrokerList)
                {
                    item_markup.TakeoffObject = takeoffObject;
                }
                this.EntityProcessor.AddEntity(mDestEntity, entity);
                needAdds2DataManager.Add(entity);

                this.UpdateVisible(takeoffObject);
            }

            this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(mDestEntity as ITakeoffItem);

            this.UpdateLastModifiedTime(needAdds2DataManager, DateTime.Now);

            Dictionary<ITakeoffEntity, List<ITakeoffEntity>> movedEntitiesDic = new Dictionary<ITakeoffEntity, List<ITakeoffEntity>>();
            movedEntitiesDic.Add(mDestEntity, modifiedEntities);

            // Uses the same argument shape as DoExecute, with redefined originals reported deleted
            // and mNewObjects reported created.
            this.UpdateUI(movedEntitiesDic, mSouceEntity2OldParentDic, needDeleted4DataManager, mNewObjects);
        }

        #endregion
        #region private methods
        /// <summary>
        /// Returns true only when a takeoff object is dropped onto a takeoff item of a different
        /// Type. An object dropped onto an item of the same type, or any entity dropped onto a
        /// non-item, is a plain move.
        /// </summary>
        private bool IsNeed2Redefine(ITakeoffEntity srcEntity, ITakeoffEntity destEntity)
        {
            if (srcEntity is ITakeoffObject
                && destEntity is ITakeoffItem && srcEntity.Type != destEntity.Type)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks up the parent chain making hidden ancestors visible, and stops at the first
        /// visible ancestor or at the root. A hidden entity changes nothing. For example, a visible
        /// object under a hidden item under a hidden group shows the item and then the group.
        /// </summary>
        private void UpdateVisible(ITakeoffEntity entity)
        {
            if (entity != null && entity.Visible && entity.Parent != null && !entity.Parent.Visible)
            {
                entity.Parent.Visible = true;
                UpdateVisible(entity.Parent);
            }
        }

        private void UpdateUI(Dictionary<ITakeoffEntity, List<ITakeoffEntity>> movedEntitiesDic, Dictionary<ITakeoffEntity, ITakeoffEntity> movedEntity2OrignalParentDic,
            List<ITakeoffEntity> deleteEntities, List<ITakeoffEntity> createdEnities)
        {
            List<ITakeoffEntity> modifiedEnities = null;
            if (movedEntitiesDic.Count > 0)
            {
                foreach (KeyValuePair<ITakeoffEntity, List<ITakeoffEntity>> item in movedEntitiesDic)
                {
                    if (item.Value.Count > 0)
                    {
                        mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity", new MoveEntityEventArgs(item.Value,
                            item.Key, movedEntity2OrignalParentDic));
                    }
                    // The first non-empty or empty list becomes the selection list itself rather
                    // than a copy, and later lists and created entities are appended to it.
                    if (modifiedEnities == null)
                    {
                        modifiedEnities = item.Value;
                    }
                    else
                    {
                        foreach (ITakeoffEntity entity in item.Value)
                        {
                            modifiedEnities.Add(entity);
                        }
                    }
                }
            }
            if (deleteEntities != null && deleteEntities.Count >0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", 
                    new DeleteTakeoffEntityEventArgs(deleteEntities));
            }
            if (createdEnities != null && createdEnities.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity",
                    new CreateEntityEventArgs(createdEnities));
                // Canvas measurements are refreshed for mNewObjects whenever any created entities
                // are reported.
                UpdateCanvasMeasurementCommand command = new UpdateCanvasMeasurementCommand(TakeoffInstance, mNewObjects);
                command.Execute();
            }

            if (modifiedEnities == null)
            {
                modifiedEnities = new List<ITakeoffEntity>();
            }
            if (createdEnities != null)
            {
                foreach (ITakeoffEntity entity in createdEnities)
                {
                    modifiedEnities.Add(entity);
                }
            }

            // The selection is replaced by all moved and created entities, so after each step the
            // selection shows what the drag touched.
            this.SelectionSet.ClearSelection();
            this.SelectionSet.Select(modifiedEnities);
        }
        #endregion
    }
}
