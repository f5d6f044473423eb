/*
 * Wraps a native LcUSchemaInstanceReader, a read position over a schema instance. Field reads the
 * LcUField pointer stored at the start of the native object and wraps it as eEXTERNAL.
 * ReadAccessor supplies the accessor that Field.GetReadAccess needs, which SchemaData uses to
 * build its root GroupReader. The wrapper always reports read-only. InternalCleanup frees native
 * memory according to ownership: owned or ref-counted readers are queued or destroyed at once,
 * weak references are released, and the stored handle is cleared in every case. DataPositionEditor
 * derives from this class and replaces the cleanup with editor-typed calls.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  #region Using directives

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Schema;
  using System.ComponentModel;
  #endregion

  /// <summary>
  /// Enables access to an table in Autodesk Pelvotor memory.
  /// </summary>
  internal partial class DataPositionReader : Autodesk.Pelvotor.Api.NativeHandle
  {
    // implementation of InternalCleanup()...
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
    {
      // Queued cleanup must not happen for eEXTERNAL readers. Reaching this point throws instead
      // of freeing memory the wrapper does not own.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Internal::ApiImplementation::DataPositionReader should be supressed for eEXTERNAL");
      }
      void *handle=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          // queue selects deferred release through QueueCleanup; without it, the reader is
          // destroyed at once.
          if (queue)
          {
            void *queued=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            global::LcUSchemaInstanceReader.QueueCleanup((global::LcUSchemaInstanceReader*)queued);
          }
          else
          {
            // The handle is re-read after the ownership check, and a null result skips Destroy.
            global::LcUSchemaInstanceReader* reader = (global::LcUSchemaInstanceReader*)(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            if (reader != null)
            {
              global::LcUSchemaInstanceReader.Destroy(reader, 1u);
            }
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // Cleared before Release, so the same weak reference cannot be released again by a
              // second cleanup.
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
      // Runs for every ownership, a null handle included. Afterwards the handle reads as null, so
      // a repeated cleanup that does not throw skips every release branch.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected DataPositionReader(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }


    // A managed type factory should look like this.

    // An InternalFactory needs to say return type as
    // Autodesk.Pelvotor.Api.NativeHandle since managed class may not inherit from
    // Node. The managed type is fugured out by the InitCreator, InitGetObject and
    // InitxxxCollection delegate assignment.
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Forwards the caller's NativeHandleInit, so the new wrapper takes whatever pointer,
      // ownership and source it carries.
      return new DataPositionReader(ref reserved);
    }

    public override bool IsReadOnly
    {
      // DataPositionEditor overrides this to return false.
      [return: MarshalAs(UnmanagedType.U1)]get {
        // Always reports read-only, whatever the ownership of the handle.
        return true;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe DataPositionReader InternalCreator(System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUSchemaInstanceReader* retVal = (global::LcUSchemaInstanceReader*)handleIn.ToPointer();
      // A null pointer gives null back; no wrapper is made for an absent reader.
      if (retVal == null)
        return null;
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
      init.NativePtr = retVal;
      init.Ownership = ownership;
      init.Source = parent;
      return new DataPositionReader(ref init);
    }

      internal unsafe LcUSchemaInstanceReader *GetNativePtr() {
    void *handle=InternalPtr;
    System.GC.KeepAlive(this);
    return (LcUSchemaInstanceReader *)handle;
  }


      private unsafe Autodesk.Pelvotor.Api.Schema.Field GetField() {
    // NativeHandleImpl.RuntimeChecks runs with false before the handle is dereferenced, whereas
    // SchemaData.GetSchema passes true.
    NativeHandleImpl.RuntimeChecks(this,false);
    void *handle=InternalPtr;
    System.GC.KeepAlive(this);
    // The handle is dereferenced as a pointer to an LcUField pointer, so the field pointer must
    // sit first in the native reader. The Field is wrapped as eEXTERNAL with no parent, the same
    // way SchemaData.GetSchema wraps its schema.
    Autodesk.Pelvotor.Api.Schema.Field retVal = (Autodesk.Pelvotor.Api.Schema.Field)Autodesk.Pelvotor.Api.Schema.Field.InternalCreator(((System.IntPtr)(*(LcUField **)handle)), NativeHandleOwnership.eEXTERNAL, null);
    System.GC.KeepAlive(this);
    return retVal;
  }

  /// <summary>
  /// Field defining the table.
  /// </summary>
  internal Autodesk.Pelvotor.Api.Schema.Field Field {
    get {
      // Each read repeats the runtime check and the dereference in GetField.
      return GetField();
    }
  }

    /// <summary>
    /// Minimum read position.
    /// </summary>
    internal Autodesk.Pelvotor.Api.Schema.ReadAccessor ReadAccessor {
      get {
        // SchemaData's root reader passes this to Field.GetReadAccess to get its GroupReader.
        return GetReadAccessor();
      }
    }

  }
}
