/*
 * Wraps a native kernel progress implementation object and decides how its native memory is
 * released when the wrapper is cleaned up. InternalCleanup picks between a queued native release
 * and immediate deletion according to ownership, then clears the handle. The factory and the
 * pointer accessor work from that same handle.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  public class LcOpKernelProgressImpl : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup([MarshalAs( UnmanagedType.U1 )] bool queue)
    {
        // Queued cleanup must never reach an externally owned wrapper; that case throws before
        // anything is released.
        if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        { throw new InvalidOperationException("Internal error: !Api::Interop::LcOpKernelProgressImpl should be supressed for eEXTERNAL"); }

        var native = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);

        if (null != native)
        {
            var ownership = NativeHandleImpl.GetOwnership(this);
            // Owned and reference-counted objects are released through the native call when queued
            // and deleted directly otherwise. Weak references only drop the weak link. Any other
            // ownership, external included, leaves the native object untouched.
            switch(ownership)
            {
            case NativeHandleOwnership.eWRAPPER:
            case NativeHandleOwnership.eREF_COUNTED:
                if ( queue ) NativeFunctions.uoe((global::LcOpKernelProgressImpl*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this));
                else Module1.delete(native, 16ul);
                break;
            case NativeHandleOwnership.eWEAK_REFERENCE:
                if ( queue )
                {
                    var weakref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                    // The weak reference is cleared on the wrapper before it is passed on, so the
                    // wrapper no longer holds it afterwards.
                    if (weakref != null)
                    { NativeHandleImpl.SetWeakRef(this, 0); NativeFunctions.ssz(weakref); }
                }
                else NativeHandleImpl.CleanupAnyWeakRef(this);
                break;
            }
        }

        // Zeroing the handle runs whatever the ownership, so a repeated cleanup finds a null
        // pointer and skips the switch.
        var handle = (IntPtr)0;
        NativeHandleImpl.SetHandle(this, handle); GC.KeepAlive(this);
    }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpKernelProgressImpl(ref NativeHandleInit init) : base(ref init) { }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new LcOpKernelProgressImpl(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    internal unsafe global::LcOpKernelProgressImpl* GetNativePtr()
    {
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpKernelProgressImpl*)retVal;
    }

  }	// class LcOpKernelProgressImpl

}	// namespace Autodesk.Pelvotor.Api.Interop
