/*
 * Wraps a native LcUAutoCIPAction pointer in a managed NativeHandle so the object can be built,
 * read back and released from managed code. InternalCreator and InternalFactory build the wrapper
 * from a pointer, an ownership kind and a parent, and GetNativePtr reads that pointer back for
 * other interop code. InternalCleanup decides how the native side is let go from the ownership
 * recorded for the handle and from whether the call is queued. Unless it throws, it ends by
 * storing zero as the handle. The wrapper reports itself as writable.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUAutoCIPAction : NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup ([MarshalAs (UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an externally owned handle is refused with an exception before any
      // native call is made. The direct, non-queued path for eEXTERNAL simply does no native work.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
      {
        throw new InvalidOperationException ("Internal error: !Api::Interop::LcUAutoCIPAction should be supressed for eEXTERNAL");
      }
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      // GC.KeepAlive keeps this wrapper reachable until the raw pointer has been read, so it
      // cannot be finalized while that pointer is in hand.
      GC.KeepAlive (this);
      // A zero handle means there is nothing native to release, so the switch is skipped and only
      // the reset at the end runs.
      if (native != default(void*))
      {
        switch (NativeHandleImpl.GetOwnership (this))
        {
          case NativeHandleOwnership.eEXTERNAL:
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // Wrapper-owned and ref-counted handles share one path. A queued call passes the
            // pointer to vjg, and a direct call passes it to vjf together with 1.
            if (queue)
            {
              void* thisPtr;
              thisPtr = (void*)NativeHandleImpl.GetHandle (this);
              GC.KeepAlive (this);
              NativeFunctions.vjg ((global::LcUAutoCIPAction*)thisPtr);
            }
            else
            {
              global::LcUAutoCIPAction* thisPtr;
              thisPtr = (global::LcUAutoCIPAction*)NativeHandleImpl.GetHandle (this);
              GC.KeepAlive (this);
              // The handle is read again and checked for zero once more before vjf is called.
              if (thisPtr != default(global::LcUAutoCIPAction*))
              {
                NativeFunctions.vjf (thisPtr, 1U);
              }
            }
            break;
          case NativeHandleOwnership.eWEAK_REFERENCE:
            LcUWeakReferenceHandle* weakRefHandle;
            // For a weak reference, a queued cleanup stores zero as the weak reference before
            // passing the old value to ssz, so a repeated cleanup finds zero and skips it. A
            // direct cleanup leaves the weak reference to CleanupAnyWeakRef.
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
      // Storing zero means a second cleanup would find no native pointer at the check above and
      // would skip the switch.
      IntPtr n;
      n = (IntPtr)default(void*);
      NativeHandleImpl.SetHandle (this, n);
      GC.KeepAlive (this);
    }
    
    /// <summary>
    /// Because this constructor is protected, code outside the class hierarchy builds instances
    /// through InternalFactory or InternalCreator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUAutoCIPAction (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds a wrapper straight from a prepared init block and returns it typed as the base
    /// NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUAutoCIPAction lcUAutoCIPAction;
      lcUAutoCIPAction = new LcUAutoCIPAction (ref reserved);
      NativeHandleImpl.GetOwnership (lcUAutoCIPAction);
      return lcUAutoCIPAction;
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
    /// A zero pointer returns null and builds nothing. Otherwise the pointer, ownership and parent
    /// go into a NativeHandleInit that is passed to the constructor. For example, IntPtr.Zero with
    /// any ownership returns null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcUAutoCIPAction InternalCreator (IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcUAutoCIPAction result;
      global::LcUAutoCIPAction* handleInPtr;
      handleInPtr = (global::LcUAutoCIPAction*)handleIn.ToPointer ();
      if (handleInPtr == default(global::LcUAutoCIPAction*))
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleInPtr;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcUAutoCIPAction (ref init);
      NativeHandleImpl.GetOwnership (result);
      return result;
    }

    /// <summary>
    /// Returns the stored pointer cast to the native type. After InternalCleanup has run, this is
    /// the zero stored there.
    /// </summary>
    internal unsafe global::LcUAutoCIPAction* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUAutoCIPAction*)native;
    }
  }
}
