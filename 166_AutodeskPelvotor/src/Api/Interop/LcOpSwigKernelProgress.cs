/*
 * Wraps a native progress object one level below the kernel progress wrapper, with no operations
 * of its own. Construction goes through the factory, which builds the wrapper from init data
 * carrying the native pointer and ownership.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  public class LcOpSwigKernelProgress : LcOpKernelProgress
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpSwigKernelProgress(ref NativeHandleInit init) : base(ref init) { }

    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new LcOpSwigKernelProgress(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    internal unsafe global::LcOpSwigKernelProgress* GetNativePtr()
    {
        // The wrapper is kept alive until its handle has been read, so finalization cannot release
        // the native object while its pointer is being taken.
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpSwigKernelProgress*)retVal;
    }

  }	// class LcOpSwigKernelProgress

}	// namespace Autodesk.Pelvotor.Api.Interop
