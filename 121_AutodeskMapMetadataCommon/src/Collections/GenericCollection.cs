namespace Autodesk.Map.Metadata.Common.Collections
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Text;

    #endregion

    #region GenericCollection

    /// <summary>
    /// Provides generics implementation for collection.
    /// </summary>
    /// <typeparam name="T">Generic type.</typeparam>
    public sealed class GenericCollection<T> : IList<T>
    {
        // Inner generics collection
        private List<T> _innerList;

        // Collection change events
        public event GenericCollectionChangeEventHandler<T> ItemAdding;
        /// <summary>
        /// ItemAdding and ItemRemoving handlers can set IsCancelled to veto the change. ItemAdded
        /// and ItemRemoved fire only after the inner list has changed.
        /// </summary>
        public event GenericCollectionChangeEventHandler<T> ItemAdded;
        public event GenericCollectionChangeEventHandler<T> ItemRemoving;
        public event GenericCollectionChangeEventHandler<T> ItemRemoved;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="GenericCollection&lt;T&gt;"/> class.
        /// </summary>
        public GenericCollection() {
            _innerList = new List<T>();
        }

        #region IList<T> Members

        public int IndexOf(T item) {
            return _innerList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item at the specified location.
        /// </summary>
        /// <param name="index">Item index.</param>
        /// <param name="item">Item.</param>
        public void Insert(int index, T item)
        {
            // The index is checked before the duplicate test, so a bad index throws even for an
            // item already present. Valid range is 0 to Count inclusive, and Count appends. With 3
            // items, 3 is accepted and 4 throws.
            if (index < 0 || index > this.Count) {
                throw new ArgumentOutOfRangeException();
            }

            // if item already in collection, just return
            if (Contains(item)) {
                // Duplicates are dropped without raising events, so under default equality no item
                // is held twice.
                return;
            }

            // raise event
            GenericCollectionChangeEventArgs<T> ge =
                new GenericCollectionChangeEventArgs<T>(
                CollectionChangeAction.Add, item);
            // The same args object goes to ItemAdding and ItemAdded. If a handler cancels, nothing
            // is inserted and ItemAdded never fires.
            if (ItemAdding != null) {
                ItemAdding(this, ge);
            }
            if (ge.IsCancelled) {
                return;
            }

            // insert the item into inner collection at specified index
            _innerList.Insert(index, item);

            // raise event
            if (ItemAdded != null) {
                ItemAdded(this, ge);
            }
        }

        /// <summary>
        /// Removes the item at the specified location.
        /// </summary>
        /// <param name="index">Item index.</param>
        public void RemoveAt(int index) {
            // Valid range is 0 to Count - 1, so on an empty list every index throws.
            if (index < 0 || index > this.Count - 1) {
                throw new ArgumentOutOfRangeException();
            }

            // raise event
            GenericCollectionChangeEventArgs<T> ge =
                new GenericCollectionChangeEventArgs<T>(
                CollectionChangeAction.Remove, this[index]);
            // The element was read before removal, so ItemRemoved handlers still receive the
            // removed item.
            if (ItemRemoving != null) {
                ItemRemoving(this, ge);
            }
            if (ge.IsCancelled) {
                return;
            }

            // remove the item from the inner collection at the specified index
            _innerList.RemoveAt(index);

            // raise event
            if (ItemRemoved != null) {
                ItemRemoved(this, ge);
            }
        }

        /// <summary>
        /// Gets or sets the item at the specified location.
        /// </summary>
        public T this[int index]
        {
            get {
                // The inner List throws ArgumentOutOfRangeException for an index outside 0 to
                // Count - 1.
                return _innerList[index];
            }
            set {
                throw new Exception(
                    ResourceMgr.Instance.GetString("OperationNotImplement"));
            }
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// Adds an item to the end of the list.
        /// </summary>
        /// <param name="item">Item.</param>
        public void Add(T item)
        {
            // if item already in collection, just return
            if (Contains(item)) {
                // Duplicates are skipped without raising events.
                return;
            }

            // raise event
            GenericCollectionChangeEventArgs<T> ge =
                new GenericCollectionChangeEventArgs<T>(
                CollectionChangeAction.Add, item);
            if (ItemAdding != null) {
                ItemAdding(this, ge);
            }
            // A cancelled add leaves the list unchanged and raises no ItemAdded.
            if (ge.IsCancelled) {
                return;
            }

            // add item to the end of inner collection
            _innerList.Add(item);

            // raise event
            if (ItemAdded != null) {
                ItemAdded(this, ge);
            }
        }

        /// <summary>
        /// Adds a range of items to the end of the list.
        /// </summary>
        /// <param name="items">Items to be added.</param>
        public void AddRange(IEnumerable<T> items) {
            // Each item goes through Add, so repeats are skipped, including repeats within items,
            // and each item raises its own events.
            foreach (T item in items) {
                Add(item);
            }
        }

        /// <summary>
        /// Adds a range of items to the end of the list.
        /// </summary>
        /// <param name="items">Items to be added.</param>
        public void AddRange(T[] items) {
            // Each item goes through Add, so repeats are skipped and each item raises its own
            // events.
            foreach (T item in items) {
                Add(item);
            }
        }

        /// <summary>
        /// Clears  all items from the inner list.
        /// </summary>
        public void Clear() {
            // Count is captured first and index 0 is removed each time because later items shift
            // down. With 3 items, RemoveAt(0) runs three times. If a handler cancels a removal,
            // that item stays at index 0 and the next pass retries it, so the list can be
            // non-empty afterwards.
            int count = this.Count;
            for (int i = 0; i < count; i++) {
                this.RemoveAt(0);
            }
        }

        /// <summary>
        /// Returns a value indicating if a specified item is located in the list.
        /// </summary>
        /// <param name="item">Item to test.</param>
        /// <returns>A value indicating if the specified item is located in the list.</returns>
        public bool Contains(T item) {
            // Uses the default equality comparer for T, which Add, Insert and Remove all rely on.
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Copies the list to an array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(T[] array, int arrayIndex) {
            _innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns the number of items that the list contains.
        /// </summary>
        public int Count {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// Returns a value indicating if the list is readonly.
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// Removes a specified item from the inner list.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
        /// <returns>A value indicating if the item is removed successfully.</returns>
        public bool Remove(T item) {
            // if item is not exist in collection, just return
            if (!Contains(item)) {
                // An absent item returns false without raising any event.
                return false;
            }

            // raise event
            GenericCollectionChangeEventArgs<T> ge =
                new GenericCollectionChangeEventArgs<T>(
                CollectionChangeAction.Remove, item);
            if (ItemRemoving != null) {
                ItemRemoving(this, ge);
            }
            if (ge.IsCancelled) {
                // A vetoed removal also returns false, the same result as for an absent item.
                return false;
            }

            // remove the item from the inner collection
            bool removeItem = _innerList.Remove(item);

            // raise event
            if (ItemRemoved != null) {
                ItemRemoved(this, ge);
            }

            return removeItem;
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Provides an <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;"/>
        /// for iterating the list.
        /// </summary>
        /// <returns>
        /// Returns an <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;"/>.
        /// </returns>
        public IEnumerator<T> GetEnumerator() {
            // Enumerates the inner list directly. Adding or removing during enumeration makes the
            // enumerator throw InvalidOperationException.
            return _innerList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Provides an <see cref="System.Collections.IEnumerator"/> for iterating 
        /// the list.
        /// </summary>
        /// <returns>
        /// Returns an <see cref="System.Collections.IEnumerator"/>.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator() {
            return _innerList.GetEnumerator();
        }

        #endregion
    }

    #endregion

    #region EventHandler

    /// <summary>
    /// Signature shared by the four change events of GenericCollection.
    /// </summary>
    public delegate void GenericCollectionChangeEventHandler<T>
        (object sender, GenericCollectionChangeEventArgs<T> e);

    #endregion

    #region GenericCollectionChangeEventArgs

    /// <summary>
    /// Provides data to the collection change event.
    /// </summary>
    /// <typeparam name="T">Generic type.</typeparam>
    public class GenericCollectionChangeEventArgs<T> : EventArgs
    {
        private CollectionChangeAction _action;
        private T _element;
        /// <summary>
        /// Starts false. The collection reads it only after raising ItemAdding or ItemRemoving.
        /// </summary>
        private bool _isCancelled;

        public GenericCollectionChangeEventArgs(
            CollectionChangeAction action, T element)
        {
            _action = action;
            _element = element;
        }

        /// <summary>
        /// Gets the action for the collection change.
        /// </summary>
        public CollectionChangeAction Action {
            get { return _action; }
        }

        /// <summary>
        /// Gets the element that is being changed.
        /// </summary>
        public T Element {
            get { return _element; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the change action is cancelled.
        /// </summary>
        public bool IsCancelled {
            get { return _isCancelled; }
            set { _isCancelled = value; }
        }
    }

    #endregion
}
