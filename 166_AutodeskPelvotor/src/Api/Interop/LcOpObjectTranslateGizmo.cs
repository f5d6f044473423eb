/*
 * Declares managed wrappers for seven native gizmo objects, each one adding nothing beyond
 * construction, a writable flag and typed pointer access. Every class follows the same pattern. A
 * protected constructor forwards a NativeHandleInit to its base. A static InternalFactory builds
 * an instance and returns it as a NativeHandle. IsReadOnly always returns false. GetNativePtr
 * casts the stored handle to the matching native type. The classes differ only in their base:
 * object and section-plane gizmos derive from the translate, rotate or scale base wrappers, while
 * the axis translate gizmo derives directly from LcOpGizmo.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Object translate gizmo. It adds no behaviour to LcOpBaseTranslateGizmo beyond typed pointer
  /// access and a fixed writable state.
  /// </summary>
  public class LcOpObjectTranslateGizmo : LcOpBaseTranslateGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpObjectTranslateGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // The ownership read after construction is discarded. The factory only builds the wrapper
      // and upcasts it to NativeHandle.
      LcOpObjectTranslateGizmo ret = new LcOpObjectTranslateGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Fixed false, unlike wrappers whose read-only state depends on handle ownership. Callers
        // may always modify this gizmo.
        return false;
      }
    }

    internal unsafe
    global::LcOpObjectTranslateGizmo *
    GetNativePtr(
    ) {
      // GC.KeepAlive follows the handle read, so the wrapper stays reachable until the raw pointer
      // has been taken. Once the handle has been cleared, the cast pointer is null.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpObjectTranslateGizmo *)ptr;
    }
  }

  /// <summary>
  /// Object rotate gizmo, built on LcOpBaseRotateGizmo with the same construction, factory and
  /// pointer pattern as the translate gizmo.
  /// </summary>
  public class LcOpObjectRotateGizmo : LcOpBaseRotateGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpObjectRotateGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Like every factory in this file, this one returns the new wrapper typed as NativeHandle,
      // so callers cast it back if they need the concrete class.
      LcOpObjectRotateGizmo ret = new LcOpObjectRotateGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always writable, whatever the ownership of its handle.
        return false;
      }
    }

    internal unsafe
    global::LcOpObjectRotateGizmo *
    GetNativePtr(
    ) {
      // The returned pointer is typed for the rotate gizmo. Whether the handle really points at
      // one rests on how the wrapper was created.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpObjectRotateGizmo *)ptr;
    }
  }

  /// <summary>
  /// Object scale gizmo, the third object gizmo, derived from LcOpBaseScaleGizmo.
  /// </summary>
  public class LcOpObjectScaleGizmo : LcOpBaseScaleGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpObjectScaleGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Builds the wrapper directly from the caller's init. The factory itself does no validation.
      LcOpObjectScaleGizmo ret = new LcOpObjectScaleGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always reports writable.
        return false;
      }
    }

    internal unsafe
    global::LcOpObjectScaleGizmo *
    GetNativePtr(
    ) {
      // The handle is only cast to the scale gizmo type here, with no runtime checks first.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpObjectScaleGizmo *)ptr;
    }
  }

  /// <summary>
  /// Section-plane translate gizmo. It shares LcOpBaseTranslateGizmo with the object translate
  /// gizmo and differs only in the native type its pointer is cast to.
  /// </summary>
  public class LcOpSectionPlaneTranslateGizmo : LcOpBaseTranslateGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpSectionPlaneTranslateGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Same factory pattern: construct from the init, read ownership without using it, return as
      // NativeHandle.
      LcOpSectionPlaneTranslateGizmo ret = new LcOpSectionPlaneTranslateGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Writable regardless of ownership, as for every gizmo in this file.
        return false;
      }
    }

    internal unsafe
    global::LcOpSectionPlaneTranslateGizmo *
    GetNativePtr(
    ) {
      // Casts to the section-plane translate type. The pointer is null once the handle is zero.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpSectionPlaneTranslateGizmo *)ptr;
    }
  }

  /// <summary>
  /// Section-plane rotate gizmo, derived from LcOpBaseRotateGizmo alongside the object rotate
  /// gizmo.
  /// </summary>
  public class LcOpSectionPlaneRotateGizmo : LcOpBaseRotateGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpSectionPlaneRotateGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Builds the concrete wrapper and upcasts it. The unused GetOwnership read matches the other
      // factories.
      LcOpSectionPlaneRotateGizmo ret = new LcOpSectionPlaneRotateGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always false.
        return false;
      }
    }

    internal unsafe
    global::LcOpSectionPlaneRotateGizmo *
    GetNativePtr(
    ) {
      // The wrapper stays reachable until the handle has been read, then the pointer is returned
      // cast to the section-plane rotate type.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpSectionPlaneRotateGizmo *)ptr;
    }
  }

  /// <summary>
  /// Section-plane scale gizmo, derived from LcOpBaseScaleGizmo alongside the object scale gizmo.
  /// </summary>
  public class LcOpSectionPlaneScaleGizmo : LcOpBaseScaleGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpSectionPlaneScaleGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Constructs from the caller's init and returns the instance as a NativeHandle.
      LcOpSectionPlaneScaleGizmo ret = new LcOpSectionPlaneScaleGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always writable.
        return false;
      }
    }

    internal unsafe
    global::LcOpSectionPlaneScaleGizmo *
    GetNativePtr(
    ) {
      // Typed access to the section-plane scale gizmo pointer, which is null after the handle is
      // cleared.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpSectionPlaneScaleGizmo *)ptr;
    }
  }

  /// <summary>
  /// Axis translate gizmo. Unlike the other six, it derives directly from LcOpGizmo rather than
  /// from a translate, rotate or scale base.
  /// </summary>
  public class LcOpAxisTranslateGizmo : LcOpGizmo
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpAxisTranslateGizmo (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Same factory pattern as the other gizmos, going through the LcOpGizmo base constructor.
      LcOpAxisTranslateGizmo ret = new LcOpAxisTranslateGizmo(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always writable.
        return false;
      }
    }

    internal unsafe
    global::LcOpAxisTranslateGizmo *
    GetNativePtr(
    ) {
      // Casts the stored handle to the axis translate type after keeping the wrapper alive past
      // the read.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpAxisTranslateGizmo *)ptr;
    }
  }
}
