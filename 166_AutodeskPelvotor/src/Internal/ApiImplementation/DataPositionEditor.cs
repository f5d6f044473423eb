/*
 * Editing counterpart of DataPositionReader for a native LcUSchemaInstanceEditor. It inherits the
 * reader's Field and ReadAccessor, adds EditAccessor, and always reports itself writable.
 * SchemaData builds its writable dispatcher by taking the root editor and passing EditAccessor to
 * Field.GetEditAccess. InternalCreator wraps a raw pointer with a given ownership and parent, and
 * returns null for a null pointer. InternalCleanup overrides the reader's version so that owned
 * handles are queued or destroyed through the editor's native functions rather than the reader's.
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
  /// Enables editing access to an table in Autodesk Pelvotor memory.
  /// </summary>
  internal partial class DataPositionEditor : Autodesk.Pelvotor.Internal.ApiImplementation.DataPositionReader
  {
    // implementation of InternalCleanup()...
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
    {
      // Queued cleanup of an eEXTERNAL editor is an internal error, because such handles belong to
      // the native side.
      if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Internal::ApiImplementation::DataPositionEditor should be supressed for eEXTERNAL");
      }
      void *handle=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          // With queue set, the native editor is deferred through QueueCleanup. Otherwise it is
          // destroyed right away with Destroy.
          if (queue)
          {
            void *queued=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            global::LcUSchemaInstanceEditor.QueueCleanup((global::LcUSchemaInstanceEditor*)queued);
          }
          else
          {
            // The handle is re-read and checked for null again before Destroy, so a handle that is
            // already zero is never passed in.
            global::LcUSchemaInstanceEditor* editor = (global::LcUSchemaInstanceEditor*)(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            if (editor != null)
            {
              global::LcUSchemaInstanceEditor.Destroy(editor, 1u);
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
              // The stored weak reference is cleared first, so a repeated cleanup finds null and
              // skips the release.
              NativeHandleImpl.SetWeakRef(this, 0L);
              global::LcUWeakReferenceHandle.Release(weakRef);
            }
          }
          else
          {
            // Non-queued weak-reference cleanup is left entirely to
            // NativeHandleImpl.CleanupAnyWeakRef.
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // Zeroed in every branch, so a later cleanup call finds handle == null and skips all release
      // work.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected DataPositionEditor(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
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
      return new DataPositionEditor(ref reserved);
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]get {
        // Overrides the reader's true: an editor is always writable, whatever its ownership.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe DataPositionEditor InternalCreator(System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcUSchemaInstanceEditor* retVal = (global::LcUSchemaInstanceEditor*)handleIn.ToPointer();
      // A null pointer produces null, not an empty wrapper, so callers must check the result.
      if (retVal == null)
        return null;
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
      init.NativePtr = retVal;
      init.Ownership = ownership;
      init.Source = parent;
      return new DataPositionEditor(ref init);
    }

      /// <summary>
      /// The cast assumes the stored handle is an LcUSchemaInstanceEditor, which holds for wrappers
      /// made by InternalCreator.
      /// </summary>
      internal unsafe LcUSchemaInstanceEditor *GetNativePtr() {
    void *handle=InternalPtr;
    System.GC.KeepAlive(this);
    return (LcUSchemaInstanceEditor *)handle;
  }



    /// <summary>
    /// Mmediate write access to items.
    /// </summary>
    internal Autodesk.Pelvotor.Api.Schema.EditAccessor EditAccessor {
      get {
        // The value comes from GetEditAccessor on each read. SchemaData passes it to
        // Field.GetEditAccess to obtain its root GroupEditor.
        return GetEditAccessor();
      }
    }

  }
}
