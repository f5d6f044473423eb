/*
 * Wraps a native LcUGuidMarshalTest pointer in a managed NativeHandle with no behaviour of its own
 * beyond lifetime handling. InternalCreator and InternalFactory build the wrapper from a pointer,
 * an ownership kind and a parent, and GetNativePtr returns that pointer typed for other interop
 * code. InternalCleanup releases the native object according to the recorded ownership and whether
 * the call is queued. When it does not throw, it finishes by storing zero as the handle. The
 * wrapper is always writable.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUGuidMarshalTest : NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup ([MarshalAs (UnmanagedType.U1)] bool queue)
    {
      // Externally owned handles must never reach queued cleanup, so that combination throws
      // before anything native happens. A direct eEXTERNAL cleanup does nothing native.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
      {
        throw new InvalidOperationException ("Internal error: !Api::Interop::LcUGuidMarshalTest should be supressed for eEXTERNAL");
      }
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      // Keeps the wrapper alive until the handle is read, so finalization cannot overlap use of
      // the raw pointer.
      GC.KeepAlive (this);
      // With a zero handle there is nothing to release, and only the final reset runs.
      if (native != default(void*))
      {
        switch (NativeHandleImpl.GetOwnership (this))
        {
          case NativeHandleOwnership.eEXTERNAL:
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // Wrapper-owned and ref-counted handles share this path. Queued calls pass the pointer
            // to vkc, and direct calls pass it to Module1.delete with 1, relying on the nonzero
            // check above.
            if (queue)
            {
              void* thisPtr;
              thisPtr = (void*)NativeHandleImpl.GetHandle (this);
              GC.KeepAlive (this);
              NativeFunctions.vkc ((global::LcUGuidMarshalTest*)thisPtr);
            }
            else
            {
              void* thisPtr;
              thisPtr = (void*)NativeHandleImpl.GetHandle (this);
              GC.KeepAlive (this);
              Module1.delete (thisPtr, 1uL);
            }
            break;
          case NativeHandleOwnership.eWEAK_REFERENCE:
            LcUWeakReferenceHandle* weakRefHandle;
            // In the queued weak-reference case, the stored weak reference is set to zero before
            // the old value is passed to ssz, so a repeated cleanup skips it. Direct cleanup
            // defers to CleanupAnyWeakRef.
            if (queue)
            {
              weakRefHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef (this);
              if (weakRefHandle != default(LcUWeakReferenceHandle*))
              {
                NativeHandleImpl.SetWeakRef (this, default(long));
                NativeFunctions.ssz (weakRefHandle);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef (this);
            }
            break;
        }
      }
      // Storing zero makes a later cleanup fail the nonzero check and skip all native work.
      IntPtr n;
      n = (IntPtr)default(void*);
      NativeHandleImpl.SetHandle (this, n);
      GC.KeepAlive (this);
    }
    
    /// <summary>
    /// Protected; code outside the hierarchy builds instances through InternalFactory or
    /// InternalCreator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUGuidMarshalTest (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds the wrapper straight from a filled init block and returns it as the base
    /// NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUGuidMarshalTest lcUGuidMarshalTest;
      lcUGuidMarshalTest = new LcUGuidMarshalTest (ref reserved);
      NativeHandleImpl.GetOwnership (lcUGuidMarshalTest);
      return lcUGuidMarshalTest;
    }
    
    /// <summary>
    /// Always false: this wrapper is never read-only.
    /// </summary>
    public override unsafe bool IsReadOnly
    {
      [return: MarshalAs (UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    /// <summary>
    /// A zero pointer returns null. Otherwise the pointer, ownership and parent go into a
    /// NativeHandleInit for the constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcUGuidMarshalTest InternalCreator (IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcUGuidMarshalTest result;
      global::LcUGuidMarshalTest* handleInPtr;
      handleInPtr = (global::LcUGuidMarshalTest*)handleIn.ToPointer ();
      if (handleInPtr == default(global::LcUGuidMarshalTest*))
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleInPtr;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcUGuidMarshalTest (ref init);
      NativeHandleImpl.GetOwnership (result);
      return result;
    }

    /// <summary>
    /// Returns the stored handle as a typed native pointer; after cleanup this is zero.
    /// </summary>
    internal unsafe global::LcUGuidMarshalTest* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUGuidMarshalTest*)native;
    }
  }
}
