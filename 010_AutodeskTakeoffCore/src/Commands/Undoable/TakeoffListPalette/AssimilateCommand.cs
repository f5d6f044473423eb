/*
 * Undoable command that strips assignment records from a list of takeoff items. The constructor
 * snapshots each item's assigned items and a clone of each child object's assignment history.
 * DoExecute clears both, removes the matching entries from the AssignmentManager singleton, and
 * saves each touched entity with its descendants, and Undo replays the snapshots. Both directions
 * raise an "Assimilated" event carrying the original item list.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Assign;

namespace Autodesk.Takeoff.Core.Commands.Undoable.TakeoffListPalette
{
    [Autodesk.Takeoff.Utilities.Attributes.DataOperation]
    class AssimilateCommand : AChangeModifiedTimeCmd
    {
        private IList<ITakeoffItem> mItems= new List<ITakeoffItem>();
        /// <summary>
        /// Maps each item to its own copy of AssignedItem taken at construction, so the list
        /// survives the Clear in DoExecute and Undo can re-add it.
        /// </summary>
        private Dictionary<ITakeoffItem, List<ITakeoffItem>> mAssimilateDic = new Dictionary<ITakeoffItem, List<ITakeoffItem>>();
        /// <summary>
        /// Holds a clone of each child object's history rather than the live one, because DoExecute
        /// clears the live history.
        /// </summary>
        private Dictionary<ITakeoffObject, IAssignmentHistory> mObjectAssignmentHistoryDic = new Dictionary<ITakeoffObject, IAssignmentHistory>();
        private IDictionary<ITakeoffEntity, IList<ITakeoffEntity>> mAssignedItemToChildrenRecords = new Dictionary<ITakeoffEntity, IList<ITakeoffEntity>>();

        public AssimilateCommand(ITakeoffInstance instance, IList<ITakeoffItem> items) : base(instance, false, true, false)
        {
            mItems = items;
            // The snapshots are taken here, before any DoExecute, so that Undo has something to
            // restore.
            InitDictionaries();
        }
        public override void DoExecute()
        {
            foreach (KeyValuePair<ITakeoffItem, List<ITakeoffItem>> del in mAssimilateDic)
            {
                // AssignedItem is cleared before storing, so the saved state has no assignments,
                // and the manager then drops each assigned path paired with this item's ID.
                del.Key.AssignedItem.Clear();
                StoreTakeoffEntities(del.Key);
                foreach (ITakeoffItem item in del.Value)
                {
                    AssignmentManager.Instance.Remove(item.AutoTakeoffPath, del.Key.ID);
                }
            }
            foreach (KeyValuePair<ITakeoffObject, IAssignmentHistory> del in mObjectAssignmentHistoryDic)
            {
                del.Key.AssignmentHistory.Clear();
                StoreTakeoffEntities(del.Key);
            }
            ((Common.Events.IEventNotifier)TakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("Assimilated", new Common.Events.EntityAssimilatedEventArgs(mItems));
        }

        public override void Undo()
        {
            foreach (KeyValuePair<ITakeoffItem, List<ITakeoffItem>> del in mAssimilateDic)
            {
                foreach (ITakeoffItem item in del.Value)
                {
                    del.Key.AssignedItem.Add(item);
                    // Registers each AutoTakeoffPath again with the item's ID and template path.
                    AssignmentManager.Instance.Add(item.AutoTakeoffPath, del.Key.ID, del.Key.TemplatePath);
                    StoreTakeoffEntities(del.Key);
                }
            }
            foreach (KeyValuePair<ITakeoffObject, IAssignmentHistory> del in mObjectAssignmentHistoryDic)
            {
                del.Key.AssignmentHistory.CopyFrom(del.Value);
                StoreTakeoffEntities(del.Key);
            }
            ((Common.Events.IEventNotifier)TakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("Assimilated", new Common.Events.EntityAssimilatedEventArgs(mItems));
        }

        private void InitDictionaries()
        {
            foreach (ITakeoffItem item in mItems)
            {
                // Dictionary.Add throws if the same item appears twice in the input, or if two
                // items share a child object.
                mAssimilateDic.Add(item, new List<ITakeoffItem>());
                foreach (ITakeoffItem assignedItem in item.AssignedItem)
                {
                    mAssimilateDic[item].Add(assignedItem);
                }
                foreach (ITakeoffObject obj in item.Children)
                {
                    mObjectAssignmentHistoryDic.Add(obj, obj.AssignmentHistory.Clone());
                }
            }
        }
        /// <summary>
        /// Stamps the current time, saves the entity, then recurses into its children, so the whole
        /// subtree is persisted.
        /// </summary>
        private  void StoreTakeoffEntities(ITakeoffEntity entity)
        {
            UpdateLastModifiedTime(entity, DateTime.Now);
            entity.StoreInDatabase();

            IEnumerable<ITakeoffEntity> children = entity.Children;
            foreach (ITakeoffEntity item in children)
            {
                StoreTakeoffEntities(item);
            }
        }
    }
}
