namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
 using Autodesk.Pelvotor.Internal.ApiImplementation;

public partial class LcRmPluginInfoVector : NativeHandle, System.Collections.Generic.IList<LcRmPluginInfo>, System.Collections.IList
{
  /// <summary>
  /// Created lazily by the non-generic SyncRoot getter and never reassigned after the first
  /// successful exchange.
  /// </summary>
  private System.Object m_syncRoot;

  /// <summary>
  /// The cast throws InvalidCastException for values that are not LcRmPluginInfo; the index is
  /// found by a second search after the add, so with duplicates it is the first match, not
  /// necessarily the new slot.
  /// </summary>
  int System.Collections.IList.Add(System.Object value)
  {
    LcRmPluginInfo valueImpl = (LcRmPluginInfo) value;
    Add(valueImpl);
    return IndexOf(valueImpl);
  }

  /// <summary>
  ///  Add: Required by IList<T>
  /// </summary>
  public void Add(LcRmPluginInfo item)
  {
    SwigAdd(item); 
  }

  /// <exceptionSummary cref="ObjectDisposedException">If this object instance has been deleted.</exceptionSummary>
  public void Clear()
  {
    SwigClear();
  }

  /// <summary>
  /// Unlike the other non-generic overloads this one ignores null and foreign types instead of
  /// throwing.
  /// </summary>
  void System.Collections.IList.Remove(System.Object value)
  {
    LcRmPluginInfo valueImpl = value as LcRmPluginInfo;
    if ((NativeHandle)valueImpl != (NativeHandle)null)
    {Remove(valueImpl);}
  }

  /// <returns>
  ///  True if the item is found and removed; false if not found
  /// </returns>
  [return: MarshalAs(UnmanagedType.U1)]
  /// <seealso cref="IndexOf"/>
  /// <seealso cref="Insert"/>
  /// <seealso cref="Contains"/>
  public bool Remove(LcRmPluginInfo item)
  {
    return Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.Remove(this, item);
  }

  void System.Collections.IList.Insert(System.Int32 index, System.Object value)
  {
    LcRmPluginInfo valueImpl = (LcRmPluginInfo) value;
    Insert(index, valueImpl);
  }

  /// <summary>
  ///  Inserts the item into the collection at the specified index
  /// </summary>
  /// <param name="index">
  /// Index in range <c>[0, N]</c>
  /// </param>
  /// <exceptionSummary cref="ArgumentOutOfRangeException">
  /// Sent if the index is out-of-range 
  /// </exceptionSummary>
  /// <exceptionSummary cref="ArgumentException">
  /// If the item has been disposed 
  /// </exceptionSummary>
  /// <exceptionSummary cref="ArgumentNullException">
  /// If the item is null 
  /// </exceptionSummary>
  /// <exceptionSummary cref="ObjectDisposedException">
  /// If this object instance has been deleted
  /// </exceptionSummary>
  public void Insert(int index, LcRmPluginInfo item)
  {
    // Insert allows index == Count (append), so it uses the insert-specific range check rather
    // than ValidateIndex.
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.ValidateInsertIndex(this, index);
    SwigInsertAt(index, item);
  }

  /// <summary>
  ///  Removes the item at a specific index
  /// </summary>
  /// <exceptionSummary cref="ArgumentOutOfRangeException">
  ///  If the index passed is invalid
  /// </exceptionSummary>
  /// <exceptionSummary cref="ObjectDisposedException">
  /// If this object instance has been deleted
  /// </exceptionSummary>
  public void RemoveAt(int index)
  {
    // The managed check runs before the native call so a bad index raises
    // ArgumentOutOfRangeException instead of reaching native code.
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.ValidateIndex(this, index);
    SwigRemoveAt(index);
  }

  /// <exceptionSummary cref="ArgumentOutOfRangeException">
  /// Sent if the index is out-of-range
  /// </exceptionSummary>
  /// <exceptionSummary cref="ObjectDisposedException">
  /// If this object instance or any passed argument instance has been deleted
  /// </exceptionSummary>
  public 
    LcRmPluginInfo 
  this [int index]
  {
    get {
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.ValidateIndex(this, index);
      return SwigGetItem(index);
      }
    set {
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.ValidateIndex(this, index);
      SwigSetItem(index, value);
      }
  }

  /// <summary>
  /// Adds the passed-in enumerable collection of items to the end of <em>this</em> list 
  /// </summary>
  /// <param name="from">Collection to iterate over and Add() each item from</param>
  public void AddRange(System.Collections.Generic.IEnumerable<LcRmPluginInfo> from)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.AddRange(this, from);
  }

  /// <summary>
    /// Clears <c>this</c> and sets its contents from the passed-in collection
  /// </summary>
  /// <param name="from">
  /// Collection to iterate over and Add() each item from
  /// </param>
  /// <seealso cref="Clear"/>
  /// <seealso cref="AddRange"/>
  public void CopyFrom(System.Collections.Generic.IEnumerable<LcRmPluginInfo> from)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.CopyFrom(this, from);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  bool System.Collections.IList.Contains(System.Object value)
  {
    // Null or wrong-typed values report false rather than throwing, matching IList.Contains
    // expectations.
    LcRmPluginInfo valueImpl = value as LcRmPluginInfo;
    if ((NativeHandle)valueImpl != (NativeHandle)null)
    {
      GC.KeepAlive(this);
      return Contains(valueImpl);
    }
    return false;
  }

  /// <exceptionSummary cref="ObjectDisposedException">If this object instance or any passed argument instance has been deleted</exceptionSummary>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Contains(LcRmPluginInfo item)
  {
    int result;
    // Any negative index from the native search counts as not found.
    if (SwigIndexOf(item) < 0) {
      result = 0;
    } else {
      result = 1;
    }
    return result != 0;
  }

  void System.Collections.ICollection.CopyTo(System.Array array, System.Int32 index)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.CopyTo(this, array, index);
  }

  /// <summary>
  ///  Copies the contents of this <c>IList</c> into the specified container
  /// </summary>
  /// <param name="to">
  ///  Container to copy the items in this list to
  /// </param>
  public void CopyTo(ICollection<LcRmPluginInfo> to)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.CopyTo(this, to);
  }

  /// <summary>
  ///  Copies the contents of this <c>IList</c> into the specified array starting at the specified index.
  /// </summary>
  /// <param name="array">
  ///  The array to copy into - must be large enough to fit all elements
  /// </param>
  /// <exceptionSummary cref="ArgumentOutOfRangeException">
  ///  If the array is too small to contain the items
  /// </exceptionSummary>
  public void CopyTo(LcRmPluginInfo[] array, int arrayIndex)
  {
    Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcRmPluginInfo>.CopyTo(this, array, arrayIndex);
  }

  /// <exceptionSummary cref="ObjectDisposedException">If this object instance has been deleted</exceptionSummary>
  public IEnumerator<LcRmPluginInfo>
  GetEnumerator()
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    return new Autodesk.Pelvotor.Internal.ApiImplementation.ListEnumerator<LcRmPluginInfo>(this);
  }

  /// <exceptionSummary cref="ObjectDisposedException">If this object instance has been deleted.</exceptionSummary>
  public 
    int 
  Count {
    // Size() is read from native on every access, so the count reflects changes made on the native
    // side.
    get { return Size(); }
  }

  System.Int32 System.Collections.IList.IndexOf(System.Object value)
  {
    // Returns -1 for null or foreign values instead of passing them to SwigIndexOf, which would
    // throw.
    LcRmPluginInfo valueImpl = value as LcRmPluginInfo;
    if ((NativeHandle)valueImpl != (NativeHandle)null)
    {
      GC.KeepAlive(this);
      return IndexOf(valueImpl);
    }
    return -1;
  }

  /// <exceptionSummary cref="ObjectDisposedException">If this object instance or any passed argument instance has been deleted</exceptionSummary>
  public int IndexOf(LcRmPluginInfo item)
  {
    return SwigIndexOf(item);
  }

  bool ICollection<LcRmPluginInfo>.IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get {return IsReadOnly;}
  }

  bool System.Collections.ICollection.IsSynchronized
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get {return false;}
  }

  bool System.Collections.IList.IsFixedSize
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get {return false;}
  }

  /// <summary>
  /// CompareExchange lets racing threads agree on one lock object; a loser's new object is dropped
  /// and the winner's is returned.
  /// </summary>
  System.Object System.Collections.ICollection.SyncRoot
  {
    get
    {
      if (m_syncRoot == null) {
        System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new System.Object(), null);
      }
      GC.KeepAlive(this);
      return m_syncRoot;
    }
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator(){ return GetEnumerator(); }

  System.Object System.Collections.IList.this [int index]
  {
    get { return this[index]; }
    set { this[index] = (LcRmPluginInfo) value; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected
  unsafe override void
  InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    // Queued cleanup must never be requested for externally owned handles; reaching here with
    // eEXTERNAL means the finalizer was not suppressed.
    if (
      queue &&
      NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
    {
      throw new System.InvalidOperationException(
      "Internal error: !Api::Interop::LcRmPluginInfoVector should be supressed for eEXTERNAL");
    }
#pragma warning disable 420
    {
      global::LcRmPluginInfoVector* argument0;
      {
        void* temp = (void*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        argument0 = (global::LcRmPluginInfoVector*)temp;
      }

      if (argument0 != null) {
        // Only wrapper-owned and ref-counted handles release native memory; external handles are
        // left to their owner.
        switch(NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eEXTERNAL:
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // The queued path releases by representation, while direct disposal takes a fresh
            // handle read and calls Release.
            if (queue) ApiInterop_internalJNI.LcRmPluginInfoVector_ReleaseRep(argument0);
            else
            {
              global::LcRmPluginInfoVector * nativeVector;
              {
                void* temp = (void*)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                nativeVector = (global::LcRmPluginInfoVector *)temp;
              }

              if (nativeVector != null) ApiInterop_internalJNI.LcRmPluginInfoVector_Release(nativeVector);
            }
            break;
          // Weak references are released only on the queued path; direct disposal goes through
          // CleanupAnyWeakRef.
          case NativeHandleOwnership.eWEAK_REFERENCE:
            if (queue)
            {
              LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle *) NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null)
              {
                NativeHandleImpl.SetWeakRef(this, 0);
                /* the native object code might turn the handle invalid when it deletes,
                     so we need to leave the wrapper clean BEFORE we tell the native code
                     to delete:
                     */
                ApiInterop_internalJNI.WeakRef_Release(weakRef);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
        }
      }
    }

    {
      // The handle is zeroed in every ownership case so later calls see a disposed wrapper rather
      // than a dangling pointer.
      System.IntPtr temp = (System.IntPtr)0;
      NativeHandleImpl.SetHandle(this, temp);
      GC.KeepAlive(this);
    }
#pragma warning restore 420
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected
  LcRmPluginInfoVector(ref NativeHandleInit init)
  : base(ref init)
  {
  }


  [EditorBrowsable(EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle result = new LcRmPluginInfoVector(ref reserved);
    // The result is discarded; the call is made for its side effect on the new wrapper.
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  public override bool IsReadOnly{
    [return: MarshalAs(UnmanagedType.U1)]
    get { return false; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public
  static
  unsafe new
  LcRmPluginInfoVector
  InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    unsafe
    {
      LcRmPluginInfoVector result;
      global::LcRmPluginInfoVector* temp = (global::LcRmPluginInfoVector*)handleIn.ToPointer();
      // A null native pointer yields a null wrapper rather than a wrapper around nothing.
      if (temp == null) return null;
      {
        NativeHandleInit init;
        init.NativePtr = (void*)temp;
        init.Ownership = ownership;
        init.Source = parent;
        result = new LcRmPluginInfoVector(ref init);
        NativeHandleImpl.GetOwnership(result);
      }

      return result;
    }
  }

  unsafe internal
    global::LcRmPluginInfoVector *
  GetNativePtr()
  {
#pragma warning disable 420
    void*
    temp = (void*)NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    global::LcRmPluginInfoVector*
    result = (global::LcRmPluginInfoVector*)temp;
    return result;
#pragma warning restore 420
  }


  unsafe internal void SwigSetItem(System.Int32 i,LcRmPluginInfo v) {
    NativeHandleImpl.RuntimeChecks(this, false);
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    // Null items are rejected and disposed items refused before their handle is read, so native
    // code never receives a null or freed item pointer.
    if (null == (NativeHandle)v)
     throw new System.ArgumentNullException("v", "Argument 'v' is null");
    else if ((object)v != null && v.IsDisposed)
      throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcRmPluginInfo * itemPtr = (global::LcRmPluginInfo *) (void*)NativeHandleImpl.GetHandle(v);
    ApiInterop_internalJNI.LcRmPluginInfoVector_SwigSet(arg1, i, itemPtr);
#pragma warning restore 420

    // Keeping the item and the list alive until after the native call stops the finalizer from
    // freeing the native objects mid-call.
    GC.KeepAlive(i);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }


  unsafe internal void SwigAdd(LcRmPluginInfo v) {
    NativeHandleImpl.RuntimeChecks(this, false);
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    if (null == (NativeHandle)v)
     throw new System.ArgumentNullException("v", "Argument 'v' is null");
    else if ((object)v != null && v.IsDisposed)
      throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcRmPluginInfo * itemPtr = (global::LcRmPluginInfo *) (void*)NativeHandleImpl.GetHandle(v);
    ApiInterop_internalJNI.LcRmPluginInfoVector_SwigAdd(arg1, itemPtr);
#pragma warning restore 420

    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }


  unsafe internal void SwigRemoveAt(System.Int32 i) {
    NativeHandleImpl.RuntimeChecks(this, false);
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    ApiInterop_internalJNI.LcRmPluginInfoVector_SwigRemoveAt(arg1, i);
#pragma warning restore 420

    GC.KeepAlive(i);
    GC.KeepAlive(this);
  }


  unsafe internal void SwigInsertAt(System.Int32 i,LcRmPluginInfo v) {
    NativeHandleImpl.RuntimeChecks(this, false);
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    if (null == (NativeHandle)v)
     throw new System.ArgumentNullException("v", "Argument 'v' is null");
    else if ((object)v != null && v.IsDisposed)
      throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcRmPluginInfo * itemPtr = (global::LcRmPluginInfo *) (void*)NativeHandleImpl.GetHandle(v);
    ApiInterop_internalJNI.LcRmPluginInfoVector_SwigInsertAt(arg1, i, itemPtr);
#pragma warning restore 420

    GC.KeepAlive(i);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }


  unsafe internal System.Int32 SwigIndexOf(LcRmPluginInfo v) {
    // Passing true here, as in GetEnumerator, differs from the mutating helpers, which pass false.
    NativeHandleImpl.RuntimeChecks(this, true);
    System.Int32 result;
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    if (null == (NativeHandle)v)
     throw new System.ArgumentNullException("v", "Argument 'v' is null");
    else if ((object)v != null && v.IsDisposed)
      throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      global::LcRmPluginInfo * itemPtr = (global::LcRmPluginInfo *) (void*)NativeHandleImpl.GetHandle(v);
    result = ApiInterop_internalJNI.LcRmPluginInfoVector_SwigIndexOf(arg1, itemPtr);
#pragma warning restore 420

    GC.KeepAlive(v);
    GC.KeepAlive(this);
    return result;
  }


  unsafe internal void SwigClear() {
    NativeHandleImpl.RuntimeChecks(this, false);
#pragma warning disable 420
    global::LcRmPluginInfoVector * arg1 = (global::LcRmPluginInfoVector *) (void*)NativeHandleImpl.GetHandle(this);GC.KeepAlive(this);
    ApiInterop_internalJNI.LcRmPluginInfoVector_SwigClear(arg1);
#pragma warning restore 420

    GC.KeepAlive(this);
  }
}
}
