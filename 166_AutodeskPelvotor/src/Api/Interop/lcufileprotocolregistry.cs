/*
 * Wraps the native file-protocol registry. Get asks the native side for its registry pointer and
 * wraps it through InternalCreator as eEXTERNAL with no parent, and Destroy tears the native
 * registry down. InternalCleanup releases the handle according to its ownership: owned or
 * ref-counted handles are passed to native QueueCleanup only when queue is true, and weak
 * references are released or cleaned up. The stored handle is zeroed at the end in every case. Get
 * returns null when the native pointer is null, because InternalCreator returns early on it.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.ComponentModel;
  
  /// <summary>
  /// Registry of protocol for interacting with file providing a specific file
  /// format.
  /// </summary>
  public class LcUFileProtocolRegistry : NativeHandle
  {
    // implementation of InternalCleanup()...
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
    {
      // Queued cleanup of an eEXTERNAL registry is treated as an internal error and throws instead
      // of touching native memory the wrapper does not own.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcUFileProtocolRegistry should be supressed for eEXTERNAL");
      }
      void *handle=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          // Only the queued path hands owned handles to native cleanup here. A non-queued cleanup
          // of an eWRAPPER or eREF_COUNTED registry leaves the native object alone and only drops
          // the pointer below.
          if (queue)
          {
            void *queued=(void*)(System.IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            global::LcUFileProtocolRegistry.QueueCleanup((global::LcUFileProtocolRegistry*)queued);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The stored weak reference is cleared before it is released, so a later cleanup
              // pass finds null and does not release it again.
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
      // Runs for every ownership kind, including eEXTERNAL and a null handle, so afterwards the
      // wrapper no longer points at native memory.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUFileProtocolRegistry(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      return new LcUFileProtocolRegistry(ref reserved);
    }

    public override bool IsReadOnly {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcUFileProtocolRegistry InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcUFileProtocolRegistry* retVal = (global::LcUFileProtocolRegistry*)handleIn.ToPointer();
      // A null native pointer yields null rather than a wrapper around nothing; Get relies on this
      // to return null.
      if (retVal == null)
        return null;
      NativeHandleInit init;
      init.NativePtr = retVal;
      init.Ownership = ownership;
      init.Source = parent;
      return new LcUFileProtocolRegistry(ref init);
    }

    internal unsafe global::LcUFileProtocolRegistry *GetNativePtr() {
      void *handle=InternalPtr;
      GC.KeepAlive(this);
      return (global::LcUFileProtocolRegistry *)handle;
    }

    /// <summary>
    /// Access to the registry.
    /// </summary>
    /// <remarks>
    /// Returns null if the registry is not initialized.
    /// </remarks>
    public static unsafe LcUFileProtocolRegistry Get() {
      // Wrapped as eEXTERNAL with no parent, so queued cleanup of this wrapper throws rather than
      // freeing the registry.
      return InternalCreator(((System.IntPtr)global::LcUFileProtocolRegistry.Get()), NativeHandleOwnership.eEXTERNAL, null);
    }

    /// <summary>
    /// Destroys the file protocol registry for <see cref="Get"/>.
    /// </summary>
    /// <remarks>
    /// To be called only internally in LcURegistry::InternalFinal, during Shutdown lifecycle.
    /// </remarks>
    public static void Destroy() {
      global::LcUFileProtocolRegistry.Destroy();
    }
  }
}
