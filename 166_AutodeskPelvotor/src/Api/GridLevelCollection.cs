/*
 * Presents a native vector of GridLevel objects as a .NET list by implementing both the generic
 * and the non-generic list and collection interfaces. The non-generic members cast or type-test
 * their object arguments and then forward to the typed members. The typed members call
 * CollectionImpl helpers for index checks and bulk operations, and call internal Swig* methods
 * that read the native handle through NativeHandleImpl. InternalCleanup picks how to let go of the
 * handle from its ownership kind and from whether release is queued, and then zeroes the handle.
 * Wrappers are built around an existing native pointer by InternalFactory or InternalCreator.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using System.Security;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Diagnostics.CodeAnalysis;
  public partial class GridLevelCollection : NativeHandle, System.Collections.Generic.IList<GridLevel>, IList, System.Collections.Generic.ICollection<GridLevel>, ICollection, System.Collections.Generic.IEnumerable<GridLevel>, IEnumerable
  {
    /// <summary>
    /// Lock object for ICollection.SyncRoot; it stays null until SyncRoot is first read.
    /// </summary>
    private object m_syncRoot;

    /// <summary>
    /// The returned index is looked up again with IndexOf after adding, not computed. A
    /// non-GridLevel value throws InvalidCastException at the cast. Null passes the cast and is
    /// then rejected by SwigAdd with ArgumentNullException.
    /// </summary>
    int System.Collections.IList.Add(object value)
    {
      GridLevel item = (GridLevel)value;
      this.Add(item);
      return this.IndexOf(item);
    }
#region Implementation of ICollection<GridLevel>

    
    
    public void Add(GridLevel item)
    {
      this.SwigAdd(item);
    }
    public void Clear()
    {
      this.SwigClear();
    }
    /// <summary>
    /// Null and values of other types are ignored without error, unlike IList.Add, which throws for
    /// them.
    /// </summary>
    void System.Collections.IList.Remove(object value)
    {
      GridLevel item = value as GridLevel;
      if (null != item)
      {
        this.Remove((GridLevel)item);
      }
    }
    /// <summary>
    /// CollectionImpl does the search and removal, and its result is returned unchanged.
    /// </summary>
    public bool Remove(GridLevel item)
    {
      return CollectionImpl<GridLevel>.Remove(this, item);
    }
#endregion

#region Implementation of IList<GridLevel>
    
    
    /// <summary>
    /// The cast throws InvalidCastException for a value that is not a GridLevel. Null reaches
    /// SwigInsertAt's argument checks.
    /// </summary>
    void System.Collections.IList.Insert(int index, object value)
    {
      GridLevel item = (GridLevel)value;
      this.Insert(index, item);
    }
    /// <summary>
    /// The index is validated before SwigInsertAt runs, so an out-of-range index is reported before
    /// the item's null and disposed checks.
    /// </summary>
    public void Insert(int index, GridLevel item)
    {
      CollectionImpl<GridLevel>.ValidateInsertIndex(this, index);
      this.SwigInsertAt(index, item);
    }
    /// <summary>
    /// The index is validated before the native handle is touched.
    /// </summary>
    public void RemoveAt(int index) {
      CollectionImpl<GridLevel>.ValidateIndex(this, index);
      this.SwigRemoveAt(index);
    }
        
    /// <summary>
    /// Both accessors validate the index first. The setter's value then goes through SwigSetItem's
    /// null and disposed checks.
    /// </summary>
    public GridLevel this[int index]
    {
      get {
        CollectionImpl<GridLevel>.ValidateIndex(this, index);
        return this.SwigGetItem(index);
      }
      set {
        CollectionImpl<GridLevel>.ValidateIndex(this, index);
        this.SwigSetItem(index, value);
      }
    }

    public void AddRange(System.Collections.Generic.IEnumerable<GridLevel> from)
    {
      CollectionImpl<GridLevel>.AddRange(this, from);
    }

    /// <summary>
    /// The bulk operation is left to CollectionImpl, with this list passed as the target.
    /// </summary>
    public void CopyFrom(System.Collections.Generic.IEnumerable<GridLevel> from)
    {
      CollectionImpl<GridLevel>.CopyFrom(this, from);
    }
    
#endregion

#region Implementation of ICollection<GridLevel>
    
    
    /// <summary>
    /// Null and other types return false instead of reaching SwigIndexOf, which would throw
    /// ArgumentNullException for null.
    /// </summary>
    bool System.Collections.IList.Contains(object value)
    {
      GridLevel item = value as GridLevel;
      if (null != item)
      {
        GC.KeepAlive(this);
        return this.Contains((GridLevel)item);
      }
      return false;
    }
    /// <summary>
    /// A SwigIndexOf result of zero or more counts as found, so -1 gives false. A null item throws
    /// ArgumentNullException from SwigIndexOf.
    /// </summary>
    public bool Contains(GridLevel item)
    {
      return (0 <= this.SwigIndexOf(item));
    }
    void System.Collections.ICollection.CopyTo(System.Array array, int index)
    {
        // The copy into the untyped array, including its bounds and type rules, is done by
        // CollectionImpl.
        CollectionImpl<GridLevel>.CopyTo(this, array, index);
    }
    public void CopyTo(System.Collections.Generic.ICollection<GridLevel> to)
    {
      CollectionImpl<GridLevel>.CopyTo(this, to);
    }
    public void CopyTo(GridLevel[] array, int arrayIndex)
    {
      CollectionImpl<GridLevel>.CopyTo(this, array, arrayIndex);
    }      public System.Collections.Generic.IEnumerator<GridLevel> GetEnumerator() {
        // Runs the read-side runtime checks (true, as SwigIndexOf and GetLabel pass, while the
        // Swig methods behind changes pass false) before building a ListEnumerator over this list.
        NativeHandleImpl.RuntimeChecks(this, true);
        return new ListEnumerator<GridLevel>(this);
      }      public int Count
    {
      get {
        // Size() is called on every read; the count is not cached.
        return this.Size();
      }
    }
    
#endregion

#region Implementation of IList<GridLevel>
    
    
    /// <summary>
    /// Null and other types give -1, the same value the typed IndexOf path uses for an item that is
    /// absent.
    /// </summary>
    int System.Collections.IList.IndexOf(object value)
    {
      GridLevel item = value as GridLevel;
      if (null != item)
      {
        GC.KeepAlive(this);
        return this.IndexOf(item);
      }
      else
      {
        return -1;
      }
    }
    public int IndexOf(GridLevel item) {
      return this.SwigIndexOf(item);
    }
    /// <summary>
    /// The explicit interface property forwards to the ownership-based IsReadOnly override below.
    /// </summary>
    bool System.Collections.Generic.ICollection<GridLevel>.IsReadOnly
    {
      get {
        return this.IsReadOnly;
      }
    }
    
#endregion

#region Implementation of ICollection
    
    
    /// <summary>
    /// Reports false, so callers who share the list across threads must lock on SyncRoot
    /// themselves.
    /// </summary>
    bool System.Collections.ICollection.IsSynchronized
    {
      get {
        return false;
      }
    }
    bool System.Collections.IList.IsFixedSize
    {
      get {
        return false;
      }
    }
    object System.Collections.ICollection.SyncRoot
    {
      get {
        if(m_syncRoot==null)
        {
          // CompareExchange stores the new object only if the field is still null. Racing threads
          // therefore all return the same instance, and the losing thread's object is dropped.
          System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
        }
        GC.KeepAlive(this);
        return m_syncRoot;
      }
    }
    
#endregion
#region Implementation of IEnumerable
    
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return this.GetEnumerator();
    }
    
#endregion

#region Implementation of IList
    /// <summary>
    /// Both accessors go through the typed indexer's index validation. The setter's cast throws
    /// InvalidCastException for values that are not a GridLevel.
    /// </summary>
    object System.Collections.IList.this[int index] {
      get {
        return this[index];
      }
      set
      {
        this[index] = (GridLevel)value;
      }
    }

#endregion

#region Overrides of NativeHandle
    /// <summary>
    /// A queued cleanup of an eEXTERNAL handle throws. For a non-zero handle, eWRAPPER and
    /// eREF_COUNTED either queue a release or call ReleaseGridLevelVector with a count of 1 right
    /// away. eWEAK_REFERENCE hands the weak reference off when queued and otherwise calls
    /// CleanupAnyWeakRef. Other ownership kinds release nothing here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::GridLevelCollection should be supressed for eEXTERNAL");
      }
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      unsafe { LcOpGridLevelVector* val = (LcOpGridLevelVector *)(void*)handle; }
      #pragma warning restore 168
      IntPtr value = NativeHandleImpl.GetHandle(this);
      if (value != IntPtr.Zero) {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership) {
          if (queue) {
        void *val = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.QueueGridLevelVectorRelease((LcOpGridLevelVector*) val);
          } else {
            LcOpGridLevelVector* ptr = (LcOpGridLevelVector*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // Guards the immediate release against a null pointer.
            if(ptr != null)
            {
              NativeMethods.ReleaseGridLevelVector(ptr, (uint)1);
            }
          }
        } else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
          if(queue) {
            LcUWeakReferenceHandle* wr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if(wr != null) {
              // The stored weak reference is cleared before it is handed off, so a later cleanup
              // reads null and does not pass it on again.
              NativeHandleImpl.SetWeakRef(this, 0);
              NativeFunctions.ssz(wr);
            }
          } else {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // The handle is zeroed on every path that does not throw, whatever the ownership kind.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }
#endregion

#region Constructors explicitly shown as hard-coded internal functions due to use of ref rather than pointers for NativeHandleInit

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    GridLevelCollection(ref NativeHandleInit init) : base(ref init) {
    }

    /// <summary>
    /// Wraps a NativeHandleInit filled in by the caller and returns the wrapper as its NativeHandle
    /// base type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      GridLevelCollection result = new GridLevelCollection(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
#endregion

#region Overrides of NativeHandle
    /// <summary>
    /// Read-only status comes from the handle's ownership through InternalIsReadOnlyByOwnership.
    /// </summary>
    public override bool IsReadOnly
    {
      get {
        return this.InternalIsReadOnlyByOwnership();
      }
    }
    
#endregion

#region Constructors &, or factory methods which invoke them
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe GridLevelCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      #pragma warning disable 169
      unsafe {
        LcOpGridLevelVector* val = (LcOpGridLevelVector*)handleIn.ToPointer();
        // A null native pointer yields null rather than a wrapper around nothing.
        if(val == null) {
          return null;
        }
        NativeHandleInit init;
        init.NativePtr = (void *) val;
        init.Ownership = ownership;
        // The parent wrapper is recorded as the Source of the new handle.
        init.Source = parent;
        GridLevelCollection result = new GridLevelCollection(ref init);
        NativeHandleImpl.GetOwnership(result);
        return result;
      }
      #pragma warning restore 169
    }
#endregion

#region Exposed methods based on m_fields

    /// <summary>
    /// GC.KeepAlive holds the wrapper until the handle has been read, so its cleanup cannot run
    /// first and zero the handle.
    /// </summary>
    internal unsafe LcOpGridLevelVector* GetNativePtr() {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcOpGridLevelVector*)ptr;
    }
    /// <summary>
    /// Runs the read checks, then rejects a null item with ArgumentNullException and a disposed
    /// item with ArgumentException. It passes both native pointers to Module1.tdx and returns the
    /// result as is, so callers treat a negative value as absent.
    /// </summary>
    internal unsafe int SwigIndexOf(GridLevel v) {
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisPtr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      LcOpGridLevel* vPtr;
      if (null == (NativeHandle) v) throw new System.ArgumentNullException("v", "Argument 'v' is null");
      if(v != null && v.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      vPtr = (LcOpGridLevel*)NativeHandleImpl.GetHandle(v);
      int result = global::Module1.tdx((LcUVoidPtrVector*)thisPtr, (void*)vPtr);
      // Both wrappers are kept alive until after the native call, so neither cleanup can release a
      // pointer that is still in use.
      GC.KeepAlive(v);
      GC.KeepAlive(this);
      return result;
    }
    internal unsafe void SwigClear() {
      NativeHandleImpl.RuntimeChecks(this, false);
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      unsafe { LcOpGridLevelVector* vectorPtr = (LcOpGridLevelVector*)(void*)handle; }
      #pragma warning restore 168
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
    internal unsafe void SwigRemoveAt(int i) {
      NativeHandleImpl.RuntimeChecks(this, false);
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      unsafe { LcOpGridLevelVector* vectorPtr = (LcOpGridLevelVector*)(void*)handle; }
      #pragma warning restore 168
      GC.KeepAlive(i);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Like SwigAdd and SwigInsertAt, this rejects a null item with ArgumentNullException and a
    /// disposed item with ArgumentException, both naming the parameter 'system'. These checks run
    /// after the write-side runtime checks (false).
    /// </summary>
    internal unsafe void SwigSetItem(int i, GridLevel system) {
      NativeHandleImpl.RuntimeChecks(this, false);
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      LcOpGridLevelVector* vectorPtr = (LcOpGridLevelVector*)(void*)handle;
      #pragma warning restore 168
      LcOpGridLevel* val2;
      if (null == (NativeHandle) system) throw new System.ArgumentNullException("system", "Argument 'system' is null");
      if(system != null && system.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'system' has been Disposed", "system");
      }
      IntPtr systemHandle = NativeHandleImpl.GetHandle(system);
      GC.KeepAlive(system);
      #pragma warning disable 168
      val2 = (LcOpGridLevel*)(void*)systemHandle;
      #pragma warning restore 168
      GC.KeepAlive(i);
      GC.KeepAlive(system);
      GC.KeepAlive(this);
    }
    internal unsafe void SwigAdd(GridLevel system) {
      NativeHandleImpl.RuntimeChecks(this, false);
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      unsafe { LcOpGridLevelVector* vectorPtr = (LcOpGridLevelVector*)(void*)handle; }
      #pragma warning restore 168
      LcOpGridLevel* val1;
      if (null == (NativeHandle) system) throw new System.ArgumentNullException("system", "Argument 'system' is null");
      if(system != null && system.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'system' has been Disposed", "system");
      }
      IntPtr systemHandle = NativeHandleImpl.GetHandle(system);
      GC.KeepAlive(system);
      #pragma warning disable 168
      val1 = (LcOpGridLevel*)(void*)systemHandle;
      #pragma warning restore 168
      GC.KeepAlive(system);
      GC.KeepAlive(this);
    }
    internal unsafe void SwigInsertAt(int i, GridLevel system) {
      NativeHandleImpl.RuntimeChecks(this, false);
      IntPtr handle = NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      #pragma warning disable 168
      LcOpGridLevelVector* vectorPtr = (LcOpGridLevelVector*)(void*)handle;
      #pragma warning restore 168
      LcOpGridLevel* val2;
      if (null == (NativeHandle) system) throw new System.ArgumentNullException("system", "Argument 'system' is null");
      if(system != null && system.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'system' has been Disposed", "system");
      }
      IntPtr systemHandle = NativeHandleImpl.GetHandle(system);
      GC.KeepAlive(system);
      #pragma warning disable 168
      val2 = (LcOpGridLevel*)(void*)systemHandle;
      #pragma warning restore 168
      GC.KeepAlive(i);
      GC.KeepAlive(system);
      GC.KeepAlive(this);
    }
#endregion
  }
}
