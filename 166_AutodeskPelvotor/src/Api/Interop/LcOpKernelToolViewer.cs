namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Wraps the native tool viewer; it adds no members of its own beyond the factory, the read-only
  /// flag and raw pointer access.
  /// </summary>
  public class LcOpKernelToolViewer : LcOpKernelViewer
  {
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected LcOpKernelToolViewer(ref NativeHandleInit init) : base(ref init) { }

    /// <summary>
    /// Creates a new wrapper.
    /// </summary>
    /// <param name="reserved">Initialization data.</param>
    /// <returns>The new wrapper.</returns>
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new LcOpKernelToolViewer(ref reserved);
        // The ownership lookup is made once here, before the wrapper is handed out, the same as
        // every other factory in these wrappers.
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    /// <summary>
    /// Check if the object is read-only.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the object is read-only.
    /// </returns>
    public override bool IsReadOnly
    {
        // Marshals the result as a single byte so that native callers see a one-byte bool.
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    internal unsafe global::LcOpKernelToolViewer* GetNativePtr()
    {
        // The handle is read as an IntPtr and cast to the native type; it is zero once the wrapper
        // has been cleaned up.
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        // Keeps the wrapper alive until the handle has been read, so that it cannot be finalized
        // and the native object freed in the middle of the read.
        GC.KeepAlive(this);
        return  (global::LcOpKernelToolViewer*)retVal;
    }

  }	// class LcOpKernelToolViewer

}	// namespace Autodesk.Pelvotor.Api.Interop
