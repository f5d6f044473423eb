using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// 
  /// Class representing a collection of GridLines.
  /// 
  /// </summary>
  ///
  public partial class GridLineCollection: NativeHandle, System.Collections.Generic.IList<GridLine>, System.Collections.IList, System.Collections.Generic.ICollection<GridLine>, System.Collections.ICollection, System.Collections.Generic.IEnumerable<GridLine>, System.Collections.IEnumerable
  {
    #region IList<GridLine> Members

    #region Mutators
    /// <summary>
    /// A value that is not a GridLine throws InvalidCastException here. The returned position comes
    /// from IndexOf, so if the same line already appears earlier in the list, that earlier index is
    /// reported.
    /// </summary>
    int System.Collections.IList.Add (object value)
    {
      GridLine item = (GridLine) value;
      Add (item);
      return IndexOf (item);
    }

    /// <summary>
    /// Add a GridLine to the end of this collection.
    /// </summary>
    /// <param name="item">
    /// </param>
    /// 
    public void Add (GridLine item)
    {
      SwigAdd (item);
    }

    /// <summary>
    /// Removes all GridLines from this collection.
    /// </summary>
    /// 
    public void Clear ()
    {
      SwigClear ();
    }

    /// <summary>
    /// Null or a non-GridLine value is ignored silently here, while the generic Remove is handed
    /// the item as is.
    /// </summary>
    void System.Collections.IList.Remove (object value)
    {
      GridLine item = value as GridLine;
      if (item != null)
        Remove (item);
    }

    /// <summary>
    /// Remove the first instance of the GridLine matching the input.
    /// </summary>
    /// <param name="item">
    /// </param>
    /// 
    [return: MarshalAs (UnmanagedType.U1)]
    public bool Remove (GridLine item)
    {
      return CollectionImpl<GridLine>.Remove (this, item);
    }

    void System.Collections.IList.Insert (int index, object value)
    {
      GridLine item = (GridLine) value;
      Insert (index, item);
    }

    /// <summary>
    /// Insert a GridLine at the specified index, or append after the last entry if the index is beyond the end of this collection.
    /// </summary>
    /// <param name="index">
    /// </param>
    /// <param name="item">
    /// </param>
    /// 
    public void Insert (int index, GridLine item)
    {
      // Insert uses its own index check, separate from the one used for element access, so the
      // range it accepts can differ from RemoveAt and the indexer.
      CollectionImpl<GridLine>.ValidateInsertIndex (this, index);
      SwigInsertAt (index, item);
    }

    /// <summary>
    /// Remove the GridLine at the specified index.
    /// </summary>
    /// <param name="index">
    /// </param>
    /// 
    public void RemoveAt (int index)
    {
      CollectionImpl<GridLine>.ValidateIndex (this, index);
      SwigRemoveAt (index);
    }

    /// <summary>
    /// Get or set the GridLine at the specified index.
    /// </summary>
    /// 
    public GridLine this [int index] {
      get {
        // The index is validated before any native read or write, so out-of-range access fails on
        // the managed side.
        CollectionImpl<GridLine>.ValidateIndex (this, index);
        return SwigGetItem (index);
      }
      set {
        CollectionImpl<GridLine>.ValidateIndex (this, index);
        SwigSetItem (index, value);
      }
    }

    /// <summary>
    /// Add all elements of a container to this collection.
    /// </summary>
    /// <param name="from">
    /// </param>
    /// 
    public void AddRange (System.Collections.Generic.IEnumerable<GridLine> from)
    {
      CollectionImpl<GridLine>.AddRange (this, from);
    }

    /// <summary>
    /// Copies all elements from the specified enumerable collection to this collection, replacing any existing content.
    /// </summary>
    /// <param name="from">
    /// </param>
    /// 
    public void CopyFrom (System.Collections.Generic.IEnumerable<GridLine> from)
    {
      CollectionImpl<GridLine>.CopyFrom (this, from);
    }
    #endregion

    #region Accessors
    /// <summary>
    /// The non-generic lookup answers false for null or foreign types. The generic Contains instead
    /// reaches SwigIndexOf, which throws on null.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    bool System.Collections.IList.Contains (object value)
    {
      GridLine item = value as GridLine;
      if (item != null) {
        // This keeps the wrapper reachable while its native handle is in use by the lookup.
        GC.KeepAlive (this);
        return Contains (item);
      }
      return false;
    }

    /// <summary>
    /// Return true if this collection contains the input.
    /// </summary>
    /// <param name="item">
    /// </param>
    /// <return>
    /// </return>
    /// 
    [return: MarshalAs (UnmanagedType.U1)]
    public bool Contains (GridLine item)
    {
      // Any negative index from the native search counts as not found.
      return (byte) ((SwigIndexOf (item) < 0) ? 0 : 1) != 0;
    }

    void System.Collections.ICollection.CopyTo (System.Array array, int index)
    {
      CollectionImpl<GridLine>.CopyTo (this, array, index);
    }

    /// <summary>
    /// Append all elements of this GridLine collection to the provided ICollection (by value).
    /// </summary>
    /// <param name="to">
    /// </param>
    /// 
    public void CopyTo (System.Collections.Generic.ICollection<GridLine> to)
    {
      CollectionImpl<GridLine>.CopyTo (this, to);
    }

    /// <summary>
    /// Copy all *references* to this GridLine collection's elements into the provided array, starting at the array index specified.
    /// </summary>
    /// <param name="array">
    /// </param>
    /// <param name="arrayIndex">
    /// </param>
    /// 
    public void CopyTo (GridLine[] array, int arrayIndex)
    {
      CollectionImpl<GridLine>.CopyTo (this, array, arrayIndex);
    }

    #region Enumerator Support
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <return>
    /// </return>
    /// 
    public System.Collections.Generic.IEnumerator<GridLine> GetEnumerator ()
    {
      // Reading paths pass true to RuntimeChecks, and mutating paths pass false. The enumerator is
      // checked once up front, not on every step.
      NativeHandleImpl.RuntimeChecks (this, true);
      return new ListEnumerator<GridLine> (this);
    }
    #endregion

    /// <summary>
    /// Get the number of GridLines in this collection.
    /// </summary>
    /// <return>
    /// </return>
    /// 
    public int Count {
      get {
        // Count is read from the native side on every access, not cached.
        return Size ();
      }
    }

    int System.Collections.IList.IndexOf (object value)
    {
      GridLine item = value as GridLine;
      if (item != null) {
        // This keeps the wrapper alive for the lookup, as in Contains.
        GC.KeepAlive (this);
        return IndexOf (item);
      }
      return -1;
    }

    /// <summary>
    /// Return the zero-based index of the first instance of the input in this collection or -1 if not found.
    /// </summary>
    /// <param name="item">
    /// </param>
    /// <return>
    /// </return>
    /// 
    public int IndexOf (GridLine item)
    {
      return SwigIndexOf (item);
    }
    #endregion

    bool System.Collections.Generic.ICollection<GridLine>.IsReadOnly {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return IsReadOnly;
      }
    }
    /// <summary>
    /// The collection does no locking of its own. Callers that share it across threads must lock on
    /// SyncRoot themselves.
    /// </summary>
    bool System.Collections.ICollection.IsSynchronized {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return false;
      }
    }
    bool System.Collections.IList.IsFixedSize {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return false;
      }
    }

    private object m_syncRoot;
    object System.Collections.ICollection.SyncRoot {
      get {
        // The lock object is created lazily. CompareExchange makes concurrent first callers all
        // receive the same instance, and the loser's allocation is dropped.
        if (m_syncRoot == null)
          System.Threading.Interlocked.CompareExchange (ref m_syncRoot, new object (), null);
        GC.KeepAlive (this);
        return m_syncRoot;
      }
    }
    #endregion

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
    {
      return GetEnumerator ();
    }

    object System.Collections.IList.this [int index] {
      get {
        return this [index];
      }
      set {
        // Assigning a value that is not a GridLine throws InvalidCastException before the index is
        // checked.
        this [index] = (GridLine) value;
      }
    }
    [EditorBrowsable (EditorBrowsableState.Never)]
    protected override void InternalCleanup ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      unsafe {
        // A queued cleanup of an externally owned handle is treated as an internal error, because
        // this wrapper does not own that native object.
        if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
          throw new InvalidOperationException ("Internal error: !Api::GridLineCollection should be supressed for eEXTERNAL");
        void* l_native = (void*) NativeHandleImpl.GetHandle (this);
        GC.KeepAlive (this);
        if (l_native != null) {
          NativeHandleOwnership l_ownership = NativeHandleImpl.GetOwnership (this);
          // Wrapper-owned and ref-counted handles are released here. A queued cleanup defers
          // through tkq, and a direct one releases immediately through tkp.
          if (NativeHandleOwnership.eWRAPPER == l_ownership || NativeHandleOwnership.eREF_COUNTED == l_ownership) {
            // refCounted wrapper
            LcOpGridLineVector* l_nativeContainer = GetNativePtr ();
            if (queue)
              NativeFunctions.tkq (l_nativeContainer);
            else if (l_nativeContainer != null)
              NativeFunctions.tkp (l_nativeContainer, 1u);
          }
          else if (NativeHandleOwnership.eWEAK_REFERENCE == l_ownership) {
            // weak reference target wrapper
            if (queue) {
              // The weak reference is detached from the wrapper before it is released, so a later
              // cleanup cannot release it a second time.
              LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef (this);
              if (handle != null) {
                NativeHandleImpl.SetWeakRef (this, IntPtr.Zero);
                NativeFunctions.ssz (handle);
              }
            }
            else
              NativeHandleImpl.CleanupAnyWeakRef (this);
          }
        }
        // The handle is zeroed on every path, including external ownership, so later calls see a
        // null handle.
        NativeHandleImpl.SetHandle (this, IntPtr.Zero);
      }
      GC.KeepAlive (this);
    }

    #region Pointer-based constructors and factories
    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    [SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected GridLineCollection (ref NativeHandleInit init)
      : base (ref init)
    {
    }

    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    [SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      GridLineCollection managedObject = new GridLineCollection (ref reserved);
      NativeHandleImpl.GetOwnership (managedObject);
      return managedObject;
    }

    /// <summary>
    /// Returns true if the object is read-only.
    /// </summary>
    /// 
    public override bool IsReadOnly {
      [return: MarshalAs (UnmanagedType.U1)]
      get {
        return InternalIsReadOnlyByOwnership ();
      }
    }

    // this function is required, however it should NOT be considered part of the public supported API surface
    [EditorBrowsable (EditorBrowsableState.Never)]
    public static unsafe GridLineCollection InternalCreator (System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpGridLineVector* l_handle = (LcOpGridLineVector*) handleIn.ToPointer ();
      // A null native pointer yields a null wrapper, never an empty collection.
      if (l_handle == null)
        return null;
      NativeHandleInit init;
      init.NativePtr = l_handle;
      init.Ownership = ownership;
      init.Source = parent;
      GridLineCollection l_managedObject = new GridLineCollection (ref init);
      NativeHandleImpl.GetOwnership (l_managedObject);
      return l_managedObject;
    }
    #endregion

    // this function is required, however it should NOT be considered part of the public supported API surface
    internal unsafe LcOpGridLineVector* GetNativePtr ()
    {
      void* l_rv = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (LcOpGridLineVector*) l_rv;
    }

    #region Internal Swig support

    internal unsafe int SwigIndexOf (GridLine v)
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // Null is rejected before the disposed check, so a null argument raises
      // ArgumentNullException rather than ArgumentException.
      if (null == v)
        throw new ArgumentNullException ("v", "Argument 'v' is null");
      if (v != null && v.IsDisposed)
        throw new ArgumentException ("Argument 'v' has been Disposed", "v");
      void* inpv = (void*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle (v);
      // The native search works on the vector as a generic pointer vector and compares element
      // handles.
      int rv = (int) global::Module1.tdx ((LcUVoidPtrVector*) inpThis, (void*) inpv);
      // The argument must stay reachable until the native call has returned, or its handle could
      // be freed mid-call.
      GC.KeepAlive (v);
      GC.KeepAlive (this);
      return rv;
    }

    internal unsafe void SwigClear ()
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      GC.KeepAlive (this);
    }

    internal unsafe void SwigRemoveAt (int i)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);

      GC.KeepAlive (i);
      GC.KeepAlive (this);
    }

    internal unsafe void SwigSetItem (int i, GridLine system)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      // A null or disposed element is rejected before its handle is read.
      if (null == system)
        throw new ArgumentNullException ("system", "Argument 'system' is null");
      if (system != null && system.IsDisposed)
        throw new ArgumentException ("Argument 'system' has been Disposed", "system");
      void* inpsystem = (void*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle (system);
      GC.KeepAlive (i);
      GC.KeepAlive (system);
      GC.KeepAlive (this);
    }

    internal unsafe void SwigAdd (GridLine system)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      if (null == system)
        throw new ArgumentNullException ("system", "Argument 'system' is null");
      if (system != null && system.IsDisposed)
        throw new ArgumentException ("Argument 'system' has been Disposed", "system");
      void* inpsystem = (void*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle (system);
      GC.KeepAlive (system);
      GC.KeepAlive (this);
    }

    internal unsafe void SwigInsertAt (int i, GridLine system)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* inpThis = (void*) NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      if (null == system)
        throw new ArgumentNullException ("system", "Argument 'system' is null");
      if (system != null && system.IsDisposed)
        throw new ArgumentException ("Argument 'system' has been Disposed", "system");
      void* inpsystem = (void*) global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle (system);
      GC.KeepAlive (i);
      GC.KeepAlive (system);
      GC.KeepAlive (this);
    }
    #endregion
  }
}
