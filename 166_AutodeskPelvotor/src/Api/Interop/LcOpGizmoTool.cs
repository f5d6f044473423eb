/*
 * Wraps a native gizmo tool, a kind of input handler, and lets managed code reset or fetch its
 * gizmos. Each operation runs RuntimeChecks, reads the native pointer and makes one Lowlevel call.
 * The two gizmo getters wrap the returned native pointers through LcOpGizmo.InternalCreator as
 * eEXTERNAL with the tool as source, so the gizmo wrappers are not marked as owning them.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpGizmoTool : Autodesk.Pelvotor.Api.Interop.LcOpInputHandler
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpGizmoTool(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpGizmoTool newMe = new Autodesk.Pelvotor.Api.Interop.LcOpGizmoTool(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
    internal unsafe global::LcOpGizmoTool* GetNativePtr()
    {
      global::LcOpGizmoTool* ret = (global::LcOpGizmoTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// Runs the write-side checks (false) and returns the native result unchanged, marshalled as a
    /// one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool ResetActiveGizmo()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpGizmoTool* compatSafeData = (global::LcOpGizmoTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      bool ret = Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpGizmoToolIResetActiveGizmo(compatSafeData);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// type is converted to the native GizmoType by numeric value, so the managed and native enums
    /// must keep matching values for the cast to select the intended gizmo.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcOpGizmo GetGizmo(Autodesk.Pelvotor.Api.Interop.LcOpKernelToolGizmoType type)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpGizmoTool* compatSafeData = (global::LcOpGizmoTool*)
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      global::LcOpGizmo* pRet = Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpGizmoToolSIGetGizmo(compatSafeData, (global::LcOpKernelTool.GizmoType)type);
      // This only keeps the enum value reachable; the conversion and the native call have already
      // happened.
      System.GC.KeepAlive(type);
      return Autodesk.Pelvotor.Api.Interop.LcOpGizmo.InternalCreator(new System.IntPtr(pRet), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Fetches whichever gizmo the native tool reports as active and wraps it the same way as
    /// GetGizmo.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.Interop.LcOpGizmo GetActiveGizmo()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpGizmoTool* compatSafeData = (global::LcOpGizmoTool*)
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return Autodesk.Pelvotor.Api.Interop.LcOpGizmo.InternalCreator(new System.IntPtr(Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpGizmoToolIGetActiveGizmo(compatSafeData)), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
