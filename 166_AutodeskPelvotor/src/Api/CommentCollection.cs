/*
 * Exposes a native comment list as a .NET IList<Comment> and as a non-generic IList. Public list
 * members check indices through CollectionImpl and then forward to the internal Swig* methods.
 * Those methods fetch the list pointer from the handle, check the Comment argument, and call
 * NativeFunctions with the Comment's own native pointer. After each native call, GC.KeepAlive is
 * applied to the wrapper and its arguments so neither can be collected while their pointers are in
 * use. InternalCreator and InternalFactory build wrappers from raw pointers, and InternalCleanup
 * releases or detaches the native list by ownership before zeroing the handle.
 */
using System;
using System.Collections.Generic;
using System.Collections; // Interfaces
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api {

  #pragma warning disable 1591
  #pragma warning disable 1573
  #pragma warning disable 1572


  public partial class CommentCollection : NativeHandle, IList<Comment>, IList, ICollection<Comment>, ICollection, IEnumerable<Comment>, IEnumerable {
    /// <summary>
    /// Lock object for ICollection.SyncRoot, created on first request and never replaced
    /// afterwards.
    /// </summary>
    private object m_syncRoot;

    /// <summary>
    /// The cast throws InvalidCastException for non-Comment values. The returned index comes from a
    /// fresh search after the add, so a comment already present earlier reports that earlier
    /// position, not the appended one.
    /// </summary>
    int IList.Add(object value) {
      Comment item = (Comment)value;
      Add(item);
      return IndexOf(item);
    }

    public void Add(Comment item) {
      SwigAdd(item);
    }

    public void Clear() {
      SwigClear();
    }

    /// <summary>
    /// Null or non-Comment values are ignored instead of throwing, as the non-generic IList
    /// contract allows.
    /// </summary>
    void IList.Remove(object value) {
      Comment item = value as Comment;
      if (item != null) {
        Remove(item);
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Remove(Comment item) {
      return CollectionImpl<Comment>.Remove(this, item);
    }

    void IList.Insert(int index, object value) {
      var i = ((Comment)value);
      Insert(index, i);
    }

    /// <summary>
    /// The index is checked before any native call, so an out-of-range index fails without touching
    /// the native list.
    /// </summary>
    public void Insert(int index, Comment item) {
      CollectionImpl<Comment>.ValidateInsertIndex(this, index);
      SwigInsertAt(index, item);
    }

    public void RemoveAt(int index) {
      CollectionImpl<Comment>.ValidateIndex(this, index);
      SwigRemoveAt(index);
    }

    public Comment this[int index] {
      get {
        CollectionImpl<Comment>.ValidateIndex(this, index);
        return SwigGetItem(index);
      }
      set {
        CollectionImpl<Comment>.ValidateIndex(this, index);
        SwigSetItem(index, value);
      }
    }

    public void AddRange(IEnumerable<Comment> from) {
      CollectionImpl<Comment>.AddRange(this, from);
    }

    public void CopyFrom(IEnumerable<Comment> from) {
      CollectionImpl<Comment>.CopyFrom(this, from);
    }

    /// <summary>
    /// The typed Contains throws for null through SwigIndexOf, but this overload answers false for
    /// null or non-Comment values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IList.Contains(object value) {
      Comment item = value as Comment;
      if (item != null) {
        GC.KeepAlive(this);
        return Contains(item);
      }
      return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Contains(Comment item) {
      return SwigIndexOf(item) >= 0;
    }

    void ICollection.CopyTo(Array array, int index) {
      CollectionImpl<Comment>.CopyTo(this, array, index);
    }

    public void CopyTo(ICollection<Comment> to) {
      CollectionImpl<Comment>.CopyTo(this, to);
    }

    public void CopyTo(Comment[] array, int arrayIndex) {
      CollectionImpl<Comment>.CopyTo(this, array, arrayIndex);
    }

    public IEnumerator<Comment> GetEnumerator() {
      NativeHandleImpl.RuntimeChecks(this, true);
      return new ListEnumerator<Comment>(this);
    }

    /// <summary>
    /// Size() is called on every read and nothing is cached here, so the count reflects the native
    /// list at that moment.
    /// </summary>
    public int Count { get { return Size(); } }

    int IList.IndexOf(object value) {
      Comment item = value as Comment;
      if (item != null) {
        GC.KeepAlive(this);
        return IndexOf(item);
      }
      return -1;
    }

    public int IndexOf(Comment item) {
      return SwigIndexOf(item);
    }

    bool ICollection<Comment>.IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return IsReadOnly; } }
    bool ICollection.IsSynchronized { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
    bool IList.IsFixedSize { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

    /// <summary>
    /// Racing threads may each allocate an object, but CompareExchange publishes only the first
    /// one, so every caller receives the same lock instance.
    /// </summary>
    object ICollection.SyncRoot {
      get {
        if (m_syncRoot == null) {
          Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
        }
        GC.KeepAlive(this);
        return m_syncRoot;
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    /// <summary>
    /// The setter's cast throws InvalidCastException for non-Comment values; null passes the cast
    /// and is then rejected by SwigSetItem with ArgumentNullException.
    /// </summary>
    object IList.this[int index] {
      get {
        return this[index];
      }
      set {
        this[index] = ((Comment)value);
      }
    }

    /// <summary>
    /// The queue flag selects between two release paths. Calling with queue set on an externally
    /// owned handle throws, since the message states such wrappers should be suppressed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) {
        throw new InvalidOperationException("Internal error: !Api::CommentCollection should be supressed for eEXTERNAL");
      }
      var __inner = (System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (__inner != System.IntPtr.Zero) {
        NativeHandleOwnership owner = NativeHandleImpl.GetOwnership(this);
        // Wrapper-owned and ref-counted lists share the same calls: uyv when queued, otherwise uyu
        // with 1 after a null check.
        switch (owner) {
          case NativeHandleOwnership.eWRAPPER: {
            if (queue) {
                var __ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                NativeFunctions.uyv(__ptr);
            } else {
              var __ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              if (__ptr != null) {
                NativeFunctions.uyu(__ptr, 1);
              }
            }
            break;
          }
          case NativeHandleOwnership.eWEAK_REFERENCE: {
            if (queue) {
              // The stored weak reference is cleared before ssz is called, so a repeated cleanup
              // finds null and does not release it twice.
              var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null) {
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(weakRef);
              }
            } else {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          }
          case NativeHandleOwnership.eREF_COUNTED: {
            if (queue) {
                var __ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                NativeFunctions.uyv(__ptr);
            } else {
              var __ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              if (__ptr != null) {
                NativeFunctions.uyu(__ptr, 1);
              }
            }
            break;
          }
          default: {
            break;
          }
        }
      }
      // The handle is zeroed on every path, including the default case and a handle that was
      // already zero, so the wrapper no longer refers to the native list.
      var __last = System.IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, __last);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected CommentCollection(ref NativeHandleInit init) : base(ref init) {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      var __this = new CommentCollection(ref reserved);
      NativeHandleOwnership tmpOwn = NativeHandleImpl.GetOwnership(__this);
      return __this;
    }

    /// <summary>
    /// Read-only state is derived from the handle's ownership rather than stored in this class.
    /// </summary>
    public override bool IsReadOnly {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return InternalIsReadOnlyByOwnership();
      }
    }


    /// <summary>
    /// A null native pointer yields null instead of a wrapper. Otherwise the pointer, ownership and
    /// parent are packed into NativeHandleInit and passed to the protected constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe CommentCollection InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      var ptr = (LcOpCommentList*) handleIn.ToPointer();
      if (ptr == null) {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*) ptr;
      init.Ownership = ownership;
      init.Source = parent;
      var __retVal = new CommentCollection(ref init);
      NativeHandleOwnership tmpOwn = NativeHandleImpl.GetOwnership(__retVal);
      return __retVal;
    }

    internal unsafe LcOpCommentList* GetNativePtr() {
      var __o2n = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return __o2n;
    }


    internal unsafe void SwigSetItem(int i, Comment v) {
      // RuntimeChecks gets false on every mutating path in this class and true on the read paths,
      // SwigIndexOf and GetEnumerator.
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisPtr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The argument checks run before any native call, so a null or disposed comment leaves the
      // list unchanged.
      if (null == v) {
        throw new ArgumentNullException("v", "Argument 'v' is null");
      }
      if (v != null && v.IsDisposed) {
        throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      var vPtr = (LcOpComment*) NativeHandleImpl.GetHandle(v);
      // The slot address is the index times the pointer size, added to the first eight bytes of
      // the native list read as an address. For example, index 3 in a 64-bit process gives that
      // base plus 24.
      NativeFunctions.qwn((ry*) thisPtr, (long)i * sizeof(void*) + (long)*(long*) thisPtr, vPtr);
      GC.KeepAlive(i);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
    }

    internal unsafe void SwigAdd(Comment v) {
      NativeHandleImpl.RuntimeChecks(this, false);
      var ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == v) {
        throw new ArgumentNullException("v", "Argument 'v' is null");
      }
      if (v != null && v.IsDisposed) {
        throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      var vPtr = (LcOpComment*) NativeHandleImpl.GetHandle(v);
      NativeFunctions.qwu((ry*) ptr, vPtr);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
    }

    internal unsafe void SwigRemoveAt(int i) {
      NativeHandleImpl.RuntimeChecks(this, false);
      var ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // Bounds are checked only by the public RemoveAt before it calls this method.
      NativeFunctions.qwl(ptr, i);
      GC.KeepAlive(i);
      GC.KeepAlive(this);
    }


    internal unsafe void SwigInsertAt(int i, Comment v) {
      NativeHandleImpl.RuntimeChecks(this, false);
      var ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == v) {
        throw new ArgumentNullException("v", "Argument 'v' is null");
      }
      if (v != null && v.IsDisposed) {
        throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      var vPtr = (LcOpComment*) NativeHandleImpl.GetHandle(v);
      // Uses the same slot-address arithmetic as SwigSetItem, so index 0 passes the base address
      // itself.
      NativeFunctions.qwi((ry*) ptr, (long)i * sizeof(void*) + (long)*(long*) ptr, vPtr);
      GC.KeepAlive(i);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
    }


    /// <summary>
    /// Returns the native result unchanged; Contains treats any negative value as absent, and
    /// IndexOf passes it straight to callers.
    /// </summary>
    internal unsafe int SwigIndexOf(Comment v) {
      NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == v) {
        throw new ArgumentNullException("v", "Argument 'v' is null");
      }
      if (v != null && v.IsDisposed) {
        throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      var v2 = (LcOpComment*) NativeHandleImpl.GetHandle(v);
      var __retVal = NativeFunctions.qwg((ry*) ptr, v2);
      GC.KeepAlive(v);
      GC.KeepAlive(this);
      return __retVal;
    }


    internal unsafe void SwigClear() {
      NativeHandleImpl.RuntimeChecks(this, false);
      var ptr = (LcOpCommentList*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.qxb((ry*) ptr);
      GC.KeepAlive(this);
    }
  }

  #pragma warning restore 1591
  #pragma warning restore 1573
  #pragma warning restore 1572

}
