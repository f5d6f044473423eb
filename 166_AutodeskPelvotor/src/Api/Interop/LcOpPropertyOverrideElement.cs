/*
 * Wraps a native LcOpPropertyOverrideElement object as an LcOpPathDictElement subclass, adding
 * only construction hooks, a writable flag and typed access to its native pointer.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

/// <summary>
/// Defines no InternalCleanup or InternalCreator, so release and creation follow
/// LcOpPathDictElement.
/// </summary>
public class LcOpPropertyOverrideElement : LcOpPathDictElement {
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected LcOpPropertyOverrideElement(ref NativeHandleInit init) : base(ref init) {}
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOpPropertyOverrideElement wrapper = new LcOpPropertyOverrideElement(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

 	 /// <summary>
 	 /// Casts the stored handle to LcOpPropertyOverrideElement*, and KeepAlive holds the wrapper
 	 /// reachable while the pointer is read.
 	 /// </summary>
 	 internal unsafe global::LcOpPropertyOverrideElement* GetNativePtr() {
      unsafe { global::LcOpPropertyOverrideElement* ret_swig_result = (global::LcOpPropertyOverrideElement*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

}
}
