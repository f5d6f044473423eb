/*
 * Wraps a native kernel progress object as a managed handle over the simple progress wrapper,
 * adding only construction, a writable flag and typed pointer access; it declares no operations of
 * its own.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  public class LcOpKernelProgress : LcOpSimpleProgress
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpKernelProgress(ref NativeHandleInit init) : base(ref init) { }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // The init data carries the native pointer and ownership chosen by the caller; the factory
        // builds the wrapper from it and returns it as a plain NativeHandle.
        var retVal = new LcOpKernelProgress(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    internal unsafe global::LcOpKernelProgress* GetNativePtr()
    {
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpKernelProgress*)retVal;
    }

  }	// class LcOpKernelProgress

}	// namespace Autodesk.Pelvotor.Api.Interop
