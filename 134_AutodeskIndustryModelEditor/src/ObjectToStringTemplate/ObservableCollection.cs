using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// List widget that encapsulates the standard collection, provides an event mechanism for
    /// monitoring changes to inner items of the collection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, IWithParent, INotifyPropertyChanged
        where T : IWithParent, INotifyPropertyChanged
    {
        /// <summary>
        /// Owner of the collection. Items get this same value as their Parent, not the collection
        /// itself.
        /// </summary>
        private IWithChildren parent;

        #region Events ...

        /// <summary>
        /// Event that is triggered when an item has been added to any collection of this type.
        /// </summary>
        public static event NotifyCollectionChangedEventHandler ItemAdded;

        /// <summary>
        /// Event that is triggered when an item has been removed from any collection of this type.
        /// </summary>
        public static event NotifyCollectionChangedEventHandler ItemRemoved;

        /// <summary>
        /// Event that is triggered when a collection is deleted.
        /// </summary>
        public event EventHandler Deleted;

        private void InvokeDeleted(EventArgs e)
        {
            // Copied to a local so that a handler unsubscribing between the check and the call
            // cannot cause a null invoke.
            EventHandler deletedEvent = this.Deleted;
            if (deletedEvent != null)
            {
                deletedEvent(this, e);
            }
        }

        /// <summary>
        /// Event that is triggered when a collection is about to be deleted.
        /// Within the event the external user cancel the operation.
        /// </summary>
        public event CancelEventHandler Deleting;

        private void InvokeDeleting(CancelEventArgs e)
        {
            // Same local copy as in InvokeDeleted. Handlers may set Cancel on the passed args.
            CancelEventHandler ev = this.Deleting;
            if (ev != null)
            {
                ev(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public ObservableCollection() : base() { }

        /// <summary>
        /// Constructor that sets <see cref="Parent"/>
        /// to <code>owner</code>
        /// </summary>
        /// <param name="owner"></param>
        public ObservableCollection(IWithChildren owner) : base()
        {
            // Items inserted later take this owner as their Parent.
            this.parent = owner;
        }

        #region Public methods and properties ...

        #region IWithParent Members

        /// <summary>
        /// Gets or sets the <see cref="IWithChildren"/> object which this
        /// instance of wigdet belongs to.
        /// Initially set to null.
        /// Setting it passes the new parent on to all items of the collection.
        /// </summary>
        [XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public IWithChildren Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                // Items already present get the new parent here; items inserted later receive it
                // in InsertItem.
                this.parent = value;

                // propagate to children
                foreach (T child in this)
                {
                    child.Parent = this.parent;
                }
            }
        }

        /// <summary>
        /// Gets the top most <see cref="IWithChildren"/> object in the tree
        /// which supports <see cref="IWithChildren"/> interface
        /// This property tries to get the parent of the <code>this</code> instance
        /// via <see cref="IWithParent.Parent"/> as long as it is not null. and
        /// until the object does not support <see cref="IWithChildren"/> interface
        /// If <see cref="IWithParent.Parent"/> does not support <see cref="IWithParent"/>
        /// then, it returns <see cref="IWithParent.Parent"/>
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public object TopMost
        {
            get
            {
                // Recurses upward through IWithParent parents. A parent that isn't IWithParent is
                // itself the top, and with no parent the result is null.
                return this.Parent is IWithParent ? ((IWithParent)this.Parent).TopMost : this.Parent;
            }
        }

        /// <summary>
        /// Gets the nearest object to the top from this instance which belongs to type <typeparamref name="U"/>
        /// </summary>
        /// <typeparam name="U">the type of object to look for in the ancestors</typeparam>
        /// <returns>the nearest ancestor of this instance which is assignable from type <typeparamref name="U"/>
        /// if no object of type <typeparamref name="U"/> is found, null is returned
        /// </returns>
        public U GetTopMost<U>() where U : class
        {
            U top = default(U);
            if (this.Parent is IWithParent)
            {
                // The chain above is searched first, so a match further up wins. The direct parent
                // is returned only when nothing above it is a U.
                top = ((IWithParent)this.Parent).GetTopMost<U>();
            }
            if (null == top && this.Parent is U)
            {
                top = (U)this.Parent;
            }

            return top;
        }

        /// <summary>
        /// Deleting a collection is not supported.
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for a collection.
        /// </summary>
        /// <param name="e"></param>
        public void OnDeleted(EventArgs e)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for a collection.
        /// </summary>
        /// <param name="e"></param>
        public void OnDeleting(CancelEventArgs e)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Event raised when the property of any elements of this collection is changed
        /// </summary>
        public event PropertyChangedEventHandler ChildPropertyChanged;

        /// <summary>
        /// Adds the item, listens to its property changes and sets its parent.
        /// An item that is already in the list is rejected.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, T item)
        {
            // Null items are rejected with ArgumentNullException.
            if (null != item)
            {
                item.PropertyChanged += new PropertyChangedEventHandler(ObservableCollection_PropertyChanged);
            }
            else
            {
                throw new ArgumentNullException("item");
            }

            // The parent is assigned before the duplicate check and cleared again when the item is
            // already in the list.
            item.Parent = this.Parent;
            // Contains uses the item's Equals, so an item that is merely equal to one already in
            // the list is rejected too.
            if (this.Items.Contains(item))
            {
                item.Parent = null;
                throw new InvalidOperationException("Item already added to the list");
            }
            
            // Raises CollectionChanged with Add, which reaches OnCollectionChanged and then the
            // static ItemAdded.
            base.InsertItem(index, item);
        }
        
        /// <summary>
        /// Removes the item unless it cancels its deletion,
        /// and notifies it once it has been removed.
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            T item = this.Items[index];
            IWithChildren oldParent = item.Parent;
            item.PropertyChanged -= new PropertyChangedEventHandler(ObservableCollection_PropertyChanged);
            item.Parent = null;
            CancelEventArgs evt = new CancelEventArgs();
            item.OnDeleting(evt);
            // If a Deleting handler of the item sets Cancel, the item stays in the list and no
            // Remove notification is raised.
            if (evt.Cancel)
            {
                item.PropertyChanged += new PropertyChangedEventHandler(ObservableCollection_PropertyChanged);
                item.Parent = oldParent;
                return;
            }

            // if item is actually removed
            base.RemoveItem(index);
            // OnDeleted runs only after the removal and its CollectionChanged notification.
            item.OnDeleted(new EventArgs());
        }

        /// <summary>
        /// Sort preserves item's index on each move
        /// </summary>
        public void Sort()
        {
            // nothing to sort on one item.
            if (this.Count <= 1)
            {
                return;
            }

            // A copy is sorted with the default comparer, so T must implement IComparable<T> or
            // IComparable, otherwise List.Sort throws InvalidOperationException. Out-of-place
            // items are then moved one at a time, so listeners see Move notifications rather than
            // a Reset.
            List<T> tmp = new List<T>(this.Items);
            tmp.Sort();
            for (int index = 0; index < tmp.Count; index++)
            {
                T item = tmp[index];
                int old_index = this.Items.IndexOf(item);
                if (old_index != index)
                {
                    MoveItem(old_index, index);
                }
            }
        }

        #endregion

        #region Protected and private methods ...

        #region Event handling ...

        /// <summary>
        /// Handles the property changed event of child item
        /// by passing the event to listeners of this class' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ObservableCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwarded with the changed item as sender, not the collection.
            if (null != this.ChildPropertyChanged)
            {
                this.ChildPropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Invokes the event when an item has been inserted to this collection.
        /// The inner items that belong to this collection may handle the event.
        /// </summary>
        /// <param name="sender">the collection invoking the event</param>
        /// <param name="e">the details of the change</param>
        protected static void OnItemAdded(ObservableCollection<T> sender, NotifyCollectionChangedEventArgs e)
        {
            // ItemAdded and ItemRemoved are static, so handlers receive changes from every
            // collection of this closed generic type and must use sender to tell them apart. Each
            // ObservableCollection<T> instantiation has its own pair of events.
            if (null != ItemAdded)
            {
                ItemAdded(sender, e);
            }
        }

        /// <summary>
        /// Invokes the event when an item has been removed from this collection.
        /// The inner items that belong to this collection may handle the event.
        /// </summary>
        /// <param name="sender">the collection invoking the event</param>
        /// <param name="e">the details of the change</param>
        protected static void OnItemRemoved(ObservableCollection<T> sender, NotifyCollectionChangedEventArgs e)
        {
            if (null != ItemRemoved)
            {
                ItemRemoved(sender, e);
            }
        }

        #endregion

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base notification runs first, so instance CollectionChanged listeners run before
            // the static handlers. Replace, Move and Reset, which Clear raises, don't reach
            // ItemAdded or ItemRemoved.
            base.OnCollectionChanged(e);

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnItemAdded(this, e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnItemRemoved(this, e);
                    break;
            }
        }



        #endregion
    }
}
