/*
 * Wraps a native viewer object in a managed handle and exposes one native call, which forwards a
 * boolean flag. That call runs NativeHandleImpl.RuntimeChecks, reads the raw handle with
 * NativeHandleImpl.GetHandle, keeps the wrapper alive, and then calls NativeFunctions. LcOwViewer
 * derives from this class and inherits SetFullScreen from it.
 */
namespace Autodesk.Pelvotor.Api.Interop {
  using System;
  using System.Runtime.InteropServices;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;


[Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old, "LcOmViewer")]
public class LcOmViewer : LcOmWin32KernelViewerEx {

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOmViewer(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// static new hides the base factory, so a factory called through this type builds a wrapper of
  /// this exact type from the init record; the result of the ownership query is not used.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOmViewer(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  /// <summary>
  /// Always reports the wrapper as writable, whatever ownership the handle has.
  /// </summary>
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}

  unsafe internal global::LcOmViewer *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          // Keeps the wrapper reachable until the handle has been read, so finalization cannot
          // release the native viewer while the raw pointer is still in use.
          GC.KeepAlive(this);
     return (global::LcOmViewer *)native;
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  SetFullScreen([MarshalAs(UnmanagedType.U1)] bool b) {
    // The checks run before the handle is read, and the flag then goes to NativeFunctions.tid
    // unchanged.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.tid (
        (global::LcOmViewer *)native
        , 
        b
      );
    
    GC.KeepAlive(b);
    GC.KeepAlive(this);
  }
}
}
