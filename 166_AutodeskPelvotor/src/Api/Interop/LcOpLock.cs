/*
 * Wraps a native LcOpLock pointer as a NativeHandle that has no operations of its own beyond
 * creation, raw pointer access and cleanup. Instances come from InternalCreator or
 * InternalFactory. InternalCleanup chooses how the native object is released from the ownership
 * kind and the queue flag, then zeroes the stored handle so later pointer reads give null.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpLock : global::Autodesk.Pelvotor.Api.NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // As in the other wrappers, queueing cleanup of an eEXTERNAL lock throws. An unqueued
      // cleanup of one reaches the default branch and only clears the handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpLock should be supressed for eEXTERNAL");
      }
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (tmpthis != null)
      {
        switch (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          {
            // A queued release of an owned or ref-counted lock goes through vbd.
            if (queue)
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vbd((global::LcOpLock*)tmpthis2);
            }
            else
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              // Unlike the exchange wrappers, the immediate path calls Module1.ssl with the raw
              // pointer and the constant 40UL, not a type-specific export with a flag. It has no
              // inner null check; the outer tmpthis test is what guards it.
              global::Module1.ssl(tmpthis2, 40UL);
            }
            break;
          }
          case NativeHandleOwnership.eWEAK_REFERENCE:
          {
            if (queue)
            {
              var weakRef = (global::LcUWeakReferenceHandle*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null)
              {
                // The weak reference is cleared on the wrapper before it goes to ssz, so a
                // repeated queued cleanup finds null and skips it.
                global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, IntPtr.Zero);
                NativeFunctions.ssz(weakRef);
              }
            }
            else
            {
              // The unqueued weak-reference path leaves the weak-reference handling to
              // CleanupAnyWeakRef.
              global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          }
          default:
            break;
        }
      }
            // Reached for every ownership except a queued eEXTERNAL cleanup, which has already
            // thrown.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }
    
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpLock(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
            LcOpLock result = new LcOpLock(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpLock InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      // A zero handle yields null instead of a wrapper.
      if ((void*)handleIn == null)
      {
        return null;
      }
      var init = new global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
            init.NativePtr = (void*)handleIn;
            init.Ownership = ownership;
            init.Source = parent;
            // The ownership given here fixes which InternalCleanup branch runs for this lock
            // later.
            LcOpLock result = new LcOpLock(ref init);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    internal unsafe global::LcOpLock* GetNativePtr()
    {
      // Zero after InternalCleanup, because cleanup resets the handle.
      void* result = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpLock*)result;
    }
  }
}
