using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// A BindingList which has deleted items tracking.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PersistentListBase<T> : Autodesk.Map.IM.Modules.Survey.API.Util.TypedListListBase<T>
    {
        ///<summary>
        /// removed items
        /// </summary>
        protected List<T> RemovedItems = new List<T>();

        /// <summary>
        /// indicates if replaced set new item to collection mark the old item 
        /// as deleted
        /// </summary>
        protected bool ReplacedItemMarkAsDelete = true;

        /// <summary>
        /// Initializes a new instance which has no items.
        /// </summary>
        public PersistentListBase()
            : base() { }
       
        /// <summary>
        /// Initializes a new instance of the Collection class with a specified capacity.
        /// </summary>
        /// <param name="capacity"></param>
        public PersistentListBase(int capacity)
            : base(capacity) { }

        /// <summary>
        /// Indicates that a current list contains ranges which have been deleted in past
        /// </summary>
        public bool Removed
        {
            get
            {
                // True after any delete or replace that kept an item, and stays true until Save or
                // Reset empties RemovedItems.
                return RemovedItems.Count > 0;
            }
        }

        /// <summary>
        /// Save current list(newly added items) and deleted items, override this method to implement change list save.
        /// </summary>
        public virtual void Save()
        {
            // Base version only forgets deletions; derived lists persist items before clearing.
            RemovedItems.Clear();
        }

        /// <summary>
        /// marks an item as deleted; the removed item is kept in the deleted items
        /// only if this handler returns true
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual bool MarkItemAsDeleted(T item)
        {
            // Returning false means removed items are not tracked by default, so only overrides
            // enable deletion tracking.
            return false;
        }

        ///<summary>
        ///Remove all items of this list
        ///</summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Any tracked deletions are discarded on Clear.
            if (RemovedItems.Count > 0)
            {
                RemovedItems.Clear();
            }
        }


        ///<summary>
        ///Remove the a given item
        ///</summary>
        ///<param name="index"></param>
        ///<param name="value"></param>
        protected override void OnRemoveComplete(int index, T value)
        {
            base.OnRemoveComplete(index, value);
            // Null values are skipped so the handler never receives null.
            if (value != null && MarkItemAsDeleted(value))
            {
                RemovedItems.Add(value);
            }
        }

        /// <summary>
        /// Set new item to the collection
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(int index, T oldValue,
            T newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            if (ReplacedItemMarkAsDelete && oldValue != null)
            {
                // The handler's result is ignored here: a replaced item is always tracked when
                // ReplacedItemMarkAsDelete is set, even if the handler would have refused it.
                MarkItemAsDeleted(oldValue);
                RemovedItems.Add(oldValue);
            }
        }
    }
}
