/*
 * Extends the LcOmWin32KernelViewer wrapper for the native LcOmWin32KernelViewerEx type with its
 * own constructor, factory, writable flag and typed pointer accessor.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

public class LcOmWin32KernelViewerEx : LcOmWin32KernelViewer {
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected LcOmWin32KernelViewerEx(ref NativeHandleInit init) : base(ref init) {}
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOmWin32KernelViewerEx wrapper = new LcOmWin32KernelViewerEx(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

 	 /// <summary>
 	 /// The new modifier hides the base GetNativePtr, so through this type the handle is returned
 	 /// as LcOmWin32KernelViewerEx* rather than LcOmWin32KernelViewer*.
 	 /// </summary>
 	 internal new unsafe global::LcOmWin32KernelViewerEx* GetNativePtr() {
      unsafe { global::LcOmWin32KernelViewerEx* ret_swig_result = (global::LcOmWin32KernelViewerEx*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

}
}
