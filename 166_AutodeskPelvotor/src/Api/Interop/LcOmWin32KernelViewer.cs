/*
 * Wraps a native LcOmWin32KernelViewer object as an LcOpKernelExViewer subclass, adding only
 * construction hooks, a writable flag and typed access to its native pointer.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

/// <summary>
/// Defines no InternalCleanup or InternalCreator, so release and creation follow the base class.
/// </summary>
public class LcOmWin32KernelViewer : LcOpKernelExViewer {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 protected LcOmWin32KernelViewer(ref NativeHandleInit init) : base(ref init) {}
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOmWin32KernelViewer wrapper = new LcOmWin32KernelViewer(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

 	 /// <summary>
 	 /// Casts the stored handle to LcOmWin32KernelViewer*, and KeepAlive holds the wrapper
 	 /// reachable while the pointer is read.
 	 /// </summary>
 	 internal unsafe global::LcOmWin32KernelViewer* GetNativePtr() {
      unsafe { global::LcOmWin32KernelViewer* ret_swig_result = (global::LcOmWin32KernelViewer*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

}
}
