/*
 * Extends the LcOmWin32Kernel wrapper for the native LcOmWin32KernelEx type with its own
 * constructor, factory, writable flag and typed pointer accessor.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

public class LcOmWin32KernelEx : LcOmWin32Kernel {
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 protected LcOmWin32KernelEx(ref NativeHandleInit init) : base(ref init) {}
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOmWin32KernelEx wrapper = new LcOmWin32KernelEx(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

 	 /// <summary>
 	 /// The new modifier hides the base GetNativePtr, so through this type the handle is returned
 	 /// as LcOmWin32KernelEx* rather than LcOmWin32Kernel*.
 	 /// </summary>
 	 internal new unsafe global::LcOmWin32KernelEx* GetNativePtr() {
      unsafe { global::LcOmWin32KernelEx* ret_swig_result = (global::LcOmWin32KernelEx*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

}
}
