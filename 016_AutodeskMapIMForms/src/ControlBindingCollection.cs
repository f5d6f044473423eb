/*
 * Keeps an ordered list of ControlBinding entries and lets listeners observe each change. Each
 * Add, each Remove on a non-empty list and each non-empty Clear builds one
 * CollectionChangeEventArgs, raises CollectionChanging with it, changes the list, then raises
 * CollectionChanged with the same instance. The two events use lock-free subscription so handlers
 * can attach from any thread, while the list itself has no locking. Lookups, copying and
 * enumeration pass straight through to the inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Autodesk.Map.IM.Exception;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms;
public class ControlBindingCollection : ICollection<ControlBinding>
{
    private CollectionChangeEventHandler CollectionChangedEvent;

    private CollectionChangeEventHandler CollectionChangingEvent;

    private List<ControlBinding> mbindingList;

    /// <summary>
    /// Stored as object and converted to bool on read; the constructor sets it to false and nothing
    /// shown changes it.
    /// </summary>
    private object mIsReadOnly;

    public int Count
    {
        get
        {
            int count = mbindingList.Count;
            return count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            bool result = Conversions.ToBoolean(mIsReadOnly);
            return result;
        }
    }

    public event CollectionChangeEventHandler CollectionChanged
    {
        add
        {
            // Lock-free subscribe: build the combined delegate from a snapshot and publish it only
            // if the field still holds that snapshot. If another thread changed the field
            // meanwhile, CompareExchange returns the newer value and the loop retries on it.
            CollectionChangeEventHandler collectionChangeEventHandler = CollectionChangedEvent;
            CollectionChangeEventHandler comparand;
            do
            {
                comparand = collectionChangeEventHandler;
                CollectionChangeEventHandler combined = (CollectionChangeEventHandler)Delegate.Combine(comparand, value);
                collectionChangeEventHandler = Interlocked.CompareExchange(ref CollectionChangedEvent, combined, comparand);
            }
            while (collectionChangeEventHandler != comparand);
        }
        remove
        {
            // Same retry loop as add, but removing the handler from the snapshot.
            CollectionChangeEventHandler collectionChangeEventHandler = CollectionChangedEvent;
            CollectionChangeEventHandler comparand;
            do
            {
                comparand = collectionChangeEventHandler;
                CollectionChangeEventHandler remaining = (CollectionChangeEventHandler)Delegate.Remove(comparand, value);
                collectionChangeEventHandler = Interlocked.CompareExchange(ref CollectionChangedEvent, remaining, comparand);
            }
            while (collectionChangeEventHandler != comparand);
        }
    }

    public event CollectionChangeEventHandler CollectionChanging
    {
        add
        {
            CollectionChangeEventHandler collectionChangeEventHandler = CollectionChangingEvent;
            CollectionChangeEventHandler comparand;
            do
            {
                comparand = collectionChangeEventHandler;
                CollectionChangeEventHandler combined = (CollectionChangeEventHandler)Delegate.Combine(comparand, value);
                collectionChangeEventHandler = Interlocked.CompareExchange(ref CollectionChangingEvent, combined, comparand);
            }
            while (collectionChangeEventHandler != comparand);
        }
        remove
        {
            CollectionChangeEventHandler collectionChangeEventHandler = CollectionChangingEvent;
            CollectionChangeEventHandler comparand;
            do
            {
                comparand = collectionChangeEventHandler;
                CollectionChangeEventHandler remaining = (CollectionChangeEventHandler)Delegate.Remove(comparand, value);
                collectionChangeEventHandler = Interlocked.CompareExchange(ref CollectionChangingEvent, remaining, comparand);
            }
            while (collectionChangeEventHandler != comparand);
        }
    }

    public ControlBindingCollection()
    {
        mIsReadOnly = false;
        mbindingList = new List<ControlBinding>();
    }

    private void OnCollectionChanging(CollectionChangeEventArgs e)
    {
        // Invoking a local copy means a handler removed on another thread between the null check
        // and the call cannot cause a NullReferenceException.
        CollectionChangeEventHandler collectionChangingEvent = CollectionChangingEvent;
        collectionChangingEvent?.Invoke(this, e);
    }

    private void OnCollectionChanged(CollectionChangeEventArgs e)
    {
        CollectionChangeEventHandler collectionChangedEvent = CollectionChangedEvent;
        collectionChangedEvent?.Invoke(this, e);
    }

    public void Add(ControlBinding item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }

        // Duplicates are found with List.Contains, which uses ControlBinding's equality.
        // ControlBinding defines no Equals of its own, so two separate bindings with the same
        // property name are both accepted, and only the same instance added twice is rejected.
        if (Contains(item))
        {
            throw new ArgumentException(string.Format("The binding item with the property name '{0}' is already data-bound.", item.PropertyName));
        }

        var collectionChangeEventArgs = new CollectionChangeEventArgs(CollectionChangeAction.Add, item);
        OnCollectionChanging(collectionChangeEventArgs);
        mbindingList.Add(item);
        OnCollectionChanged(collectionChangeEventArgs);
    }

    public void Clear()
    {
        if (mbindingList.Count > 0)
        {
            // The element is null because the whole list goes at once; Clear on an empty list
            // raises nothing.
            var collectionChangeEventArgs = new CollectionChangeEventArgs(CollectionChangeAction.Remove, null);
            OnCollectionChanging(collectionChangeEventArgs);
            mbindingList.Clear();
            OnCollectionChanged(collectionChangeEventArgs);
        }
    }

    [DelegationMethod]
    public bool Contains(ControlBinding item)
    {
        bool result = mbindingList.Contains(item);
        return result;
    }

    [DelegationMethod]
    public void CopyTo(ControlBinding[] array, int arrayIndex)
    {
        mbindingList.CopyTo(array, arrayIndex);
    }

    public bool Remove(ControlBinding item)
    {
        bool result = false;
        // A null item returns false without raising either event.
        if (item == null)
        {
            return result;
        }

        // Events fire whenever the list is non-empty, even if the item is not in it. For example,
        // removing an unknown binding from a list of two raises both events and returns false.
        if (mbindingList.Count > 0)
        {
            var collectionChangeEventArgs = new CollectionChangeEventArgs(CollectionChangeAction.Remove, item);
            OnCollectionChanging(collectionChangeEventArgs);
            result = mbindingList.Remove(item);
            OnCollectionChanged(collectionChangeEventArgs);
        }

        return result;
    }

    public IEnumerator<ControlBinding> GetEnumerator()
    {
        IEnumerator<ControlBinding> enumerator = mbindingList.GetEnumerator();
        return enumerator;
    }

    /// <summary>
    /// Non-generic enumerator behind the explicit IEnumerable.GetEnumerator implementation.
    /// </summary>
    public IEnumerator GetEnumerator1()
    {
        IEnumerator enumerator = mbindingList.GetEnumerator();
        return enumerator;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        IEnumerator result = GetEnumerator1();
        return result;
    }
}
