/*
 * Applies a batch of lock and unlock requests to takeoff entities as an undoable command.
 * DoExecute saves each entity's current Locked value in mOriginalLocked, sets the requested value,
 * and copies the object's lock onto its markups. It then writes the IDs to the database in one
 * call, redraws the markups and recomputes the root entity's lock state. Finally it raises
 * "EntitiesLockedChanged" and stamps modification times. Undo reads the saved values back, so it
 * needs DoExecute to have run first on the same pairs.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands
{
    [DataOperation]
    class TakeoffEntityLockCommand : AChangeModifiedTimeCmd
    {

        #region PRIVATE VARIBALE

        /// <summary>
        /// Pairs of entity and requested lock state. The sequence is enumerated at construction, in
        /// DoExecute, in Undo, and again by whoever reads the event args.
        /// </summary>
        private IEnumerable<KeyValuePair<ITakeoffEntity, bool>> mLockChangedEntitiesKVP;
        private IList<ITakeoffEntity> mSourceEntities;
        private IList<ITakeoffEntity> mLockChangedEntities;
        /// <summary>
        /// Holds each entity's Locked value from before the latest DoExecute changed it. Undo
        /// indexes it directly, so an entity missing from it makes Undo throw.
        /// </summary>
        private Dictionary<ITakeoffEntity, bool> mOriginalLocked = new Dictionary<ITakeoffEntity, bool>();
        #endregion
        #region CONSTRUCTION
        public TakeoffEntityLockCommand(ITakeoffInstance takeoffInstance,
            IEnumerable<KeyValuePair<ITakeoffEntity, bool>> lockChangedEntitiesKVP,
            IList<ITakeoffEntity> sourceEntities)
            : base(takeoffInstance, false, true, false)
        {
            mLockChangedEntitiesKVP = lockChangedEntitiesKVP;
            mLockChangedEntities = new List<ITakeoffEntity>();
            // Runs before mSourceEntities is assigned. It only needs the pairs field set just
            // above.
            InitLockChangedEntities();
            mSourceEntities = sourceEntities;
        }
        #endregion
        #region OVERRIDE
        public override void DoExecute()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("LockEntities: "));
            // Clearing here means a Redo records the state as it is at that moment, not the state
            // from the first run.
            mOriginalLocked.Clear();
            List<int> ids = new List<int>();
            // The database call below takes a single flag for every ID. That flag is the requested
            // value of the first non-null pair, captured through checkIsLocked.
            bool isLocked = false;
            bool checkIsLocked = false;
            Dictionary<Markup, bool> groups = new Dictionary<Markup, bool>();
            IList<IMarkup> markups = new List<IMarkup>();
            // In below loop, do not use "Execute" command for each entity
            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in mLockChangedEntitiesKVP)
            {
                if (kvp.Key != null)
                {
                    // For a duplicated entity only the first sighting is stored. For example, A
                    // starts unlocked and appears as (A,true) then (A,false): false is stored, and
                    // the final state is false.
                    if (!mOriginalLocked.ContainsKey(kvp.Key))
                    {
                        mOriginalLocked.Add(kvp.Key, kvp.Key.Locked);
                    }
                    kvp.Key.Locked = kvp.Value;
                    if (!checkIsLocked)
                    {
                        isLocked = kvp.Value;
                        checkIsLocked = true;
                    }
                    ids.Add(kvp.Key.DatabaseID);

                    ITakeoffObject tkObj = kvp.Key as ITakeoffObject;
                    if (tkObj != null)
                    {
                        foreach (Markup mark in tkObj.MarkupInstanceBrokerList)
                        {
                            if (!groups.ContainsKey(mark))
                            {
                                groups.Add(mark, kvp.Key.Locked);
                            }

                            // Each markup follows the object's new lock state. A markup shared by
                            // two objects is appended to markups once per object.
                            mark.Property.Locked = tkObj.Locked;
                            mark.Property.IsLockChanged = true;
                            markups.Add(mark);
                        }
                    }
                }
            }
            // Update DB using data array
            Autodesk.Takeoff.DbService.InteropTakeoffEntity.SetLocked(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection, ids, isLocked);

            //update Lock Change Event
            if (markups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(markups);
            }
            //should update lock icon and CE graphics
            bool isRootLocked = true;
            // Root entities in the source list, or any unlocked source entity, leave the root's
            // lock state untouched. Only when every source entity is a non-root locked entity is
            // the root's state recomputed.
            foreach (ITakeoffEntity entity in mSourceEntities)
            {
                if (entity is ITakeoffRoot || entity.Locked == false)
                {
                    isRootLocked = false;
                    break;
                }
            }
            if (isRootLocked)
            {
                isRootLocked = EntityProcessor.CheckRootEntityLockedState();
                mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity.Locked = isRootLocked;
            }

            // Raised after the database write and the root update, so listeners observe the final
            // states.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
                    "EntitiesLockedChanged", new StatesChangedEntitiesArgs(mLockChangedEntitiesKVP, mSourceEntities));

            //For each entity in scope, update the LastModifiedTime/LastModifiedUser
            UpdateLastModifiedTime(mLockChangedEntities, System.DateTime.Now);
            // Pairs with the Push at the start of DoExecute. An exception in between skips this
            // Pop.
            MetricMonitor.Instance.Pop();
        }

        public override void Undo()
        {
            // The restored states can differ per entity, unlike the single requested flag in
            // DoExecute. So the IDs are split by state and written with two SetLocked calls.
            List<int> unlockedIds = new List<int>();
            List<int> lockedIds = new List<int>();
            Dictionary<Markup, bool> groups = new Dictionary<Markup, bool>();
            IList<IMarkup> markups = new List<IMarkup>();
            // In below loop, do not use "Execute" command for each entity
            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in mLockChangedEntitiesKVP)
            {
                if (kvp.Key != null)
                {
                    // Undo restores each entity's lock state as it was before DoExecute changed it,
                    // and the database receives each restored state.
                    kvp.Key.Locked = mOriginalLocked[kvp.Key];
                    (kvp.Key.Locked ? lockedIds : unlockedIds).Add(kvp.Key.DatabaseID);

                    ITakeoffObject tkObj = kvp.Key as ITakeoffObject;
                    if (tkObj != null)
                    {
                        foreach (Markup mark in tkObj.MarkupInstanceBrokerList)
                        {
                            if (!groups.ContainsKey(mark))
                            {
                                groups.Add(mark, kvp.Key.Locked);
                            }

                            mark.Property.Locked = tkObj.Locked;
                            mark.Property.IsLockChanged = true;
                            markups.Add(mark);
                        }
                    }
                }
            }
            // Update DB using data array
            Autodesk.Takeoff.DbService.InteropTakeoffEntity.SetLocked(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection, unlockedIds, false);
            Autodesk.Takeoff.DbService.InteropTakeoffEntity.SetLocked(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection, lockedIds, true);

            //update Lock Change Event
            if (markups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(markups);
            }
            //should update lock icon and CE graphics
            bool isRootLocked = true;
            // Unlike DoExecute, root entities in the source list are not excluded here.
            foreach (ITakeoffEntity entity in mSourceEntities)
            {
                if (entity.Locked == false)
                {
                    isRootLocked = false;
                    break;
                }
            }
            if (isRootLocked)
            {
                isRootLocked = EntityProcessor.CheckRootEntityLockedState();
            }
            // Always assigned in Undo. It is false as soon as any source entity is unlocked,
            // whereas DoExecute leaves the root alone in that case.
            mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity.Locked = isRootLocked;

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
                    "EntitiesLockedChanged", new StatesChangedEntitiesArgs(mLockChangedEntitiesKVP, mSourceEntities));

            //For each entity in scope, update the LastModifiedTime/LastModifiedUser
            UpdateLastModifiedTime(mLockChangedEntities, System.DateTime.Now);
        }

        public override void Redo()
        {
            // Reruns the forward path through the base Execute. DoExecute then re-snapshots the
            // original states before reapplying the pairs.
            Execute();
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Copies every key, nulls included, into the list later passed to UpdateLastModifiedTime.
        /// </summary>
        private void InitLockChangedEntities()
        {
            foreach (KeyValuePair<ITakeoffEntity, bool> item in mLockChangedEntitiesKVP)
            {
                mLockChangedEntities.Add(item.Key);
            }
        }

        #endregion
    }
}
