/*
 * Pastes copied takeoff entities into the project tree as an undoable command. DoExecute places
 * each entity under a parent taken either from its recorded parent ID (canvas paste) or from the
 * target's level in the root/group/item/object hierarchy. AddEntity or AddAutoTakeoffEntity
 * performs each placement, and both add to mNewEntities. DoExecute then moves pending geometry
 * from MarkupCCPProcessor into GeometryProcessor, records what it pasted, and raises creation and
 * lock events. Undo removes the geometry, then the entities, and unlocks the ancestors this
 * command locked; Redo reverses that. Undo and Redo work only from the lists DoExecute fills, so
 * DoExecute must run first.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd
{
    [DataOperation]
    class PasteCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Copied entities, each paired with the database ID of its original parent; they are
        /// pasted in enumeration order.
        /// </summary>
        ICollection<EntityData> mCCPEntities;
        /// <summary>
        /// Paste target; when null in a non-canvas paste, DoExecute replaces it with the root
        /// entity and keeps that replacement.
        /// </summary>
        ITakeoffEntity mTargetEntity;
        /// <summary>
        /// When true, each entity returns under its recorded parent and mTargetEntity is ignored;
        /// the flag also gates the markup URI rewrite in UpdateManualEntityHref.
        /// </summary>
        bool mCanvasOperation;
        // For paste CCP entities with Sections, sections command will take care of paste sections binding to sections, so
        // we don't need to a paste entity binded to section "Current"
        bool mCCPSectionsOperation;
        /// <summary>
        /// Every entity actually added, in paste order. Undo deletes exactly these, Redo re-adds
        /// them, and the sibling searches treat them as already gone.
        /// </summary>
        IList<ITakeoffEntity> mNewEntities = new List<ITakeoffEntity>();
        /// <summary>
        /// Manual markups whose geometry was pasted, with their geometry payloads; Redo recreates
        /// geometry from the keys alone.
        /// </summary>
        IDictionary<Markup, Object> mManualGeoData = new Dictionary<Markup, Object>();
        /// <summary>
        /// Auto-takeoff markups pasted by GeometryProcessor; Undo deletes them and Redo pastes them
        /// again.
        /// </summary>
        IList<Markup> mAutoGeoData = new List<Markup>();
        /// <summary>
        /// Ancestors this command locked. The list guards against adding the same entity to the
        /// dictionary twice, and the dictionary drives unlocking in Undo and relocking in Redo.
        /// Ancestors that were already locked are never recorded.
        /// </summary>
        IList<ITakeoffEntity> mLockedEntityList = new List<ITakeoffEntity>();
        IDictionary<ITakeoffEntity, bool> mLockedEntityDic = new Dictionary<ITakeoffEntity, bool>();

        /// <summary>
        /// Only stores the arguments; nothing in the project changes until DoExecute.
        /// </summary>
        public PasteCmd(ITakeoffInstance takeoffInstance,
                        ITakeoffEntity parent,
                        ICollection<EntityData> entities,
                        bool isCanvasOperation,
                        bool isCCPSectionsOperation)
            : base(takeoffInstance, false, true, false)
        {
            mTargetEntity = parent;
            mCCPEntities = entities;
            mCanvasOperation = isCanvasOperation;
            mCCPSectionsOperation = isCCPSectionsOperation;
        }

        /// <summary>
        /// Occurs when if ItemRedifined
        /// </summary>
        public event EventHandler<RedefinedInPasteEventArgs> ItemRedifined;

        #region Implement IUndoableCommand Members

        public override void DoExecute()
        {
            // Times the whole paste; the matching Pop is the last step of DoExecute.
            MetricMonitor.Instance.Push(new MonitorItemTimer("Do Paste: "));
            if (mCanvasOperation)
            {
                // Canvas paste: each entity goes back under the entity found by its
                // ParentDatabaseID, whatever the target is.
                foreach (EntityData entityData in mCCPEntities)
                {
                    ITakeoffEntity parentEntity = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(entityData.ParentDatabaseID);
                    AddEntity(entityData.Entity, parentEntity);
                }
            }
            else
            {
                // A non-canvas paste with no target pastes at the root.
                if (mTargetEntity == null)
                {
                    mTargetEntity = mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity;
                }
                foreach (EntityData entityData in mCCPEntities)
                {
                    ITakeoffEntity entity = entityData.Entity;
                    // At the root, only groups and items are added; other entity kinds match no
                    // branch and are skipped.
                    if (mTargetEntity is ITakeoffRoot)
                    {
                        if (entity is ITakeoffGroup)
                        {
                            AddEntity(entity, mTargetEntity);
                        }
                        else if (entity is ITakeoffItem)
                        {
                            AddEntity(entity, mTargetEntity);
                        }
                    }
                    else if (mTargetEntity is ITakeoffGroup)
                    {
                        // On a group target, pasted groups and items become siblings of that group
                        // by going into its parent, not into the group itself.
                        if (entity is ITakeoffGroup)
                        {
                            AddEntity(entity, mTargetEntity.Parent);
                        }
                        else if (entity is ITakeoffItem)
                        {
                            AddEntity(entity, mTargetEntity.Parent);
                        }
                    }
                    else if (mTargetEntity is ITakeoffItem)
                    {
                        // A group never goes inside the group that holds the target item. It goes
                        // to the item's parent when that parent is the root, and otherwise to the
                        // grandparent.
                        if (entity is ITakeoffGroup)
                        {
                            if (mTargetEntity.Parent is ITakeoffRoot)
                            {
                                AddEntity(entity, mTargetEntity.Parent);
                            }
                            else
                            {
                                AddEntity(entity, mTargetEntity.Parent.Parent);
                            }
                        }
                        else if (entity is ITakeoffItem)
                        {
                            // A pasted item becomes a sibling of the target item.
                            AddEntity(entity, mTargetEntity.Parent);
                        }
                        else if (entity is ITakeoffObject)
                        {
                            // auto entity will be Added under ITakeoffItem whose type is the the type of ITakeoffObject
                            if (entity.IsAutoTakeoff)
                            {
                                // AddAutoTakeoffEntity may replace the object with one redefined
                                // to the target item's type.
                                AddAutoTakeoffEntity(entity, mTargetEntity);
                            }
                            else
                            {
                                AddEntity(entity, mTargetEntity);
                            }
                        }
                    }
                    else if (mTargetEntity is ITakeoffObject)
                    {
                        // A group dropped on an object goes up to the level of the
                        // object's item's parent. An item goes beside the object's item.
                        if (entity is ITakeoffGroup)
                        {
                            // Example: in root > G > I > O with target O, Parent.Parent is G,
                            // which is not the root, so the group is added under G's parent, the
                            // root.
                            if (mTargetEntity.Parent.Parent is ITakeoffRoot)
                            {
                                AddEntity(entity, mTargetEntity.Parent.Parent);
                            }
                            else
                            {
                                AddEntity(entity, mTargetEntity.Parent.Parent.Parent);
                            }
                        }
                        else if (entity is ITakeoffItem)
                        {
                            // The item is added under the parent of the target object's item.
                            AddEntity(entity, mTargetEntity.Parent.Parent);
                        }
                        else if (entity is ITakeoffObject)
                        {
                            // auto entity will be Added under ITakeoffItem whose type is the the type of this targetEntity
                            if (entity.IsAutoTakeoff)
                            {
                                // Pasting an object onto an object places it in the target
                                // object's item.
                                AddAutoTakeoffEntity(entity, mTargetEntity.Parent);
                            }
                            else
                            {
                                AddEntity(entity, mTargetEntity.Parent);
                            }
                        }
                    }
                }
            }

            // Runs only after every entity has been added. GetGeoData holds geometry collected for
            // the pasted markups. Entries whose DataBaseId is -1 are neither pasted nor recorded,
            // so Undo and Redo never touch them.
            IDictionary<Markup, Object> geoData = mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.GetGeoData();
            foreach (KeyValuePair<Markup, Object> data in geoData)
            {
                if (data.Key.DataBaseId != -1)
                {
                    mManualGeoData.Add(data.Key, data.Value);
                    mTakeoffInstance.TakeoffCore.GeometryProcessor.PasteGeometryData(data.Value, data.Key);
                }
            }
            // Clears all pending geometry, including skipped entries, so a later paste does not
            // see it again.
            mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.ClearGeoData();

            // Auto-takeoff markups go through the same -1 filter and are kept for Undo and Redo.
            IList<Markup> autoGeoData = mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.GetAutoTakeoffData();
            foreach (Markup markup in autoGeoData)
            {
                if (markup.DataBaseId != -1)
                {
                    mAutoGeoData.Add(markup);
                    mTakeoffInstance.TakeoffCore.GeometryProcessor.PasteAutoTakeoffObject(markup);
                }
            }
            mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.ClearAutoTakeoffData();
            // The drawing-unit data that UpdateManualEntityValue read during AddEntity is no
            // longer needed once every entity has been added.
            mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.ClearDrawingUnitData();
            // When CanAddChild rejected every entity, no events are raised and no timestamps
            // change, although geometry may still have been pasted above.
            if (mNewEntities.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(mNewEntities));
                // Sent even when no ancestor was locked, in which case both collections are empty.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesLockedChanged", new StatesChangedEntitiesArgs(mLockedEntityDic, mLockedEntityList));
                UpdateLastModifiedTime(mNewEntities, DateTime.Now);
            }

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Order matters: choose the entity to select while the pasted entities are still in the
        /// tree, delete the geometry, update the parents, unlock, and only then delete the
        /// entities.
        /// </summary>
        public override void Undo()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("DeleteEntities: "));
            // to select a "alive" entity after deleting
            ITakeoffEntity entityToSelect = null;
            // Walks backwards from the last pasted entity and stops at the first one for which a
            // surviving neighbour or parent is found; entityToSelect stays null if none is.
            for (int i = mNewEntities.Count - 1; i >= 0; i--)
            {
                entityToSelect = _getNextSelectedEntity(mNewEntities[i]);
                if (entityToSelect != null)
                {
                    break;
                }
            }

            // Distinct parents of the pasted entities, collected before deletion so their modified
            // times can be updated afterwards.
            IList<ITakeoffEntity> parentEntities = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in mNewEntities)
            {
                ITakeoffEntity parent = entity.Parent;
                if (!parentEntities.Contains(parent))
                {
                    parentEntities.Add(parent);
                }
            }

            // Manual and auto markups are removed together in one DeleteGeometryData call.
            IList<Markup> geoData = new List<Markup>();
            foreach (KeyValuePair<Markup, Object> data in mManualGeoData)
            {
                geoData.Add(data.Key);
            }
            foreach (Markup markup in mAutoGeoData)
            {
                geoData.Add(markup);
            }
            if (geoData.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.DeleteGeometryData(geoData, true);
            }

            UpdateLastModifiedTime(parentEntities, DateTime.Now);

            // unlock the parent entities if needed
            if (mLockedEntityDic.Count > 0)
            {
                // Only ancestors recorded by AddEntity are unlocked; anything that was locked
                // before the paste keeps its lock.
                foreach (KeyValuePair<ITakeoffEntity, bool> kv in mLockedEntityDic)
                {
                    kv.Key.Locked = false;
                }
            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesLockedChanged", new StatesChangedEntitiesArgs(mLockedEntityDic, mLockedEntityList));

            // Pay attention, this store function must be after Geometry delete because 
            // geometry delete need entities meta data ...
            IList<ITakeoffComponent> mapping = new List<ITakeoffComponent>();
            EntityUtil.DeleteEntities(mNewEntities, ref mapping, mTakeoffInstance, true);
            // Section pastes leave the selection unchanged.
            if (!mCCPSectionsOperation)
            {
                mTakeoffInstance.TakeoffCore.SelectionSet.Select(entityToSelect);
            }
            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Replays the paste from the recorded lists. It does not re-run the placement logic, so
        /// entities return in their recorded order.
        /// </summary>
        public override void Redo()
        {
            UpdateLastModifiedTime(mNewEntities, DateTime.Now);
            EntityUtil.AddEntities(mNewEntities, null, mTakeoffInstance, false);
            IList<Markup> keys = new List<Markup>(mManualGeoData.Keys);
            // Manual geometry is rebuilt from the recorded markups through CreateGeometryData; the
            // stored payload values are not passed.
            mTakeoffInstance.TakeoffCore.GeometryProcessor.CreateGeometryData(keys, true);

            foreach (Markup markup in mAutoGeoData)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.PasteAutoTakeoffObject(markup);
            }

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(mNewEntities));
            
            // re-lock the parent entities if needed
            if (mLockedEntityDic.Count > 0)
            {
                // Locks the same ancestors again, matching what DoExecute did the first time.
                foreach (KeyValuePair<ITakeoffEntity, bool> kv in mLockedEntityDic)
                {
                    kv.Key.Locked = true;
                }
            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesLockedChanged", new StatesChangedEntitiesArgs(mLockedEntityDic, mLockedEntityList));
            if (!mCCPSectionsOperation)
            {
                // Selects every re-pasted entity unless this paste belongs to a sections
                // operation.
                mTakeoffInstance.TakeoffCore.SelectionSet.Select(mNewEntities);
            }
        }
        #endregion

        /// <summary>
        /// Picks a neighbour that will survive deleting entity. It tries the next sibling that was
        /// not pasted, then the previous one, then the parent, but returns null rather than the
        /// root. Example: with siblings A, P1, P2 where P1 and P2 were pasted, P2 has no next
        /// sibling and its previous sibling P1 is skipped, so A is returned.
        /// </summary>
        private ITakeoffEntity _getNextSelectedEntity(ITakeoffEntity entity)
        {
            ITakeoffEntity nextLivingEntity = _getNextUnDeletedEntity(entity);
            if (nextLivingEntity != null)
                return nextLivingEntity;

            ITakeoffEntity previousLivingEntity = _getPreviousUnDeletedEntity(entity);
            if (previousLivingEntity != null)
                return previousLivingEntity;

            if (entity.Parent == EntityProcessor.RootEntity)
                return null;

            return entity.Parent;
        }

        private ITakeoffEntity _getNextUnDeletedEntity(ITakeoffEntity entity)
        {
            // The recursion steps over any run of consecutive pasted siblings, and returns null
            // once it runs past the last sibling.
            ITakeoffEntity nextEntity = entity.NextSibling;
            if (nextEntity == null)
                return null;

            if (mNewEntities.Contains(nextEntity))
                return _getNextUnDeletedEntity(nextEntity);

            return nextEntity;
        }

        private ITakeoffEntity _getPreviousUnDeletedEntity(ITakeoffEntity entity)
        {
            // Mirror of the next-sibling search, walking towards the first sibling.
            ITakeoffEntity previousEntity = entity.PreviousSibling;
            if (previousEntity == null)
                return null;

            if (mNewEntities.Contains(previousEntity))
                return _getPreviousUnDeletedEntity(previousEntity);

            return previousEntity;
        }

        private void AddEntity(ITakeoffEntity entity, ITakeoffEntity parent)
        {
            // When the parent refuses the child, nothing is added, recorded or announced for this
            // entity.
            if (parent.CanAddChild(entity))
            {
                // The name is adjusted for the new parent before the entity is added to it.
                EntityProcessor.ResetNameForChild(entity, parent);
                mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(parent, entity);
                if (entity.Locked)
                {
                    ITakeoffEntity tmpEnity = entity;
                    // A locked pasted entity locks each unlocked ancestor up to, but not
                    // including, the root, and stops at the first one that is already locked.
                    // Example: in root > G1 > G2 > E with G1 locked, G2 is locked and recorded,
                    // and the loop stops at G1.
                    while (tmpEnity.Parent != EntityProcessor.RootEntity)
                    {
                        // if parent entity is locked before, we will skip unlock opration in Undo function
                        // so just skip
                        if (tmpEnity.Parent.Locked)
                        {
                            break;
                        }
                        tmpEnity.Parent.Locked = true;
                        tmpEnity = tmpEnity.Parent;
                        if (!mLockedEntityList.Contains(tmpEnity))
                        {
                            mLockedEntityList.Add(tmpEnity);
                            mLockedEntityDic.Add(new KeyValuePair<ITakeoffEntity, bool>(tmpEnity, true));
                        }
                    }                    
                }

                // Section pastes skip the URI and unit adjustments. The URI rewrite must run
                // first, because UpdateManualEntityValue finds the source section from that URI.
                if (!mCCPSectionsOperation)
                {
                    // check if item have obj under
                    UpdateManualEntityHref(entity);
                    UpdateManualEntityValue(entity);
                }
                // check the paste entity have assembly
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Store(entity, true);
                // The as-cast gives null for non-items, and StoreComponentsOfAssembly then does
                // nothing.
                StoreComponentsOfAssembly(entity as ITakeoffItem);


                // Recorded only after the entity has been added and stored, so Undo deletes only
                // entities that actually reached the tree.
                mNewEntities.Add(entity);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<PasteEntityEventArgs>("EntityPasting", new PasteEntityEventArgs(entity, parent));
            }
        }

        /// <summary>
        /// parent is treated as an ITakeoffItem. If it is not one, targetItem is null and reading
        /// its Type throws. Unlike AddEntity, this method does not call CanAddChild, lock
        /// ancestors, or adjust URI and units.
        /// </summary>
        private void AddAutoTakeoffEntity(ITakeoffEntity entity, ITakeoffEntity parent)
        {
            ITakeoffObject oldObj = entity as ITakeoffObject;
            ITakeoffItem targetItem = parent as ITakeoffItem;
            // The mappable properties are fetched in both cases but are used only when the types
            // differ.
            IList<InstanceDwfProperty> mappableObjectProperties = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetMappableObjectProperties(oldObj, targetItem.Type);

            ITakeoffObject newObj;
            // When the types match, the same object is added and then renamed. Otherwise the old
            // object is renamed and RedefineObject produces a new object of the item's type.
            if (targetItem.Type == oldObj.Type)
            {
                newObj = oldObj as ITakeoffObject;
                mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(targetItem, newObj);
                EntityProcessor.ResetNameForChild(newObj, targetItem);
            }
            else
            {
                // set the same name for two different objects
                EntityProcessor.ResetNameForChild(oldObj, targetItem);
                targetItem.RedefineObject(oldObj, mappableObjectProperties, out newObj);
                // If no new object is produced, nothing is stored, recorded or announced for this
                // entity.
                if (newObj == null)
                {
                    return;
                }
            }

            // In the same-type case, the old and new arguments are the same object.
            if (ItemRedifined != null)
            {
                ItemRedifined(this, new RedefinedInPasteEventArgs(oldObj, newObj));
            }
            // check the paste entity have assembly
            mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Store(newObj, true);

            mNewEntities.Add(newObj);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<PasteEntityEventArgs>("EntityPasting", new PasteEntityEventArgs(newObj, parent));
        }

        private void UpdateManualEntityHref(ITakeoffEntity entity)
        {
            // Only canvas pastes rewrite markup URIs.
            if (!mCanvasOperation)
            {
                return;
            }
            IList<ITakeoffObject> objList = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(entity);
            if (objList != null && objList.Count > 0)
            {
                foreach (ITakeoffObject obj in objList)
                {
                    if (!obj.IsAutoTakeoff)
                    {
                        // manual markup has one markupbroker
                        IList<Markup> markups = obj.MarkupInstanceBrokerList;
                        // Only a manual object with exactly one markup gets its URI set to the
                        // current section's href; other markup counts are left alone.
                        if (markups.Count == 1)
                        {
                            markups[0].URI = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rescales the values of each manual object under entity using the unit recorded for the
        /// copied data and the drawing unit of the section its first markup's URI resolves to.
        /// </summary>
        private void UpdateManualEntityValue(ITakeoffEntity entity)
        {
            // check value unit
            IList<ITakeoffObject> objList = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(entity);

            foreach (ITakeoffObject obj in objList)
            {
                if (!obj.IsAutoTakeoff)
                {
                    UnitOfMeasurement dataUOM = mTakeoffInstance.TakeoffCore.MarkupCCPProcessor.GetDrawingUnitData(obj);
                    // A manual object with an undefined unit or no sheet section is skipped; the
                    // remaining objects are still converted.
                    if(dataUOM == UnitOfMeasurement.Undefined)
                    {
                        continue;
                    }
                    // the source unit
                    ISheetSection section = mTakeoffInstance.ActiveProject.DocumentManager.FindSection(obj.MarkupInstanceBrokerList[0].URI) as ISheetSection;
                    if (section == null)
                    {
                        continue;
                    }
                    UnitOfMeasurement uomInSection = section.DrawingUnit;
                    // linear takeoff
                    ILinearTakeoffObject curObj = obj as ILinearTakeoffObject;
                    if (curObj != null)
                    {
                        IOverridableValue length = curObj.GetValue(TakeoffValueType.Length);
                        // The rate multiplies the stored value. For example, a rate of 0.5 turns
                        // an OriginalValue of 12 into 6.
                        double multRate = UOMTranslator.ConversionRate(uomInSection, dataUOM);
                        if (length != null)
                        {
                            length.OriginalValue *= multRate;
                        }
                    }
                    // the area takeoff object
                    IAreaTakeoffObject areaObj = obj as IAreaTakeoffObject;
                    if (areaObj != null)
                    {
                        IOverridableValue area = areaObj.GetValue(TakeoffValueType.Area);
                        double multRate;
                        if (area != null)
                        {
                            // Area and perimeter each pass their own UnitType, so the rate can
                            // differ between the two values.
                            multRate = UOMTranslator.ConversionRate(uomInSection, dataUOM, area.UnitType);
                            area.OriginalValue *= multRate;
                        }
                        // The area variable is reused for the perimeter value, which is scaled in
                        // the same way.
                        area = areaObj.GetValue(TakeoffValueType.Perimeter);
                        if (area != null)
                        {
                            multRate = UOMTranslator.ConversionRate(uomInSection, dataUOM, area.UnitType);
                            area.OriginalValue *= multRate;
                        }
                    }
                }
            }
        }

        private void StoreComponentsOfAssembly(ITakeoffItem item)
        {
            // Items without an assembly, and null from a failed cast, store nothing.
            if (item == null || item.Assembly == null)
                return;
            
            foreach (ITakeoffComponent c in item.Assembly.Components)
            {
                // Each component is registered in the component map before it is written to the
                // database.
                mTakeoffInstance.ActiveProject.EntityProcessor.FillTakeoffComponentMap(c);
                c.StoreInDatabase();
            }
        }
    }
}
