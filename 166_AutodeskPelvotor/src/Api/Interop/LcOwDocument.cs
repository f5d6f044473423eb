/*
 * Wraps a native document object and forwards three instance operations and one static operation
 * to NativeFunctions. Each instance method runs RuntimeChecks, reads this wrapper's raw handle,
 * and keeps the wrapper alive across the native call. DoMySetViewer also turns an LcOwViewer
 * argument into its native pointer. GetHomeView wraps the native result as a Viewpoint that
 * carries this document as its parent. SuspendOnIdle needs no instance and calls
 * NativeFunctions.thi directly.
 */
namespace Autodesk.Pelvotor.Api.Interop {
  using System;
  using System.Runtime.InteropServices;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;


[Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old, "LcOwDocument")]
public class LcOwDocument : LcOmWin32KernelEx {
  /// <summary>
  /// Returns true unconditionally; the handle's ownership is not consulted.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected override bool 
  InternalIsReadOnlyByOwnership() {
    return true;
  }


  /// <summary>
  /// Public, untyped counterpart of the internal GetNativePtr; both return the same stored handle.
  /// </summary>
  unsafe public void *
  NativePtr() {
    return (void *)GetNativePtr();
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOwDocument(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// Hides the base factory so that construction through this entry point yields an LcOwDocument.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOwDocument(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}

  unsafe internal global::LcOwDocument *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
     return (global::LcOwDocument *)native;
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoMySetViewer(LcOwViewer viewer) {
    NativeHandleImpl.RuntimeChecks (this);
    void* pDocument;
    // A disposed viewer is rejected with ArgumentException, but null is allowed and reaches
    // NativeFunctions.thn as a null pointer.
    if (null != (object)viewer && viewer.IsDisposed)
      throw new ArgumentException ("Argument 'viewer' has been Disposed", "viewer");
    global::LcOwViewer * viewer_;
    viewer_ = null;
    if (viewer != (NativeHandle)null)
    viewer_ = (global::LcOwViewer *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(viewer);
    
    pDocument = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thn (
        (global::LcOwDocument *)pDocument
        , 
        (global::LcOwViewer *)viewer_
      );
    
    // Keeps the viewer wrapper alive until thn returns, because only its raw pointer was handed
    // over.
    GC.KeepAlive(viewer);
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public Viewpoint 
  GetHomeView() {
    NativeHandleImpl.RuntimeChecks (this);
    void* m_pDoc;
    m_pDoc = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    // The pointer returned by thk is wrapped by Viewpoint.InternalCreator with eEXTERNAL ownership
    // and with this document passed as the parent source.
    return Viewpoint.InternalCreator ((System.IntPtr)(void*)NativeFunctions.thk (
        (global::LcOwDocument *)m_pDoc
      ), NativeHandleOwnership.eEXTERNAL, this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  public static void 
  SuspendOnIdle([MarshalAs(UnmanagedType.U1)] bool suspend) {
    // Static, so no handle is read and no RuntimeChecks run; the flag is forwarded to
    // NativeFunctions.thi as it is.
    NativeFunctions.thi (
      suspend
    );
    GC.KeepAlive(suspend);
  }
}
}
