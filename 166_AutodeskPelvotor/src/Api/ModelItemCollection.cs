namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>Collection of scene model items</summary>
  public partial class ModelItemCollection : NativeHandle, ICollection<ModelItem>
  {
    /// <summary>
    /// Adds a model item to the collection.
    /// </summary>
    /// <param name="item">the item to add</param>
    public virtual void Add(ModelItem item)
    {
      // Adding goes through the native path store, so the item becomes one of the paths counted by
      // Count and reached by the indexer.
      AddPath(item);
    }

    /// <summary>
    /// Removes all items from the collection.
    /// </summary>
    public virtual void Clear()
    {
      // Clearing empties the native selection in place; the wrapper and its handle stay valid for
      // reuse.
      SelectNone();
    }

    /// <summary>
    /// Determines whether the collection contains the model item.
    /// </summary>
    /// <param name="item">the item to look for</param>
    /// <returns>true if the item is in the collection</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Contains(ModelItem item)
    {
      // Membership is answered by the selection's own IsSelected test, not by comparing wrapper
      // objects, so two wrappers of the same item count as one.
      return IsSelected(item);
    }

    /// <summary>
    /// Copies the items of this collection into another collection.
    /// </summary>
    /// <param name="to">the collection to copy to</param>
    public void CopyTo(ICollection<ModelItem> to)
    {
      // This copies by enumerating, so every path goes through ModelItemCollectionEnumerator and
      // its RuntimeChecks.
      CollectionImpl<ModelItem>.CopyTo((IEnumerable<ModelItem>)this, to);
    }

    /// <summary>
    /// Copies the items of this collection into an array.
    /// </summary>
    /// <param name="array">the array to copy to</param>
    /// <param name="arrayIndex">the zero-based index in the array at which copying begins</param>
    public virtual void CopyTo(ModelItem[] array, int arrayIndex)
    {
      CollectionImpl<ModelItem>.CopyTo((IEnumerable<ModelItem>)this, array, arrayIndex);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the ModelItem itarms selected.
    /// </summary>
    /// <returns>An enumerator suitable for walking this collection using
    /// the System.Collections.IEnumerator methods.</returns>
    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return InternalGetEnumerator();
    }

    /// <summary>
    /// Returns an enumerator that can be used to enumerate all selected
    /// model items in this collection.
    /// </summary>
    /// <returns>An IEnumerator of ModelItem</returns>
    public virtual IEnumerator<ModelItem> GetEnumerator()
    {
      // The check comes before the enumerator is built, so a disposed collection fails here and
      // not partway through a loop.
      RuntimeChecks(true);
      return new ModelItemCollectionEnumerator(this);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the ModelItem itarms selected.
    /// </summary>
    /// <returns>An enumerator suitable for walking this collection using
    /// the System.Collections.IEnumerator methods.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IEnumerator InternalGetEnumerator()
    {
      RuntimeChecks(true);
      return new ModelItemCollectionEnumerator(this);
    }

    /// <summary>
    /// Removes a model item from the collection.
    /// </summary>
    /// <param name="item">the item to remove</param>
    /// <returns>true if the item was removed</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Remove(ModelItem item)
    {
      return RemovePath(item);
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ModelItem"/> CollectionEnumerable
    /// is read-only.
    /// </summary>
    ///
    /// <value>true if this collection is read only, false if it is not.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool ICollection<ModelItem>.IsReadOnly
    { 
      [EditorBrowsable(EditorBrowsableState.Never)]
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.IsReadOnly;
      }
    }

    /// <summary>
    /// Gets the number of paths selected.
    /// </summary>
    ///
    /// <value>The number paths selected.</value>
    public virtual int Count
    {
      get
      {
        return this.GetNumPaths();
      }
    }

    /// <summary>
    /// Gets a ModelItem object from the current selection by index.  This is simply a wrapper for GetPath.
    /// </summary>
    /// <param name="index">the zero-based index.</param>
    /// <value>The ModelItem object corresponding to the index.</value>
    public ModelItem this[int index]
    {
      get
      {
        // GetNumPaths makes a native call on every index access, so a loop over the indexer pays
        // for one count call per item.
        if (index >= 0 && index < GetNumPaths())
        {
          return GetPath(index);
        }

        // Both negative indexes and indexes equal to or past Count end up here.
        throw new System.ArgumentOutOfRangeException("index", index, "Must be >= 0 && < Count");
      }
    }

    /// <summary>
    /// Adds a range of model items to the collection.
    /// </summary>
    /// <param name="from">the items to add</param>
    public void AddRange(IEnumerable<ModelItem> from)
    {
      CollectionImpl<ModelItem>.AddRange(this, from);
    }

    /// <summary>
    /// Replaces the contents of this collection with the contents of another.
    /// </summary>
    /// <param name="from">the collection to copy from</param>
    public unsafe void CopyFrom(ModelItemCollection from)
    {
      // The false argument is passed by every method that changes the selection, and true by those
      // that only read it.
      RuntimeChecks(false);
      // The pointer is read before 'from' is checked, so a disposed 'this' fails before the
      // arguments are examined.
      LcOpSelection* __self = this.GetNativePtr();
      if (null == from)
      {
        throw new ArgumentNullException("from", "Argument 'from' is null");
      }

      if (from.IsDisposed)
      {
        throw new ArgumentException("Argument 'from' has been Disposed", "from");
      }

      // The native copy happens before the document check, so if the check fails, this collection
      // already holds the paths of 'from'.
      NativeMethods.CopySelection(__self, from.GetNativePtr());
      if (!NativeHandleImpl.InitDocumentObject(this, from))
      {
        throw new ArgumentException("Argument 'from' is associated with a different document", "from");
      }

      // Both wrappers are kept alive until after the native calls, so neither finalizer can
      // release a selection that is still in use.
      GC.KeepAlive(from);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Replaces the contents of this collection with a sequence of model items.
    /// </summary>
    /// <param name="from">the items to copy from</param>
    public void CopyFrom(IEnumerable<ModelItem> from)
    {
      CollectionImpl<ModelItem>.CopyFrom(this, from);
    }

    /// <summary>
    /// Filters the items of this collection by a set of search conditions.
    /// </summary>
    /// <param name="conditions">the conditions to match</param>
    /// <returns>the matching items</returns>
    public IEnumerable<ModelItem> Where(SearchConditionCollection conditions)
    {
      return ModelItemCollectionImpl.Where(this, conditions, SearchLocations.Self, true);
    }

    /// <summary>
    /// Filters the items of this collection by a search condition.
    /// </summary>
    /// <param name="condition">the condition to match</param>
    /// <returns>the matching items</returns>
    public IEnumerable<ModelItem> Where(SearchCondition condition)
    {
      return ModelItemCollectionImpl.Where(this, condition, SearchLocations.Self, true);
    }

    /// <summary>
    /// Inverts this collection within the given document.
    /// </summary>
    /// <param name="doc">the document whose items are used</param>
    public void Invert(Document doc)
    {
      // Inversion changes this collection in place, so the checks for a writable collection apply.
      RuntimeChecks(false);
      if (doc == null)
      {
        throw new ArgumentNullException("doc");
      }

      // Inversion is done by the document's state, so the result depends on the items of that
      // document.
      doc.State.InvertSelection(this);
    }

    /// <summary>
    /// Gets the items of this collection together with all their descendants.
    /// </summary>
    public ModelItemEnumerableCollection DescendantsAndSelf
    {
      get
      {
        RuntimeChecks(true);
        // The returned collection holds a reference to this one, so it reflects later changes and
        // is not a copy.
        return new ModelItemCollectionDescendantsAndSelfCollection(this);
      }
    }

    /// <summary>
    /// Gets all descendants of the items of this collection.
    /// </summary>
    public ModelItemEnumerableCollection Descendants
    {
      get
      {
        RuntimeChecks(true);
        return new ModelItemCollectionDescendantsCollection(this);
      }
    }

    /// <summary>
    /// Determine if the two collections have precisely the same paths
    /// </summary>
    /// <param name="value">the collection to compare to</param>
    /// <returns>true if the two collection are identical</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(ModelItemCollection value)
    {
      // The static overload returns false when the argument is null or disposed; it does not
      // throw.
      return ValueEquals(value, this);
    }

    /// <summary>
    /// Gets the first model item in the collection.
    ///       </summary>
    ///
    /// <value>The first ModelItem.</value>
    public ModelItem First
    {
      get
      {
        // When the selection is empty, the native first path is passed on as is, and what comes
        // back depends on InternalCustomCreator.
        return this.GetSelectedPath();
      }
    }

    /// <summary>
    /// True when none are selected a.k.a. empty set.
    /// </summary>
    /// <value>Returns true when no items are selected (do not mistake null as none, they are different).</value>
    public bool IsEmpty
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // An empty selection and a null collection reference are different things; this property
        // describes only an existing, live collection.
        return IsNoneSelected();
      }
    }

    /// <summary>
    /// True when all instances are selected.
    /// </summary>
    /// <value>Returns false when there is at least one item that's a not a 'selected instance'.</value>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AreAllInstancesSelected()
    {
      RuntimeChecks(true);
      bool __result = NativeMethods.SelectionAllInstancesSelected(this.GetNativePtr());
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Determines if the supplied selection is a subset of this one.
    /// </summary>
    /// <param name="value">the collection to test against</param>
    /// <returns>true if this collection is a superset of the supplied collection</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsContained(ModelItemCollection value)
    {
      RuntimeChecks(true);
      LcOpSelection* __self = this.GetNativePtr();
      if (null == value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }

      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }

      bool __result = NativeMethods.SelectionIsContained(__self, value.GetNativePtr());
      GC.KeepAlive(value);
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Determines if this collection has any items in common with another.
    /// </summary>
    /// <param name="value">the collection to test against</param>
    /// <returns>true if this collection has any items in common with the supplied collection</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsAnyContained(ModelItemCollection value)
    {
      RuntimeChecks(true);
      LcOpSelection* __self = this.GetNativePtr();
      if (null == value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }

      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }

      bool __result = NativeMethods.SelectionIsAnyContained(__self, value.GetNativePtr());
      GC.KeepAlive(value);
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Determines if this collection has any items contained in another, transitively.
    /// </summary>
    /// <param name="value">the collection to test against</param>
    /// <returns>true if this collection has any items in the sub-trees of the supplied collection</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsContentsIntersected(ModelItemCollection value)
    {
      RuntimeChecks(true);
      LcOpSelection* __self = this.GetNativePtr();
      if (null == value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }

      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }

      bool __result = NativeMethods.SelectionIsContentsIntersected(__self, value.GetNativePtr());
      GC.KeepAlive(value);
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Determines whether the specified collection represents a subset of this one.
    /// </summary>
    /// <param name="value">the collection to test against</param>
    /// <returns>
    /// 	<c>true</c> if this collection is a superset of the supplied collection; otherwise, <c>false</c>.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSelected(ModelItemCollection value)
    {
      RuntimeChecks(true);
      LcOpSelection* __self = this.GetNativePtr();
      if (null == value)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }

      if (value.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }

      bool __result = NativeMethods.SelectionIsSelected(__self, value.GetNativePtr());
      GC.KeepAlive(value);
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Ensures every instance of the collection's paths are present in this.
    /// </summary>
    public unsafe void AddAllInstances()
    {
      RuntimeChecks(false);
      // This may grow the selection, so it has to pass the same checks as the other changing
      // operations.
      NativeMethods.SelectionAddAllInstances(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Determines whether the paths of this collection are disjoint.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if is disjoint; otherwise, <c>false</c>.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDisjoint()
    {
      RuntimeChecks(true);
      bool __result = NativeMethods.SelectionIsDisjoint(this.GetNativePtr());
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// See <see cref="IsDisjoint"/>.
    /// </summary>
    public unsafe void MakeDisjoint()
    {
      RuntimeChecks(false);
      // The native selection is changed in place; IsDisjoint should return true afterwards.
      NativeMethods.SelectionMakeDisjoint(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Combines or explodes paths to present a compact set.
    /// </summary>
    public unsafe void Minimize()
    {
      RuntimeChecks(false);
      NativeMethods.SelectionMinimize(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Gets the number of paths in the collection
    /// </summary>
    internal unsafe int GetNumPaths()
    {
      RuntimeChecks(true);
      int __result = NativeMethods.SelectionGetNumPaths(this.GetNativePtr());
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Clears the selection.
    /// </summary>
    internal unsafe void SelectNone()
    {
      RuntimeChecks(false);
      NativeMethods.SelectionSelectNone(this.GetNativePtr());
      GC.KeepAlive(this);
    }

    internal static unsafe void MakeVisible(ModelItemCollection sel, Interop.LcOpState state)
    {
      if (null == sel)
      {
        throw new ArgumentNullException("sel", "Argument 'sel' is null");
      }

      if (sel.IsDisposed)
      {
        throw new ArgumentException("Argument 'sel' has been Disposed", "sel");
      }

      if ((object)state != null && state.IsDisposed)
      {
        throw new ArgumentException("Argument 'state' has been Disposed", "state");
      }

      // This method is static and is given 'sel', so the handle is read from 'sel' directly and
      // not through GetNativePtr.
      LcOpSelection* __sel = (LcOpSelection*)NativeHandleImpl.GetHandle(sel).ToPointer();
      // A null state is allowed and reaches the native call as a null pointer.
      global::LcOpState* __state = null;
      if (state != null)
      {
        __state = (global::LcOpState*)NativeHandleImpl.GetHandle(state).ToPointer();
      }

      NativeMethods.SelectionMakeVisible(__sel, __state);
      GC.KeepAlive(sel);
      GC.KeepAlive(state);
    }

    /// <summary>
    /// One time clean up that happens when the object is disposed.
    /// </summary>
    /// <param name="queue">if set to <c>true</c> supports deferred disposal in managed code.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Externally owned selections should never reach queued cleanup; getting here means the
      // ownership bookkeeping is off.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::ModelItemCollection should be supressed for eEXTERNAL");
      }

      // The pointer is read once before the switch, so the later SetHandle to zero does not affect
      // the release below.
      LcOpSelection* ptr = (LcOpSelection*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      if (ptr != null)
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
        case NativeHandleOwnership.eWRAPPER:
        case NativeHandleOwnership.eREF_COUNTED:
          // With queued (deferred) disposal the selection is deleted outright, otherwise one
          // reference is released, the 1u being the number of references given up.
          if (queue)
          {
            NativeMethods.DeleteSelection(ptr);
          }
          else
          {
            NativeMethods.ReleaseSelection(ptr, 1u);
          }

          break;
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            // The weak handle is detached from the wrapper before it is cleared, so the wrapper
            // never keeps a pointer to a freed handle.
            LcUWeakReferenceHandle* __whandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (__whandle != null)
            {
              NativeHandleImpl.SetWeakRef(this, null);
              NativeMethods.ClearWeakHandle(__whandle);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }

          break;
        default:
          // Other ownership kinds own nothing, so only the handle is reset.
          break;
        }
      }

      // The handle is zeroed in every case, so a second cleanup sees a null pointer and frees
      // nothing again.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Get the weak reference for this heap object.
    /// </summary>
    /// <returns>the weak ref</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      LcUWeakReferenceHandle* __return = NativeMethods.CreateWeakHandle((LcUWeakReferenceTarget*)this.GetNativePtr());
      GC.KeepAlive(this);
      return __return;
    }

    /// <summary>
    /// Create an empty mew ModelItemCollection object.
    /// </summary>
    /// <param name="init">The native pointer and its ownership type (eWRAPPER)</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected ModelItemCollection(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Factory method that creates a new, uninitialised managed Api::ModelItemCollection object.
    /// </summary>
    ///
    /// <param name="reserved">object initialisation information</param>
    ///
    /// <returns>factory created object</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      ModelItemCollection __result = new ModelItemCollection(ref reserved);

      // Only the wrapper-owned case sets up its native selection here; the other ownership kinds
      // receive a selection that already exists.
      if (NativeHandleOwnership.eWRAPPER == NativeHandleImpl.GetOwnership(__result))
      {
        LcOpSelection* tmp = (LcOpSelection*)NativeHandleImpl.GetHandle(__result).ToPointer();
        GC.KeepAlive(__result);
        NativeMethods.InitializeSelection(tmp, true);
      }

      return __result;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="Autodesk.Pelvotor.Api.ModelItemCollection"/> 
    /// is read-only, as given by its ownership.
    /// </summary>
    /// <value><c>true</c> if this instance is read-only; otherwise, <c>false</c>.</value>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.InternalIsReadOnlyByOwnership();
      }
    }

    /// <summary>
    /// Managed harness factory method that creates a new managed Api::ModelItemCollection
    /// object for the supplied native pointer/ownership combo.
    /// </summary>
    ///
    /// <param name="handleIn">The actual native pointer</param>
    /// <param name="ownership">The ownership semantics</param>
    /// <param name="parent">The owning object to be set as parent</param>
    ///
    /// <returns>A new Api::ModelItemCollection object that wraps the provided pointer</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe ModelItemCollection InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero native handle gives a null collection, not an empty one, so callers have to check
      // for null.
      if (System.IntPtr.Zero == handleIn)
      {
        return null;
      }

      LcOpSelection* handle = (LcOpSelection*)handleIn.ToPointer();
      NativeHandleInit init = new NativeHandleInit();
      init.NativePtr = handle;
      init.Ownership = ownership;
      init.Source = parent;
      return (ModelItemCollection)InternalFactory(ref init);
    }

    /// <summary>
    /// Determine if the two collections have the same value
    /// </summary>
    /// <param name="value1">Left-hand reference</param>
    /// <param name="value2">Right-hand reference</param>
    ///
    /// <returns>
    /// 	<c>true</c> if both are non-null, not disposed and have the same paths; otherwise, <c>false</c>.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ValueEquals(ModelItemCollection value1, ModelItemCollection value2)
    {
      if (null == value1 || null == value2)
        return false;

      if (value1.IsDisposed || value2.IsDisposed)
        return false;

      // When both wrappers are the same object or share a native pointer, the result is true
      // without calling the native comparison.
      if (System.Object.ReferenceEquals(value1, value2))
        return true;

      LcOpSelection* __value1 = (LcOpSelection*)NativeHandleImpl.GetHandle(value1).ToPointer();
      LcOpSelection* __value2 = (LcOpSelection*)NativeHandleImpl.GetHandle(value2).ToPointer();
      if (__value1 == __value2)
      {
        return true;
      }

      return NativeMethods.SelectionEquals(__value1, __value2);
    }

    /// <summary>
    /// Contains the native pointer for this class. Use only when interfacing with the
    /// API layer as it has certain assumptions in it.
    /// </summary>
    /// <returns>the pointer</returns>
    internal unsafe LcOpSelection* GetNativePtr()
    {
      LcOpSelection* __result = (LcOpSelection*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return __result;
    }

    /// <summary>
    /// Gets the current first (or only) item from the selection as an Api::ModelItem.
    /// </summary>
    /// <returns>An Api::ModelItem from the selection</returns>
    private unsafe ModelItem GetSelectedPath()
    {
      RuntimeChecks(true);
      LcOpSelection* parent = this.GetNativePtr();
      // Unlike the other native calls, this one has no GC.KeepAlive after it; 'this' is passed on
      // as the parent of the new item.
      return ModelItem.InternalCustomCreator((System.IntPtr)NativeMethods.GetPathPointer(NativeMethods.SelectionGetFirstPath(parent)), this);
    }

    /// <summary>
    /// True when all selected paths are empty.
    /// </summary>
    /// <returns>When true it is known to have no path selction</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool IsNoneSelected()
    {
      // Emptiness is asked of the native side directly rather than worked out from Count.
      RuntimeChecks(true);
      LcOpSelection* parent = this.GetNativePtr();
      bool __result = NativeMethods.SelectionIsNoneSelected(parent);
      GC.KeepAlive(this);
      return __result;
    }
  }
}
