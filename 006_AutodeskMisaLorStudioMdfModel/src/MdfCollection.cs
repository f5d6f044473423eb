/*
 * Keeps a managed list of wrapper objects in step with a native owner collection and reports every
 * edit as a CollectionChanged event. The constructor wraps the existing native elements in their
 * native order. After that, every edit goes through CollectionBase's List. Its OnValidate and
 * On...Complete hooks mirror the change into the native collection and then raise the event.
 * Subclasses supply only Wrap and ElementType. Each hook passes the managed index straight to the
 * native call, so the two lists must keep the same order and length.
 */
using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public enum MdfCollectionChange
    {
        Add,
        insert,
        Remove,
        Move
    }

    public delegate void MDFCollectionChangedEventHandler(object pSource, MdfCollectionChangedEventArgs pArgs);

    public class MdfCollectionChangedEventArgs : EventArgs
    {
        private MdfCollectionChange m_change;
        private int m_nIndex;
        private object m_pobjElement;

        public MdfCollectionChangedEventArgs(MdfCollectionChange change, int index, object element)
        {
            m_change = change;
            m_nIndex = index;
            m_pobjElement = element;
        }

        public MdfCollectionChange Change { get { return m_change; } }

        public int Index { get { return m_nIndex; } }

        /// <summary>The element added, inserted or removed.</summary>
        public object Element { get { return m_pobjElement; } }

        /// <summary>The collection that changed.</summary>
        public MdfCollection Collection { get; internal set; }
    }

    /// <summary>
    /// Base of the wrappers around the native owner collections: keeps one wrapper per native
    /// element, in the native order, and hands every change on to the native collection.
    /// </summary>
    public abstract unsafe class MdfCollection : CollectionBase
    {
        private MdfObject m_pOwner;
        private MdfModel.MdfOwnerCollection* m_pUnmngdCollection;

        public event MDFCollectionChangedEventHandler CollectionChanged;

        protected MdfCollection(MdfObject pOwner, void* pUnmanagedCollection)
        {
            m_pOwner = pOwner;
            m_pUnmngdCollection = (MdfModel.MdfOwnerCollection*)pUnmanagedCollection;
            // The loop fills InnerList directly, which bypasses the CollectionBase hooks. Wrapping
            // the existing elements therefore neither inserts them natively a second time nor
            // raises events.
            for (int i = 0; i < m_pUnmngdCollection->GetCount(); i++)
                InnerList.Add(Wrap(m_pUnmngdCollection->GetAt(i)));
        }

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Add(object value)
        {
            return List.Add(value);
        }

        public void Insert(int index, object value)
        {
            List.Insert(index, value);
        }

        public void Remove(object value)
        {
            List.Remove(value);
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(object value)
        {
            return List.Contains(value);
        }

        /// <summary>Makes the wrapper of one native element.</summary>
        protected abstract MdfObject Wrap(void* pElement);

        /// <summary>The wrapper type that the collection holds.</summary>
        protected abstract Type ElementType { get; }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // This check runs before each insert, set or remove reaches the list, so a value of
            // the wrong type never reaches the MdfObject casts in the completion hooks.
            if (!ElementType.IsInstanceOfType(value))
                throw new ArgumentException("The collection holds " + ElementType.Name + " elements only.", "value");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // The index equals Count - 1 only when the item ended up last. For example, with 3
            // items, Insert(3, x) gives index 3 = Count - 1 and is reported as Add, while
            // Insert(1, x) is reported as insert.
            m_pUnmngdCollection->Insert(index, ((MdfObject)value).GetInternalObject());
            OnCollectionChanged(index == Count - 1 ? MdfCollectionChange.Add : MdfCollectionChange.insert, index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // The native element is orphaned at the same index the managed item left, which keeps
            // the two lists aligned.
            m_pUnmngdCollection->OrphanAt(index);
            OnCollectionChanged(MdfCollectionChange.Remove, index, value);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            m_pUnmngdCollection->SetAt(index, ((MdfObject)newValue).GetInternalObject());
            // A replacement raises two events at the same index: Remove with the old value, then
            // insert with the new value.
            OnCollectionChanged(MdfCollectionChange.Remove, index, oldValue);
            OnCollectionChanged(MdfCollectionChange.insert, index, newValue);
        }

        protected override void OnClearComplete()
        {
            // CollectionBase has already emptied the managed list at this point, so native
            // elements are orphaned from the front until none remain.
            while (m_pUnmngdCollection->GetCount() > 0)
                m_pUnmngdCollection->OrphanAt(0);
            // A clear is reported as one Remove event with index -1 and a null element, so
            // handlers cannot learn from it which items were removed.
            OnCollectionChanged(MdfCollectionChange.Remove, -1, null);
        }

        private void OnCollectionChanged(MdfCollectionChange change, int index, object element)
        {
            // The handler is copied to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            MDFCollectionChangedEventHandler ev = CollectionChanged;
            if (ev != null)
                ev(this, new MdfCollectionChangedEventArgs(change, index, element) { Collection = this });
        }
    }
}
