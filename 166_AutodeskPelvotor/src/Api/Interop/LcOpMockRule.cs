/*
 * Wraps a native LcOpMockRule pointer in a managed NativeHandle whose cleanup depends on a
 * recorded ownership mode. InternalCreator or InternalFactory builds the wrapper from a
 * NativeHandleInit that carries the pointer, its ownership and the parent handle. GetNativePtr
 * passes the raw pointer to other interop code. InternalCleanup releases the pointer according to
 * its ownership and then zeroes the stored handle.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpMockRule : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup must never reach an externally owned handle; if it does, the call throws
      // before the pointer is touched.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpMockRule should be supressed for eEXTERNAL");
      global::LcOpMockRule* handle = (global::LcOpMockRule*) NativeHandleImpl.GetHandle(this).ToPointer();
      // Calling KeepAlive after each handle read keeps the wrapper reachable, so its finalizer
      // cannot run while the raw pointer is still in use.
      GC.KeepAlive(this);
      // A null handle, whether never set or already cleaned up, skips all release work and goes
      // straight to the final reset.
      if (handle != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
            // Queued cleanup of a wrapper-owned object only drops the weak reference, and it
            // clears the stored slot before Release. Direct cleanup leaves weak-reference teardown
            // to CleanupAnyWeakRef.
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
            // Queued cleanup gives up one shared reference, while direct cleanup deletes the
            // native object outright.
            if (queue)
            {
              global::LcOpMockRule* pThis = (global::LcOpMockRule*) NativeHandleImpl.GetHandle(this).ToPointer();
              GC.KeepAlive(this);
              pThis->ReleaseReference();
              break;
            }
            global::LcOpMockRule* lcOpMockRulePtr = (global::LcOpMockRule*) NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            global::LcOpMockRule.delete((void*) lcOpMockRulePtr, 1UL);
            break;
          case NativeHandleOwnership.eEXTERNAL:
            break;
          default:
            // Only a weak reference cleaned up from the queue needs work here; any other ownership
            // value is left alone.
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
      // The handle is zeroed on every path, so a repeated cleanup finds null and releases nothing
      // twice.
      IntPtr zero = IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpMockRule(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpMockRule lcOpMockRule = new LcOpMockRule(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpMockRule);
      return lcOpMockRule;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        // The wrapper reports itself as writable whatever its ownership.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpMockRule InternalCreator(
      IntPtr handleIn,
      NativeHandleOwnership ownership,
      NativeHandle parent)
    {
      global::LcOpMockRule* ptrIn = (global::LcOpMockRule*) handleIn.ToPointer();
      // A null native pointer produces no wrapper, so the caller receives null.
      if (ptrIn == null)
        return null;
      NativeHandleInit init = new NativeHandleInit()
      {
        NativePtr = (void*) ptrIn,
        Ownership = ownership,
        Source = parent
      };
      LcOpMockRule lcOpMockRule = new LcOpMockRule(ref init);
      NativeHandleImpl.GetOwnership(lcOpMockRule);
      return lcOpMockRule;
    }

    internal unsafe global::LcOpMockRule* GetNativePtr()
    {
      // Returns null once InternalCleanup has zeroed the handle.
      global::LcOpMockRule* nativePtr = (global::LcOpMockRule*) NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return nativePtr;
    }
  }
}
