/*
 * Wraps a native publish event in a managed handle derived from the file event wrapper.
 * InternalFactory builds one from a NativeHandleInit passed by reference, and the protected
 * constructor hands it straight to LcOpKernelFileEvent, so storage and cleanup come from the base
 * class.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop {
/// <summary>This type is derived from <see cref="LcOpKernelFileEvent"/>.</summary>
public class LcOpKernelPublishEvent : LcOpKernelFileEvent {
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected LcOpKernelPublishEvent(ref NativeHandleInit init)
        : base(ref init) {
  }



  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle result = new LcOpKernelPublishEvent(ref reserved);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  /// <summary>
  /// Reports writable whatever the ownership, unlike handles whose read-only state follows
  /// ownership.
  /// </summary>
  public override bool IsReadOnly {
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    get {
      return false;
    }
  }

  //These methods are for internal API only
  internal unsafe global::LcOpKernelPublishEvent* GetNativePtr()
  {
    IntPtr result = NativeHandleImpl.GetHandle(this);
    // The wrapper stays reachable until its handle has been read and converted.
    GC.KeepAlive(this);
    return (global::LcOpKernelPublishEvent*)result.ToPointer();
  }
}
}
