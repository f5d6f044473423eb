/*
 * Presents a native vector of property pointers as a .NET list of DataProperty wrappers,
 * implementing both the generic and non-generic list interfaces on top of a small set of
 * Swig-prefixed methods that call NativeMethods. Public members validate indexes through
 * CollectionImpl and then delegate to those methods. Those methods fetch the vector pointer, turn
 * each DataProperty argument into its native pointer and keep both wrappers alive across the call.
 * Read-only status combines an internal override flag with the base class's ownership rule, and
 * InternalCleanup frees the vector according to its recorded ownership.
 */
#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api {
#region DataPropertyCollection
public partial class DataPropertyCollection : NativeHandle, IList<DataProperty>, IList
{
  /// <summary>
  /// Created lazily by the non-generic SyncRoot getter.
  /// </summary>
  private object m_syncRoot;
  /// <summary>
  /// When true, the collection reports read-only regardless of ownership; it is set through
  /// ForceReadOnly.
  /// </summary>
  private bool m_forceReadOnly;

#region IList Members

  int System.Collections.IList.Add(object value)
  {
    // A value of another type throws InvalidCastException here, while null passes the cast and is
    // then rejected with ArgumentNullException by GetPropertyArgument.
    DataProperty property = (DataProperty)value;
    Add(property);
    // The non-generic contract returns the item's position, so the position is looked up again
    // after appending.
    return IndexOf(property);
  }

  public void Add( DataProperty item )
  {
    this.SwigAdd(item);
  }

  public void Clear()
  {
    SwigClear();
  }

  void System.Collections.IList.Remove(object value)
  {
    // Unlike Add and Insert, the non-generic Remove ignores null and values of other types instead
    // of throwing.
    DataProperty property = value as DataProperty;
    if (null != property)
    {
      Remove(property);
    }
  }

  public bool Remove(DataProperty item)
  {
    return CollectionImpl<DataProperty>.Remove(this, item);
  }

  void System.Collections.IList.Insert(int index, object value)
  {
    DataProperty property = (DataProperty)value;
    Insert(index, property);
  }

  public void Insert(int index, DataProperty item)
  {
    // Indexes are checked in managed code before the Swig methods run, because those methods pass
    // the index on to native code without checking it.
    CollectionImpl<DataProperty>.ValidateInsertIndex(this, index);
    this.SwigInsertAt(index, item);
  }

  public void RemoveAt(int index)
  {
    CollectionImpl<DataProperty>.ValidateIndex(this, index);
    this.SwigRemoveAt(index);
  }

  public DataProperty this[int index]
  {
    get {
      CollectionImpl<DataProperty>.ValidateIndex(this, index);
      return (SwigGetItem(index));
    }
    set {
      CollectionImpl<DataProperty>.ValidateIndex(this, index);
      SwigSetItem(index, value);
    }
  }

  #endregion

  #region ICollection Members

  public void AddRange(IEnumerable<DataProperty> from)
  {
    CollectionImpl<DataProperty>.AddRange(this, from);
  }

  public void CopyFrom(IEnumerable<DataProperty> from)
  {
    CollectionImpl<DataProperty>.CopyFrom(this, from);
  }

  bool IList.Contains(object value)
  {
    DataProperty property = value as DataProperty;
    if (null != property)
    {
      var result = Contains(property);
      GC.KeepAlive(this);
      return result;
    }
    // Returns false for null or foreign values, whereas the typed Contains throws
    // ArgumentNullException for null through GetPropertyArgument.
    return false;
  }

  public bool Contains(DataProperty item)
  {
    // Membership is decided by the native index lookup, and a negative index means the item is
    // absent.
    return SwigIndexOf(item) >= 0;
  }

  void ICollection.CopyTo(Array array, int index)
  {
    CollectionImpl<DataProperty>.CopyTo(this, array, index);
  }

  public void CopyTo(ICollection<DataProperty> to)
  {
    CollectionImpl<DataProperty>.CopyTo(this, to);
  }

  public void CopyTo(DataProperty[] array, int arrayIndex)
  {
    CollectionImpl<DataProperty>.CopyTo(this, (Array)array, arrayIndex);
  }

  public IEnumerator<DataProperty> GetEnumerator()
  {
    NativeHandleImpl.RuntimeChecks(this , true);
    return new ListEnumerator<DataProperty>(this);
  }

  public int Count {
    get {
      // Count is not cached; each read calls Size.
      return Size();
    }
  }

  #endregion

  #region IList Members

  int IList.IndexOf(object value)
  {
    DataProperty property = value as DataProperty;
    if (null != property)
    {
      var result = IndexOf(property);
      GC.KeepAlive(this);
      return result;
    }
    // Null and foreign values report -1 instead of throwing.
    return -1;
  }

  public int IndexOf(DataProperty item)
  {
    return SwigIndexOf(item);
  }
  #endregion

  #region ICollection Members

  bool ICollection<DataProperty>.IsReadOnly {
    get { return IsReadOnly; }
  }

  bool ICollection.IsSynchronized {
    get { return false; }
  }

  bool IList.IsFixedSize {
    get { return false; }
  }

  object ICollection.SyncRoot {
    get {
      if (null == m_syncRoot) {
        // CompareExchange publishes only the first object stored, so racing callers all receive
        // the same lock object even if several of them allocate one.
        System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
      }
      GC.KeepAlive(this);
      return m_syncRoot;
    }
  }
  #endregion

  #region IEnumerable Members

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  object IList.this[int index] {
    get {
      return this[index];
    }
    set {
      this[index] = (DataProperty)value;
    }
  }
  #endregion

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override bool InternalIsReadOnlyByOwnership()
  {
    // ForceReadOnly can only add read-only status: when it is false, the base ownership rule
    // decides on its own.
    return m_forceReadOnly || base.InternalIsReadOnlyByOwnership();
  }

  internal bool ForceReadOnly {
    get { return m_forceReadOnly; }
    set { m_forceReadOnly = value; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup(bool queue)
  {
    // Same ownership-driven release as in DataProperty, applied to the native vector: a queued or
    // immediate release for wrapper and ref-counted ownership, a weak-reference release otherwise,
    // and an error for a queued release of an external vector.
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      throw new InvalidOperationException("Internal error: !Api::DataPropertyCollection should be supressed for eEXTERNAL");

    void* handle = (void*)NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    if (handle != null)
    {
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
      if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
      {
        LcOaPropertyVector* vector = GetNativePtr();
        if (queue)
          NativeMethods.QueueReleasePropertyVector(vector);
        else if (vector != null)
          NativeMethods.DestroyPropertyVector(vector, 1u);
      }
      else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
      {
        if (queue)
        {
          LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)(void*)NativeHandleImpl.GetWeakRef(this);
          if (weakRef != null)
          {
            NativeHandleImpl.SetWeakRef(this, null);
            NativeMethods.ReleaseWeakReference(weakRef);
          }
        }
        else
        {
          NativeHandleImpl.CleanupAnyWeakRef(this);
        }
      }
    }
    // The handle is cleared on every path, so later calls through this wrapper no longer reach the
    // vector.
    NativeHandleImpl.SetHandle(this, IntPtr.Zero);
    GC.KeepAlive(this);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
  protected DataPropertyCollection(ref NativeHandleInit init)
      : base(ref init) {
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    DataPropertyCollection rtn = new DataPropertyCollection(ref reserved);
    NativeHandleImpl.GetOwnership(rtn);
    return rtn;
  }

  public override bool IsReadOnly {
    get { return InternalIsReadOnlyByOwnership(); }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe DataPropertyCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    LcOaPropertyVector* vector = (LcOaPropertyVector*)handleIn.ToPointer();
    // A null native pointer gives a null collection rather than an empty wrapper.
    if (vector == null)
      return null;

    NativeHandleInit init;
    init.NativePtr = (void*)vector;
    init.Ownership = ownership;
    init.Source = parent;
    DataPropertyCollection rtn = new DataPropertyCollection(ref init);
    NativeHandleImpl.GetOwnership(rtn);
    return rtn;
  }

  internal unsafe LcOaPropertyVector* GetNativePtr()
  {
    void* handle = (void*)NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    return (LcOaPropertyVector*)handle;
  }

  public unsafe DataProperty FindPropertyByCombinedName(NamedConstant name)
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcOaPropertyVector* vector = GetNativePtr();
    // A disposed name is rejected, but a null name is allowed and reaches the native search as a
    // null pointer.
    if ((object)name != null && name.IsDisposed)
      throw new ArgumentException("Argument 'name' has been Disposed", "name");

    LcUName* namePtr = null;
    if (name != null)
      namePtr = (LcUName*)(void*)NativeHandleImpl.GetHandle(name);

    LcOaProperty* found = NativeMethods.FindPropertyByName(vector, namePtr);
    GC.KeepAlive(name);
    // The match is wrapped as externally owned with this collection as its source, and a null
    // native result becomes a null return through DataProperty.InternalCreator.
    return DataProperty.InternalCreator(new IntPtr(found), NativeHandleOwnership.eEXTERNAL, this);
  }

  /// <summary>
  /// Shared argument check for each method that passes a DataProperty to native code: null throws
  /// ArgumentNullException and a disposed wrapper throws ArgumentException, both before any native
  /// call.
  /// </summary>
  private static unsafe LcOaProperty* GetPropertyArgument(DataProperty v)
  {
    if (null == (NativeHandle)v)
      throw new ArgumentNullException("v", "Argument 'v' is null");
    if (v.IsDisposed)
      throw new ArgumentException("Argument 'v' has been Disposed", "v");
    return (LcOaProperty*)(void*)NativeHandleImpl.GetHandle(v);
  }

  internal unsafe void SwigSetItem(int i, DataProperty v)
  {
    // Mutating methods pass false to RuntimeChecks, while lookups pass true.
    NativeHandleImpl.RuntimeChecks(this, false);
    LcOaPropertyVector* vector = GetNativePtr();
    LcOaProperty* property = GetPropertyArgument(v);
    // The element address is built here: the first pointer-sized field of the native vector is
    // read as the base of its element storage and the index is scaled by 8 bytes, so index 3 with
    // a base of 4096 targets 4120.
    NativeMethods.SetPropertyAt((NativePropertyList*)vector, i * 8L + *(long*)vector, property);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }

  internal unsafe void SwigAdd(DataProperty v)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcOaPropertyVector* vector = GetNativePtr();
    LcOaProperty* property = GetPropertyArgument(v);
    NativeMethods.AddProperty((NativePropertyList*)vector, property);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }

  internal unsafe void SwigRemoveAt(int i)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcOaPropertyVector* vector = GetNativePtr();
    // Removal passes the index itself rather than an element address.
    NativeMethods.RemovePropertyAt(vector, i);
    GC.KeepAlive(this);
  }

  internal unsafe void SwigInsertAt(int i, DataProperty v)
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcOaPropertyVector* vector = GetNativePtr();
    LcOaProperty* property = GetPropertyArgument(v);
    // Uses the same base-plus-8-bytes-per-index address as SwigSetItem, so index 0 inserts at the
    // start of the storage.
    NativeMethods.InsertProperty((NativePropertyList*)vector, i * 8L + *(long*)vector, property);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
  }

  internal unsafe int SwigIndexOf(DataProperty v)
  {
    NativeHandleImpl.RuntimeChecks(this, true);
    LcOaPropertyVector* vector = GetNativePtr();
    LcOaProperty* property = GetPropertyArgument(v);
    int index = NativeMethods.IndexOfProperty((NativePropertyList*)vector, property);
    GC.KeepAlive(v);
    GC.KeepAlive(this);
    return index;
  }

  internal unsafe void SwigClear()
  {
    NativeHandleImpl.RuntimeChecks(this, false);
    LcOaPropertyVector* vector = GetNativePtr();
    NativeMethods.ClearProperties((NativePropertyList*)vector);
    GC.KeepAlive(this);
  }
}
#endregion
}
