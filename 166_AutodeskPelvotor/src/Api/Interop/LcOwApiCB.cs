/*
 * Managed handle type for a native object of the same name. It has no native calls of its own:
 * only construction through InternalFactory, an IsReadOnly that is fixed to writable, and typed
 * access to the raw pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop {
  using System;
  using System.Runtime.InteropServices;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;


public class LcOwApiCB : NativeHandle {
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected LcOwApiCB(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// Hides the base factory so that construction through this entry point yields an LcOwApiCB.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOwApiCB(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}

  /// <summary>
  /// Returns the stored handle cast to the native type without calling RuntimeChecks, so the caller
  /// gets the pointer exactly as it is stored.
  /// </summary>
  unsafe internal global::LcOwApiCB *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
     return (global::LcOwApiCB *)native;
  }
}
}
