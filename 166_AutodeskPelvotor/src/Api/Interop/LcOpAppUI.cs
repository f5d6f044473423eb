/*
 * Wraps a native LcOpAppUI object. InternalCreator and InternalFactory build the wrapper around an
 * existing pointer, InternalCleanup releases or detaches it according to its ownership mode, and
 * GetNativePtr gives typed access to it. StatusBarReset is a static call that works without any
 * instance.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop {

public class LcOpAppUI : NativeHandle {
 /// <summary>
 /// A queued cleanup of an eEXTERNAL handle throws. Owned handles are released, weak references are
 /// detached, and any other mode leaves the native object alone. The handle is zeroed at the end on
 /// every path that does not throw.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
 { if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpAppUI should be supressed for eEXTERNAL");
        // When the stored pointer is already null, nothing native is touched and only the final
        // reset runs.
        unsafe { global::LcOpAppUI* native_ptr = (global::LcOpAppUI*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
        if (native_ptr != null)
          {
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
            // An owned handle is either queued through NativeFunctions.tim or deleted straight away, with
            // a size of 8 bytes passed to the delete call.
            if ((NativeHandleOwnership.eWRAPPER == ownership) || (NativeHandleOwnership.eREF_COUNTED == ownership))
              {
                if (queue)
                {
                        unsafe { global::LcOpAppUI* thisPtr = (global::LcOpAppUI*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                    NativeFunctions.tim((global::LcOpAppUI *)thisPtr);
                    }
                }
                else
                {
                        unsafe { global::LcOpAppUI* cpp_handle = (global::LcOpAppUI*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                    Module1.delete((void *)cpp_handle , (ulong)8);
                    }
                }
              }
            else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
              {
                if (queue)
                  {
                        unsafe { global::LcUWeakReferenceHandle *handle = (global::LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
                    if (handle != null)
                    {
                      // Zeroing the stored weak reference before ssz receives the handle means the
                      // wrapper no longer holds that handle afterwards.
                      NativeHandleImpl.SetWeakRef(this, 0L); NativeFunctions.ssz((global::LcUWeakReferenceHandle *)handle);
                    }

                        }
                  }
                else
                  {
                    // The direct path leaves weak-reference removal to CleanupAnyWeakRef.
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                  }
              }
          }
    // Runs on every path that gets this far, so even an unmatched ownership mode ends with a zero
    // handle.
    NativeHandleImpl.SetHandle(this, System.IntPtr.Zero); System.GC.KeepAlive(this); }

}

 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 protected LcOpAppUI(ref NativeHandleInit init) : base(ref init) {}
 [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public static NativeHandle InternalFactory(ref NativeHandleInit reserved) { LcOpAppUI wrapper = new LcOpAppUI(ref reserved); NativeHandleImpl.GetOwnership(wrapper); return wrapper; }
 public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }


 /// <summary>
 /// Returns null for a zero handleIn. Otherwise it records the pointer, the ownership mode and the
 /// parent, stored as Source, in the init block.
 /// </summary>
 [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
 public static unsafe LcOpAppUI InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent) {
    LcOpAppUI ret = null;
    unsafe
    {
        global::LcOpAppUI* ptrIn = (global::LcOpAppUI*)handleIn.ToPointer();
      if (ptrIn != null) {
        NativeHandleInit init;
        init.NativePtr = ptrIn;
        init.Ownership = ownership;
        init.Source = parent;
        ret = new LcOpAppUI(ref init);
        NativeHandleImpl.GetOwnership(ret);
      }
    }
    return ret;

  }

 	 /// <summary>
 	 /// The raw pointer is not tied to the wrapper's lifetime, so callers must keep the wrapper
 	 /// alive for as long as they use it.
 	 /// </summary>
 	 internal unsafe global::LcOpAppUI* GetNativePtr() {
      unsafe { global::LcOpAppUI* ret_swig_result = (global::LcOpAppUI*)NativeHandleImpl.GetHandle(this).ToPointer(); System.GC.KeepAlive(this);
    return ret_swig_result; }
}

  /// <summary>
  /// Static method that calls NativeFunctions.tih with no arguments and needs no LcOpAppUI instance
  /// or handle.
  /// </summary>
  public static void StatusBarReset() {
    unsafe { NativeFunctions.tih(); }
}
}
}
