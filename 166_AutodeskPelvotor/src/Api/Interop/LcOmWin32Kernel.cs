/*
 * Wraps a native LcOmWin32Kernel object as an LcOpKernelEx subclass, adding only construction
 * hooks, a writable flag and typed access to its native pointer.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

/// <summary>
/// Defines no InternalCleanup or InternalCreator, so release and creation follow the base class.
/// </summary>
public class LcOmWin32Kernel : LcOpKernelEx {
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected LcOmWin32Kernel(ref NativeHandleInit init) : base(ref init) {}
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOmWin32Kernel wrapper = new LcOmWin32Kernel(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

 	 /// <summary>
 	 /// Casts the stored handle to LcOmWin32Kernel*, and KeepAlive holds the wrapper reachable
 	 /// while the pointer is read.
 	 /// </summary>
 	 internal unsafe global::LcOmWin32Kernel* GetNativePtr() {
      unsafe { global::LcOmWin32Kernel* ret_swig_result = (global::LcOmWin32Kernel*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

}
}
