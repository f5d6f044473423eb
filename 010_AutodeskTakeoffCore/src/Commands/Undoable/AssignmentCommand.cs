/*
 * Undoable command that gives one or more target items a copy of everything under one or more
 * source items. DoExecute clones each source item's direct children once per target and attaches
 * the clones each target accepts, redefining auto-takeoff objects of another type. Clones a target
 * rejects go under per-type uncategorized items. It then deletes the source markups, duplicates
 * the clones' markups, marks the sources EmptyByAssignment, links targets to sources and pushes
 * each moved object's old parent onto its assignment history. Undo reverses these steps from the
 * lists, flags and parent map that DoExecute fills, so it depends on an earlier DoExecute on the
 * same instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Holds the state Undo needs: where each clone went, which uncategorized items this run
    /// created, which markups were copied and each moved object's previous parent. DoExecute
    /// rebuilds all of it through ClearData, so running the same instance again does not stack
    /// state.
    /// </summary>
    [DataOperation]
    class AssignmentCommand : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Per target item, the clones it accepted; after redefinition an entry holds the redefined
        /// object in place of the clone, so Undo deletes the redefined object rather than the
        /// discarded clone.
        /// </summary>
        private Dictionary<ITakeoffItem, List<ITakeoffEntity>> mAssignedObjects
            = new Dictionary<ITakeoffItem,List<ITakeoffEntity>>();
        /// <summary>
        /// Clones a target rejected through CanAddChild, split by entity type; they end up as
        /// children of the matching uncategorized item.
        /// </summary>
        private List<ITakeoffEntity> mUncategorizedLinearObjects = new List<ITakeoffEntity>();
        private List<ITakeoffEntity> mUncategorizedAreaObjects = new List<ITakeoffEntity>();
        private List<ITakeoffEntity> mUncategorizedCountObjects = new List<ITakeoffEntity>();

        IList<ITakeoffItem> mAssginSource;
        IList<ITakeoffItem> mAssignTarget;
        /// <summary>
        /// Markups not on a model section, gathered once in the constructor from the source items
        /// and all their descendants; ClearData leaves this list alone because the delete command
        /// is built from it.
        /// </summary>
        IList<Markup> mSoruceMarkups = new List<Markup>();
        /// <summary>
        /// Markups of the clones, rebuilt on each execute; DoExecute duplicates their geometry and
        /// Undo deletes it again.
        /// </summary>
        IList<Markup> mAssignedMarkups = new List<Markup>();
        /// <summary>
        /// Null when the sources carried no qualifying markups, which is why every use checks for
        /// null.
        /// </summary>
        private DeleteTakeoffGeomCommand mDeleteGeomCmd;

        /// <summary>
        /// True only when this run built a new uncategorized item instead of reusing an existing
        /// one; Undo deletes the uncategorized item of a type only when its flag is set, so items
        /// that already existed survive.
        /// </summary>
        private bool mUncategorizedAreaCreated;
        private bool mUncategorizedLinearCreated;
        private bool mUncategorizedCountCreated;
        /// <summary>
        /// When false, AssignmentManager records are neither added nor removed, while the
        /// AssignedItem links are still changed and stored.
        /// </summary>
        private bool mUpdateAssignmentInTemplateFile;
        /// <summary>
        /// Maps each object placed under a target, or the redefined object replacing it, to its
        /// parent before the move; that parent's DatabaseID is pushed onto the key's
        /// AssignmentHistory, and Undo pops one entry per key.
        /// </summary>
        private Dictionary<ITakeoffObject, ITakeoffEntity> mAssignedObjectsToOldParentDic = new Dictionary<ITakeoffObject, ITakeoffEntity>();

        /// <summary>
        /// Markups are collected here at construction, so markups added to the sources after that
        /// are not deleted by this command.
        /// </summary>
        public AssignmentCommand(ITakeoffInstance takeoffInstance, IList<ITakeoffItem> assignTarget, IList<ITakeoffItem> source, bool updateAssignmentInTemplateFile)
            :base(takeoffInstance, false, true, false)
        {
            mAssignTarget = assignTarget;
            mAssginSource = source;
            mUpdateAssignmentInTemplateFile = updateAssignmentInTemplateFile;
            foreach (ITakeoffItem item in mAssginSource)
            {
                GetMarkups(item, mSoruceMarkups);
            }

            if (mSoruceMarkups.Count > 0)
            {
                mDeleteGeomCmd = new DeleteTakeoffGeomCommand
                    (mSoruceMarkups, takeoffInstance.TakeoffCore.GeometryProcessor);
            }
        }

        /// <summary>
        /// Defaults to updating the assignment records in the template file.
        /// </summary>
        public AssignmentCommand(ITakeoffInstance takeoffInstance, IList<ITakeoffItem> assignTarget, IList<ITakeoffItem> source)
            : this(takeoffInstance, assignTarget, source, true)
        {
        }

        /// <summary>
        /// Assignment state, links and history are reverted and stored first, while the clones
        /// still exist; the clones, then the geometry and then the notifications follow.
        /// </summary>
        public override void Undo()
        {
            SetItemAssignmentState(false);
            RemoveAssignedItem();
            RemoveAssignHistory();

            if (mUncategorizedAreaObjects.Count != 0)
            {
                RemoveEntity(mUncategorizedAreaObjects);
            }
            if (mUncategorizedCountObjects.Count != 0)
            {
                RemoveEntity(mUncategorizedCountObjects);
            }
            if (mUncategorizedLinearObjects.Count != 0)
            {
                RemoveEntity(mUncategorizedLinearObjects);
            }

            foreach (KeyValuePair<ITakeoffItem, List<ITakeoffEntity>> pair in mAssignedObjects)
            {
                RemoveEntity(pair.Value);
            }

            // Uncategorized items are looked up again from the manager instead of kept from
            // DoExecute, and only for types whose created flag is set.
            IList<ITakeoffEntity> toRemoves = new List<ITakeoffEntity>();

            InitRemoveEntityList(mUncategorizedAreaCreated, TakeoffEntityType.Area, toRemoves);
            InitRemoveEntityList(mUncategorizedLinearCreated, TakeoffEntityType.Linear, toRemoves);
            InitRemoveEntityList(mUncategorizedCountCreated, TakeoffEntityType.Count, toRemoves);

            RemoveEntity(toRemoves);

            // Restores the source markups that DoExecute deleted.
            if (mDeleteGeomCmd != null)
            {
                mDeleteGeomCmd.Undo();
            }

            if (mAssignedMarkups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.DeleteGeometryData(mAssignedMarkups, true);
            }

            // changedEntities gets only the source items, while updateEntities also gets their
            // current children and, below, the targets, so all of them get their modified time
            // stamped together.
            IList<ITakeoffEntity> changedEntities = new List<ITakeoffEntity>();
            List<ITakeoffEntity> updateEntities = new List<ITakeoffEntity>();
            foreach (ITakeoffItem item in mAssginSource)
            {
                changedEntities.Add(item);
                updateEntities.Add(item);
                foreach (ITakeoffEntity entity in item.Children)
                {
                    updateEntities.Add(entity);
                }
            }
            if (changedEntities.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntitiesChangedEventArgs>(
                    "EntityChanged", new EntitiesChangedEventArgs(changedEntities));
            }

            foreach (ITakeoffItem item in mAssignTarget)
            {
                updateEntities.Add(item);
            }
            UpdateLastModifiedTime(updateEntities, DateTime.Now);

            // The event args take IList<ITakeoffEntity>, hence the converted copies of both item
            // lists.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityUnassignedEventArgs>(
                "EntitiesUnassigned", new EntityUnassignedEventArgs(ItemList2EntityList(), TargetItemList2EntityList()));
        }

        /// <summary>
        /// Example: two targets and one source with three children produce six clones, three per
        /// target, because cloning happens inside the target loop.
        /// </summary>
        public override void DoExecute()
        {
            // Resets the previous run's state, so running again does not throw on duplicate keys
            // in mAssignedObjects or mAssignedObjectsToOldParentDic.
            ClearData();

            // Uncategorized parents, fetched or created lazily at most once per type in this run;
            // autoEntity is the area one.
            ITakeoffEntity autoEntity = null;
            ITakeoffEntity countEntity = null;
            ITakeoffEntity linearEntity = null;
            IList<ITakeoffEntity> changedEntities = new List<ITakeoffEntity>();
            IList<ITakeoffEntity> updateEntities = new List<ITakeoffEntity>();


            foreach (ITakeoffItem target in mAssignTarget)
            {
                changedEntities.Add(target);
                // Dictionary.Add throws ArgumentException if the same target appears twice in
                // mAssignTarget.
                mAssignedObjects.Add(target, new List<ITakeoffEntity>());
                updateEntities.Add(target);
                foreach (ITakeoffItem source in mAssginSource)
                {
                    // A source is added once per target, so updateEntities can hold duplicates.
                    updateEntities.Add(source);

                    List<ITakeoffEntity> sourceEntites = CloneChildren(source);//clone all

                    foreach (ITakeoffEntity entity in sourceEntites)
                    {
                        // Collected before the accept test, so markups of rejected clones are
                        // duplicated too.
                        GetMarkups(entity, mAssignedMarkups);
                        if (target.CanAddChild(entity))
                        {
                            mAssignedObjects[target].Add(entity);
                        }
                        else
                        {
                            // Only Count, Linear and Area have a case; a rejected clone of any
                            // other type goes into no list and is never attached, only into
                            // updateEntities.
                            switch (entity.Type)
                            {
                                case TakeoffEntityType.Count:
                                    if (countEntity == null)
                                    {
                                        // Reuses an existing uncategorized item of this type or
                                        // builds one; a built one is attached only after the
                                        // loops.
                                        SetUncategorizedEntity(ref countEntity,
                                            TakeoffEntityType.Count, ref mUncategorizedCountCreated);
                                    }
                                    mUncategorizedCountObjects.Add(entity);
                                    break;
                                case TakeoffEntityType.Linear:
                                    if (linearEntity == null)
                                    {
                                        SetUncategorizedEntity(ref linearEntity,
                                            TakeoffEntityType.Linear, ref mUncategorizedLinearCreated);
                                    }
                                    mUncategorizedLinearObjects.Add(entity);
                                    break;
                                case TakeoffEntityType.Area:
                                    if (autoEntity == null)
                                    {
                                        SetUncategorizedEntity(ref autoEntity,
                                            TakeoffEntityType.Area, ref mUncategorizedAreaCreated);
                                    }
                                    mUncategorizedAreaObjects.Add(entity);
                                    break;
                            }
                            updateEntities.Add(entity);
                        }
                    }
                }
            }
            // New uncategorized items go under the root before their children are added below, so
            // those children get a parent already in the tree.
            if (mUncategorizedAreaCreated)
            {
                AddEntity(base.EntityProcessor.RootEntity, autoEntity);
                updateEntities.Add(autoEntity);
            }
            if (mUncategorizedLinearCreated)
            {
                AddEntity(base.EntityProcessor.RootEntity, linearEntity);
                updateEntities.Add(linearEntity);
            }
            if (mUncategorizedCountCreated)
            {
                AddEntity(base.EntityProcessor.RootEntity, countEntity);
                updateEntities.Add(countEntity);
            }

            // Second pass per target: auto-takeoff clones of a different type are redefined into
            // the target's type, and all other clones are attached directly.
            foreach (KeyValuePair<ITakeoffItem, List<ITakeoffEntity>> pair in mAssignedObjects)
            {
                Dictionary<ITakeoffEntity, ITakeoffEntity> oldNewDic = new Dictionary<ITakeoffEntity,ITakeoffEntity>();
                foreach (ITakeoffEntity entity in pair.Value)
                {
                    // Example: a Linear auto-takeoff clone under an Area target takes the redefine
                    // branch, while a Linear clone that is not auto-takeoff is attached as it is.
                    if (entity.Type != pair.Key.Type && entity.IsAutoTakeoff)
                    {
                        ITakeoffEntityDBHelper dbHelper =
                            base.TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;

                        // Fetched even when the cast below yields null; for an entity that is not
                        // an object the result goes unused.
                        IList<InstanceDwfProperty> templateProperties =
                            dbHelper.GetMappableObjectProperties(entity as ITakeoffObject);
                        ITakeoffObject oldObject = entity as ITakeoffObject;
                        if (oldObject != null)
                        {
                            ITakeoffObject newObject = null;

                            // WBS is reset against the target before RedefineObject; the redefined
                            // object is then stored with its children, but it is not passed to
                            // AddEntity here.
                            ResetObjectName(pair.Key, entity);
                            // When RedefineObject returns false, nothing is recorded and the clone
                            // stays in the target's list without being attached.
                            if (pair.Key.RedefineObject(oldObject, templateProperties, out newObject))
                            {
                                updateEntities.Add(newObject);

                                StoreTakeoffEntities(newObject);
                                oldNewDic.Add(entity, newObject);
                                // The history key is the new object, but the old parent is read
                                // from the clone.
                                mAssignedObjectsToOldParentDic.Add(newObject, oldObject.Parent);
                            }
                        }

                    }
                    else
                    {
                        // The parent is read before AddEntity attaches the clone under the target;
                        // a clone that is not an ITakeoffObject gives a null key, and
                        // Dictionary.Add throws ArgumentNullException for it.
                        mAssignedObjectsToOldParentDic.Add(entity as ITakeoffObject, entity.Parent);

                        updateEntities.Add(entity);
                        AddEntity(pair.Key, entity);
                    }
                }

                // The swaps run after the loop over pair.Value because setting a List element
                // while it is being enumerated makes the enumerator throw
                // InvalidOperationException.
                foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> pair1 in oldNewDic)
                {
                    int index = pair.Value.IndexOf(pair1.Key);
                    if (index != -1)
                    {
                        // The discarded clone is removed from the entity processor, so only the
                        // redefined object remains.
                        base.EntityProcessor.RemoveEntity(pair1.Key);
                        pair.Value[index] = pair1.Value;
                    }
                }
            }

            // Each batch is added with one CreateEntity event; an uncategorized item joins
            // changedEntities only when it received clones.
            if (mUncategorizedAreaObjects.Count != 0)
            {
                AddEntity(autoEntity, mUncategorizedAreaObjects);
                changedEntities.Add(autoEntity);
            }
            if (mUncategorizedCountObjects.Count != 0)
            {
                AddEntity(countEntity, mUncategorizedCountObjects);
                changedEntities.Add(countEntity);
            }
            if (mUncategorizedLinearObjects.Count != 0)
            {
                AddEntity(linearEntity, mUncategorizedLinearObjects);
                changedEntities.Add(linearEntity);
            }

            // Deletes the source markups gathered in the constructor.
            if (mDeleteGeomCmd != null)
            {
                ((ACommand)mDeleteGeomCmd).Execute();
            }

            if (mAssignedMarkups.Count > 0)
            {
                // Creates geometry for the clones' markups.
                mTakeoffInstance.TakeoffCore.GeometryProcessor.DuplicateGeometryData(mAssignedMarkups, false);
            }
            if (changedEntities.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntitiesChangedEventArgs>(
                    "EntityChanged", new EntitiesChangedEventArgs(changedEntities));
            }
            // These three steps store their changes through StoreTakeoffEntities; Undo runs their
            // counterparts in the same order.
            SetItemAssignmentState(true);
            AddAssignedItem();
            AddAssignedHistory();

            UpdateLastModifiedTime(updateEntities, DateTime.Now);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityAssignedEventArgs>(
                "EntitiesAssigned", new EntityAssignedEventArgs(ItemList2EntityList(), TargetItemList2EntityList()));

        }

        /// <summary>
        /// Recomputes the child's WBS for the given parent through the active project's entity
        /// processor; it runs before every attach and redefine.
        /// </summary>
        private void ResetObjectName(ITakeoffEntity parent, ITakeoffEntity takeoffObject)
        {
            base.TakeoffInstance.ActiveProject.EntityProcessor.ResetWBSForChild(takeoffObject, parent);
        }

        private List<ITakeoffEntity> Enumerable2List(IEnumerable<ITakeoffEntity> enumerable)
        {
            List<ITakeoffEntity> list = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity t in enumerable)
            {
                list.Add(t);
            }

            return list;
        }
        /// <summary>
        /// Adds the current uncategorized item of the type only when this run created it; types
        /// other than Count, Linear and Area add nothing.
        /// </summary>
        private void InitRemoveEntityList(bool createdInThisCommand, TakeoffEntityType type, IList<ITakeoffEntity> list)
        {
            if (createdInThisCommand)
            {
                ITakeoffEntity tempEntity = null;
                switch (type)
                {
                    case TakeoffEntityType.Count:
                    case TakeoffEntityType.Linear:
                    case TakeoffEntityType.Area:
                        tempEntity = base.EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(type);
                        break;
                    default:
                        tempEntity = null;
                        break;
                }
                if (tempEntity != null)
                {
                    list.Add(tempEntity);
                }
            }
        }

        /// <summary>
        /// Attaches every entity, then stamps the modified time and raises a single CreateEntity
        /// event for the whole list.
        /// </summary>
        private void AddEntity(ITakeoffEntity parent, IList<ITakeoffEntity> entities)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                AddEntityCore(parent, entity);
            }
            UpdateLastModifiedTime(entities, DateTime.Now);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>(
                "CreateEntity", new CreateEntityEventArgs(entities));
        }
        /// <summary>
        /// Single-entity variant: raises CreateEntity but leaves the modified time to the caller's
        /// updateEntities list.
        /// </summary>
        private void AddEntity(ITakeoffEntity parent, ITakeoffEntity entity)
        {
            AddEntityCore(parent, entity);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>(
                "CreateEntity", new CreateEntityEventArgs(entity));
        }

        /// <summary>
        /// Order matters: the WBS is reset for the new parent, the entity is attached, then the
        /// entity and its whole subtree are stored.
        /// </summary>
        private void AddEntityCore(ITakeoffEntity parent, ITakeoffEntity entity)
        {
            ResetObjectName(parent, entity);
            base.EntityProcessor.AddEntity(parent, entity);
            StoreTakeoffEntities(entity);
        }

        /// <summary>
        /// Depth-first: each entity is stored before its children.
        /// </summary>
        private void StoreTakeoffEntities(ITakeoffEntity entity)
        {
            entity.StoreInDatabase();
            IEnumerable<ITakeoffEntity> children = entity.Children;
            foreach (ITakeoffEntity childEntity in children)
            {
                StoreTakeoffEntities(childEntity);
            }
        }
        /// <summary>
        /// EntityUtil fills removedObjects, and this method discards that list.
        /// </summary>
        private void RemoveEntity(IList<ITakeoffEntity> entities)
        {
            IList<ITakeoffComponent> removedObjects = new List<ITakeoffComponent>();
            EntityUtil.DeleteEntities(entities, ref removedObjects, base.TakeoffInstance, true);
        }

        /// <summary>
        /// Leaves targetEntity null when no item exists and one was already created in this run;
        /// the callers' null checks keep that from happening within one run.
        /// </summary>
        private void SetUncategorizedEntity(
            ref ITakeoffEntity targetEntity, TakeoffEntityType type, ref bool newEntityCreated)
        {
            targetEntity = base.EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(type);
            if (targetEntity == null && !newEntityCreated)
            {
                targetEntity = TakeoffEntityBuilder.CreateUncategorizedTakeoffItem(mTakeoffInstance, type);
                newEntityCreated = true;
            }
        }

        /// <summary>
        /// mSoruceMarkups and mDeleteGeomCmd are kept because the constructor builds them.
        /// </summary>
        private void ClearData()
        {
            mAssignedObjects.Clear();
            mUncategorizedLinearObjects.Clear();
            mUncategorizedAreaObjects.Clear();
            mUncategorizedCountObjects.Clear();
            mAssignedObjectsToOldParentDic.Clear();
            mAssignedMarkups.Clear();

            mUncategorizedAreaCreated = false;
            mUncategorizedLinearCreated = false;
            mUncategorizedCountCreated = false;
        }

        /// <summary>
        /// Copies into a new list because IList&lt;ITakeoffItem&gt; cannot be passed where
        /// IList&lt;ITakeoffEntity&gt; is expected.
        /// </summary>
        private IList<ITakeoffEntity> ItemList2EntityList()
        {
            IList<ITakeoffEntity> netList = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in mAssginSource)
            {
                netList.Add(entity);
            }
            return netList;
        }
        private IList<ITakeoffEntity> TargetItemList2EntityList()
        {
            IList<ITakeoffEntity> netList = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in mAssignTarget)
            {
                netList.Add(entity);
            }
            return netList;
        }

        /// <summary>
        /// Pushes the old parent's DatabaseID onto each moved object's history and stores the
        /// object; RemoveAssignHistory pops exactly one entry per key of the same map.
        /// </summary>
        private void AddAssignedHistory()
        {
            foreach (KeyValuePair<ITakeoffObject, ITakeoffEntity> pair in mAssignedObjectsToOldParentDic)
            {
                pair.Key.AssignmentHistory.Push(pair.Value.DatabaseID);
                StoreTakeoffEntities(pair.Key);
            }
        }

        private void RemoveAssignHistory()
        {
            foreach (KeyValuePair<ITakeoffObject, ITakeoffEntity> pair in mAssignedObjectsToOldParentDic)
            {
                pair.Key.AssignmentHistory.Pop();
                StoreTakeoffEntities(pair.Key);
            }
        }

        /// <summary>
        /// Marks or unmarks every source item as emptied by assignment and stores it.
        /// </summary>
        private void SetItemAssignmentState(bool val)
        {
            foreach (ITakeoffItem item in mAssginSource)
            {
                item.EmptyByAssignment = val;
                StoreTakeoffEntities(item);
            }
        }
        /// <summary>
        /// Links every target to every source; with the template flag set, AssignmentManager also
        /// records the source's AutoTakeoffPath against the target's ID and TemplatePath. The
        /// target is stored once per source.
        /// </summary>
        private void AddAssignedItem()
        {
            foreach (ITakeoffItem t in mAssignTarget)
            {
                foreach (ITakeoffItem c in mAssginSource)
                {
                    if (mUpdateAssignmentInTemplateFile)
                    {
                        AssignmentManager.Instance.Add(c.AutoTakeoffPath, t.ID, t.TemplatePath);
                    }
                    t.AssignedItem.Add(c);
                    StoreTakeoffEntities(t);
                }
            }
        }
        /// <summary>
        /// Mirror of AddAssignedItem; the AssignmentManager removal needs only the path and the
        /// target ID.
        /// </summary>
        private void RemoveAssignedItem()
        {
            foreach (ITakeoffItem t in mAssignTarget)
            {
                foreach (ITakeoffItem c in mAssginSource)
                {
                    if (mUpdateAssignmentInTemplateFile)
                    {
                        AssignmentManager.Instance.Remove(c.AutoTakeoffPath, t.ID);
                    }
                    t.AssignedItem.Remove(c);
                    StoreTakeoffEntities(t);
                }
            }
        }

        /// <summary>
        /// Only direct children are cloned, each with Clone(true); the source item itself is not
        /// copied.
        /// </summary>
        private List<ITakeoffEntity> CloneChildren(ITakeoffEntity source)
        {
            List<ITakeoffEntity> children = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in source.Children)
            {
                children.Add(entity.Clone(true));
            }

            return children;
        }

        /// <summary>
        /// Walks the entity and all its descendants, collecting the markups of every ITakeoffObject
        /// except those on a model section.
        /// </summary>
        private void GetMarkups(ITakeoffEntity entity, IList<Markup> markups)
        {
            if (entity is ITakeoffObject)
            {
                ITakeoffObject item = entity as ITakeoffObject;
                foreach (Markup markup in item.MarkupInstanceBrokerList)
                {
                    if (markup.IsOnModelSection == false)
                    {
                        markups.Add(markup);
                    }
                }
            }
            IEnumerable<ITakeoffEntity> childEntities = entity.Children;

            foreach (ITakeoffEntity childEntity in childEntities)
            {
                GetMarkups(childEntity, markups);
            }
        }
    }
}
