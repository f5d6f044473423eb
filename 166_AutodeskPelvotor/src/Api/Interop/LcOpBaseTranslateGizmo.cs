/*
 * Wraps a native translate-gizmo object as a subclass of the managed LcOpGizmo handle. Only
 * construction and pointer access are added: InternalFactory builds it from a NativeHandleInit,
 * and GetNativePtr casts the stored handle to the native translate-gizmo type. Cleanup and every
 * other behaviour are inherited from LcOpGizmo.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Api;

  public class LcOpBaseTranslateGizmo : Autodesk.Pelvotor.Api.Interop.LcOpGizmo
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpBaseTranslateGizmo(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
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
      Autodesk.Pelvotor.Api.Interop.LcOpBaseTranslateGizmo newMe = new Autodesk.Pelvotor.Api.Interop.LcOpBaseTranslateGizmo(ref reserved);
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
    internal unsafe global::LcOpBaseTranslateGizmo* GetNativePtr()
    {
      global::LcOpBaseTranslateGizmo* ret = (global::LcOpBaseTranslateGizmo*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
