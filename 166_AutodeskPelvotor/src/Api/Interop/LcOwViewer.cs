/*
 * Extends the LcOmViewer wrapper with seven methods, each forwarding to its own NativeFunctions
 * entry point. Five of them pass only the viewer pointer; DoKeyDown and DoKeyUp also pass three
 * unsigned values. All seven follow one order: RuntimeChecks on this wrapper, read the raw handle,
 * GC.KeepAlive so the wrapper outlives the read, make the native call, then keep the wrapper alive
 * again until the call returns. No state is held on the managed side. Instances of this type are
 * the arguments that LcOwDocument.DoMySetViewer and the viewer pointer vector accept.
 */
namespace Autodesk.Pelvotor.Api.Interop {
  using System;
  using System.Runtime.InteropServices;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;


[Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old, "LcOwViewer")]
public class LcOwViewer : LcOmViewer {

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOwViewer(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// static new hides LcOmViewer.InternalFactory, so a factory called through this type builds an
  /// LcOwViewer rather than its base.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOwViewer(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  /// <summary>
  /// Like LcOmViewer, always reports the viewer as writable.
  /// </summary>
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}

  /// <summary>
  /// The new modifier hides the base GetNativePtr and returns the same stored handle typed as the
  /// derived native viewer; code holding an LcOmViewer reference still gets the base-typed pointer.
  /// </summary>
  unsafe internal new global::LcOwViewer *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
     return (global::LcOwViewer *)native;
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoMyCreate() {
    // RuntimeChecks runs before the handle is read, the same order every method in this class
    // keeps.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.tia (
        (global::LcOwViewer *)native
      );
    
    // This second KeepAlive holds the wrapper until tia has returned, so finalization cannot
    // release the native viewer during the call.
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoMyAttach() {
    // Forwards to thz with the same checks and lifetime handling as DoMyCreate; nothing else is
    // passed.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thz (
        (global::LcOwViewer *)native
      );
    
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoMyOnSize() {
    // Takes no size values; only the viewer pointer reaches thy.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thy (
        (global::LcOwViewer *)native
      );
    
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoMySetFocus() {
    // No target is passed; thx receives only this viewer's pointer.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thx (
        (global::LcOwViewer *)native
      );
    
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoKeyDown(uint nChar, uint nRepCnt, uint nFlags) {
    NativeHandleImpl.RuntimeChecks (this);
    void* reserved_;
    {}
    reserved_ = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thw (
        (global::LcOwViewer *)reserved_
        , 
        nChar
        , 
        nRepCnt
        , 
        nFlags
      );
    
    GC.KeepAlive(nChar);
    GC.KeepAlive(nRepCnt);
    GC.KeepAlive(nFlags);
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoKeyUp(uint nChar, uint nRepCnt, uint nFlags) {
    NativeHandleImpl.RuntimeChecks (this);
    void* reserved_;
    {}
    reserved_ = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thv (
        (global::LcOwViewer *)reserved_
        , 
        nChar
        , 
        nRepCnt
        , 
        nFlags
      );
    
    GC.KeepAlive(nChar);
    GC.KeepAlive(nRepCnt);
    GC.KeepAlive(nFlags);
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Old)]
  unsafe public void 
  DoSetCursor() {
    // Passes only the viewer pointer to thu; no value crosses over from managed code.
    NativeHandleImpl.RuntimeChecks (this);
    void* reserved_;
    {}
    reserved_ = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      NativeFunctions.thu (
        (global::LcOwViewer *)reserved_
      );
    
    GC.KeepAlive(this);
  }
  }
}
