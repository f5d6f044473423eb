/*
 * Wraps a native scale-gizmo object as a subclass of the managed LcOpGizmo handle. It adds only
 * construction and pointer access: InternalFactory builds it from a NativeHandleInit, and
 * GetNativePtr casts the stored handle to the native scale-gizmo type. Cleanup and every other
 * behaviour come from LcOpGizmo.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpBaseScaleGizmo : Autodesk.Pelvotor.Api.Interop.LcOpGizmo
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBaseScaleGizmo(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    /// <summary>
    /// Builds the wrapper through the protected constructor and returns it typed as the base
    /// NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpBaseScaleGizmo newMe = new Autodesk.Pelvotor.Api.Interop.LcOpBaseScaleGizmo(ref reserved);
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
    /// <summary>
    /// The cast assumes the stored handle points at this native type; no check is made here.
    /// </summary>
    internal unsafe global::LcOpBaseScaleGizmo* GetNativePtr()
    {
      global::LcOpBaseScaleGizmo* ret = (global::LcOpBaseScaleGizmo*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
