/*
 * Presents a native name vector as a read-only .NET list of NamedConstant values. Reads go to the
 * native side: the indexers validate the index with CollectionImpl and fetch through SwigGetItem,
 * Count asks Size, and Contains and both IndexOf forms reduce to SwigIndexOf, which checks both
 * handles and calls the native indexOf. Every mutating member of IList and IList<T> throws
 * NotSupportedException, while copying and enumeration are handed to CollectionImpl and
 * ListEnumerator. InternalCleanup releases the native vector according to the handle's ownership
 * and then zeroes the stored handle.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api {

/// <summary>This type is a <em>handle</em> of its native type <c>LcUNameVector</c>.</summary>
public partial class NamedConstantCollection : NativeHandle, global::System.Collections.Generic.IList<NamedConstant>, global::System.Collections.IList {
  /// <summary>
  /// The public indexer is get-only; the explicit IList&lt;T&gt; indexer below has a setter only to
  /// satisfy the interface, and it throws.
  /// </summary>
  [global::System.Runtime.CompilerServices.SpecialName]
  public NamedConstant this[int index] {
    get {
            // ValidateIndex runs before SwigGetItem, so the index is checked before any native
            // fetch is attempted.
            CollectionImpl<NamedConstant>.ValidateIndex(this, index);
            NamedConstant v = SwigGetItem(index);
            return v;
          }
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  NamedConstant global::System.Collections.Generic.IList<NamedConstant>.this[int index] {
    get {
            CollectionImpl<NamedConstant>.ValidateIndex(this, index);
            NamedConstant v = SwigGetItem(index);
            return v;
          }
    set { throw new NotSupportedException("Object is read-only"); }
  }

  /// <summary>
  /// Each mutator, generic or not, throws the same NotSupportedException, so the list cannot be
  /// changed through either interface.
  /// </summary>
  int global::System.Collections.IList.Add(object value) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.Generic.ICollection<NamedConstant>.Add(NamedConstant item) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.IList.Clear() {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.Generic.ICollection<NamedConstant>.Clear() {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.IList.Remove(object value) {
      throw new NotSupportedException("Object is read-only");
    }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  bool global::System.Collections.Generic.ICollection<NamedConstant>.Remove(NamedConstant item) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.IList.Insert(int index, object value) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.Generic.IList<NamedConstant>.Insert(int index, NamedConstant item) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.Generic.IList<NamedConstant>.RemoveAt(int index) {
      throw new NotSupportedException("Object is read-only");
    }

  void global::System.Collections.IList.RemoveAt(int index) {
      throw new NotSupportedException("Object is read-only");
    }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  bool global::System.Collections.IList.Contains(object value) {
      // A value that is null or not a NamedConstant gives false here instead of reaching
      // SwigIndexOf, which throws on null.
      NamedConstant item = value as NamedConstant;
      if ((NativeHandle)item != null)
      {
        bool result = Contains(item);
        GC.KeepAlive(this);
        return result;
      }
      return false;
    }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public bool Contains(NamedConstant item) {
          // Membership is derived from the position: any non-negative index means found, so
          // Contains(null) throws exactly as IndexOf(null) does.
          bool result = (SwigIndexOf(item) >= 0);
          return result;
    }

  void global::System.Collections.ICollection.CopyTo(global::System.Array array, int index) {
          CollectionImpl<NamedConstant>.CopyTo(this, array, index);
    }

  /// <summary>
  /// The three CopyTo forms all delegate to CollectionImpl and differ only in destination: an
  /// untyped Array, any ICollection, or a typed array with a start index.
  /// </summary>
  public void CopyTo(global::System.Collections.Generic.ICollection<NamedConstant> to) {
          CollectionImpl<NamedConstant>.CopyTo(this, to);
    }

  public void CopyTo(NamedConstant [] array, int arrayIndex) {
          CollectionImpl<NamedConstant>.CopyTo(this, array, arrayIndex);
    }

public global::System.Collections.Generic.IEnumerator<NamedConstant> GetEnumerator() {
	  // Runtime checks on this handle run when enumeration starts, before the enumerator is built.
	  NativeHandleImpl.RuntimeChecks(this, true);
	  return new ListEnumerator<NamedConstant>(this);
	}

	public int Count {
	  // Count forwards to Size on every read; this class keeps no stored count.
	  get { return Size(); }
	}

	int global::System.Collections.IList.IndexOf(object value) {
      NamedConstant item = value as NamedConstant;
      if ((NativeHandle)item != null)
      {
        int result = IndexOf(item);
        GC.KeepAlive(this);
        return result;
      }
      // Null and non-NamedConstant values return -1, the list convention for not found.
      return -1;
    }

  public int IndexOf(NamedConstant item) {
          int result = SwigIndexOf(item);
          return result;
    }

   /// <summary>
   /// Read-only through ICollection&lt;T&gt; unconditionally, while the public IsReadOnly below
   /// depends on ownership.
   /// </summary>
   bool global::System.Collections.Generic.ICollection<NamedConstant>.IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get { return true; }
    }

   bool global::System.Collections.ICollection.IsSynchronized {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get { return false; }
    }

  bool global::System.Collections.IList.IsFixedSize {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get { return false; }
    }

  object global::System.Collections.ICollection.SyncRoot {
      get {
          // The sync object is created lazily; CompareExchange installs a new object only if the
          // field is still null, so threads racing on first access all get the same object and a
          // losing thread's allocation is dropped.
          if (m_syncRoot == null)
          {
              Interlocked.CompareExchange(ref m_syncRoot, new object (), null);
          }
          GC.KeepAlive(this);
          return m_syncRoot;
      }
    }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

  object global::System.Collections.IList.this[int index] {
      // The untyped getter reuses the typed indexer and so gets the same index validation.
      get { return this[index]; }
      set { throw new NotSupportedException("Object is read-only"); }
    }


  /// <summary>
  /// Same ownership-driven release as the other handles, but wrapper and ref-counted vectors use
  /// the name vector's own delete or its scalar-deleting destructor, and the non-queued path
  /// re-reads and null-checks the pointer before destroying it.
  /// </summary>
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            bool queue)
  {
          // A queued cleanup of an externally owned vector throws before anything is freed.
          if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
          {
              throw new InvalidOperationException("Internal error: !Api::NamedConstantCollection should be supressed for eEXTERNAL");
          }
          void* native_ptr = (void*) NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
          if (native_ptr != null)
          {
              switch (NativeHandleImpl.GetOwnership(this))
              {
                  case NativeHandleOwnership.eWRAPPER:
                  case NativeHandleOwnership.eREF_COUNTED:
                      if (queue)
                      {
                          void* native_ptr_2 = (void*) NativeHandleImpl.GetHandle(this);
                          GC.KeepAlive(this);
                          NativeMethods.delete_NameVector((global::LcUNameVector*) native_ptr_2);
                      }
                      else
                      {
                          global::LcUNameVector* native_ptr_2 = (global::LcUNameVector*) NativeHandleImpl.GetHandle(this);
                          GC.KeepAlive(this);
                          if (native_ptr_2 != null)
                            NativeMethods.NameVector_scalar_deleting_destructor(native_ptr_2, 1u);
                      }
                      break;
                  case NativeHandleOwnership.eWEAK_REFERENCE:
                      if (queue)
                      {
                          // The weak reference slot is zeroed before the reference is destroyed,
                          // so the wrapper does not keep the freed pointer.
                          global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                          if (weakRef != null)
                          {
                              NativeHandleImpl.SetWeakRef(this, 0);
                              NativeMethods.RefManager_destroyWeakReference(weakRef);
                          }
                      }
                      else
                      {
                          NativeHandleImpl.CleanupAnyWeakRef(this);
                      }
                      break;
              }
          }

          // The handle is cleared on every non-throwing path, whichever ownership case applied.
          IntPtr native_ptr_out = (IntPtr) 0;
          NativeHandleImpl.SetHandle(this, native_ptr_out);
          GC.KeepAlive(this);
      }



  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected NamedConstantCollection(ref NativeHandleInit init)
        : base(ref init) {
  }



  /// <param name="reserved">Reserved for internal use.</param>
  /// <returns>A <see cref="NativeHandle"/> wrapper implementation for the given native instance.</returns>
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle result = new NamedConstantCollection(ref reserved);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  public override bool IsReadOnly {
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    get {
      // Read-only state here follows ownership, unlike the event and option wrappers, which always
      // report writable.
      return InternalIsReadOnlyByOwnership();
    }
  }

  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  public static unsafe NamedConstantCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    global::LcUNameVector* native_handle = (global::LcUNameVector*) handleIn.ToPointer();
    // A null native pointer produces a null collection, not an empty wrapper.
    if (native_handle == null)
      return null;
    NativeHandleInit init;
    init.NativePtr = native_handle;
    init.Ownership = ownership;
    init.Source = parent;
    NamedConstantCollection result = new NamedConstantCollection(ref init);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  //These methods are for internal API only
  internal unsafe global::LcUNameVector* GetNativePtr()
  {
    IntPtr result = NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    return (global::LcUNameVector*)result.ToPointer();
  }
  internal unsafe int SwigIndexOf(NamedConstant v) {
    // Checks on this handle run before its pointer is read.
    NativeHandleImpl.RuntimeChecks(this, true);
    global::LcUNameVector* arg1 = (global::LcUNameVector*) NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    // A null item is rejected with ArgumentNullException and a disposed one with
    // ArgumentException, so only live handles reach the native search.
    if ((NativeHandle)v == null)
      throw new ArgumentNullException("v", "Argument 'v' is null");
    if (!ReferenceEquals(null, v) && v.IsDisposed)
      throw new ArgumentException("Argument 'v' has been Disposed", "v");
    global::LcUName* arg2 = (global::LcUName*)NativeHandleImpl.GetHandle(v);
    // The native position is returned as is; Contains treats any negative value as absent.
    int result = NativeMethods.NameVector_indexOf(arg1, arg2);
    // Both wrappers stay reachable until the native indexOf returns, because it works on raw
    // pointers taken from them.
    GC.KeepAlive(v);
    GC.KeepAlive(this);
    return result;
  }

}
}
