/*
 * Undoably replaces a set of takeoff objects with new objects redefined under a target item. The
 * constructor records each source entity with its parent at that moment. DoExecute has the target
 * build each new object from the source's mappable properties, saves it, raises CreateEntity and
 * refreshes canvas measurements. If deletion is requested, it then removes the sources and raises
 * DeleteEntity. Undo puts the sources back under their recorded parents when they were removed,
 * then removes the new objects. Redo re-adds the same new instances instead of redefining again.
 * Each pass is bracketed by a MetricMonitor Push and Pop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.UI;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    [DataOperationAttribute]
    class RedefineObjectsCmd : AChangeModifiedTimeCmd
    {
        // Save the redefined object and its original parent
        private Dictionary<ITakeoffEntity, ITakeoffEntity> mRedefinedObjectHistory = new Dictionary<ITakeoffEntity, ITakeoffEntity>();

        /// <summary>
        /// The item that owns every new object, both in DoExecute and in Redo.
        /// </summary>
        private ITakeoffItem mTargetItem;

        /// <summary>
        /// When true, DoExecute and Redo remove the sources after the new objects exist, and Undo
        /// brings them back. When false, the sources stay and Undo only removes the new objects.
        /// </summary>
        private bool mDeleteSourceObjects = false;

        // All new objects while executing the command
        private List<ITakeoffEntity> mNewObjects = new List<ITakeoffEntity>();

        private GroupCommand mExecutedInnerCommands;

        /// <summary>
        /// Parents are read here, before anything changes, so Undo can re-add each source where it
        /// was. An entity listed twice is kept once, so [A, B, A] records A and B and each is
        /// redefined once.
        /// </summary>
        public RedefineObjectsCmd(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> redefinedObjects,
            ITakeoffItem targetItem, bool deleteSource)
            : base(takeoffInstance, false, false, false)
        {
            foreach (ITakeoffEntity takeoffEntity in redefinedObjects)
            {
                if (!mRedefinedObjectHistory.ContainsKey(takeoffEntity))
                {
                    mRedefinedObjectHistory.Add(takeoffEntity, takeoffEntity.Parent);
                }
            }
            mTargetItem = targetItem;
            mDeleteSourceObjects = deleteSource;

            mExecutedInnerCommands = new GroupCommand(this.TakeoffInstance);
        }

        public override void DoExecute()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineObjects:DoExecute "));

            ITakeoffEntityDBHelper dbHelper = this.TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
            foreach (ITakeoffEntity takeoffEntity in mRedefinedObjectHistory.Keys)
            {
                // The properties that can be mapped are looked up against the target item's type.
                // The source is passed as an ITakeoffObject.
                IList<InstanceDwfProperty> sourceProperties = dbHelper.GetMappableObjectProperties(takeoffEntity as ITakeoffObject, mTargetItem.Type);
                ITakeoffObject takeoffObject = null;
                // RedefineObject returns the new object through the out parameter. That instance
                // is saved and kept in mNewObjects, so Undo and Redo work on the very same
                // objects.
                mTargetItem.RedefineObject(takeoffEntity as ITakeoffObject, sourceProperties, out takeoffObject);
                // The target's draw properties are refreshed after every redefined object, not
                // once at the end.
                this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(mTargetItem);

                takeoffObject.StoreInDatabase();

                mNewObjects.Add((ITakeoffEntity)takeoffObject);                
            }
           
            // The target item is saved once, after all its new objects have been added.
            mTargetItem.StoreInDatabase();

            // fire create take off entity event
            TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(mNewObjects));

            //show measurements for the markups just mapped
            IList<ITakeoffObject> markupList = new List<ITakeoffObject>();
            // Only ITakeoffObject instances go to the measurement refresh. The CreateEntity event
            // above already lists all new entities.
            foreach (ITakeoffEntity newObj in mNewObjects)
            {
                ITakeoffObject markup = newObj as ITakeoffObject;
                if (markup != null)
                    markupList.Add(markup);
            }
            if (markupList.Count > 0)
            {
                UpdateCanvasMeasurementCommand updateMeasurementCmd = new UpdateCanvasMeasurementCommand(this.TakeoffInstance, markupList);
                updateMeasurementCmd.Execute();
            }

            // move the object to deleted folder
            if (mDeleteSourceObjects)
            {
                // Sources are removed only after every new object exists and has been saved. Their
                // keys are then copied into a List for the DeleteEntity event.
                this.EntityProcessor.RemoveEntity(mRedefinedObjectHistory.Keys);

                List<ITakeoffEntity> removedEntities = new List<ITakeoffEntity>();
                foreach (ITakeoffEntity entity in mRedefinedObjectHistory.Keys)
                {
                    removedEntities.Add(entity);
                }
                TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(removedEntities));
            }

            MetricMonitor.Instance.Pop();
        }

        public override void Undo()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineObjects:Undo()"));
            // Sources are restored only when DoExecute removed them. Otherwise they are still in
            // place and only the new objects need removing.
            if (mDeleteSourceObjects)
            {
                // move the old objects back
                foreach (ITakeoffEntity entity in mRedefinedObjectHistory.Keys)
                {
                    // The parent recorded at construction is used, since removal can change what
                    // the entity's own Parent returns.
                    this.EntityProcessor.AddEntity(mRedefinedObjectHistory[entity], entity);
                    // The draw properties of each recorded parent, read as an ITakeoffItem, are
                    // refreshed right after its entity is re-added.
                    this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(mRedefinedObjectHistory[entity] as ITakeoffItem);                   
                    entity.StoreInDatabase();
                }

                //show measurements for the objects are restored
                IList<ITakeoffObject> takeoffObjectList = new List<ITakeoffObject>();
                List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                // Two lists are built from the restored sources. Every entity goes to the
                // CreateEntity event and to the markup rebinding. Only ITakeoffObject instances go
                // to the measurement refresh.
                foreach (ITakeoffEntity toBeRemovedEntity in mRedefinedObjectHistory.Keys)
                {
                    entities.Add(toBeRemovedEntity);
                    ITakeoffObject takeoffObject = toBeRemovedEntity as ITakeoffObject;
                    if (takeoffObject != null)
                        takeoffObjectList.Add(takeoffObject);
                }
                // fire create take off entity event
                TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(entities));
                // Points each restored object's markups back at that object, after the
                // CreateEntity event has been raised.
                SetTakeoffObjectToMarkup(entities);

                if (takeoffObjectList.Count > 0)
                {
                    UpdateCanvasMeasurementCommand updateMeasurementCmd = new UpdateCanvasMeasurementCommand(this.TakeoffInstance, takeoffObjectList);
                    updateMeasurementCmd.Execute();
                }
            }

            // remove all the objects created in redef
            this.EntityProcessor.RemoveEntity(mNewObjects);

            // The new objects are removed on every undo, whether or not sources were deleted, and
            // are reported in one DeleteEntity event.
            TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(mNewObjects));

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Re-adds the new objects kept from DoExecute under the target item, refreshing draw
        /// properties and saving each one. It then raises CreateEntity, rebinds markups and
        /// refreshes measurements. Last, it removes the sources again when deletion is set. Unlike
        /// DoExecute, it calls SetTakeoffObjectToMarkup.
        /// </summary>
        public override void Redo()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineObjects:Redo()"));
            foreach (ITakeoffEntity takeoffEntity in mNewObjects)
            {
                this.EntityProcessor.AddEntity(mTargetItem, takeoffEntity);
                this.TakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(mTargetItem);
                takeoffEntity.StoreInDatabase();
            }
            mTargetItem.StoreInDatabase();

            TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(mNewObjects));
            SetTakeoffObjectToMarkup(mNewObjects);

            //show measurements
            IList<ITakeoffObject> markupList = new List<ITakeoffObject>();
            foreach (ITakeoffEntity newObj in mNewObjects)
            {
                ITakeoffObject markup = newObj as ITakeoffObject;
                if (markup != null)
                    markupList.Add(markup);
            }
            if (markupList.Count > 0)
            {
                UpdateCanvasMeasurementCommand updateMeasurementCmd = new UpdateCanvasMeasurementCommand(this.TakeoffInstance, markupList);
                updateMeasurementCmd.Execute();
            }

            // move the object to deleted folder
            if (mDeleteSourceObjects)
            {
                this.EntityProcessor.RemoveEntity(mRedefinedObjectHistory.Keys);

                List<ITakeoffEntity> entitiesToRemove = new List<ITakeoffEntity>();
                foreach (ITakeoffEntity entity in mRedefinedObjectHistory.Keys)
                {
                    entitiesToRemove.Add(entity);
                }
                TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(entitiesToRemove));
            }

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Points markups at the objects that own them. For an item, each child's markups are set
        /// to that child and the item itself is skipped. For an object, its own markups are set to
        /// it. Entities of any other kind, null children and null markup lists are passed over.
        /// </summary>
        private void SetTakeoffObjectToMarkup(IList<ITakeoffEntity> takeoffEntityList)
        {
            ITakeoffItem item;
            ITakeoffObject takeobffObject;
            foreach (ITakeoffEntity entity in takeoffEntityList)
            {
                item = entity as ITakeoffItem;
                if (item != null)
                {
                    foreach (ITakeoffObject child in item.Children)
                    {
                        if (child == null || child.MarkupInstanceBrokerList == null)
                            continue;
                        foreach (Markup markup in child.MarkupInstanceBrokerList)
                            markup.TakeoffObject = child;
                    }
                    continue;
                }
                takeobffObject = entity as ITakeoffObject;
                if (takeobffObject != null && takeobffObject.MarkupInstanceBrokerList != null)
                    foreach (Markup markup in takeobffObject.MarkupInstanceBrokerList)
                        markup.TakeoffObject = takeobffObject;
            }
        }
    }
}
