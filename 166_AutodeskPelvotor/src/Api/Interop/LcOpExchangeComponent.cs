/*
 * Wraps a native LcOpExchangeComponent pointer in a managed NativeHandle and exposes two string
 * reads from it. InternalCreator or InternalFactory builds the wrapper from a NativeHandleInit.
 * Each getter runs RuntimeChecks, fetches the raw pointer, calls one NativeFunctions export and
 * copies the returned text into a managed string. InternalCleanup releases the native side
 * according to the handle's ownership and the queue flag, then zeroes the stored handle.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpExchangeComponent : global::Autodesk.Pelvotor.Api.NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup is rejected for eEXTERNAL handles. For example, a component from
      // LcOpExchangePackage.GetComponent carries eEXTERNAL, so queueing its cleanup throws. An
      // unqueued cleanup of the same component falls through to the default branch and only clears
      // the handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpExchangeComponent should be supressed for eEXTERNAL");
      }
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // Keeps the wrapper reachable until the raw pointer has been read, so the collector cannot
      // reclaim it in the middle of the call. The same step follows each GetHandle in these files.
      GC.KeepAlive(this);
      // A null handle means nothing native is held, so only the reset at the end runs. A second
      // cleanup call takes this route.
      if (tmpthis != null)
      {
        switch (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          {
            // Owned and ref-counted handles: a queued cleanup passes the pointer to vbc, and an
            // immediate one passes it to vbb with the flag 1u.
            if (queue)
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              NativeFunctions.vbc((global::LcOpExchangeComponent*)tmpthis2);
            }
            else
            {
              void* tmpthis2 = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              var native = (global::LcOpExchangeComponent*) tmpthis2;
              // The handle is read again after the outer check, so it is tested for null again
              // before vbb gets it.
              if (native != null)
              {
                NativeFunctions.vbb((global::LcOpExchangeComponent*)native, 1u);
              }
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
                // The weak reference is cleared on the wrapper before it is passed to ssz, so a
                // repeated cleanup finds null and does not pass it twice.
                global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, IntPtr.Zero);
                NativeFunctions.ssz(weakRef);
              }
            }
            else
            {
              global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          }
          default:
            break;
        }
      }
            // Runs for every ownership that gets past the initial throw, so after cleanup
            // GetNativePtr returns a null pointer.
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpExchangeComponent(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
            LcOpExchangeComponent result = new LcOpExchangeComponent(ref reserved);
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
    public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpExchangeComponent InternalCreator(IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      // A null native pointer yields null rather than a wrapper around nothing.
      if ((void*)handleIn == null)
      {
        return null;
      }
      var init = new global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
            init.NativePtr = (void*)handleIn;
            init.Ownership = ownership;
            // The parent handle is recorded as Source; LcOpExchangePackage.GetComponent passes
            // itself here.
            init.Source = parent;
            LcOpExchangeComponent result = new LcOpExchangeComponent(ref init);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    internal unsafe global::LcOpExchangeComponent* GetNativePtr()
    {
      void* result = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpExchangeComponent*)result;
    }
    
    public unsafe string GetModuleName()
    {
      // The read accessors in these files pass true here, while calls that change native state
      // pass false.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The string constructor copies the native characters, so the returned value does not refer
      // to native memory once the call has returned.
      var result = new string(NativeFunctions.vaz((global::LcOpExchangeComponent*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
    
    public unsafe string GetAppType()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // Same sequence as GetModuleName, reading through vay instead of vaz.
      var result = new string(NativeFunctions.vay((global::LcOpExchangeComponent*)tmpthis));
      GC.KeepAlive(this);
      return result;
      
    }
  }
}
