/*
 * Holds a native LcUCIP pointer inside a managed NativeHandle and offers two static queries that
 * need no instance. InternalCreator and InternalFactory build the wrapper from a pointer,
 * ownership kind and parent, and GetNativePtr reads the pointer back. InternalCleanup picks a
 * release path from the recorded ownership and from whether the call is queued. If it does not
 * throw, it ends by storing zero as the handle. IsEnabled and IsCEREnabled return the results of
 * native calls as one-byte booleans.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUCIP : NativeHandle
  {
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup ([MarshalAs (UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an externally owned handle throws at once. The direct path for
      // eEXTERNAL makes no native call.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
      {
        throw new InvalidOperationException ("Internal error: !Api::Interop::LcUCIP should be supressed for eEXTERNAL");
      }
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      // Keeps the wrapper reachable until the handle has been read, so it cannot be finalized
      // mid-use.
      GC.KeepAlive (this);
      // A zero handle skips all release work; only the reset below runs.
      if (native != default(void*))
      {
        switch (NativeHandleImpl.GetOwnership (this))
        {
          case NativeHandleOwnership.eEXTERNAL:
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // A queued release passes the pointer to vjz. A direct release passes it to
            // Module1.delete with 1, without a second zero check, because the check above already
            // ruled out zero.
            if (queue)
            {
              void* thisPtr;
              thisPtr = (void*)NativeHandleImpl.GetHandle (this);
              GC.KeepAlive (this);
              NativeFunctions.vjz ((global::LcUCIP*)thisPtr);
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
            // In the queued weak-reference case, the weak reference is set to zero before the old
            // value goes to ssz, so a repeated cleanup skips it. The direct case goes to
            // CleanupAnyWeakRef.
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
      // After zero is stored here, a repeated cleanup fails the nonzero check and does no native
      // work.
      IntPtr n;
      n = (IntPtr)default(void*);
      NativeHandleImpl.SetHandle (this, n);
      GC.KeepAlive (this);
    }
    
    /// <summary>
    /// Protected, so code outside the hierarchy builds instances through InternalFactory or
    /// InternalCreator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUCIP (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Wraps a prepared init block and returns the result as the base NativeHandle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUCIP lcUCIP;
      lcUCIP = new LcUCIP (ref reserved);
      NativeHandleImpl.GetOwnership (lcUCIP);
      return lcUCIP;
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
    /// Returns null for a zero pointer. Otherwise the pointer, ownership and parent are packed into
    /// a NativeHandleInit for the constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcUCIP InternalCreator (IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcUCIP result;
      global::LcUCIP* handleInPtr;
      handleInPtr = (global::LcUCIP*)handleIn.ToPointer ();
      if (handleInPtr == default(global::LcUCIP*))
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleInPtr;
      init.Ownership = ownership;
      init.Source = parent;
      result = new LcUCIP (ref init);
      NativeHandleImpl.GetOwnership (result);
      return result;
    }

    /// <summary>
    /// Returns the stored handle as a typed pointer; after cleanup this is zero.
    /// </summary>
    internal unsafe global::LcUCIP* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUCIP*)native;
    }
    
    /// <summary>
    /// Static, so it needs no wrapper. It returns vjy's result marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe static bool IsEnabled ()
    {
      return NativeFunctions.vjy ();
    }
    
    /// <summary>
    /// Static, and returns vjx's result marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe static bool IsCEREnabled ()
    {
      return NativeFunctions.vjx ();
    }
  }
}
