/*
 * Ties the lifetime of a native LcOpNWCache object to a managed NativeHandle wrapper. Wrappers are
 * built by InternalCreator, or by InternalFactory from a ready NativeHandleInit. The pointer is
 * read back through GetNativePtr. When the wrapper is cleaned up, InternalCleanup picks a release
 * step from the ownership stored with the handle and finally clears the handle.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpNWCache : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // An eEXTERNAL handle passed to queued cleanup is an internal error and throws before any
      // release.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpNWCache should be supressed for eEXTERNAL");
      global::LcOpNWCache* handle = (global::LcOpNWCache*) NativeHandleImpl.GetHandle(this).ToPointer();
      // KeepAlive holds the wrapper reachable until the pointer has been read, so finalization
      // cannot race the native access.
      GC.KeepAlive(this);
      // When the handle is already null, nothing is released and only the reset below runs.
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
            // With queue set, a wrapper-owned cache only releases its weak reference, nulling the
            // slot first. Otherwise CleanupAnyWeakRef handles the weak reference.
            if (queue)
            {
              LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                weakRef->Release();
                break;
              }
              break;
            }
            NativeHandleImpl.CleanupAnyWeakRef(this);
            break;
          case NativeHandleOwnership.eREF_COUNTED:
            // A queued release drops one reference on the counted object; a direct release deletes
            // it.
            if (queue)
            {
              global::LcOpNWCache* pThis = (global::LcOpNWCache*) NativeHandleImpl.GetHandle(this).ToPointer();
              GC.KeepAlive(this);
              pThis->ReleaseReference();
              break;
            }
            global::LcOpNWCache* lcOpNwCachePtr = (global::LcOpNWCache*) NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            global::LcOpNWCache.delete((void*) lcOpNwCachePtr, 1UL);
            break;
          case NativeHandleOwnership.eEXTERNAL:
            break;
          default:
            // Other ownership values do nothing here, except a weak reference released through the
            // queue.
            if (ownership == NativeHandleOwnership.eWEAK_REFERENCE && queue)
            {
              LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                weakRef->Release();
                break;
              }
              break;
            }
            break;
        }
      }
      // The handle is reset on every path, which makes later cleanup calls no-ops.
      IntPtr zero = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpNWCache(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpNWCache lcOpNwCache = new LcOpNWCache(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpNwCache);
      return lcOpNwCache;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        // Never read-only.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpNWCache InternalCreator(
      IntPtr handleIn,
      NativeHandleOwnership ownership,
      NativeHandle parent)
    {
      global::LcOpNWCache* ptrIn = (global::LcOpNWCache*) handleIn.ToPointer();
      // Returns null instead of wrapping a null pointer.
      if (ptrIn == null)
        return null;
      NativeHandleInit init = new NativeHandleInit()
      {
        NativePtr = (void*) ptrIn,
        Ownership = ownership,
        Source = parent
      };
      LcOpNWCache lcOpNwCache = new LcOpNWCache(ref init);
      NativeHandleImpl.GetOwnership(lcOpNwCache);
      return lcOpNwCache;
    }

    internal unsafe global::LcOpNWCache* GetNativePtr()
    {
      // The result is null after cleanup has reset the handle.
      global::LcOpNWCache* nativePtr = (global::LcOpNWCache*) NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return nativePtr;
    }
  }
}
