/*
 * Wraps a native file-resolve callback object and lets it be registered or unregistered in three
 * roles: interactive, external and monitor. Each register or unregister method runs the same
 * steps. It first runs NativeHandleImpl.RuntimeChecks with false, then reads the handle and keeps
 * the wrapper alive past that read. Finally it passes the typed pointer to the matching native
 * function. Nothing on the managed side records which roles are registered, so every call goes
 * straight through to native code.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpSwigFileResolveCB : NativeHandle
  {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected
    LcOpSwigFileResolveCB (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base (ref init) {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle
    InternalFactory (ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
      // Builds the wrapper from the caller's init and upcasts it to NativeHandle. The ownership
      // read is discarded.
      LcOpSwigFileResolveCB ret = new LcOpSwigFileResolveCB(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret)
      ;
      return (global::Autodesk.Pelvotor.Api.NativeHandle)ret;
    }

    public override unsafe bool
    IsReadOnly {
      [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
      get {
        // Always writable, so the register and unregister calls are never refused on read-only
        // grounds here.
        return false;
      }
    }

    internal unsafe
    global::LcOpSwigFileResolveCB *
    GetNativePtr(
    ) {
      // Returns the handle cast to the callback type. The result is null once the handle is zero.
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)(this));
      return(global::LcOpSwigFileResolveCB *)ptr;
    }

    /// <summary>
    /// RuntimeChecks runs before the handle is read, so any failure it raises happens before the
    /// native registration.
    /// </summary>
    public unsafe void
    RegisterAsResolveInteractiveCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_RegisterAsResolveInteractiveCB((global::LcOpSwigFileResolveCB*)ptr);
      // Keeps the wrapper reachable until the native call returns, since that call is still using
      // the raw pointer.
      global::System.GC.KeepAlive((object)(this));
    }

    /// <summary>
    /// Passes the same handle as RegisterAsResolveInteractiveCB. Registering and unregistering are
    /// separate native calls with no managed bookkeeping between them.
    /// </summary>
    public unsafe void
    UnregisterAsResolveInteractiveCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_UnregisterAsResolveInteractiveCB((global::LcOpSwigFileResolveCB*)ptr);
      global::System.GC.KeepAlive((object)(this));
    }

    /// <summary>
    /// Registers the callback in the external role, independent of the interactive and monitor
    /// roles.
    /// </summary>
    public unsafe void
    RegisterAsResolveExternalCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_RegisterAsResolveExternalCB((global::LcOpSwigFileResolveCB*)ptr);
      global::System.GC.KeepAlive((object)(this));
    }

    /// <summary>
    /// Reverses RegisterAsResolveExternalCB for this handle, using the same check, handle read and
    /// keep-alive sequence.
    /// </summary>
    public unsafe void
    UnregisterAsResolveExternalCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_UnregisterAsResolveExternalCB((global::LcOpSwigFileResolveCB*)ptr);
      global::System.GC.KeepAlive((object)(this));
    }

    /// <summary>
    /// Registers the callback in the monitor role.
    /// </summary>
    public unsafe void
    RegisterAsResolveMonitorCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_RegisterAsResolveMonitorCB((global::LcOpSwigFileResolveCB*)ptr);
      global::System.GC.KeepAlive((object)(this));
    }

    /// <summary>
    /// Reverses RegisterAsResolveMonitorCB for this handle.
    /// </summary>
    public unsafe void
    UnregisterAsResolveMonitorCB() {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* ptr = (void*)(global::System.IntPtr)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      global::System.GC.KeepAlive((object)this);
      NativeFunctions.LcOpSwigFileResolveCB_UnregisterAsResolveMonitorCB((global::LcOpSwigFileResolveCB*)ptr);
      global::System.GC.KeepAlive((object)(this));
    }
  }
}
