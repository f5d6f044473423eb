using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// A BindingList which has deleted items tracking and modified checking.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class StateLayerListBase<T> : PersistentListBase<T>
        where T : StateObject
    {
        /// <summary>
        /// Initializes a new instance which has no items.
        /// </summary>
        public StateLayerListBase()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the Collection class with a specified capacity.
        /// </summary>
        /// <param name="capacity"></param>
        public StateLayerListBase(int capacity)
            : base(capacity) { }

        /// <summary>
        /// Indicates that a current collection is modified after last save, reset or instantiation.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Any changed live item makes the list modified; otherwise it depends on pending
                // deletions.
                foreach (T item in this)
                {
                    if (item.Changed)
                    {
                        return true;
                    }
                }
                return this.Removed;
            }
        }

        /// <summary>
        /// Save current list(newly added items) and deleted items, override this method to implement change list save.
        /// </summary>
        public override void Save()
        {
            // Live items are saved before deleted ones, and all of them before RemovedItems is
            // cleared, so a throw leaves deletions pending for a retry.
            foreach (T item in this)
            {
                item.Save();
            }
            foreach (T item in RemovedItems)
            {
                item.Save();
            }
            RemovedItems.Clear();
        }

        /// <summary>
        /// Recover data row to last saved state
        /// </summary>
        public virtual void Reset()
        {
            List<T> toRemove = null;
            // New items are collected, not removed, here, because removing while enumerating the
            // list would break the foreach.
            foreach (T item in this)
            {
                item.Reset();
                if (item.New)
                {
                    if (toRemove == null)
                    {
                        toRemove = new List<T>();
                    }
                    toRemove.Add(item);
                }
            }
            if (RemovedItems.Count > 0)
            {
                // Deleted items that already existed are reset and re-added; new ones are dropped
                // because there is no saved state to restore. Example: two deleted, one new, gives
                // one re-added.
                while (RemovedItems.Count > 0)
                {
                    T item = RemovedItems[0];
                    RemovedItems.RemoveAt(0);
                    if (!item.New)
                    {
                        item.Reset();
                        // Re-adding happens before new items are dropped, so the indexes for
                        // ItemDeleted are read from the list with restored items already appended.
                        Add(item);
                    }
                }
            }
            if (toRemove != null)
            {
                foreach (T item in toRemove)
                {
                    int index = IndexOf(item);
                    // InnerList bypasses OnRemoveComplete, so resetting never records dropped new
                    // items as deletions; the event is raised by hand so bound grids refresh.
                    InnerList.Remove(item);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }
            }
        }

        /// <summary>
        /// marks an item as deleted; the removed item is kept in the deleted items
        /// only if it is not new
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override bool MarkItemAsDeleted(T item)
        {
            // SetDeleted runs for every removed item, but only items that already existed are kept
            // for saving.
            item.SetDeleted();
            return !item.New;
        }
    }
}
