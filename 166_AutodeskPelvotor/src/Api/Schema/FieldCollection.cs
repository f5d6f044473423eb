/*
 * Presents a native vector of schema fields as a standard list, implementing both IList<Field> and
 * the non-generic IList so it works with ordinary collection code. Public members validate indices
 * through CollectionImpl, then call Swig-prefixed methods such as SwigIndexOf and SwigClear. These
 * take the native handle, call the native vector functions, and keep the wrapper alive across the
 * call. The non-generic members cast or type-test their object arguments and forward to the typed
 * ones. InternalCleanup releases the native vector according to the wrapper's ownership kind and
 * clears the handle, and InternalCreator builds a wrapper over an existing native pointer.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
using System;
using static NativeFunctions;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Windows;

namespace Autodesk.Pelvotor.Api.Schema {
  /// <summary>
  /// C# wrapper type for <see cref="Autodesk::Navisworks::Api::Schema::FieldCollection*"/>.
  /// </summary>
  public partial class FieldCollection : NativeHandle, IList<Field>, IList
  {

    #region Implementation of IList & IList<Field>

    /// <summary>
    /// A non-Field argument throws InvalidCastException from the cast. The returned index is found
    /// by searching after the add rather than assumed to be the last slot.
    /// </summary>
    int IList.Add(object value
    )
    {
      Field field = (Field)value;
      Add(field);
      return IndexOf(field);
    }

    public void Add(Field item
    )
    {
      SwigAdd(item);
    }

    public void Clear(
    )
    {
      SwigClear();
    }

    /// <summary>
    /// Unlike IList.Add, a null or non-Field value is silently ignored here instead of throwing.
    /// </summary>
    void IList.Remove(object value
    )
    {
      Field field = value as Field;
      if (field != null)
        Remove(field);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Remove(Field item
    )
    {
      return CollectionImpl<Field>.Remove(this, item);
    }

    void IList.Insert(int index,
                      object value
    )
    {
      Field field = (Field)value;
      Insert(index, field);
    }

    public void Insert(int index,
                       Field item
    )
    {
      // The index is validated before the native insert, so CollectionImpl rejects out-of-range
      // positions rather than passing them to native code.
      CollectionImpl<Field>.ValidateInsertIndex(this, index);
      SwigInsertAt(index, item);
    }

    public void RemoveAt(int index
    )
    {
      CollectionImpl<Field>.ValidateIndex(this, index);
      SwigRemoveAt(index);
    }

    public Field this[int index]
    {
      get
      {
        CollectionImpl<Field>.ValidateIndex(this, index);
        return SwigGetItem(index);
      }
      set
      {
        CollectionImpl<Field>.ValidateIndex(this, index);
        SwigSetItem(index, value);
      }
    }

    public void AddRange(IEnumerable<Field> from
    )
    {
      CollectionImpl<Field>.AddRange(this, from);
    }

    public void CopyFrom(IEnumerable<Field> from
    )
    {
      CollectionImpl<Field>.CopyFrom(this, from);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    bool IList.Contains(object value
    )
    {
      // Null or non-Field values return false here, whereas the typed Contains would throw
      // ArgumentNullException for null via SwigIndexOf.
      Field field = value as Field;
      if (field != null)
      {
        GC.KeepAlive(this);
        return Contains(field);
      }
      return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Contains(Field item
    )
    {
      // A null item throws ArgumentNullException and a disposed one throws ArgumentException, both
      // raised in SwigIndexOf; otherwise any non-negative index means the item is present.
      return SwigIndexOf(item) >= 0;
    }

    void ICollection.CopyTo(Array array,
                            int index
    )
    {
      CollectionImpl<Field>.CopyTo(this, array, index);
    }

    public void CopyTo(ICollection<Field> to
    )
    {
      CollectionImpl<Field>.CopyTo(this, to);
    }

    public void CopyTo(Field[] array,
                       int arrayIndex
    )
    {
      CollectionImpl<Field>.CopyTo(this, array, arrayIndex);
    }

    public IEnumerator<Field> GetEnumerator(
    )
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return new ListEnumerator<Field>(this);
    }

    public int Count
    {
      get
      {
        return Size();
      }
    }

    int IList.IndexOf(object value
    )
    {
      // Returns -1 for null or non-Field values, the same result as an absent item, instead of
      // letting SwigIndexOf throw.
      Field field = value as Field;
      if (field != null)
      {
        GC.KeepAlive(this);
        return IndexOf(field);
      }
      return -1;
    }

    public int IndexOf(Field item
    )
    {
      return SwigIndexOf(item);
    }

    bool ICollection<Field>.IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return IsReadOnly;
      }
    }
    bool ICollection.IsSynchronized
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Reports false because the wrapper adds no locking of its own; callers sharing it across
        // threads have to lock on SyncRoot themselves.
        return false;
      }
    }

    bool IList.IsFixedSize
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // The list can grow and shrink, since Add, Insert, RemoveAt and Clear are all available.
        return false;
      }
    }
    /// <summary>
    /// Created lazily by SyncRoot and stays null until first requested.
    /// </summary>
    private object m_syncRoot;

    object ICollection.SyncRoot
    {
      get
      {
        if (m_syncRoot == null)
        {
          // CompareExchange installs the new object only if the field is still null. When two
          // threads race on first access, both return the same instance and the losing allocation
          // is discarded.
          System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
        }
        GC.KeepAlive(this);
        return m_syncRoot;
      }
    }

    IEnumerator IEnumerable.GetEnumerator(
    )
    {
      return GetEnumerator();
    }

    object IList.
                this
    [int index
    ]
    {
      get
      {
        return this[index];
      }
      set
      {
        this[index] = (Field)value;
      }
    }

    #endregion

    #region Public - NativeHandle implementation - ImplFactory, ctor, cleanup, weakref

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue
    )
    {
      // A queued cleanup of an externally owned handle is treated as an internal error and throws
      // before anything is released.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException(@"Internal error: !Api::Schema::FieldCollection should be supressed for eEXTERNAL");
      }

      void* ptr = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      //raii impl here
      if (ptr != null)
      {
        NativeHandleOwnership native_handle_ownership = NativeHandleImpl.GetOwnership(this);
        if (native_handle_ownership == NativeHandleOwnership.eWRAPPER
            || native_handle_ownership == NativeHandleOwnership.eREF_COUNTED
        )
        {
          // For wrapper-owned or reference-counted vectors, a queued cleanup destroys the native
          // vector outright; otherwise ScriptOwn_Release is called with a count of 1.
          if (queue)
          {
            void* _sepvar = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            LcUOwnSchemaFieldVector_Destruct((LcUOwnSchemaFieldVector*)_sepvar);
          }
          else
          {
            LcUOwnSchemaFieldVector* ptrMine = (LcUOwnSchemaFieldVector*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (ptrMine != null)
            {
              LcUOwnSchemaFieldVector_ScriptOwn_Release(ptrMine, 1);
            }
          }
        }
        else if (native_handle_ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The stored weak reference is cleared before it is destructed, so the wrapper never
              // keeps a pointer to a destroyed weak-reference handle.
              NativeHandleImpl.SetWeakRef(this, 0);
              LcUWeakReferenceHandle_Destruct(weakRef);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }//else this is ("NativeObject") empty and there is nothing to destroy

      // This clears the handle for every ownership kind, including one that was already empty, so
      // no path leaves a stale pointer in the wrapper.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected FieldCollection(ref NativeHandleInit init
    ) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved
    )
    {
      FieldCollection collection = new FieldCollection(ref reserved);
      NativeHandleImpl.GetOwnership(collection);
      return collection;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return InternalIsReadOnlyByOwnership();
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe FieldCollection InternalCreator(IntPtr handleIn,
                                                         NativeHandleOwnership ownership,
                                                         NativeHandle parent
    )
    {
      LcUOwnSchemaFieldVector* ptr = (LcUOwnSchemaFieldVector*)handleIn.ToPointer();

      // A null native pointer yields a null wrapper rather than an empty collection, so callers
      // have to check the result.
      if (null == ptr)
      {
        return null;
      }

      NativeHandleInit init;
      init.NativePtr = ptr;
      init.Ownership = ownership;
      init.Source = parent;
      FieldCollection collection = new FieldCollection(ref init);
      NativeHandleImpl.GetOwnership(collection);
      return collection;
    }

    internal unsafe LcUOwnSchemaFieldVector* GetNativePtr()
    {
      void* _sepvar_convert_ret = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (LcUOwnSchemaFieldVector*)_sepvar_convert_ret;
    }

    #endregion Public - NativeHandle - ImplFactory, ctor, cleanup, weakref

    #region Internal - CLI /CLR (API) <-> Native (Impl) API - Marshalling methods

    internal unsafe void SwigRemoveAt(int i
)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_FieldCollection__i = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      // Index validation happens in RemoveAt before this call; this method passes i straight to
      // the native vector.
      LcUOwnSchemaFieldVector_RemoveAt((LcUOwnSchemaFieldVector*)_sepvar_arg_FieldCollection__i,
                                       i);
      GC.KeepAlive(i); GC.KeepAlive(this);

    }
    internal unsafe int SwigIndexOf(Field v
)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* _sepvar_arg_FieldCollection__this_obj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      // Null and disposed arguments are rejected before the field's native pointer is read, so a
      // released field never reaches the native search.
      if (null == (NativeHandle)v) throw new ArgumentNullException("v", "Argument 'v' is null");
      if ((object)v != null && v.IsDisposed) throw new ArgumentException("Argument 'v' has been Disposed", "v");
      LcUSchemaField* _sepvar_arg_FieldCollection__v = (LcUSchemaField*)NativeHandleImpl.GetHandle(v);
      // The index comes back unchanged: Contains treats any value of 0 or more as found, and
      // IndexOf returns it directly.
      int _autogen__ret = LcUOwnSchemaFieldVector_indexOf((LcUVoidPtrVector*)_sepvar_arg_FieldCollection__this_obj,
                                                          _sepvar_arg_FieldCollection__v);
      GC.KeepAlive(v); GC.KeepAlive(this);

      return _autogen__ret;
    }
    internal unsafe void SwigClear()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* _sepvar_arg_FieldCollection__thisObj = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);

      LcUOwnSchemaFieldVector_Clear((LcUOwnSchemaFieldVector*)_sepvar_arg_FieldCollection__thisObj);
      GC.KeepAlive(this);
    }

    #endregion

#pragma warning disable CS1591
  }
}
