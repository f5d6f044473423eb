/*
 * Applies and reverses a batch of visibility changes on takeoff entities. DoExecute records each
 * entity's prior flag and sets the requested flags. It copies them onto the markups of takeoff
 * objects and writes one flag for all affected ids to the database. It then recomputes the root's
 * visibility and raises EntitiesVisibilityChanged. Undo follows the same path with the recorded
 * flags, so it needs an earlier DoExecute to have filled the original-flag map.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;


namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// command: take effect when filters are changed
    /// </summary>
    [DataOperationAttribute()]
    class TakeoffEntityVisibleCommand : Commands.Undoable.AChangeModifiedTimeCmd
    {
        #region Members

        /// <summary>
        /// Pairs of an entity and its requested visibility. The constructor walks this enumerable,
        /// and so does every DoExecute and Undo, so it must yield the same pairs each time.
        /// </summary>
        private IEnumerable<KeyValuePair<ITakeoffEntity, bool>> mVisibbilityChangedEntitiesKVP = null;
        /// <summary>
        /// Entities the change started from; they decide whether the root entity's visibility is
        /// recomputed.
        /// </summary>
        private IList<ITakeoffEntity> mSourceEntities = null;
        /// <summary>
        /// Keys of the pairs, copied once in order with any null keys included, and passed to the
        /// modified-time update.
        /// </summary>
        private IList<ITakeoffEntity> mVisibilityChangedEntities = null;
        /// <summary>
        /// Visibility of each entity before the latest DoExecute; Undo reads its values from here.
        /// </summary>
        private Dictionary<ITakeoffEntity, bool> mOriginalVisibility = new Dictionary<ITakeoffEntity, bool>();

        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="visibbilityChangedEntitiesKVP"></param>
        public TakeoffEntityVisibleCommand(ITakeoffInstance takeoffInstance, 
            IEnumerable<KeyValuePair<ITakeoffEntity, bool>> visibbilityChangedEntitiesKVP, IList<ITakeoffEntity> sourceEntities)
            : base(takeoffInstance, false, true, false)
        {

            // The pairs must be stored before InitVisibilityChangedEntities runs, because that
            // helper enumerates this field.
            mVisibbilityChangedEntitiesKVP = visibbilityChangedEntitiesKVP;
            InitVisibilityChangedEntities();
            mSourceEntities = sourceEntities;
        }
        #endregion

        #region AUndoableCommand Members

        /// <summary>
        /// do action
        /// </summary>
        public override void DoExecute()
        {
            // A timer is pushed for this run and popped at the end of the method; Undo is not
            // timed.
            MetricMonitor.Instance.Push(new MonitorItemTimer("ChangeVisibilityOfEntities: "));
            // Cleared on every run, so a Redo records the flags as they stand at redo time and a
            // later Undo returns to those.
            mOriginalVisibility.Clear();

            List<int> dbIdList = new List<int>();
            bool visibility = false;
            bool hasFirstFlag = false;

            // change the visibility of the markups of a takeoff object together with the object
            Dictionary<Markup,bool> markups = new Dictionary<Markup,bool>();
            IList<IMarkup> ms = new List<IMarkup>();

            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in mVisibbilityChangedEntitiesKVP)
            {
                // Null keys are skipped, so they add no database id and never count as the first
                // entry.
                if (kvp.Key != null)
                {
                    // If an entity appears twice, only the flag from before its first change is
                    // kept as the original, while its last requested value is the one left
                    // applied.
                    if (!mOriginalVisibility.ContainsKey(kvp.Key))
                    {
                        mOriginalVisibility.Add(kvp.Key, kvp.Key.Visible);
                    }
                    kvp.Key.Visible = kvp.Value;
                    ITakeoffObject takeoffObj = kvp.Key as ITakeoffObject;
                    if (takeoffObj != null)
                    {
                        foreach (Markup mk in takeoffObj.MarkupInstanceBrokerList)
                        {
                            if (!markups.ContainsKey(mk))
                            {
                                markups.Add(mk, kvp.Key.Visible);
                            }

                            // Each markup takes the object's flag as just set, is marked
                            // IsVisibleChanged, and is queued for the draw-property update below.
                            mk.Property.Visible = takeoffObj.Visible;
                            mk.Property.IsVisibleChanged = true;
                            
                            ms.Add(mk);
                            
                        }
                    }
                    // Only the first non-null entry's requested value becomes the flag written for
                    // every collected id; for (A,false),(B,false) both ids are stored as false.
                    if (!hasFirstFlag)
                    {
                        visibility = kvp.Value;
                        hasFirstFlag = true;
                    }
                    dbIdList.Add(kvp.Key.DatabaseID);
                }
            }

            // change visibility
            InteropTakeoffEntity.SetVisibility(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection,
                dbIdList, visibility);

            if (ms.Count > 0)
            {
                // Skipped when no takeoff object carried markups, so the geometry processor is
                // only called with a non-empty list.
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(ms);
            }

            ITakeoffRoot root;
            bool rootVisible = true;
            // The root is recomputed only when no source entity is the root itself and every
            // source entity is now visible. With sources A visible and B hidden, the loop stops at
            // B and the root flag stays as it was.
            foreach (ITakeoffEntity entity in mSourceEntities)
            {
                root = entity as ITakeoffRoot;
                if (root != null || !entity.Visible)
                {
                    rootVisible = false;
                    break;
                }
            }
            if (rootVisible)
            {
                // When all sources are visible, the root's state comes from
                // CheckRootEntityVisibleState and is written onto the active project's root
                // entity.
                rootVisible = EntityProcessor.CheckRootEntityVisibleState();
                mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity.Visible = rootVisible;
            }



            // Listeners receive the requested pairs and the sources; Undo sends the same
            // arguments.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesVisibilityChanged",
                new StatesChangedEntitiesArgs(mVisibbilityChangedEntitiesKVP, mSourceEntities));

            UpdateLastModifiedTime(mVisibilityChangedEntities, DateTime.Now);

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// undo
        /// </summary>
        public override void Undo()
        {
            List<int> dbIdList = new List<int>();
            bool visibility = false;
            bool hasFirstFlag = false;
            
            // change the visibility of the markups of a takeoff object together with the object
            Dictionary<Markup, bool> markups = new Dictionary<Markup, bool>();
            IList<IMarkup> ms = new List<IMarkup>();

            // Reading the original map throws KeyNotFoundException for any entity DoExecute has
            // not recorded, which is the case if Undo runs first.
            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in mVisibbilityChangedEntitiesKVP)
            {
                if (kvp.Key != null)
                {
                    // Undo restores each entity's flag as it was before DoExecute changed it.
                    kvp.Key.Visible = mOriginalVisibility[kvp.Key];
                    ITakeoffObject takeoffObj = kvp.Key as ITakeoffObject;
                    if (takeoffObj != null)
                    {
                        foreach (Markup mk in takeoffObj.MarkupInstanceBrokerList)
                        {
                            if (!markups.ContainsKey(mk))
                            {
                                markups.Add(mk, kvp.Key.Visible);
                            }

                            mk.Property.Visible = takeoffObj.Visible;
                            mk.Property.IsVisibleChanged = true;
                           
                            ms.Add(mk);
                        }
                    }
                    if (!hasFirstFlag)
                    {
                        // The database flag is the first entity's restored flag.
                        visibility = kvp.Key.Visible;
                        hasFirstFlag = true;
                    }
                    dbIdList.Add(kvp.Key.DatabaseID);
                }
            }

            // change visibility
            InteropTakeoffEntity.SetVisibility(mTakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection,
                dbIdList, visibility);

            if (ms.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(ms);
            }

            ITakeoffRoot root;
            bool rootVisible = true;
            foreach (ITakeoffEntity entity in mSourceEntities)
            {
                root = entity as ITakeoffRoot;
                if (root != null || !entity.Visible)
                {
                    rootVisible = false;
                    break;
                }
            }
            if (rootVisible)
            {
                rootVisible = EntityProcessor.CheckRootEntityVisibleState();
                mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity.Visible = rootVisible;
            }

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("EntitiesVisibilityChanged",
                new StatesChangedEntitiesArgs(mVisibbilityChangedEntitiesKVP, mSourceEntities));

            // Undo also stamps the current time as the modification time; it does not restore an
            // earlier time.
            UpdateLastModifiedTime(mVisibilityChangedEntities, DateTime.Now);
        }

        /// <summary>
        /// redo
        /// </summary>
        public override void Redo()
        {
            // Goes through Execute rather than calling DoExecute directly, so the base command's
            // handling around execution also applies on redo.
            Execute();
        }

        #endregion

        #region Helper Functions
        private void InitVisibilityChangedEntities()
        {
            // Copies each key in enumeration order, without filtering nulls or duplicates.
            mVisibilityChangedEntities = new List<ITakeoffEntity>();
            foreach (KeyValuePair<ITakeoffEntity, bool> kvp in mVisibbilityChangedEntitiesKVP)
            {
                mVisibilityChangedEntities.Add(kvp.Key);
            }
        }

        #endregion
    }
}
