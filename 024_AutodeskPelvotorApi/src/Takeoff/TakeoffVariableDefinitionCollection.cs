#pragma warning disable 0628

using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff {
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Vector (list) of definitions of records columns
/// </summary>
public class TakeoffVariableDefinitionCollection :
    NativeHandle,
    System.Collections.IList
  , System.Collections.Generic.IList<TakeoffVariableDefinition>
{
    #region IList<VariableDefinition> Members

    /// <summary>
    /// Add an object to the end of the list
    /// </summary>
    /// <param name="value">The object to add to the list</param>
    /// <returns>the index of the added item</returns>
    int System.Collections.IList.Add(Object value)
    {
  // A direct cast is used, so a value of the wrong type throws InvalidCastException, and a null
  // passes the cast and is then rejected by SwigAdd.
  TakeoffVariableDefinition v = (TakeoffVariableDefinition)value;
      Add(v);
  // The returned index comes from a search, not from Count, so if an equal item already sits
  // earlier in the list, that earlier index is returned.
  return IndexOf(v);
    }

    /// <summary>
    /// Add an item to the end of the list
    /// </summary>
    public void Add(TakeoffVariableDefinition item)
    {
      SwigAdd(item);
    }

    /// <summary>
    /// Removes all items from the list
    /// </summary>
    public void Clear()
    {
      SwigClear();
    }

    /// <summary>
    /// Removes the first occurrence of a specified object from the list
    /// </summary>
    /// <param name="value">The object to remove from the list</param>
    void System.Collections.IList.Remove(Object value)
    {
      // Values that are null or of another type are silently ignored, matching IList.Remove, which
      // has no way to report a failure.
      TakeoffVariableDefinition v = value as TakeoffVariableDefinition;
      if (null != v) Remove(v);
    }

    /// <summary>
    /// Removes the first occurrence of a specified item from the list
    /// </summary>
    /// <param name="item">The object to remove from the list</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean Remove(TakeoffVariableDefinition item)
    {
      return CollectionImpl<TakeoffVariableDefinition>.Remove(this, item);
    }

    /// <summary>
    /// Inserts an item in this list at a specified index
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted</param>
    /// <param name="value">The object to insert in the list</param>
    void System.Collections.IList.Insert(int index, Object value)
    {
      TakeoffVariableDefinition v = (TakeoffVariableDefinition)value;
      Insert(index, v);
    }

    /// <summary>
    /// Inserts an item in this list at a specified index
    /// </summary>
    /// <param name="index">The zero-based index at which value should be inserted</param>
    /// <param name="item">The item to insert in the list</param>
    public void Insert(Int32 index, TakeoffVariableDefinition item)
    {
      // Validation happens in managed code before any native call, so an out-of-range index raises
      // a managed exception rather than reaching the native vector.
      CollectionImpl<TakeoffVariableDefinition>.ValidateInsertIndex(this, index);
      // Insertion accepts an index equal to Count, appending at the end, which is why it uses the
      // insert-specific check instead of ValidateIndex.
      SwigInsertAt(index, item);
    }

    /// <summary>
    /// Removes the item at a specified index
    /// </summary>
    /// <param name="index">The index of the item to remove</param>
    public void RemoveAt(Int32 index)
    {
      // Unlike insertion, removal requires index to be strictly less than Count; on an empty list
      // every index is rejected.
      CollectionImpl<TakeoffVariableDefinition>.ValidateIndex(this, index);
      SwigRemoveAt(index);
    }

    /// <summary>
    /// Gets or sets the value of the item at a specified index within the list
    /// </summary>
    public TakeoffVariableDefinition this[Int32 index]
    {
      get
      {
        CollectionImpl<TakeoffVariableDefinition>.ValidateIndex(this, index);
        return SwigGetItem(index);
      }

      set
      {
        CollectionImpl<TakeoffVariableDefinition>.ValidateIndex(this, index);
        SwigSetItem(index, value);
      }
    }

    /// <summary>
    /// Adds a sequence of items to the end of the list
    /// </summary>
    public void AddRange(IEnumerable<TakeoffVariableDefinition> from)
    {
      CollectionImpl<TakeoffVariableDefinition>.AddRange(this, from);
    }

    /// <summary>
    /// Copies the source list to this one
    /// </summary>
    /// <param name="from">The items to copy into this list</param>
    public void CopyFrom(IEnumerable<TakeoffVariableDefinition> from)
    {
      CollectionImpl<TakeoffVariableDefinition>.CopyFrom(this, from);
    }

    /// <summary>
    /// Determines whether a specified value is in the list
    /// </summary>
    /// <param name="value">The value to locate in the list</param>
    /// <returns>
    /// true if value is found, false otherwise.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    Boolean System.Collections.IList.Contains(Object value)
    {
      // The "as" cast turns null and values of other types into a false result here instead of an
      // exception, which the non-generic IList contract expects.
      TakeoffVariableDefinition v = value as TakeoffVariableDefinition;
      if (null != v)
      {
        GC.KeepAlive(this);
        return Contains(v);
      }
      return false;
    }

    /// <summary>
    /// Determines whether a specified value is in the list
    /// </summary>
    /// <param name="item">The value to locate in the list</param>
    /// <returns>
    /// true if value is found, false otherwise.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean Contains(TakeoffVariableDefinition item)
    {
      // SwigIndexOf throws on a null or disposed item, so Contains does not return false for null;
      // only the non-generic overload screens out null.
      return SwigIndexOf(item) >= 0;
    }

    /// <summary>
    /// Copies the items of the list to an Array, starting at a particular Array index
    /// </summary>
    /// <param name="array">
    /// The one-dimensional Array that is the destination of the items copied from the list
    /// </param>
    /// <param name="index">The zero-based index in array at which copying begins</param>
    void System.Collections.ICollection.CopyTo(System.Array array, Int32 index)
    {
      CollectionImpl<TakeoffVariableDefinition>.CopyTo(this, array, index);
    }

    /// <summary>
    /// Copies the items of the list into another list
    /// </summary>
    /// <param name="to">
    /// The target list to copy the items to
    /// </param>
    public void CopyTo(ICollection<TakeoffVariableDefinition> to)
    {
      CollectionImpl<TakeoffVariableDefinition>.CopyTo(this, to);
    }

    /// <summary>
    /// Copies the items of the collection to an Array, starting at a particular Array index
    /// </summary>
    /// <param name="array">
    /// The one-dimensional Array that is the destination of the items copied from the collection
    /// </param>
    /// <param name="arrayIndex">The zero-based index in array at which copying begins</param>
    public void CopyTo(TakeoffVariableDefinition[] array, Int32 arrayIndex)
    {
      CollectionImpl<TakeoffVariableDefinition>.CopyTo(this, array, arrayIndex);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.</returns>
    public IEnumerator<TakeoffVariableDefinition> GetEnumerator()
    {
      // The read check runs when the enumerator is created; later changes to the list are not
      // checked here.
      NativeHandleImpl.RuntimeChecks(this, true);
      return new ListEnumerator<TakeoffVariableDefinition>(this);
    }

    /// <summary>
    /// Gets the number of items contained in the list
    /// </summary>
    public Int32 Count
    {
      get
      {
        // Each read of Count crosses into native code, so loops that test Count on every iteration
        // make one native call per pass.
        return Size();
      }
    }

    /// <summary>
    /// Determines the index of a specific item in the list
    /// </summary>
    /// <param name="value">The object to locate in the list</param>
    /// <returns>The index of value if found in the list; otherwise, –1.</returns>
    Int32 System.Collections.IList.IndexOf(Object value)
    {
      TakeoffVariableDefinition v = value as TakeoffVariableDefinition;
      if (null != v)
      {
        GC.KeepAlive(this);
        return IndexOf(v);
      }
      return -1;
    }

    /// <summary>
    /// Determines the index of a specific item in the list
    /// </summary>
    /// <param name="item">The object to locate in the list</param>
    /// <returns>The index of item if found in the list; otherwise, –1.</returns>
    public Int32 IndexOf(TakeoffVariableDefinition item)
    {
      return SwigIndexOf(item);
    }

    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    [Browsable(false)]
    Boolean System.Collections.Generic.ICollection<TakeoffVariableDefinition>.IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return IsReadOnly;
      }
    }

    /// <summary>
    /// Gets a value indicating whether access to the collection is synchronized.
    /// </summary>
    [Browsable(false)]
    Boolean System.Collections.ICollection.IsSynchronized
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // No locking is done internally; callers that share the list across threads must
        // synchronize on SyncRoot themselves.
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the System.Collections.IList has a fixed size.
    /// </summary>
    [Browsable(false)]
    Boolean System.Collections.IList.IsFixedSize
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // The list can grow and shrink, so it is never fixed size, although a read-only instance
        // may still refuse changes through the runtime checks.
        return false;
      }
    }

    /// <summary>
    /// Gets an object that can be used to synchronize access to the System.Collections.ICollection
    /// </summary>
    [Browsable(false)]
    Object System.Collections.ICollection.SyncRoot
    {
      get
      {
        if (m_syncRoot == null)
        {
          // CompareExchange publishes only the first object created, so racing threads all receive
          // the same SyncRoot, and the losing thread's object is discarded.
          Interlocked.CompareExchange(ref m_syncRoot, new Object(), null);
        }
        GC.KeepAlive(this);
        return m_syncRoot;
      }
    }
    #endregion


  #region Enumerable Implementation
  /// <summary>
  /// Returns an enumerator that iterates through the collection.
  /// </summary>
  /// <returns>A <see cref="IEnumerator"/> that can be used to iterate through the collection.</returns>
  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  #endregion

    #region IList Members

    /// <summary>
    /// Gets or sets the item at a specified index within the list.
    /// </summary>
    [Browsable(false)]
    Object System.Collections.IList.this[Int32 index]
    {
      get
      {
        return this[index];
      }

      set
      {
        // Assigning a value of the wrong type throws InvalidCastException; assigning null is
        // rejected by SwigSetItem with ArgumentNullException.
        this[index] = (TakeoffVariableDefinition)value;
      }
    }

    #endregion
  #region InternalConstructors

    /// <summary>
    /// Specialized constructor for use only by derived class.
    /// </summary>
    /// <param name="init">Native handle initialisation data</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Required like this for SWIG
    protected TakeoffVariableDefinitionCollection(ref NativeHandleInit init) : base(ref init)
    {
    }
    #endregion

  #region InternalFactoryMethods
    /// <summary>
    /// Used by SWIG when returning objects from a director callback.
    /// </summary>
    /// <param name="reserved">For internal use</param>
    /// <returns>The new instance</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Required like this for SWIG
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      TakeoffVariableDefinitionCollection instance = new TakeoffVariableDefinitionCollection(ref reserved);
      // The factory takes ownership of the native data for every instance it builds, which in turn
      // decides the read-only state reported by IsReadOnly.
      NativeHandleImpl.GetOwnership(instance);
      return instance;
    }
    #endregion

  #region IsReadOnly
    /// <summary>
    /// Return if this native hande instance is readonly or not.
    /// </summary>
    /// <returns>True if is readonly, false otherwise</returns>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Read-only status is derived from how the native data is owned, not from a stored flag,
        // so it can differ between wrappers of the same kind of vector.
        return InternalIsReadOnlyByOwnership();
      }
    }
    #endregion

    /// <summary>
    /// Used by SWIG to work out the appropriate return type given a pointer.
    /// In theory this should be private, but because SWIG needs to be able 
    /// to call it from all manner of generate code it cannot be made private.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe TakeoffVariableDefinitionCollection InternalCreator(global::System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // The raw handle is reinterpreted as the native vector type; a null pointer yields a null
      // wrapper rather than an instance, so callers must handle null.
      global::LcTkconfigColumnVector *v = (global::LcTkconfigColumnVector *)handleIn.ToPointer();
      if (null == v) return null;
      NativeHandleInit init = new NativeHandleInit(v, ownership, parent);
      return (TakeoffVariableDefinitionCollection)InternalFactory(ref init);
    }

    /// <summary>
    /// Get raw native pointer value, primarily for internal use
    /// </summary>
    /// <returns>The raw pointer value, cast to the appropriate type</returns>
    internal unsafe global::LcTkconfigColumnVector *GetNativePtr()
    {
      IntPtr result = NativeHandleImpl.GetHandle(this);
      // Keeping this alive until the handle has been read prevents finalization from releasing the
      // native vector while its pointer is being returned.
      GC.KeepAlive(this);
      return (global::LcTkconfigColumnVector *)result;
    }

    /// <summary>
    /// Returns the number of items in the native vector.
    /// </summary>
    /// <returns>The number of items.</returns>
    internal unsafe Int32 Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Int32 result = global::Module1.bqz(GetNativePtr());
      
      GC.KeepAlive(this);
      

      return result;
    }

    /// <summary>
    /// Returns a wrapper for the item at a specified index of the native vector.
    /// </summary>
    /// <returns>The item at the index.</returns>
    internal unsafe TakeoffVariableDefinition SwigGetItem(Int32 i)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkConfigColumnDef * result = global::Module1.bra(GetNativePtr(), i);
      // Keeping the index alive has no effect on the native call; the collection itself stays
      // reachable through GetNativePtr, which calls KeepAlive on it.
      GC.KeepAlive(i);
      // The returned item is a WRAPPER over memory held by this vector, with this collection
      // passed as parent; it is a view, not an independent copy.
      return TakeoffVariableDefinition.InternalCreator((global::System.IntPtr)result, NativeHandleOwnership.WRAPPER, this);
    }

    /// <summary>
    /// Replaces the item at a specified index of the native vector.
    /// </summary>
    internal unsafe void SwigSetItem(Int32 i, TakeoffVariableDefinition v)
    {
      // Passing false requests the checks for a mutating call, so writes go through a different
      // check than reads, which pass true.
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      // Null and disposed items are rejected before their native pointer is read, because a
      // disposed wrapper has no valid native object to store.
      if (null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null");
      // The null test repeated here is always true at this point, since null was already rejected
      // on the line above.
      if (null != v && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcTkConfigColumnDef * arg3 = (global::LcTkConfigColumnDef *)v.GetNativePtr();
      global::Module1.brb(arg1, i, arg3);
      GC.KeepAlive(i);
      GC.KeepAlive(v);
      // KeepAlive on this and on v after the native call stops the garbage collector from
      // finalizing either wrapper, and freeing its native memory, while the raw pointers are still
      // in use.
      GC.KeepAlive(this);
    }

    internal unsafe void SwigAdd(TakeoffVariableDefinition v)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      if (null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null");
      if (null != v && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcTkConfigColumnDef * arg2 = (global::LcTkConfigColumnDef *)v.GetNativePtr();
      global::Module1.brc(arg1, arg2);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
    }

    internal unsafe void SwigRemoveAt(Int32 i)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      global::Module1.brd(arg1, i);
      GC.KeepAlive(i);
      GC.KeepAlive(this);
    }

    internal unsafe void SwigInsertAt(Int32 i, TakeoffVariableDefinition v)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      if (null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null");
      if (null != v && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcTkConfigColumnDef * arg3 = (global::LcTkConfigColumnDef *)v.GetNativePtr();
      global::Module1.bre(arg1, i, arg3);
      GC.KeepAlive(i);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
    }

    internal unsafe Int32 SwigIndexOf(TakeoffVariableDefinition v)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      if (null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null");
      if (null != v && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcTkConfigColumnDef * arg2 = (global::LcTkConfigColumnDef *)v.GetNativePtr();
      Int32 result = global::Module1.brf(arg1, arg2);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe void SwigClear()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTkconfigColumnVector * arg1 = GetNativePtr();
      global::Module1.brg(arg1);
      GC.KeepAlive(this);
    }

}

}
    
#pragma warning restore 0628
