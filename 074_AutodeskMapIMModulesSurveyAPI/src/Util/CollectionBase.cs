/*
 * Keeps items in a private List<T> and sends every change made through the public members past
 * virtual hooks that derived lists override. Add goes through Insert and Remove goes through
 * RemoveAt, so each change ends in the indexer setter, Insert, RemoveAt or Clear. Each of these
 * runs a pre-hook before the list changes and a Complete hook after it, so a pre-hook that throws
 * leaves the items untouched. Reads, and the non-generic IList members, forward to the typed
 * members or to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// A typed collection base: the survey lists derive from it and take its hooks
    /// (OnValidate, OnInsert, OnSet, OnRemove, OnClear and their ...Complete steps),
    /// as <see cref="System.Collections.CollectionBase"/> gives them untyped.
    /// </summary>
    public abstract class CollectionBase<T> : IList<T>, IList
    {
        private readonly List<T> innerList;

        protected CollectionBase()
        {
            this.innerList = new List<T>();
        }

        protected CollectionBase(int capacity)
        {
            this.innerList = new List<T>(capacity);
        }

        /// <summary>The items, without the hooks.</summary>
        protected List<T> InnerList
        {
            get { return this.innerList; }
        }

        /// <summary>The collection itself, through the hooks.</summary>
        protected IList<T> List
        {
            get { return this; }
        }

        public int Count
        {
            get { return this.innerList.Count; }
        }

        public T this[int index]
        {
            get { return this.innerList[index]; }
            // OnValidate runs before the index is read, so an out-of-range index throws only after
            // validation; OnSet gets the replaced item so a hook can compare the old and new
            // values.
            set
            {
                this.OnValidate(value);
                T oldValue = this.innerList[index];
                this.OnSet(index, oldValue, value);
                this.innerList[index] = value;
                this.OnSetComplete(index, oldValue, value);
            }
        }

        public void Add(T item)
        {
            this.Insert(this.innerList.Count, item);
        }

        public void Insert(int index, T item)
        {
            // The index may equal Count, which appends: with three items, index 3 appends and
            // index 4 throws.
            if (index < 0 || index > this.innerList.Count)
                throw new ArgumentOutOfRangeException("index");
            this.OnValidate(item);
            this.OnInsert(index, item);
            this.innerList.Insert(index, item);
            this.OnInsertComplete(index, item);
        }

        public bool Remove(T item)
        {
            // Only the first equal item is removed, found with the default equality of T.
            int index = this.innerList.IndexOf(item);
            if (index < 0)
                return false;
            this.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T value = this.innerList[index];
            // Removed items are validated too, so a hook that rejects a value also blocks its
            // removal.
            this.OnValidate(value);
            this.OnRemove(index, value);
            this.innerList.RemoveAt(index);
            this.OnRemoveComplete(index, value);
        }

        public void Clear()
        {
            // Clear fires no per-item OnRemove hooks, so a derived list that reacts to removed
            // items has to do so in OnClear as well.
            this.OnClear();
            this.innerList.Clear();
            this.OnClearComplete();
        }

        public bool Contains(T item)
        {
            return this.innerList.Contains(item);
        }

        public int IndexOf(T item)
        {
            return this.innerList.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The inner list's enumerator throws if the collection changes during enumeration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The hooks are empty by default, so a derived list overrides only the ones it needs.
        /// </summary>
        protected virtual void OnValidate(T value) { }
        protected virtual void OnInsert(int index, T value) { }
        protected virtual void OnInsertComplete(int index, T value) { }
        protected virtual void OnSet(int index, T oldValue, T newValue) { }
        protected virtual void OnSetComplete(int index, T oldValue, T newValue) { }
        protected virtual void OnRemove(int index, T value) { }
        protected virtual void OnRemoveComplete(int index, T value) { }
        protected virtual void OnClear() { }
        protected virtual void OnClearComplete() { }

        #region IList

        object IList.this[int index]
        {
            get { return this[index]; }
            // A value that is not a T makes the cast throw before any hook runs.
            set { this[index] = (T)value; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            this.Add((T)value);
            // Add always appends, so the new item's index is Count minus one.
            return this.innerList.Count - 1;
        }

        bool IList.Contains(object value)
        {
            // A null or wrongly typed value is not a T, so these lookups report it as absent
            // (false or -1), and Remove does nothing with it.
            return value is T && this.Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? this.IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            if (value is T)
                this.Remove((T)value);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)this.innerList).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // The SyncRoot is the inner list's, so callers that lock on it share one lock object
            // with the list.
            get { return ((ICollection)this.innerList).SyncRoot; }
        }

        #endregion
    }
}
