/*
 * Exposes a native schema vector as a read-only .NET list, and supplies the generic classes that
 * present schema field data as single values or as lists. SchemaDefinitionCollection answers
 * index, count and search calls by asking the native vector through its handle, throws on every
 * mutation, and frees or dereferences the native object in InternalCleanup according to its
 * ownership mode. ArrayAccess gives vector fields the full IList, ICollection and structural
 * comparison surface, built only on the indexer and Count that VectorReader and VectorEditor
 * override. Those two fetch a per-element accessor from the VectorField and read or write through
 * its ValueField. SimpleReader and SimpleEditor bind one simple field to a read or edit accessor.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Collections.Generic;

  /// <summary>
  /// Contains a collection of <see cref="T:Autodesk.Pelvotor.Api.Schema.SchemaDefinition" />
  /// </summary>
  public partial class SchemaDefinitionCollection : Autodesk.Pelvotor.Api.NativeHandle, System.Collections.Generic.IList<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>, System.Collections.IList, System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>, System.Collections.ICollection, System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>, System.Collections.IEnumerable
  {
    /// <summary />
    public Autodesk.Pelvotor.Api.Schema.SchemaDefinition this[int index]
    {
      // The index is checked against the collection before SwigGetItem is called, so an
      // out-of-range index fails in managed code and never reaches the native vector.
      get
      {
        Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.ValidateIndex(this, index);
        return SwigGetItem(index);
      }
    }

    /// <summary>
    /// The generic IList view reads through the public indexer but rejects writes, because the
    /// collection cannot be changed from managed code.
    /// </summary>
    Autodesk.Pelvotor.Api.Schema.SchemaDefinition System.Collections.Generic.IList<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new System.NotSupportedException("Object is read-only");
      }
    }

    int System.Collections.IList.Add(System.Object value)
    {
      // not supported, can't grow the collection from the API
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.Add(Autodesk.Pelvotor.Api.Schema.SchemaDefinition item)
    {
      // not supported, can't grow the collection from the API
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.IList.Clear()
    {
      // not supported, avoiding selective clear
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.Clear()
    {
      // not supported, avoiding selective clear
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.IList.Remove(System.Object value)
    {
      // not supported, avoiding selective removal
      throw new System.NotSupportedException("Object is read-only");
    }

    bool System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.Remove(Autodesk.Pelvotor.Api.Schema.SchemaDefinition item)
    {
      // not supported, avoiding selective removal
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.IList.Insert(int index, System.Object value)
    {
      // not supported, avoiding clever insertion
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.Generic.IList<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.Insert(int index, Autodesk.Pelvotor.Api.Schema.SchemaDefinition item)
    {
      // not supported, avoiding clever insertion
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.Generic.IList<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.RemoveAt(int index)
    {
      // not supported, avoiding selective removal
      throw new System.NotSupportedException("Object is read-only");
    }

    void System.Collections.IList.RemoveAt(int index)
    {
      // not supported, avoiding selective removal
      throw new System.NotSupportedException("Object is read-only");
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
    bool System.Collections.IList.Contains (object value)
    {
      // defer to other interface
      Autodesk.Pelvotor.Api.Schema.SchemaDefinition item = value as Autodesk.Pelvotor.Api.Schema.SchemaDefinition;
      // The as-cast gives null both for a null argument and for any value that is not a
      // SchemaDefinition, and both cases return false here; only a real item reaches Contains,
      // which throws on null.
      if ((NativeHandle)item != (NativeHandle)null) {
        return Contains(item);
      }
      return false;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
    public bool Contains(Autodesk.Pelvotor.Api.Schema.SchemaDefinition item)
    {
    // Any negative index from the native lookup means absent. The public overload passes null on
    // to SwigIndexOf and so throws ArgumentNullException rather than returning false.
    return (0 <= SwigIndexOf(item)) ? true : false;
    }

    void System.Collections.ICollection.CopyTo(System.Array array, int index) {
      // The shared helper enumerates this collection, so each element is fetched through
      // GetEnumerator and the native indexer.
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.CopyTo((System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>)this, array, index);
    }

    /// <summary>
    /// Copies the elements of the collection to another
    /// </summary>
    /// <remarks>
    /// Recommended for use from C# as opposed to the built-in constructors.
    /// Any existing content in the destination collection will be removed first.
    /// </remarks>
    /// <param name="to">The destination collection for the copy if this collection, ensure sufficient capacity</param>
    public void CopyTo(System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition> to) {
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.CopyTo((System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>)this, to);
    }

    /// <summary>
    /// Copies the elements of the collection to another
    /// </summary>
    /// <remarks>
    /// Recommended for use from C# as opposed to the built-in constructors.
    /// Any existing content in the destination collection starting at the destination index will be overwritten.
    /// </remarks>
    /// <param name="array">The destination array for the copy, ensure sufficient capacity</param>
    /// <param name="arrayIndex">The destination array position to start at</param>
    public void CopyTo(Autodesk.Pelvotor.Api.Schema.SchemaDefinition[] array, int arrayIndex) {
      Autodesk.Pelvotor.Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.CopyTo((System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>)this, array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<Autodesk.Pelvotor.Api.Schema.SchemaDefinition> GetEnumerator()
    {
      // The checks run when the enumerator is created, not on each MoveNext; the enumerator then
      // walks the collection through its indexer and Count.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      return new Autodesk.Pelvotor.Internal.ApiImplementation.ListEnumerator<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>(this);
    }

    public int Count
    {
      get {
        // Asks the native vector each time, so the value tracks the native side rather than a
        // cached size.
        return Size();
      }
    }

    int System.Collections.IList.IndexOf(object value) {
      // defer to C#-only test
      Autodesk.Pelvotor.Api.Schema.SchemaDefinition item = value as Autodesk.Pelvotor.Api.Schema.SchemaDefinition;
      if ((NativeHandle)item != (NativeHandle)null) {
        // Mismatched types and null give -1 here, whereas the typed IndexOf throws for null or
        // disposed items.
        return IndexOf(item);
      }
      return -1;
    }

    public int IndexOf(Autodesk.Pelvotor.Api.Schema.SchemaDefinition item)
    {
      return SwigIndexOf(item);
    }

    bool System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Schema.SchemaDefinition>.IsReadOnly
    {
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
      get {
        // The generic collection view always reports read-only, even when the handle-level
        // IsReadOnly, which depends on ownership, reports false.
        return true;
      }
    }

    bool System.Collections.ICollection.IsSynchronized {
      // not yet supported, safe implementation
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
      get {
        return false;
      }
    }

    bool System.Collections.IList.IsFixedSize {
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
      get {
        return false;
      }
    }

    object System.Collections.ICollection.SyncRoot {
      // simple implementation of object for locking
      get {
        if (m_syncRoot == null) {
          // If two threads race, CompareExchange stores only the first new object, and both read
          // back the same stored lock object.
          System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new System.Object(), null);
        }
        return m_syncRoot;
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    object System.Collections.IList.this[int index] {
      get {
        // defer to typed version
        return this[index];
      }
      set {
        throw new System.NotSupportedException("Object is read-only");
      }
    }


/// <summary>
/// Releases the native vector according to how the wrapper holds it. When queue is set, the native
/// object is handed to LleCleanupFacility.DeleteNow; otherwise an owned or wrapped vector has its
/// reference count dropped by one. An external handle must never be queued, so that combination
/// throws.
/// </summary>
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool queue)
  {
    if (queue && 
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == 
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
		throw new System.InvalidOperationException("Internal error: !Api::Schema::SchemaDefinitionCollection should be supressed for eEXTERNAL");
    }
    if (null != (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)) {
      switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
      case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eOWNED:
      case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPED:
        if (queue) {
          LleCleanupFacility.DeleteNow(((LcUSchemaVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
        } else {
          LcUSchemaVector * p = (LcUSchemaVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
          if (null != p) {
        	LcUSchemaVector_decref(p, 1); 
          }
        } 
        break;
      // A weak-reference wrapper frees only its weak reference record, never the vector itself.
      case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
        if (queue) {
          // we must copy handle out before queueing, cos after that it's no longer safe to dereference
          LcUWeakReferenceHandle * wp = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
          if (null != wp) {
              global::System.IntPtr wnull;
              wnull = global::System.IntPtr.Zero;
            // The stored weak reference is set to zero before the record is deleted, so no later
            // read of the wrapper can reach the freed record.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, wnull);
            LleCleanupFacility.DeleteNow(wp);
          }
        } else {
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
        }
        break;
      default: 
        // no need to do anything
        break;
      }
    }
      // The handle is zeroed whatever the ownership mode, so later GetHandle calls return null and
      // a second cleanup skips the switch.
      global::System.IntPtr zero = global::System.IntPtr.Zero;
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, zero);
  }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected SchemaDefinitionCollection(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
   }

    /// <summary>
    /// Builds the wrapper from an init record already filled by the caller, unlike InternalCreator,
    /// which fills the record from a raw pointer.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      SchemaDefinitionCollection ret = new SchemaDefinitionCollection(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    /// <summary>
    /// Turns a raw native pointer into a wrapper. A null pointer gives null rather than an empty
    /// wrapper. The ownership mode and parent are stored in the init record as given, so the caller
    /// decides how InternalCleanup will later release the pointer.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static new unsafe Autodesk.Pelvotor.Api.Schema.SchemaDefinitionCollection InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent) {
        if (null == handleIn.ToPointer()) {
            return null;
        }
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
        LcUSchemaVector* nativePtr = (LcUSchemaVector*)handleIn.ToPointer();
        reserved.NativePtr = nativePtr;
        reserved.Ownership = ownership;
        reserved.Source = parent;
        SchemaDefinitionCollection ret = new SchemaDefinitionCollection(ref reserved);
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
        return ret;
    }

    public override bool IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
      get {
        // Unlike the generic ICollection view, this answer comes from the handle's ownership mode.
        return InternalIsReadOnlyByOwnership();
      }
      }

    internal unsafe LcUSchemaVector* GetNativePtr() {
        return (LcUSchemaVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
    }

    /// <summary>
    /// Core of IndexOf and Contains. It rejects null and disposed items before reading the item's
    /// native handle, then asks the native vector for the item's position. A negative result means
    /// not found.
    /// </summary>
    internal unsafe int SwigIndexOf(Autodesk.Pelvotor.Api.Schema.SchemaDefinition v)
    {
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcUVoidPtrVector* __this = (LcUVoidPtrVector*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      if ((global::Autodesk.Pelvotor.Api.NativeHandle)null == (global::Autodesk.Pelvotor.Api.NativeHandle)v) {
        throw new global::System.ArgumentNullException("v", "Argument 'v' is null");
      }
      if ((object)v != null && v.IsDisposed) {
        throw new global::System.ArgumentException("Argument 'v' has been Disposed", "v");
      }
      LcUSchema* __arg0 = (LcUSchema*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(v);
      int ret = GetIndex(__this, __arg0);

            // Keeps the item alive until the native lookup has returned.
            global::System.GC.KeepAlive(v);
      return ret;
    }


#pragma warning restore 1591
  }
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

     /// <summary>
     /// A base access class for array fields, presenting a <see cref="T:System.Collections.Generic.IList`1"/>
     /// </summary>
     public abstract partial class ArrayAccess<FieldType,CollectionType> : FieldAccess<FieldType>, System.Collections.Generic.ICollection<CollectionType>, System.Collections.Generic.IList<CollectionType>, System.Collections.Generic.IEnumerable<CollectionType>, System.Collections.ICollection, System.Collections.IList, System.Collections.IEnumerable, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable
     {
     /// <summary>
     /// Stores the vector field in the FieldAccess base; derived classes add the accessor that
     /// selects the data instance.
     /// </summary>
     public ArrayAccess(FieldType vector_field) : base(vector_field)
     { }

     public System.Collections.Generic.IEnumerator<CollectionType> GetEnumerator()
     {
       return new ListEnumerator<CollectionType>(this);
     }

     /// <summary>
     /// Each mutator calls this first, so a read-only view reports read-only before any fixed-size
     /// message.
     /// </summary>
     protected void ValidateIsReadOnly() {
       if (IsReadOnly) {
         throw new System.NotSupportedException("Collection is read-only");
       }
     }


    #region interface IList
        /// <summary>
        /// The public collection Count comes from the protected Count that each derived class
        /// computes from its field.
        /// </summary>
        int System.Collections.Generic.ICollection<CollectionType>.Count
        {
           get {
            return Count;
          }
        }
        /// <summary>
        /// In this class adding always fails, with read-only or fixed-size depending on IsReadOnly.
        /// </summary>
        void System.Collections.Generic.ICollection<CollectionType>.Add(CollectionType item) {
          ValidateIsReadOnly();
          throw new System.NotSupportedException("Collection was of a fixed size");
        }
        /// <summary>
        /// Unlike Remove, a wrong-typed value is not swallowed: the cast throws
        /// InvalidCastException. Otherwise the generic Add throws before IndexOf is reached.
        /// </summary>
        int System.Collections.IList.Add(object value) {
          CollectionType item = (CollectionType)value;
          ((System.Collections.Generic.ICollection<CollectionType>)this).Add(item);
          return ((System.Collections.Generic.IList<CollectionType>)this).IndexOf(item);
            }
        void System.Collections.Generic.ICollection<CollectionType>.CopyTo(CollectionType[] array, int arrayIndex) {
          CollectionImpl<CollectionType>.CopyTo((System.Collections.Generic.IEnumerable<CollectionType>)this, array, arrayIndex);
        }
        void System.Collections.ICollection.CopyTo(System.Array array, int index) {
          CollectionImpl<CollectionType>.CopyTo((System.Collections.Generic.IEnumerable<CollectionType>)this, array, index);
        }
        /// <summary>
        /// Virtual so derived classes can replace it: VectorEditor empties the vector by setting
        /// its count to zero, and VectorReader throws a read-only error.
        /// </summary>
        protected virtual void Clear() {
          ValidateIsReadOnly();
          throw new System.NotSupportedException("Collection does not support the clear operation");
        }
        void System.Collections.Generic.ICollection<CollectionType>.Clear() {
          Clear();
        }
        bool System.Collections.Generic.ICollection<CollectionType>.Remove(CollectionType item) {
          ValidateIsReadOnly();
          throw new System.NotSupportedException("Collection was of a fixed size");
        }
        bool System.Collections.ICollection.IsSynchronized
        {
          get {
            return false;
          }
        }
        void System.Collections.IList.Remove(object value) {
          CollectionType item;
          try {
              item = (CollectionType)value;
          } catch (System.InvalidCastException) {
          return; // allowed to fail silently (for interface compliance)
          }
          ((System.Collections.Generic.ICollection<CollectionType>)this).Remove(item);
        }
    object System.Collections.ICollection.SyncRoot {
      // simple implementation of object for locking
      get {
        if (m_syncRoot == null) {
          System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new System.Object(), null);
        }
        return m_syncRoot;
      }
    }
    /// <summary>
    /// Always true here, even for an editor whose Length can be set.
    /// </summary>
    bool System.Collections.IList.IsFixedSize {
            get {
        return true;
      }
    }
        /// <summary>
        /// Linear scan from the front that returns the first match. Each step reads Count and the
        /// indexer afresh, so each element is fetched through the field accessor. For elements 5,
        /// 7, 5, looking up 5 stops at position 0.
        /// </summary>
        int System.Collections.Generic.IList<CollectionType>.IndexOf(CollectionType item) {
          int Res = -1; //not found
          for (int at=0; at < this.Count; ++at) {
            if (this[at].Equals(item)) {
              Res = at;
              break;
            }
          }
          return Res;
        }
        void System.Collections.Generic.IList<CollectionType>.Insert(int index, CollectionType item) {
          ValidateIsReadOnly();
          throw new System.NotSupportedException("Collection was of a fixed size");
        }
        /// <summary>
        /// Writes are cast to the element type first and then go through the typed indexer, which
        /// VectorReader rejects.
        /// </summary>
        object System.Collections.IList.this[int index] {
        get {
            return this[index];
        }
        set {
              this[index] = (CollectionType)value;
            }
        }
        void System.Collections.IList.Insert(int index, object value) {
          CollectionType item = (CollectionType)value;
          ((System.Collections.Generic.IList<CollectionType>)this).Insert(index, item);
            }
        /// <summary>
        /// Built on the linear IndexOf, so the cost grows with the vector length.
        /// </summary>
        bool System.Collections.Generic.ICollection<CollectionType>.Contains(CollectionType item) {
          return -1 != ((System.Collections.Generic.IList<CollectionType>)this).IndexOf(item);
        }
        /// <summary>
        /// A value of the wrong type is reported as absent instead of letting the cast exception
        /// escape.
        /// </summary>
        bool System.Collections.IList.Contains(object value) {
          bool ret;
            try {
            // defer to C#-only test
            CollectionType item = (CollectionType)value;
            ret = ((System.Collections.Generic.ICollection<CollectionType>)this).Contains(item);
          } catch (System.InvalidCastException) {
            return false;
          }
          return ret;
            }
        int System.Collections.IList.IndexOf(object value) {
          try {
            // defer to C#-only test
            CollectionType item = (CollectionType)value;
            return ((System.Collections.Generic.IList<CollectionType>)this).IndexOf(item);
          } catch (System.InvalidCastException) {
            return -1;
          }
        }
        /// <summary>
        /// Both RemoveAt overloads end in the non-generic one, so the index, read-only and
        /// fixed-size checks run the same way from either interface.
        /// </summary>
        void System.Collections.Generic.IList<CollectionType>.RemoveAt(int index) {
        ((System.Collections.IList)this).RemoveAt(index);
    }
    void System.Collections.IList.RemoveAt(int index) {
      // The index is checked before the read-only test, so an out-of-range index gives the index
      // error even on a read-only view.
      CollectionImpl<CollectionType>.ValidateIndex(this, index);
          ValidateIsReadOnly();
      throw new System.NotSupportedException("Collection was of a fixed size");
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
        #endregion

    #region structural comparable

    /// <summary>
    /// Compares element by element and returns the first non-zero comparer result, or 0 if all
    /// match. A null other gives 1, so this array sorts after null. Arrays of different lengths
    /// throw ArgumentException. For 1, 2, 3 against 1, 4, 3, position 0 compares equal, and
    /// position 1 returns the comparer's negative result.
    /// </summary>
    int System.Collections.IStructuralComparable.CompareTo(object other, System.Collections.IComparer comparer) {
      if (comparer == null) { throw new ArgumentNullException("comparer"); }
      if (other == null) {
        return 1;
      }

            int compareVal = 0;
      try {
        System.Collections.IList otherArray = ConvertToMatchingType(other);
        if (otherArray.Count != Count) {
          throw new System.ArgumentException("Provided collection is not of the correct length", "other");
        }
        for (int at = 0; at<Count; ++at)
        {
          compareVal = comparer.Compare(this[at], otherArray[at]);
          if (compareVal != 0) {
            break;
          }
        }
      } catch (System.InvalidCastException) {
        // ConvertToMatchingType signals a type mismatch with InvalidCastException, which is turned
        // into an argument error here. The length error thrown above is an ArgumentException, so
        // this handler does not catch it.
        throw new System.ArgumentException("Provided object is not an ArrayAccess of correct type", "other");
      }
      return compareVal;
        }

    /// <summary>
    /// The same reference is equal without touching elements. Null, a type mismatch or a length
    /// mismatch all give false, and the first unequal pair stops the loop.
    /// </summary>
    bool System.Collections.IStructuralEquatable.Equals(object other, System.Collections.IEqualityComparer comparer) {
      if (comparer == null) { throw new ArgumentNullException("comparer"); }
      if (other == null) {
        return false;
      }
      if (object.ReferenceEquals(this, other)) {
        return true;
      }
      try {
        System.Collections.IList otherArray = ConvertToMatchingType(other);
        if (otherArray.Count != Count) {
          return false;
        }
        bool compareVal = true;
        for (int at = 0; at<Count; ++at)
        {
          compareVal = comparer.Equals(this[at], otherArray[at]);
          if (!compareVal) {
            return compareVal;
          }
        }
        return compareVal;
      } catch (System.InvalidCastException) {
        return false;
    }
  }

    /// <summary>
    /// Mixes a sample of element hashes, stepping wider as the index grows. Steps are 1 up to index
    /// 10, then 10 until past 100, then 20 until past 1000, then 100 until past 10000, then 1000. A
    /// 50-element array hashes indices 0 to 10 plus 11, 21, 31 and 41, 15 elements in all, so
    /// differences at other positions leave the hash unchanged. Equal arrays still get equal
    /// hashes.
    /// </summary>
    int System.Collections.IStructuralEquatable.GetHashCode(System.Collections.IEqualityComparer comparer) {
    if (comparer == null) { throw new ArgumentNullException("comparer"); }
      uint hash = (uint)0;
      for (int at = 0; at<Count; ) {
        // Each step XORs in the element hash and adds the old hash shifted left by five bits.
        hash = (hash ^ (uint)comparer.GetHashCode(this[at])) + (hash<<5);
        //how unfair this scheme is
        if (at > 10000) {
          at += 1000;
        } else if (at > 1000) {
          at += 100;
        } else if (at > 100) {
          at += 20;
        } else if (at > 10) {
          at += 10;
      } else {
          at += 1;
        }
      }
      return (int)hash;
    }

    /// <summary>
    /// Returns other as a list only if it is an ArrayAccess with exactly this FieldType and a
    /// compatible element type; otherwise it throws InvalidCastException, which the comparison
    /// methods handle.
    /// </summary>
    private System.Collections.IList ConvertToMatchingType(object other) {
      Type otherType = other.GetType();
      Type genericsMainType = typeof(Autodesk.Pelvotor.Internal.ApiImplementation.Schema.ArrayAccess<FieldType, CollectionType>).GetGenericTypeDefinition();
      //convertible, learned after long experimentation....we're trying to find out if other is a subtype of
      //ArrayAccess<QUERY_NEW_FIELD_VECTOR,CollectionType> (the same subtype of which we are an instance)
      if (otherType != typeof(object)) {
        // Walks up other's base classes until it reaches a constructed ArrayAccess type, or object
        // if there is none.
        while(!otherType.IsGenericType || !(
          otherType.GetGenericTypeDefinition() == genericsMainType)) {
          otherType = otherType.BaseType;
          if (otherType == typeof(object)) {
            // no base class, so fail
            break;
        }
      }
      }

      if (otherType == typeof(object)) {
        throw new System.InvalidCastException();
        }
      // The field type must match exactly; a subclass of FieldType is rejected.
      if (otherType.GetGenericArguments()[0] != typeof(FieldType)) {
        throw new System.InvalidCastException();
      }

      otherType = otherType.GetGenericArguments()[1];
      Type base_type = typeof(CollectionType);
      //convertible, learned after long experimentation....we're trying to find out if other is a subtype of
      //ArrayAccess<QUERY_NEW_FIELD_VECTOR,CollectionType> or whether the CollectionType for other is a subtype of the
      //CollectionType for this
      if (otherType != typeof(object)) {
        // Walks up from other's element type and stops at the first type that this CollectionType
        // equals or derives from. It also stops at FieldAccess of this FieldType, or at object.
        // For two int arrays it stops at once, since the types are equal.
        while((!otherType.IsGenericType || !(otherType.GetGenericTypeDefinition().Equals(typeof(Autodesk.Pelvotor.Internal.ApiImplementation.Schema.FieldAccess<FieldType>)))) &&
          !(base_type == otherType || base_type.IsSubclassOf(otherType))) {
          otherType = otherType.BaseType;
          if (otherType == typeof(object)) {
            // no base class, so fail
            break;
          }
        }
      }

      // Stopping at object or at FieldAccess means no compatible element type was found. A stop on
      // any other type means the element types are compatible.
      if (otherType == typeof(object) ||
        (otherType.IsGenericType && otherType.GetGenericTypeDefinition().Equals(typeof(Autodesk.Pelvotor.Internal.ApiImplementation.Schema.FieldAccess<FieldType>)) )) {
        throw new System.InvalidCastException();
      }
      return (System.Collections.IList)other;
    }


    #endregion

#pragma warning restore 1591
  }
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Runtime.InteropServices;

  public partial class SimpleReader<SimpleFieldType,SimpleType> : Autodesk.Pelvotor.Internal.ApiImplementation.Schema.SimpleAccess<SimpleFieldType,SimpleType>, IDataReadAccess
    where SimpleFieldType : Autodesk.Pelvotor.Api.Schema.SimpleField
    where SimpleType : System.IComparable<SimpleType>
  {
    /// <summary>
    /// The read accessor picks which stored data instance the field is read from.
    /// </summary>
    public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor
    {
      get {
        return m_accessor;
      }
    }

    /// <summary>
    /// Sealed so the base SimpleAccess always reads through the accessor this reader was given.
    /// </summary>
    protected sealed override Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
    {
      get {
        return Accessor;
      }
    }

    /// <summary>
    /// Equality and ordering are both delegated to the base SimpleAccess logic.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
    bool System.IEquatable<SimpleReader<SimpleFieldType,SimpleType> >.Equals(SimpleReader<SimpleFieldType,SimpleType> rhs) { 
      return base.EquatableEquals(rhs); 
    } 
    int System.IComparable<SimpleReader<SimpleFieldType,SimpleType> >.CompareTo(SimpleReader<SimpleFieldType,SimpleType> rhs) { 
      return base.ComparableCompareTo(rhs); 
    } 
  }

#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Runtime.InteropServices;

  public partial class SimpleEditor<SimpleFieldType,SimpleType> : Autodesk.Pelvotor.Internal.ApiImplementation.Schema.SimpleAccess<SimpleFieldType,SimpleType>, IDataEditAccess
    where SimpleFieldType : Autodesk.Pelvotor.Api.Schema.SimpleField
    where SimpleType : System.IComparable<SimpleType>
  {
    public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor
    {
      get {
        return m_accessor;
      }
    }

    /// <summary>
    /// The edit accessor is passed to the base as its read accessor, so the editor reads and writes
    /// through the same accessor.
    /// </summary>
    protected sealed override Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor
    {
      get {
        return Accessor;
      }
    }

    /// <summary>
    /// Writes the value into the field through the edit accessor and returns this editor so calls
    /// can be chained; it hides the base op_Assign.
    /// </summary>
    public new Autodesk.Pelvotor.Internal.ApiImplementation.Schema.SimpleEditor<SimpleFieldType,SimpleType> op_Assign(SimpleType value)
    {
      SimpleFieldType field = Field;
      field.SetDynamicValue(Accessor, value);
      return this;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
    bool System.IEquatable<SimpleEditor<SimpleFieldType,SimpleType> >.Equals(SimpleEditor<SimpleFieldType,SimpleType> rhs) { 
      return base.EquatableEquals(rhs); 
    } 
    int System.IComparable<SimpleEditor<SimpleFieldType,SimpleType> >.CompareTo(SimpleEditor<SimpleFieldType,SimpleType> rhs) { 
      return base.ComparableCompareTo(rhs); 
    } 
  }

#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Runtime.InteropServices;

     public partial class VectorReader<ValueType> : ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField,ValueType> , IDataReadAccess
     {
    public Autodesk.Pelvotor.Api.Schema.ReadAccessor Accessor {
      get {
        return m_accessor;
      }
    }

         /// <summary>
         /// Same value as Count, exposed publicly for array-style callers.
         /// </summary>
         public int Length
         {
             get
             {
                 return Count;
             }
         }

         /// <summary>
         /// For each access, asks the vector field for an accessor to that element and reads it
         /// through the element field. The result is cast to ValueType, so a stored value of a
         /// different type throws InvalidCastException.
         /// </summary>
         public sealed override ValueType this[int index]
         {
             get
             {
                        Autodesk.Pelvotor.Api.Schema.ReadAccessor subaccessor = Field.GetIndexAccessor(Accessor, index);
                        return (ValueType)Field.ValueField.GetDynamicValue(subaccessor);
             }
            set {
              throw new System.NotSupportedException("Data is read-only");
            }
         }

         public sealed override bool IsReadOnly
         {
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
             get
             {
               return true;
             }
         }
         /// <summary>
         /// Reads the element count from the field through the accessor on each call, so Length,
         /// iteration and the comparison methods see the current data size.
         /// </summary>
         protected sealed override int Count {
           get {
                     return Field.GetCount(Accessor);
           }
         }

    public VectorReader(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor) : base(field)
    {
          m_accessor = accessor;
        }

         /// <summary>
         /// Replaces the base Clear so the error says the data is read-only rather than the generic
         /// message.
         /// </summary>
         protected sealed override void Clear() {
           throw new System.NotSupportedException("Data is read-only");
           }
     }

#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;
using System.Runtime.InteropServices;

     public partial class VectorEditor<ValueType> : ArrayAccess<Autodesk.Pelvotor.Api.Schema.VectorField,ValueType>, IDataEditAccess
     {
    public Autodesk.Pelvotor.Api.Schema.EditAccessor Accessor {
      get {
        return m_accessor;
      }
    }

         public int Length
         {
             get
             {
                 return Count;
             }
             // Setting Length resizes the stored vector through the field; it is the only size
             // change besides Clear.
             set
             {
                 Field.SetCount(Accessor, value);
             }
         }

         public sealed override ValueType this[int index]
         {
             get
             {
                        Autodesk.Pelvotor.Api.Schema.EditAccessor subaccessor = Field.GetIndexAccessor(Accessor, index);
                        return (ValueType)Field.ValueField.GetDynamicValue(subaccessor);
             }
             // Writes go through a per-element edit accessor, so each assignment updates the
             // stored data at once.
             set
             {
                        Autodesk.Pelvotor.Api.Schema.EditAccessor subaccessor = Field.GetIndexAccessor(Accessor, index);
                        Field.ValueField.SetDynamicValue(subaccessor, value);
             }
         }

         public sealed override bool IsReadOnly
         {
      [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.I1)]
             get
             {
               // Since this is false, ValidateIsReadOnly passes and unsupported mutators such as
               // Add and Insert report the fixed-size error instead.
               return false;
             }
         }
         protected sealed override int Count {
           get {
                     return Field.GetCount(Accessor);
           }
         }

    public VectorEditor(Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor) : base(field)
    {
          m_accessor = accessor;
        }

         /// <summary>
         /// Empties the vector by setting its count to zero instead of throwing as the base Clear
         /// does.
         /// </summary>
         protected sealed override void Clear() {
           Field.SetCount(Accessor, 0);
         }
     }

#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;

     /// <summary>
     /// Marks the indexer named Item as the default member for callers that look it up by
     /// reflection.
     /// </summary>
     [global::System.Reflection.DefaultMemberAttribute("Item")]
     public class VectorSimpleReader<ValueType> : Autodesk.Pelvotor.Internal.ApiImplementation.Schema.VectorReader<ValueType>
     {
         public ValueType DefaultValue
         {
             get
             {
                         // The element field must be a SimpleField, or this cast throws
                         // InvalidCastException; the default comes from the element field, not
                         // from any stored element.
                         Autodesk.Pelvotor.Api.Schema.SimpleField dynamicField = (Autodesk.Pelvotor.Api.Schema.SimpleField)Field.ValueField;
                         return (ValueType)dynamicField.GetDynamicDefaultValue();
             }
         }
        public VectorSimpleReader (Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.ReadAccessor accessor) : base(field, accessor)
        {
        }
        }

#pragma warning restore 1591
}
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
#pragma warning disable 1591 // for sanity compilation on C++/CLI __ref

using System;

     [global::System.Reflection.DefaultMemberAttribute("Item")]
     public class VectorSimpleEditor<ValueType> : Autodesk.Pelvotor.Internal.ApiImplementation.Schema.VectorEditor<ValueType>
     {
         public ValueType DefaultValue
         {
             get
             {
                         // Same lookup as the reader version: the element field's default value,
                         // cast to ValueType.
                         Autodesk.Pelvotor.Api.Schema.SimpleField dynamicField = (Autodesk.Pelvotor.Api.Schema.SimpleField)Field.ValueField;
                         return (ValueType)dynamicField.GetDynamicDefaultValue();
             }
         }
         public VectorSimpleEditor (Autodesk.Pelvotor.Api.Schema.VectorField field, Autodesk.Pelvotor.Api.Schema.EditAccessor accessor) : base(field, accessor)
        {
        }
    }

#pragma warning restore 1591
}
