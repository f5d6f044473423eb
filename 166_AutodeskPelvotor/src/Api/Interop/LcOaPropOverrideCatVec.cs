/*
 * Exposes a native vector of LcOaPropOverrideCategory objects as a .NET list, so that the generic
 * and non-generic IList, ICollection and IEnumerable contracts all work on it. Public members
 * check indexes through CollectionImpl and then forward to the internal Swig* methods. Those
 * methods read the native pointer from NativeHandleImpl, reject null or disposed items, and call
 * the Module1 entry points. The non-generic members cast or filter their object argument and then
 * reuse the typed members. InternalCleanup releases or detaches the native object according to its
 * ownership mode and then clears the stored handle, while InternalCreator and InternalFactory
 * build wrappers around an existing pointer.
 */
#define CODE_ANALYSIS
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

public partial class LcOaPropOverrideCatVec : NativeHandle, System.Collections.Generic.IList<LcOaPropOverrideCategory>, System.Collections.IList, System.Collections.Generic.ICollection<LcOaPropOverrideCategory>, System.Collections.ICollection, System.Collections.Generic.IEnumerable<LcOaPropOverrideCategory>, System.Collections.IEnumerable {
 /// <summary>
 /// Created lazily by the SyncRoot getter, which then returns the same object on every later read.
 /// </summary>
 private object m_syncRoot;

  
/// <summary>
/// The direct cast throws InvalidCastException for a value of another type. A null value passes the
/// cast and is rejected by SwigAdd with ArgumentNullException. The returned position comes from
/// IndexOf after the append. So if the native search finds the item earlier in the list, for
/// example at 0 in a list that was [X, Y] before X was added again, 0 is returned rather than 2.
/// </summary>
int System.Collections.IList.Add(object value) { LcOaPropOverrideCategory r = (LcOaPropOverrideCategory)value; Add(r); return IndexOf(r); }
public void Add(LcOaPropOverrideCategory item) { SwigAdd(item); }


public void Clear() { SwigClear(); }


/// <summary>
/// Uses as, so a null value or a value of another type is ignored without an exception, and the
/// caller gets no signal that nothing was removed.
/// </summary>
void System.Collections.IList.Remove(object value) { LcOaPropOverrideCategory r = value as LcOaPropOverrideCategory; if (null != r) { Remove(r); } }
/// <summary>
/// The U1 attribute marshals the bool result as a single byte. The removal itself is delegated to
/// CollectionImpl together with this list.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)] 
public bool Remove(LcOaPropOverrideCategory item) { return Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.Remove(this, item); }


/// <summary>
/// The direct cast throws InvalidCastException for another type, while null passes the cast and
/// then fails in SwigInsertAt.
/// </summary>
void System.Collections.IList.Insert(int index, object value) { LcOaPropOverrideCategory r = (LcOaPropOverrideCategory)value; Insert(index, r); }
/// <summary>
/// Uses ValidateInsertIndex rather than ValidateIndex. The check runs before the native call
/// because SwigInsertAt does not check the index itself.
/// </summary>
public void Insert(int index, LcOaPropOverrideCategory item) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.ValidateInsertIndex(this, index); SwigInsertAt(index, item); }


/// <summary>
/// The index is checked here because SwigRemoveAt passes it to the native call unchecked.
/// </summary>
public void RemoveAt(int index) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.ValidateIndex(this, index); SwigRemoveAt(index); }


/// <summary>
/// Both accessors validate the index first. The setter then hands the item to SwigSetItem, which
/// throws for a null or disposed item.
/// </summary>
public LcOaPropOverrideCategory this[int index] { get { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.ValidateIndex(this, index); return SwigGetItem(index); } set { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.ValidateIndex(this, index); SwigSetItem(index, value); } }


public void AddRange(System.Collections.Generic.IEnumerable<LcOaPropOverrideCategory> from) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.AddRange(this, from); }


public void CopyFrom(System.Collections.Generic.IEnumerable<LcOaPropOverrideCategory> from) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.CopyFrom(this, from); }

/// <summary>
/// A null value or one of another type returns false here, whereas the typed Contains throws
/// ArgumentNullException for null through SwigIndexOf.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
bool System.Collections.IList.Contains(object value) { LcOaPropOverrideCategory r = value as LcOaPropOverrideCategory; if(null != r) { System.GC.KeepAlive(this); return Contains(r); } return false; }
/// <summary>
/// True when SwigIndexOf reports a position of 0 or more, and false for any negative result.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)] 
public bool Contains(LcOaPropOverrideCategory item) { bool ret_swig_result; bool it_fits = SwigIndexOf(item) >= 0; ret_swig_result = it_fits; return ret_swig_result; }


/// <summary>
/// The three CopyTo overloads differ only in their target: an untyped Array with a start index, any
/// ICollection, or a typed array with a start index. Each forwards to CollectionImpl.
/// </summary>
void System.Collections.ICollection.CopyTo(System.Array array, int index) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.CopyTo(this, array, index); }
public void CopyTo(System.Collections.Generic.ICollection<LcOaPropOverrideCategory> to) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.CopyTo(this, to); }
public void CopyTo(LcOaPropOverrideCategory[] array,  int arrayIndex) { Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<LcOaPropOverrideCategory>.CopyTo(this, array, arrayIndex); }


/// <summary>
/// RuntimeChecks runs once, when the enumerator is created. Read paths such as this one and
/// SwigIndexOf pass true, and the mutating Swig* methods pass false.
/// </summary>
public System.Collections.Generic.IEnumerator<LcOaPropOverrideCategory> GetEnumerator() { NativeHandleImpl.RuntimeChecks(this, true); return new Autodesk.Pelvotor.Internal.ApiImplementation.ListEnumerator<LcOaPropOverrideCategory>(this); }


/// <summary>
/// Read through Size on every access; the wrapper keeps no count of its own.
/// </summary>
public int Count { get { return Size(); } }

/// <summary>
/// Returns -1 for null or another type without calling native code, matching the value the caller
/// would see for not found.
/// </summary>
int System.Collections.IList.IndexOf(object value) { LcOaPropOverrideCategory r = value as LcOaPropOverrideCategory; if(null != r) { System.GC.KeepAlive(this); return IndexOf(r); } return -1; }
/// <summary>
/// Returns whatever SwigIndexOf yields, and Contains treats any negative value as absent.
/// </summary>
public int IndexOf(LcOaPropOverrideCategory item) { int ret_swig_result;  ret_swig_result = SwigIndexOf(item); return ret_swig_result; }

/// <summary>
/// Forwards to the public IsReadOnly override, which returns false.
/// </summary>
bool System.Collections.Generic.ICollection<LcOaPropOverrideCategory>.IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return IsReadOnly; } }

/// <summary>
/// The list does no locking of its own, so callers that share it across threads must lock on
/// SyncRoot themselves.
/// </summary>
bool System.Collections.ICollection.IsSynchronized { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
/// <summary>
/// The size is not fixed, because Add, Insert, Remove and Clear all change the length.
/// </summary>
bool System.Collections.IList.IsFixedSize { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

object System.Collections.ICollection.SyncRoot
{ get
      {
          // CompareExchange installs the new object only while the field is still null. If two
          // threads race here, both return the same winning instance and the other object is
          // dropped.
          if (m_syncRoot == null)
              System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
          System.GC.KeepAlive(this);
          return m_syncRoot;
      }
}

System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// The setter's cast throws InvalidCastException for another type. A null value passes the
        /// cast and is rejected by SwigSetItem.
        /// </summary>
        object System.Collections.IList.this[int index] { get { return this[index]; } set { this[index] = (LcOaPropOverrideCategory) value; } }

 /// <summary>
 /// Takes a queue flag, and a queued cleanup of an eEXTERNAL handle throws before anything is
 /// touched. Owned handles (eWRAPPER or eREF_COUNTED) are released, weak references are detached,
 /// and any other ownership mode leaves the native object alone. On every path that does not throw,
 /// the handle is reset to zero at the end.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
 { if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaPropOverrideCatVec should be supressed for eEXTERNAL");
        // Calling KeepAlive right after the raw pointer is read keeps the wrapper reachable until
        // then, so a finalizer cannot run in between and release the native object.
        unsafe { global::LcOaPropOverrideCatVec* native_ptr = (global::LcOaPropOverrideCatVec*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
        if (native_ptr != null)
          {
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
            if ((NativeHandleOwnership.eWRAPPER == ownership) || (NativeHandleOwnership.eREF_COUNTED == ownership))
              {
                // The queued path hands the pointer to NativeFunctions.tit. The direct path calls
                // NativeFunctions.tis on it immediately.
                if (queue)
                {
                        unsafe { global::LcOaPropOverrideCatVec* native_ptr_1 = (global::LcOaPropOverrideCatVec*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                    NativeFunctions.tit((global::LcOaPropOverrideCatVec *)native_ptr_1);
                    }
                }
                else
                {
                        unsafe { global::LcOaPropOverrideCatVec* native_ptr_2 = (global::LcOaPropOverrideCatVec*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                    if (native_ptr_2 != null)
                    {
                        NativeFunctions.tis((global::LcOaPropOverrideCatVec *)native_ptr_2, 1u);
                        }
                    }
                }
              }
            else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
              {
                if (queue)
                  {
                        // The stored weak reference is set to 0 before ssz receives the handle, so
                        // the wrapper no longer refers to that handle once it has been passed on.
                        unsafe { global::LcUWeakReferenceHandle *handle = (global::LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
                    if (handle != null)
                    {
                      NativeHandleImpl.SetWeakRef(this, 0L); NativeFunctions.ssz((global::LcUWeakReferenceHandle *)handle);
                    }

                        }
                  }
                else
                  {
                    // The direct path leaves all weak-reference handling to CleanupAnyWeakRef.
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                  }
              }
          }
    // Reached whether or not anything was released, including when the pointer was null or the
    // ownership mode matched neither branch.
    NativeHandleImpl.SetHandle(this, System.IntPtr.Zero); System.GC.KeepAlive(this); }

}

 /// <summary>
 /// Passes the init block to the base constructor by reference. The block carries the native
 /// pointer, the ownership mode and the source.
 /// </summary>
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected LcOaPropOverrideCatVec(ref NativeHandleInit init) : base(ref init) {}
 /// <summary>
 /// Builds a wrapper from an init block supplied by the caller and returns it typed as
 /// NativeHandle.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOaPropOverrideCatVec obj = new LcOaPropOverrideCatVec(ref reserved); NativeHandleImpl.GetOwnership(obj); return obj; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }


 /// <summary>
 /// A zero handleIn yields null instead of a wrapper. Otherwise the pointer, the ownership mode and
 /// the parent go into a NativeHandleInit, with the parent stored as Source.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public static unsafe LcOaPropOverrideCatVec InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent) {
    LcOaPropOverrideCatVec ret = null;
    unsafe
    {
        global::LcOaPropOverrideCatVec* ptrIn = (global::LcOaPropOverrideCatVec*)handleIn.ToPointer();
      if (ptrIn != null) {
        NativeHandleInit init;
        init.NativePtr = ptrIn;
        init.Ownership = ownership;
        init.Source = parent;
        ret = new LcOaPropOverrideCatVec(ref init);
        NativeHandleImpl.GetOwnership(ret);
      }
    }
    return ret;

  }

 	 /// <summary>
 	 /// The returned raw pointer is not tied to the wrapper's lifetime, so callers must keep the
 	 /// wrapper alive for as long as they use it.
 	 /// </summary>
 	 internal unsafe global::LcOaPropOverrideCatVec* GetNativePtr() {
      unsafe { global::LcOaPropOverrideCatVec* ret_swig_result = (global::LcOaPropOverrideCatVec*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

	 /// <summary>
	 /// Does not check i, so callers validate it first. The item must be non-null and not disposed.
	 /// The second argument to oye is an address: the long stored at the start of the native object
	 /// plus i * 8, so index 3 adds 24.
	 /// </summary>
	 internal unsafe void SwigSetItem(int i, LcOaPropOverrideCategory v) { NativeHandleImpl.RuntimeChecks(this, false);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this); if(null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null"); if(v != null && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v"); global::LcOaPropOverrideCategory *arg3 = (global::LcOaPropOverrideCategory *)NativeHandleImpl.GetHandle(v).ToPointer();
    unsafe { Module1.oye((qg *)arg1, i * 8L + *(long *)arg1,(global::LcOaPropOverrideCategory *)arg3); }
    // Keeping the item and the list alive until after the native call keeps both wrappers
    // reachable for as long as their pointers are in use.
    unsafe { System.GC.KeepAlive(i); System.GC.KeepAlive(v); System.GC.KeepAlive(this); }
 }
}

	 /// <summary>
	 /// Applies the same null and disposed checks as SwigSetItem, then passes oyl the vector and
	 /// the item's pointer with no index.
	 /// </summary>
	 internal unsafe void SwigAdd(LcOaPropOverrideCategory v) { NativeHandleImpl.RuntimeChecks(this, false);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this); if(null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null"); if(v != null && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v"); global::LcOaPropOverrideCategory *arg2 = (global::LcOaPropOverrideCategory *)NativeHandleImpl.GetHandle(v).ToPointer();
    unsafe { Module1.oyl((qg *)arg1,(global::LcOaPropOverrideCategory *)arg2); }
    unsafe { System.GC.KeepAlive(v); System.GC.KeepAlive(this); }
 }
}

	 /// <summary>
	 /// Passes i straight to oyc, whereas set and insert first turn it into an address.
	 /// </summary>
	 internal unsafe void SwigRemoveAt(int i) { NativeHandleImpl.RuntimeChecks(this, false);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    unsafe { Module1.oyc((global::LcOaPropOverrideCatVec *)arg1, i); }
    unsafe { System.GC.KeepAlive(i); System.GC.KeepAlive(this); }
 }
}

	 /// <summary>
	 /// Builds the same address as SwigSetItem, the leading long plus i * 8, so inserting at 0
	 /// passes that long itself.
	 /// </summary>
	 internal unsafe void SwigInsertAt(int i, LcOaPropOverrideCategory v) { NativeHandleImpl.RuntimeChecks(this, false);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this); if(null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null"); if(v != null && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v"); global::LcOaPropOverrideCategory *arg3 = (global::LcOaPropOverrideCategory *)NativeHandleImpl.GetHandle(v).ToPointer();
    unsafe { Module1.oxz((qg *)arg1, i * 8L + *(long *)arg1,(global::LcOaPropOverrideCategory *)arg3); }
    unsafe { System.GC.KeepAlive(i); System.GC.KeepAlive(v); System.GC.KeepAlive(this); }
 }
}

	 /// <summary>
	 /// Throws for a null or disposed item instead of returning -1. For that reason the non-generic
	 /// IndexOf and Contains filter out null before they call it.
	 /// </summary>
	 internal unsafe int SwigIndexOf(LcOaPropOverrideCategory v) { NativeHandleImpl.RuntimeChecks(this, true);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this); if(null == v) throw new System.ArgumentNullException("v", "Argument 'v' is null"); if(v != null && v.IsDisposed) throw new System.ArgumentException("Argument 'v' has been Disposed", "v"); global::LcOaPropOverrideCategory *arg2 = (global::LcOaPropOverrideCategory *)NativeHandleImpl.GetHandle(v).ToPointer();
    int ret_swig_result;
    unsafe { ret_swig_result = Module1.oxx((qg *)arg1,(global::LcOaPropOverrideCategory *)arg2); }
    unsafe { System.GC.KeepAlive(v); System.GC.KeepAlive(this); }
    return ret_swig_result; }
}

	 /// <summary>
	 /// Passes only the vector pointer to oyr, so no index or item checks apply.
	 /// </summary>
	 internal unsafe void SwigClear() { NativeHandleImpl.RuntimeChecks(this, false);
      unsafe { global::LcOaPropOverrideCatVec* arg1 = (global::LcOaPropOverrideCatVec *)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    unsafe { Module1.oyr((qg *)arg1); }
    unsafe { System.GC.KeepAlive(this); }
 }
}


}
}
