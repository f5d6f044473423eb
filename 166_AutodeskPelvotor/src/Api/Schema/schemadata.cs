namespace Autodesk.Pelvotor.Api.Schema
{
  #region Using directives

  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.ComponentModel;
  using System.Linq.Expressions;
  using System.Dynamic;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
  #endregion

  public partial class SchemaData : Autodesk.Pelvotor.Api.NativeHandle, IHasDynamicProperties, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable
  {
    /// <summary>
    /// Holds the group reader or editor for the root of this record, built on first use by
    /// CachedDynamicDispatcher; null means it must be fetched again.
    /// </summary>
    private GroupAccess m_cached_dispatcher=null;
    private Autodesk.Pelvotor.Internal.ApiImplementation.Schema.GroupAccess CachedDynamicDispatcher {
      get {
        // Lazily picks the root reader for read-only records and the root editor otherwise, so the
        // dispatcher kind follows IsReadOnly at the time of first use.
        if (m_cached_dispatcher == null)
        {
          // We need to query the dispatcher if we have not seen it before
          if (IsReadOnly)  {
            m_cached_dispatcher = GetRootReader();
          } else {
            DataPositionEditor rootEditor = GetSchema().GetRootEditor(this);
            // The cast assumes the root field's edit access is a GroupEditor; any other access
            // type throws InvalidCastException here.
            m_cached_dispatcher = (GroupEditor)rootEditor.Field.GetEditAccess(rootEditor.EditAccessor);
          }
        }

        // Take this opportunity to avoid collection of 'this' while still in use.
        GC.KeepAlive(this);
        return m_cached_dispatcher;
      }
    }
    // -------- Implementation of IHasDynamicProperties --------
    object IHasDynamicProperties.GetProperty(string name) {
      // All dynamic property reads go through the cached dispatcher, so after
      // InternalForceDynamicReadOnly is set they use the reader even on an editable record.
      object res = CachedDynamicDispatcher.GetProperty(name);
      // Take this opportunity to avoid collection of 'this' while still in use.
      GC.KeepAlive(this);
      return res;
    }
    object IHasDynamicProperties.SetProperty(string name, object value) {
      // This reserved name never reaches the record; it only switches the cached dispatcher
      // between reader and editor and returns the value unchanged.
      if (String.Equals(name, "InternalForceDynamicReadOnly"))  {
        // On a read-only record the switch is ignored, because the dispatcher is already a reader
        // and cannot become an editor.
        if (!IsReadOnly) {
          // The value must be a bool; anything else throws InvalidCastException from the unboxing
          // cast.
          bool ro = (bool) value;
          if (ro) {
            m_cached_dispatcher=GetRootReader();
          } else{
            // Clearing the cache makes the next access rebuild the editor through
            // CachedDynamicDispatcher.
            m_cached_dispatcher = null;
          }
        }
        return value;
      }

      // Checked after the reserved name so that name still works on read-only records.
      if (IsReadOnly) {
        throw new System.NotSupportedException("Object is read-only");
      }

      // If InternalForceDynamicReadOnly left a reader cached, the write is handed to that reader
      // rather than an editor.
      CachedDynamicDispatcher.SetProperty(name, value);
      // Take this opportunity to avoid collection of 'this' while still in use.
      GC.KeepAlive(this);
      return (value);

    }
    private GroupAccess GetRootReader() {
      DataPositionReader rootReader = GetSchema().GetRootReader(this);
      // The cast assumes the root field's read access is a GroupReader.
      GroupAccess ret = (GroupReader)rootReader.Field.GetReadAccess(rootReader.ReadAccessor);
      // Take this opportunity to avoid collection of 'this' while still in use.
      GC.KeepAlive(this);
      return ret;
    }

    // ------- Implementation of IAccessible -------
    DynamicMetaObject System.Dynamic.IDynamicMetaObjectProvider.GetMetaObject(Expression parameter) {
      // Lets dynamic callers resolve member access through the IHasDynamicProperties members of
      // this record.
      return new Autodesk.Pelvotor.Internal.ApiImplementation.DynamicPropertiesMetaObject(parameter, this);
    }

    System.Collections.Generic.IEnumerable<string> IHasDynamicProperties.DynamicMemberNames {
      get {
        IEnumerable<string> retVal=CachedDynamicDispatcher.DynamicMemberNames;
        // Take this opportunity to avoid collection of 'this' while still in use.
        GC.KeepAlive(this);
        return retVal;
      }
    }

    int IStructuralComparable.CompareTo(object other, IComparer comparer) {
      if (comparer == null)
        throw new System.ArgumentNullException("comparer");

      // A null other sorts before this record, so nulls end up at the start of an ascending order.
      if (other == null)
        return 1; //1 because we can only assume this is not null and we want it sorted at the end

      SchemaData data = other as SchemaData;
      // Only records of the same class and an equal schema structure can be compared; other input
      // throws rather than returning an order.
      if (data == null)
        throw new System.ArgumentException("Provided object is not an SchemaData", "other");

      if (!SchemaDefinition.ValueEquals(GetSchema(), data.GetSchema()))
        throw new System.ArgumentException("Provided SchemaData does not have the same schema structure", "other");

      // Field-by-field ordering is left to the group dispatchers, each using its own record's
      // cached reader or editor.
      int retVal = ((IStructuralComparable)CachedDynamicDispatcher).CompareTo(data.CachedDynamicDispatcher, comparer);
      // Take this opportunity to avoid collection of 'this' while still in use.
      GC.KeepAlive(this);
      return retVal;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    bool IStructuralEquatable.Equals(object other, IEqualityComparer comparer) {
      if (comparer == null)
        throw new System.ArgumentNullException("comparer");

      // Unlike CompareTo, mismatched input yields false here instead of an exception.
      if (other == null)
        return false;

      if (object.ReferenceEquals(this, other))
        return true;

      SchemaData data = other as SchemaData;
      if (data == null) {
        // Take this opportunity to avoid collection of 'this' while still in use.
        System.GC.KeepAlive(this);
        return false;
      }

      // Records with different schema structures are never equal, so the field comparison runs
      // only on matching layouts.
      if (!SchemaDefinition.ValueEquals(GetSchema(), data.GetSchema())) {
        // Take this opportunity to avoid collection of 'this' while still in use.
        System.GC.KeepAlive(this);
        return false;
      }

      bool retVal = ((IStructuralEquatable)CachedDynamicDispatcher).Equals(data.CachedDynamicDispatcher, comparer);
      // Take this opportunity to avoid collection of 'this' while still in use.
      System.GC.KeepAlive(this);
      return retVal;
    }
    int IStructuralEquatable.GetHashCode(IEqualityComparer comparer) {
      if (comparer == null)
        throw new System.ArgumentNullException("comparer");
      // The hash comes from the dispatcher so it matches the structural Equals above for the same
      // comparer.
      int retVal = ((IStructuralEquatable)CachedDynamicDispatcher).GetHashCode(comparer);
      // Take this opportunity to avoid collection of 'this' while still in use.
      System.GC.KeepAlive(this);
      return retVal;
    }

    // implementation of InternalCleanup()...
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
    {
      // Queued cleanup of an externally owned handle is treated as an internal error, since this
      // wrapper does not own that native object.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Schema::SchemaData should be supressed for eEXTERNAL");
      }
      void *handle=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        // Owned and ref-counted handles are only queued for native cleanup; when queue is false
        // nothing is freed in this branch, only the handle is cleared below.
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            // The handle is read again rather than reusing the earlier value, with KeepAlive
            // keeping this wrapper reachable until the read completes.
            void *queued=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            global::LcUSchemaInstance.QueueCleanup((global::LcUSchemaInstance*)queued);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The stored weak reference is cleared before release so this wrapper never keeps a
              // released handle.
              NativeHandleImpl.SetWeakRef(this, 0L);
              global::LcUWeakReferenceHandle.Release(weakRef);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // Runs for every ownership kind, so after cleanup the wrapper always holds a zero handle.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Cannot be publically created.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected SchemaData(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    // A managed type factory should look like this.

    // An InternalFactory needs to say return type as
    // Autodesk.Pelvotor.Api.NativeHandle since managed class may not inherit from
    // Node. The managed type is fugured out by the InitCreator, InitGetObject and
    // InitxxxCollection delegate assignment.
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      return new SchemaData(ref reserved);
    }

    /// <summary>
    /// If this object is read-only.
    /// </summary>
    /// <remarks>
    /// Wrapper types that are not infinitely extensable should override this,
    /// and return true if it is unlikely the underlying object will be modified.
    /// Cal modification of properties or leafItems MAY (and usually will) fail if
    /// later modification is not allowed.
    /// See <see cref="Autodesk.Pelvotor.Api.NativeHandle.IsReadOnly"/>,
    /// and <see cref="Autodesk.Pelvotor.Api.NativeHandle.ReadOnlyEditCloneBase"/>,
    /// </remarks>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]get {
        // Read-only status depends only on how the native handle is owned, not on the schema.
        return InternalIsReadOnlyByOwnership();
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe SchemaData InternalCreator(System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUSchemaInstance* retVal = (global::LcUSchemaInstance*)handleIn.ToPointer();
      // A zero native pointer gives null instead of a wrapper around nothing.
      if (retVal == null)
        return null;
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
      init.NativePtr = retVal;
      init.Ownership = ownership;
      init.Source = parent;
      return new SchemaData(ref init);
    }

    /// <summary>
    /// Tests whether two SchemaData instances represent the same value.
    /// </summary>
    /// <param name="value">SchemaData to compare against.</param>
    /// <returns>True if the values are equivalent</returns>
    /// <remarks>
    /// </remarks>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(SchemaData value)
    {
      // Arguments are reversed relative to the static overload, which is symmetric, so the result
      // is the same.
      return global::Autodesk.Pelvotor.Api.Schema.SchemaData.ValueEquals(value, this);
    }

    /// <summary>
    /// Tests if two SchemaData instances represent the same value.
    /// </summary>
    /// <param name="value1">First object to be compared</param>
    /// <param name="value2">Second object to be compared</param>
    /// <returns>True if the values are equivalent</returns>
    /// <remarks>
    /// </remarks>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ValueEquals(SchemaData value1, SchemaData value2)
    {
      // Null or disposed input is never equal, even when both sides are null or are the same
      // disposed object.
      if (null == value1)
        return false;
      if (null == value2)
        return false;

      if (value1.IsDisposed)
        return false;

      if (value2.IsDisposed)
        return false;

      if (object.ReferenceEquals(value1, value2))
        return true;

      global::LcUSchemaInstance* one = (global::LcUSchemaInstance*)value1.InternalPtr;

      global::LcUSchemaInstance* other = (global::LcUSchemaInstance*)value2.InternalPtr;

      // Two wrappers over one native instance are equal without comparing contents.
      if ((IntPtr)one == (IntPtr)other)
        return true;

      return global::Internal.LcUSchemaInstance.Equals(one, other);
    }


      internal unsafe LcUSchemaInstance *GetNativePtr() {
    void *handle=InternalPtr;
    System.GC.KeepAlive(this);
    return (LcUSchemaInstance *)handle;
  }


      private unsafe SchemaDefinition GetSchema() {
    // The true argument is passed to RuntimeChecks before the native pointer is used.
    NativeHandleImpl.RuntimeChecks(this,true);
    void *handle=InternalPtr;
    System.GC.KeepAlive(this);
    // The schema wrapper is created as externally owned, so disposing it never frees the schema
    // held by the record.
    SchemaDefinition retVal = SchemaDefinition.InternalCreator(((System.IntPtr)global::Internal.LcUSchemaInstance.GetSchema((LcUSchemaInstance *)handle)), NativeHandleOwnership.eEXTERNAL, null);
    System.GC.KeepAlive(this);
    return retVal;
  }

  /// <summary>
  /// Provides meta information on the properties of this object
  /// </summary>
  public SchemaDefinition Definition {
    get {
      return GetSchema();
    }
  }


    /// <summary>
    /// Get's a ReadAccessor that can be used to access sub-objects of this object.
    /// </summary>
    /// <returns>A ReadAccessor</returns>
    public ReadAccessor ReadAccessor {
      get {
        return GetReadAccessor();
      }
    }

    /// <summary>
    /// Get's a EditAccessor that can be used to access sub-objects of this object.
    /// </summary>
    /// <returns>A EditAccessor</returns>
    public EditAccessor EditAccessor {
      get {
        return GetEditAccessor();
      }
    }

  }
}
