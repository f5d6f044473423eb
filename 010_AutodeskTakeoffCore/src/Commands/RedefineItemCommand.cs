/*
 * Replaces one takeoff item with a redefined item as an undoable command. The redefined item
 * carries over the original's path, ID, database ID, assigned items, Quantity2 formula,
 * auto-takeoff child objects and components. DoExecute first calls PrepareRedefine, which parks
 * the manual (non-auto) children under an uncategorized item of the original's type. It then calls
 * Redefine, which swaps the two items in the entity processor and database, remaps the auto
 * children and rebinds the components. Undo and Redo replay that swap in opposite directions from
 * state captured during DoExecute: the manual-child name map, the uncategorized items created, the
 * component lists and pre-change component clones. DoExecute must therefore run before Undo or
 * Redo.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Commands.UI;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Holds the before-and-after state of one redefinition, so Undo and Redo can move entities,
    /// names and component settings back and forth without recomputing them.
    /// </summary>
    [DataOperation]
    class RedefineItemCommand:AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Holds the original item's WBS only when the original item was itself the uncategorized
        /// item and PrepareRedefine renamed it; otherwise it stays empty. Undo restores the name
        /// and then empties this field.
        /// </summary>
        private string mOriginalItemName = String.Empty;
        private ITakeoffItem mOriginalItem;
        private ITakeoffItem mRedefinedItem;
        /// <summary>
        /// The item that manual children are moved under. It stays null unless PrepareRedefine
        /// found at least one manual child.
        /// </summary>
        private ITakeoffEntity mUncategorizedItem;


        /// <summary>
        /// Maps each manual (non-auto-takeoff) child of the original item to the WBS it had before
        /// being renamed for the move. Undo uses these values to put the names back.
        /// </summary>
        private IDictionary<ITakeoffEntity,string> mManualObjects;
        /// <summary>
        /// Uncategorized items created by this command. Undo removes and deletes them, and Redo
        /// adds them back.
        /// </summary>
        private IList<ITakeoffEntity> mUncategorizedEntities;

        /// <summary>
        /// Components returned by GetCompnents for the original item. Their Reference is repointed
        /// to whichever item is current.
        /// </summary>
        private IList<ITakeoffComponent> mDoDeletedComponent;
        /// <summary>
        /// Components of the original item's own assembly. They are moved into the assembly of
        /// whichever item is current.
        /// </summary>
        private IList<ITakeoffComponent> mOwnComponents;

        /// <summary>
        /// Maps each live component to a deep clone taken before it was first cleared. A component
        /// listed in both lists above still gets only one snapshot, because of the ContainsKey
        /// guards in Redefine.
        /// </summary>
        private IDictionary<ITakeoffComponent, ITakeoffComponent> mOldComponents;

        /// <summary>
        /// When true, DoExecute skips the delete/create/data-change events, the expansion, the
        /// timestamp and the type-history update. Redefine also skips the property pre-fetch
        /// bracket.
        /// </summary>
        private bool mIsAutoMapping;

        /// <summary>
        /// Only stores the inputs and creates empty collections; all real work waits for DoExecute.
        /// </summary>
        public RedefineItemCommand(ITakeoffInstance takeoffInstance,ITakeoffItem item,ITakeoffItem redefineItem,bool isAutoMapping)
            : base(takeoffInstance,false,true,false)
        {
            mOriginalItem = item;
            mIsAutoMapping = isAutoMapping;
            mRedefinedItem = redefineItem;

            mUncategorizedEntities = new List<ITakeoffEntity>();
            mManualObjects = new Dictionary<ITakeoffEntity, string>();

            mDoDeletedComponent = new List<ITakeoffComponent>();
            mOwnComponents = new List<ITakeoffComponent>();

            mOldComponents = new Dictionary<ITakeoffComponent, ITakeoffComponent>();
        }
        public override void DoExecute()
        {
            // A null original item makes the command a no-op. This return happens before the
            // metric timer is pushed, so no Pop is needed.
            if (mOriginalItem == null)
            {
                return;
            }

            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineItem:DoExecute "));
            
            // Read before Redefine removes the original item from the processor. The result
            // decides whether the redefined item is sent an EntityExpanded event.
            bool isExpanded = ExpandedInTLP(mOriginalItem);

            // Manual children are moved under the uncategorized item before the swap. Redefine
            // only remaps auto-takeoff children, so without this step the manual ones would be
            // left with the removed item.
            PrepareRedefine();
            Redefine(mOriginalItem,mIsAutoMapping);

            if (!mIsAutoMapping)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(mOriginalItem));
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(mRedefinedItem));
                // Collects the distinct owners of the components whose reference moved. Each owner
                // is listed once in the DataChangeed event, even if several of its components were
                // affected.
                List<ITakeoffEntity> list = new List<ITakeoffEntity>();
                foreach (ITakeoffComponent comp in mDoDeletedComponent)
                {
                    if (!list.Contains(comp.Owner))
                    {
                        list.Add(comp.Owner);
                    }
                }
                base.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(list));
                if (isExpanded)
                {
                    SendExpandedInformation(mRedefinedItem);
                }
                // Timestamp and item-type history are recorded only for redefinitions that are not
                // auto-mapping, and the history is saved to XML right after each add.
                UpdateLastModifiedTime(mRedefinedItem, System.DateTime.Now);
                mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.Add(mRedefinedItem);
                mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.SaveToXML();
            }
            // The canvas measurement is refreshed for every type pair except Linear↔Area. For
            // example, Linear→Linear or Area→Count refreshes, while Linear→Area or Area→Linear
            // skips it.
            if (!(mOriginalItem.Type == TakeoffEntityType.Linear && mRedefinedItem.Type == TakeoffEntityType.Area)
                    && !(mOriginalItem.Type == TakeoffEntityType.Area && mRedefinedItem.Type == TakeoffEntityType.Linear))
            {
                UpdateCanvasMeasurementCommand UpdateCanvasMeasurementCommand = new UpdateCanvasMeasurementCommand(mTakeoffInstance, mRedefinedItem);
                UpdateCanvasMeasurementCommand.Execute();
            }
            MetricMonitor.Instance.Pop();
        }

        public override void Undo()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineItem:Undo()"));
            // Read from the redefined item, because that is the item present in the palette at
            // this point.
            bool isExpanded = ExpandedInTLP(mRedefinedItem);

            if (mRedefinedItem != null)
            {
                // The redefined item leaves the processor and its database changes are rolled back
                // before the original returns.
                TakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mRedefinedItem);
                TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.RollbackRedefinedItem(mRedefinedItem);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(mRedefinedItem));

            }
            if (mOriginalItem != null)
            {
                IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
                list.Add(mOriginalItem);
                // Sets each markup held by the original item's children back to point at the child
                // object that holds it.
                SetTakeoffObjectToMarkup(list);
                // Non-empty only when PrepareRedefine renamed the original item. The name is
                // emptied once restored, so it is applied at most once.
                if (!string.IsNullOrEmpty(mOriginalItemName))
                {
                    mOriginalItem.WBS = mOriginalItemName;
                    mOriginalItemName = string.Empty;
                }
                // Passing true makes both helpers copy formulas, units and overrides back from the
                // mOldComponents snapshots instead of clearing them. It also points references and
                // ownership at the original item again.
                ResetComponentsToAssembly(mOriginalItem, true);
                ReassignComponents(mOriginalItem, true);

                // The original item still has its Parent from before the swap, so it goes back to
                // the same place in the tree.
                EntityProcessor.AddEntity(mOriginalItem.Parent, mOriginalItem);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(mOriginalItem));

                List<ITakeoffEntity> compList = new List<ITakeoffEntity>();
                foreach (ITakeoffComponent comp in mDoDeletedComponent)
                {
                    if (!compList.Contains(comp.Owner))
                    {
                        compList.Add(comp.Owner);
                    }
                }
                base.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(compList));
            }



            IList<ITakeoffEntity> manualEntities = new List<ITakeoffEntity>();

            if (mManualObjects.Count > 0)
            {
                Dictionary<ITakeoffEntity, ITakeoffEntity> dic = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
                foreach (KeyValuePair<ITakeoffEntity, string> kvp in mManualObjects)
                {
                    ITakeoffEntity item = kvp.Key;
                    string oldName = kvp.Value;
                    // Only children whose WBS changed on the way out are renamed and stored. For
                    // example, a child saved as name A and given a different name B by
                    // GetNameForChild is set back to A and gets a WBSModify event. A child whose
                    // name was kept is moved without any rename.
                    if (!string.Equals(item.WBS, oldName))
                    {
                        item.WBS = oldName;
                        item.StoreInDatabase();
                        manualEntities.Add(item);
                    }
                    // Records each child's current parent, the uncategorized item, before the
                    // move. This map is the previous-parent map in the MoveEntity event.
                    dic.Add(item, item.Parent);
                    EntityProcessor.MoveEntity(item, mOriginalItem);
                    TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.MoveEntity(item, mOriginalItem);
                }

                if (mManualObjects.Count > 0)
                {
                    mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity", new MoveEntityEventArgs(new List<ITakeoffEntity>(mManualObjects.Keys), mOriginalItem, dic));
                }
            }
            foreach (ITakeoffObject obj in manualEntities)
            {
                List<ITakeoffEntity> ent = new List<ITakeoffEntity>();
                ent.Add(obj);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("WBSModify", new WBSModifyEventArgs(ent, obj.WBS));
            }

            // The uncategorized items this command created are deleted only after the manual
            // children have been moved out of them. An uncategorized item that already existed is
            // not in this list and stays in place.
            if (mUncategorizedEntities.Count > 0)
            {
                TakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mUncategorizedEntities);
                TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(mUncategorizedEntities);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(mUncategorizedEntities));
            }
            

           
            if ((mOriginalItem != null) && isExpanded)
            {
                SendExpandedInformation(mOriginalItem);
            }
            if (!(mOriginalItem.Type == TakeoffEntityType.Linear && mRedefinedItem.Type == TakeoffEntityType.Area)
                && !(mOriginalItem.Type == TakeoffEntityType.Area && mRedefinedItem.Type == TakeoffEntityType.Linear))
            {
                UpdateCanvasMeasurementCommand UpdateCanvasMeasurementCommand = new UpdateCanvasMeasurementCommand(TakeoffInstance, mOriginalItem);
                UpdateCanvasMeasurementCommand.Execute();
            }
            UpdateLastModifiedTime(mOriginalItem, System.DateTime.Now);
            // Undo leaves the original item selected, and Redo leaves the redefined item selected.
            TakeoffInstance.TakeoffCore.SelectionSet.Select(mOriginalItem);
            MetricMonitor.Instance.Pop();
        }

        public override void Redo()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("RedefineItem:Redo()"));
            bool isExpanded = ExpandedInTLP(mOriginalItem);

            // The uncategorized items are re-added first, so the manual children below have a
            // target to move into.
            if (mUncategorizedEntities.Count > 0)
            {
                foreach (ITakeoffEntity ite in mUncategorizedEntities)
                {
                    EntityProcessor.AddEntity(ite.Parent, ite);
                    mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(ite));
                }
            }

            IList<ITakeoffEntity> manualEntities = new List<ITakeoffEntity>();

            if (mManualObjects.Count > 0)
            {
                Dictionary<ITakeoffEntity, ITakeoffEntity> dic = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
                foreach (KeyValuePair<ITakeoffEntity, string> kvp in mManualObjects)
                {
                    ITakeoffEntity item = kvp.Key;
                    // Names are recomputed against the uncategorized item instead of being reused
                    // from the first run. A child is modified in the database and gets a WBSModify
                    // event only if its name actually changes.
                    string newName = EntityProcessor.GetNameForChild(item.WBS, mUncategorizedItem);
                    if (!string.Equals(newName, item.WBS))
                    {
                        item.WBS = newName;
                        item.ModifyInDatabase();
                        manualEntities.Add(item);
                    }
                    dic.Add(item, item.Parent);
                    EntityProcessor.MoveEntity(item, mUncategorizedItem);
                    TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.MoveEntity(item, mUncategorizedItem);
                }
                // Unlike the Undo path, this event is sent whenever there was any manual child,
                // and the map holds each child's parent before the move, which is the original
                // item.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity", new MoveEntityEventArgs(new List<ITakeoffEntity>(mManualObjects.Keys), mUncategorizedItem, dic));
            }
            foreach (ITakeoffObject obj in manualEntities)
            {
                List<ITakeoffEntity> ent = new List<ITakeoffEntity>();
                ent.Add(obj);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("WBSModify", new WBSModifyEventArgs(ent, obj.WBS));
            }

            

            if (mOriginalItem != null)
            {
                // The original item is taken out of the processor and its database state rolled
                // back before the redefined item is added again.
                TakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mOriginalItem);
                TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.RollbackRedefinedItem(mOriginalItem);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(mOriginalItem));
                
            }

            if (mRedefinedItem != null)
            {

                // Builds the created uncategorized items plus the redefined item, without
                // duplicates, so every child markup under them is repointed to its holder.
                IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
                if (mUncategorizedEntities != null)
                {
                    foreach (ITakeoffEntity entity in mUncategorizedEntities)
                    {
                        if (!list.Contains(entity))
                        {
                            list.Add(entity);
                        }
                    }
                }
                if (!list.Contains(mRedefinedItem))
                {
                    list.Add(mRedefinedItem);
                }
                SetTakeoffObjectToMarkup(list);

                // Passing false clears each component's formulas, units and overrides before it is
                // bound to the redefined item. These are the same clears Redefine applies, though
                // here the calls run in the reverse order.
                ResetComponentsToAssembly(mRedefinedItem, false);
                ReassignComponents(mRedefinedItem, false);
                
                IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(mRedefinedItem);
                // The redefined item is added back through EntityUtil.AddEntities, not through
                // EntityProcessor.AddEntity as in Redefine.
                EntityUtil.AddEntities(entityList, null, base.TakeoffInstance, true);

                List<ITakeoffEntity> compList = new List<ITakeoffEntity>();
                foreach (ITakeoffComponent comp in mDoDeletedComponent)
                {
                    if (!compList.Contains(comp.Owner))
                    {
                        compList.Add(comp.Owner);
                    }
                }
                base.TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(compList));

                if (isExpanded)
                {
                    SendExpandedInformation(mRedefinedItem);
                }
            }

            if (!(mOriginalItem.Type == TakeoffEntityType.Linear && mRedefinedItem.Type == TakeoffEntityType.Area)
                && !(mOriginalItem.Type == TakeoffEntityType.Area && mRedefinedItem.Type == TakeoffEntityType.Linear))
            {
                UpdateCanvasMeasurementCommand UpdateCanvasMeasurementCommand = new UpdateCanvasMeasurementCommand(TakeoffInstance, mRedefinedItem);
                UpdateCanvasMeasurementCommand.Execute();
            }

            UpdateLastModifiedTime(mRedefinedItem, System.DateTime.Now);
            // The uncategorized items created by the command are timestamped as well, because they
            // exist again after Redo.
            UpdateLastModifiedTime(mUncategorizedEntities, System.DateTime.Now);
            TakeoffInstance.TakeoffCore.SelectionSet.Select(mRedefinedItem);
            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Returns false when there is no form or no TakeoffListPalette. In that case no
        /// EntityExpanded event is sent later.
        /// </summary>
        private bool ExpandedInTLP(ITakeoffEntity entity)
        {
            if (mTakeoffInstance.TakeoffForm != null && mTakeoffInstance.TakeoffForm.TakeoffListPalette != null
                 && mTakeoffInstance.TakeoffForm.TakeoffListPalette.IsExpanded(entity))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Raises EntityExpanded for the entity, so listeners can show it expanded after the swap.
        /// </summary>
        private void SendExpandedInformation(ITakeoffEntity entity)
        {
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntityExpanded", new EntityExpandedEventArgs(entity));
        }

        private void PrepareRedefine()
        {
            // An item with no children needs no parking. mUncategorizedItem stays null and no
            // events are sent.
            if (mOriginalItem.Count <= 0)
            {
                return;
            }
            // Only children that are not auto-takeoff are recorded, along with their current WBS,
            // for restoring on Undo.
            foreach (ITakeoffObject child in mOriginalItem.Children)
            {
                if (!child.IsAutoTakeoff)
                {
                    mManualObjects.Add(child, child.WBS);
                }
            }
            // If every child is auto-takeoff, no uncategorized item is looked up or created.
            if (mManualObjects.Count <= 0)
            {
                return;
            }

            mUncategorizedItem = EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(mOriginalItem.Type);

            string uncategorizedItemName = UncategorizedEntityNames.GetUncategorizedItemName(mOriginalItem.Type);
            // There are three cases. If none exists, a new uncategorized item is created. If the
            // original item is itself the uncategorized item, a fresh one is created because the
            // original is being replaced, and the original is renamed by GetNameForChild against
            // the new item's parent, with its old name saved. Otherwise the existing item is
            // reused.
            if (mUncategorizedItem == null)
            {
                CreateUncategorizedItem(uncategorizedItemName);
            }
            else if (mUncategorizedItem == mOriginalItem)
            {
                CreateUncategorizedItem(uncategorizedItemName);
                mOriginalItemName = mOriginalItem.WBS;
                mOriginalItem.WBS = EntityProcessor.GetNameForChild(mOriginalItem.WBS, mUncategorizedItem.Parent);
            }
           
            // The CreateEntity event for new uncategorized items is sent before children are moved
            // into them, so the MoveEntity event refers to an entity listeners already know.
            if (mUncategorizedEntities.Count > 0)
            {
                TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(mUncategorizedEntities));
            }

            IList<ITakeoffEntity> list = new List<ITakeoffEntity>();
            Dictionary<ITakeoffEntity, ITakeoffEntity> dic = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            // Each manual child is renamed if GetNameForChild gives a different name under the
            // target, then moved in both the processor and the database. dic maps the child to its
            // former parent, the original item.
            foreach (ITakeoffObject child in mManualObjects.Keys)
            {
                string newName = EntityProcessor.GetNameForChild(child.WBS, mUncategorizedItem);
                if (!string.Equals(newName, child.WBS))
                {
                    child.WBS = newName;
                    child.ModifyInDatabase();
                    list.Add(child);
                }
                EntityProcessor.MoveEntity(child, mUncategorizedItem);
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.MoveEntity(child, mUncategorizedItem);
                dic.Add(child, mOriginalItem);
            }
            // One MoveEntity event covers all the manual children, then each renamed child gets
            // its own WBSModify event carrying its new name.
            TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity", new MoveEntityEventArgs(new List<ITakeoffEntity>(mManualObjects.Keys), mUncategorizedItem, dic));
            foreach (ITakeoffObject obj in list)
            {
                List<ITakeoffEntity> ent = new List<ITakeoffEntity>();
                ent.Add(obj);
                TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("WBSModify", new WBSModifyEventArgs(ent, obj.WBS));
            }
        }

        private void CreateUncategorizedItem(string name)
        {
            // The item is built with the original's type, added directly under the root, stored,
            // and recorded for deletion on Undo and re-adding on Redo.
            mUncategorizedItem = TakeoffEntityBuilder.CreateUncategorizedTakeoffItem(TakeoffInstance,mOriginalItem.Type);
            EntityProcessor.AddEntity(RootEntity, mUncategorizedItem);
            mUncategorizedItem.StoreInDatabase();
            if (!mUncategorizedEntities.Contains(RootEntity))
            {
                mUncategorizedEntities.Add(mUncategorizedItem);
            }

        }

        /// <summary>
        /// The root of the active project's entity tree, under which new uncategorized items are
        /// placed.
        /// </summary>
        private ITakeoffEntity RootEntity
        {
            get { return TakeoffInstance.ActiveProject.EntityProcessor.RootEntity; }
        }
       
        private void Redefine(ITakeoffItem takeoffItem,bool isAutoMapping)
        {
            // With no redefined item, the swap is skipped and the original item stays in place.
            if (mRedefinedItem == null)
            {
                return;
            }
            // The redefined item takes over the original's path and ID before anything is removed.
            mRedefinedItem.AutoTakeoffPath = takeoffItem.AutoTakeoffPath;
            mRedefinedItem.ID = takeoffItem.ID;

            // Assigned items are copied only when the original has some. For example, an original
            // with 2 assigned items replaces the redefined list with those 2, while an original
            // with none leaves the redefined item's own list as it was.
            if (takeoffItem.AssignedItem.Count > 0)
            {
                mRedefinedItem.AssignedItem.Clear();
                foreach (ITakeoffItem item in takeoffItem.AssignedItem)
                {
                    mRedefinedItem.AssignedItem.Add(item);
                }
            }

            mRedefinedItem.Quantity2.Formula = takeoffItem.Quantity2.Formula;
            mRedefinedItem.Quantity2.UpdateUOM(takeoffItem.Quantity2.UomAbbreviation);

            // Maps each auto-takeoff child to the redefined item's type. This is used both to
            // fetch mappable properties and to drive RedefineObject below.
            IDictionary<ITakeoffObject, TakeoffEntityType> dic = new Dictionary<ITakeoffObject, TakeoffEntityType>();
            ITakeoffObject child = null;
            foreach(ITakeoffEntity entity in takeoffItem.Children)
            {
                child = entity as ITakeoffObject;
                if(child.IsAutoTakeoff)
                {
                    dic.Add(child,mRedefinedItem.Type);
                }
            }

            ITakeoffEntityDBHelper helper = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
            // Mappable properties are read before the original is removed and its database row is
            // prepared, while the children are still attached to the original.
            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> mappableProperties = helper.GetMappableObjectProperties(dic);


            if (takeoffItem != null)
            {
                // Components referencing the original are captured with a snapshot before any of
                // them is cleared, so Undo can restore their settings.
                foreach (ITakeoffComponent comp in TakeoffInstance.ActiveProject.EntityProcessor.GetCompnents(takeoffItem))
                {
                    mDoDeletedComponent.Add(comp);
                    if (!mOldComponents.ContainsKey(comp))
                    {
                        ITakeoffComponent c = comp.Clone(true) as ITakeoffComponent;
                        if (c != null)
                        {
                            mOldComponents.Add(comp, c);
                        }
                    }
                }
            }

            // Components of the original item's own assembly get the same capture.
            if (takeoffItem.Assembly != null && takeoffItem.Assembly.ComponentCount > 0)
            {
                foreach (ITakeoffComponent comp in takeoffItem.Assembly.Components)
                {
                    mOwnComponents.Add(comp);
                    if (!mOldComponents.ContainsKey(comp))
                    {
                        ITakeoffComponent c = comp.Clone(true) as ITakeoffComponent;
                        if (c != null)
                        {
                            mOldComponents.Add(comp, c);
                        }
                    }
                }
            }

            // The removal happens before the database prepare step and the child redefinition, so
            // the processor no longer holds the original item while its children are moved over.
            EntityProcessor.RemoveEntity(takeoffItem);

            if(!mIsAutoMapping)
            {
                // PreGetObjectProperties and ClearPreObjectProperties bracket the RedefineObject
                // loop, and both are called only when not auto-mapping.
                mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.PreGetObjectProperties(new List<ITakeoffObject>(dic.Keys));
            }
            helper.ResolveDB_PrepareRedefineItem(takeoffItem);

            foreach (ITakeoffObject takeoffObject in dic.Keys)
            {                
                mRedefinedItem.RedefineObject(takeoffObject, mappableProperties[takeoffObject]);
            }

            if (!mIsAutoMapping)
            {
                mTakeoffInstance.TakeoffCore.TakeoffItemTypeHistory.ClearPreObjectProperties();
            }
            // Remaining properties are copied, and the database ID is shared with the original
            // item before the post-redefine database step.
            mRedefinedItem.CopyPropertyFrom(takeoffItem);
            mRedefinedItem.DatabaseID = takeoffItem.DatabaseID;

            // The redefined item goes under the original's parent, in the original item's place.
            EntityProcessor.AddEntity(takeoffItem.Parent, mRedefinedItem);

            // With isUndo false, own-assembly components are cleared and moved to the redefined
            // item, and referencing components are cleared and repointed to it.
            ReassignComponents(mRedefinedItem, false);

            ResetComponentsToAssembly(mRedefinedItem, false);

            // This post-redefine database step runs after the item and its components are in their
            // final place.
            TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.ResolveDB_PostRedefineItem(mRedefinedItem);
        }

        /// <summary>
        /// Does nothing when there are no own components; no assembly is created and no event is
        /// sent. Otherwise it creates an assembly if needed, and then for each component restores
        /// the snapshot (undo) or clears it. It then sets Owner to the new item, adds the component
        /// to the assembly and refreshes the component map, and finally sends one UpdateComponent
        /// event.
        /// </summary>
        private void ReassignComponents(ITakeoffItem newItem, bool isUndo)
        {
            if ((mOwnComponents != null) && (mOwnComponents.Count > 0))
            {
                if (newItem.Assembly == null)
                {
                    newItem.Assembly = EntityProcessor.CreateAssembly();
                }
                foreach (ITakeoffComponent comp in mOwnComponents)
                {
                    if (isUndo)
                    {
                        ResetComponent(comp);
                    }
                    else
                    {
                        ClearComponent(comp);
                    }
                    comp.Owner = newItem;
                    newItem.Assembly.AddComponent(comp);
                    EntityProcessor.FillTakeoffComponentMap(comp);
                }
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("UpdateComponent", new UpdateComponentEventArgs(newItem));
            }
        }


        /// <summary>
        /// Restores or clears each component that referenced the original, and points its Reference
        /// at the new item. It re-adds the component to its owner's assembly, creating that
        /// assembly if missing. A component with no owner only has its reference and map entry
        /// updated.
        /// </summary>
        private void ResetComponentsToAssembly(ITakeoffItem newItem, bool isUndo)
        {
            if ((mDoDeletedComponent != null) && (mDoDeletedComponent.Count > 0))
            {
                foreach (ITakeoffComponent comp in mDoDeletedComponent)
                {
                    if (isUndo)
                    {
                        ResetComponent(comp);
                    }
                    else
                    {
                        ClearComponent(comp);
                    }
                    comp.Reference = newItem;
                    if (comp.Owner != null)
                    {
                        if (comp.Owner.Assembly == null)
                        {
                            comp.Owner.Assembly = EntityProcessor.CreateAssembly();
                        }
                        comp.Owner.Assembly.AddComponent(comp);
                    }
                    EntityProcessor.FillTakeoffComponentMap(comp);
                }

            }
        }


        /// <summary>
        /// Empties both quantities' default formulas, overrides and units, clears the override
        /// values of time and the four cost fields, and writes the component to the database. A
        /// null component is ignored.
        /// </summary>
        private void ClearComponent(ITakeoffComponent comp)
        {
            if (comp != null)
            {
                comp.Quantity1.DefaultFormula = string.Empty;
                comp.Quantity1.ClearOverrideFormula();
                comp.Quantity1.UpdateUOM(string.Empty);

                comp.Quantity2.DefaultFormula = string.Empty;
                comp.Quantity2.ClearOverrideFormula();
                comp.Quantity2.UpdateUOM(string.Empty);

                comp.Time.ClearOverrideValue();
                comp.MaterialCost.ClearOverrideValue();
                comp.LaborCost.ClearOverrideValue();
                comp.SubcontractorCost.ClearOverrideValue();
                comp.EquipmentCost.ClearOverrideValue();

                comp.ModifyInDatabase();
            }
        }

        /// <summary>
        /// Copies values back from the snapshot taken in Redefine. Default formulas and units are
        /// always restored, but override formulas and values only where the snapshot had one. A
        /// component without a snapshot is left untouched and is not written.
        /// </summary>
        private void ResetComponent(ITakeoffComponent comp)
        {
            if (comp != null)
            {
                ITakeoffComponent c = null;
                if (mOldComponents.TryGetValue(comp, out c))
                {
                    comp.Quantity1.DefaultFormula = c.Quantity1.DefaultFormula;
                    if (c.Quantity1.IsOverridden)
                    {
                        comp.Quantity1.OveriddenFormula = c.Quantity1.OveriddenFormula;
                    }
                    comp.Quantity1.UpdateUOM(c.Quantity1.UomAbbreviation);

                    comp.Quantity2.DefaultFormula = c.Quantity2.DefaultFormula;
                    if (c.Quantity2.IsOverridden)
                    {
                        comp.Quantity2.OveriddenFormula = c.Quantity2.OveriddenFormula;
                    }
                    comp.Quantity2.UpdateUOM(c.Quantity2.UomAbbreviation);


                    if (c.Time.IsOverridden)
                    {
                        comp.Time.OverrideValue = c.Time.OverrideValue;
                    }
                    if (c.LaborCost.IsOverridden)
                    {
                        comp.LaborCost.OverrideValue = c.LaborCost.OverrideValue;
                    }
                    if (c.MaterialCost.IsOverridden)
                    {
                        comp.MaterialCost.OverrideValue = c.MaterialCost.OverrideValue;
                    }
                    if (c.SubcontractorCost.IsOverridden)
                    {
                        comp.SubcontractorCost.OverrideValue = c.SubcontractorCost.OverrideValue;
                    }
                    if (c.EquipmentCost.IsOverridden)
                    {
                        comp.EquipmentCost.OverrideValue = c.EquipmentCost.OverrideValue;
                    }
                    comp.ModifyInDatabase();
                }
            }
        }

        /// <summary>
        /// For every entity that is an ITakeoffItem, each child's markups get their TakeoffObject
        /// set to that child. Non-item entities and children with a null markup list are skipped.
        /// </summary>
        private void SetTakeoffObjectToMarkup(IList<ITakeoffEntity> takeoffEntityList)
        {
            foreach (ITakeoffEntity item in takeoffEntityList)
            {
                ITakeoffItem takeoffItem = item as ITakeoffItem;
                if (takeoffItem != null)
                {
                    foreach (ITakeoffObject takeoffObject in takeoffItem.Children)
                    {
                        if (takeoffObject != null && takeoffObject.MarkupInstanceBrokerList != null)
                        {
                            foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                            {
                                markup.TakeoffObject = takeoffObject;
                            }
                        }
                    }
                }
            }
        }
    }
}
