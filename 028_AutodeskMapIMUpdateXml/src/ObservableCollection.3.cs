using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Autodesk.Map.IM.Update.Xml.Utils;
using System.ComponentModel;
using JetBrains.Annotations;
using System.Drawing.Design;
using System.Threading;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [TypeConverter(typeof(ObservableCollectionElementTypeConverter))]
    [Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(UITypeEditor))]
    public partial class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>, INotifyCollectionChanging, IWithParent
                                        where T : StructureNode, IWithParent
    {
        public ObservableCollection() { }

        public ObservableCollection([NotNull] IWithChildren owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            parent = owner;
        }

        /// <summary>
        /// Gets or sets the root parent of all elements this collection knows.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Setting this property assigns the new parent to all children.
        /// </para>
        /// </remarks>
        [Browsable(false), XmlIgnore, DiffIgnore]
        public IWithChildren Parent {
            // The collection passes its own parent down to its items, so each item gets the owning
            // node as its parent, not the collection.
            get { return parent; }
            set {
                // Items are reassigned even when the value is unchanged. Items set to null are
                // skipped.
                parent = value;
                foreach (T item in this)
                    if (item != null)
                        // recursively update all objects
                        item.Parent = this.parent;
            }
        }

        /// <summary>
        /// For the known parent chain, returns the object that
        /// is the last found parent by going uppwards the chain.
        /// If the chain is empty or the topmost parent is not in the chain, returns <see cref="Parent"/>.
        /// </summary>
        [Browsable(false), XmlIgnore, DiffIgnore]
        public object TopMost {
            get {
                if (Parent is IWithParent)
                    return ((IWithParent)Parent).TopMost;

                return Parent;
            }
        }

        /// <summary>
        /// Returns the highest ancestor of the requested type. If no higher ancestor matches, the
        /// direct parent is returned when it has that type. Returns null if nothing matches.
        /// </summary>
        public TSearched GetTopMost<TSearched>() where TSearched : class
        {
            TSearched ret = null;

            if (Parent is IWithParent)
                ret = ((IWithParent)Parent).GetTopMost<TSearched>();
            if (ret == null && Parent is TSearched)
                ret = Parent as TSearched;

            return ret;
        }

        /// <summary>
        /// Occurs after a recursive child property changed.
        /// </summary>
        [NonSerialized]
        private volatile PropertyChangedEventHandler childPropertyChanged;
        /// <summary>
        /// Occurs after a recursive child property changed.
        /// </summary>
        public event PropertyChangedEventHandler ChildPropertyChanged {
            add {
                PropertyChangedEventHandler originalHandler;
                PropertyChangedEventHandler currentHandler = this.childPropertyChanged;

                // A lock-free compare-and-swap loop: it retries until no other thread has replaced
                // the handler list between the read and the swap, so no subscription is lost.
                do {
                    originalHandler = currentHandler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Combine(originalHandler, value);

                    currentHandler = Interlocked.CompareExchange(
                        ref this.childPropertyChanged,
                        newHandler,
                        originalHandler);
                } while (currentHandler != originalHandler);
            }
            remove {
                PropertyChangedEventHandler originalHandler;
                PropertyChangedEventHandler currentHandler = this.childPropertyChanged;

                do {
                    originalHandler = currentHandler;
                    PropertyChangedEventHandler newHandler =
                        (PropertyChangedEventHandler)Delegate.Remove(originalHandler, value);

                    currentHandler = Interlocked.CompareExchange(
                        ref this.childPropertyChanged,
                        newHandler,
                        originalHandler);
                } while (currentHandler != originalHandler);
            }
        }

        /// <summary>
        /// Occurs when the collection changes, either by adding or removing an item.
        /// </summary>
        [NonSerialized]
        private volatile EventHandler<NotifyCollectionChangingEventArgs> collectionChanging;
        /// <summary>
        /// Occurs when the collection changes, either by adding or removing an item.
        /// </summary>
        public event EventHandler<NotifyCollectionChangingEventArgs> CollectionChanging {
            add {
                EventHandler<NotifyCollectionChangingEventArgs> originalHandler;
                EventHandler<NotifyCollectionChangingEventArgs> currentHandler = this.collectionChanging;

                do {
                    originalHandler = currentHandler;
                    EventHandler<NotifyCollectionChangingEventArgs> newHandler =
                        (EventHandler<NotifyCollectionChangingEventArgs>)Delegate.Combine(originalHandler, value);

                    currentHandler = Interlocked.CompareExchange(ref this.collectionChanging, newHandler, originalHandler);
                } while (currentHandler != originalHandler);
            }
            remove {
                EventHandler<NotifyCollectionChangingEventArgs> originalHandler;
                EventHandler<NotifyCollectionChangingEventArgs> currentHandler = this.collectionChanging;

                do {
                    originalHandler = currentHandler;
                    EventHandler<NotifyCollectionChangingEventArgs> newHandler =
                        (EventHandler<NotifyCollectionChangingEventArgs>)Delegate.Remove(originalHandler,
                                                                                         value);

                    currentHandler = Interlocked.CompareExchange(ref this.collectionChanging, newHandler, originalHandler);
                } while (currentHandler != originalHandler);
            }
        }

        protected override void InsertItem(int index, [CanBeNull] T item)
        {
            // An item may belong to only one parent. Before an item can be moved here, its old
            // collection must remove it, which clears its Parent.
            if (item != null && item.Parent != null)
                throw new ArgumentException(
                    "An item already assigned to a parent can't be added to a new parent.", "item");

            NotifyCollectionChangingEventArgs args = InvokeCollectionChanging(
                new NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction.Add, item));

            // A listener can cancel the change by setting Cancel. In that case nothing is changed
            // and no CollectionChanged event is raised.
            if (args.Cancel)
                return;

            if (item != null) {
                item.Parent = this.Parent;
                // Item property changes are passed on as ChildPropertyChanged. Every path that
                // removes an item must unsubscribe, or the item keeps raising events on this
                // collection.
                item.PropertyChanged += ObservableCollection_PropertyChanged;
            }

            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, [CanBeNull] T item)
        {
            if (item != null && item.Parent != null)
                throw new ArgumentException(
                    "An item already assigned to a parent can't be added to a new parent.", "item");

            // Setting an item at an index throws before any event is raised if the index is out of
            // range.
            T removedItem = this[index];
            NotifyCollectionChangingEventArgs args = InvokeCollectionChanging(
                new NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction.Replace, item, removedItem));

            if (args.Cancel)
                return;

            if (removedItem != null) {
                removedItem.PropertyChanged -= ObservableCollection_PropertyChanged;
                // The parent is cleared so that the replaced item can be added to another
                // collection later.
                removedItem.Parent = null;
            }

            if (item != null) {
                item.Parent = this.Parent;
                item.PropertyChanged += ObservableCollection_PropertyChanged;
            }
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];

            NotifyCollectionChangingEventArgs args = InvokeCollectionChanging(
                new NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction.Remove, item));
            if (args.Cancel)
                return;

            if (item != null) {
                item.PropertyChanged -= ObservableCollection_PropertyChanged;
                item.Parent = null;
            }

            base.RemoveItem(index);
        }

        /// <summary>
        /// Listeners see one Reset with no item list. The items are detached one by one only if the
        /// clear is not cancelled.
        /// </summary>
        protected override void ClearItems()
        {
            NotifyCollectionChangingEventArgs args = InvokeCollectionChanging(
                new NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction.Reset));
            if (args.Cancel)
                return;

            foreach (T i in this.Items) {
                if (i != null) {
                    i.PropertyChanged -= ObservableCollection_PropertyChanged;
                    i.Parent = null;
                }
            }

            base.ClearItems();
        }

        /// <summary>
        /// Sorts the items of the collection using their default comparer.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The .NET Collection classes do not provide this functionality - This implementation uses
        /// the available move method and therefore maintains the notifications.
        /// </para>
        /// <para>
        /// This implementation does a complete comparison between an item and it's new position. A more optimised
        /// sorting algorithm based on swapping items might yield better results on large collections and larger
        /// items, however, this implementation is still acceptable for most purposes.
        /// </para>
        /// </remarks>
        public void Sort()
        {
            if (Count <= 1)
                // nothing to sort
                return;

            // The sort uses the items' default comparer, so T must implement IComparable, or
            // List.Sort throws. For equal items, IndexOf finds the first match, so the order among
            // them is kept as it was.
            List<T> sorted = new List<T>(Items);
            sorted.Sort();

            for (int index = 0; index < sorted.Count; index++) {
                T item = sorted[index];
                int currentIndex = Items.IndexOf(item);

                // MoveItem is used so that each change raises a Move notification instead of a
                // reset. The method does a linear search on every step, so its cost grows with the
                // square of the item count.
                if (currentIndex != index)
                    MoveItem(currentIndex, index);
            }
        }

        private void ObservableCollection_PropertyChanged([NotNull]object sender, [NotNull]PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = childPropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        [NotNull]
        private NotifyCollectionChangingEventArgs InvokeCollectionChanging([NotNull] NotifyCollectionChangingEventArgs e)
        {
            EventHandler<NotifyCollectionChangingEventArgs> handler = this.collectionChanging;
            if (handler != null)
                handler(this, e);

            // The same arguments are returned so that the caller can read any Cancel set by a
            // handler.
            return e;
        }
    }
}
