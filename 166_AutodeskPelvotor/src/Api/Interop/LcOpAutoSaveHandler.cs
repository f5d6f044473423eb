/*
 * Gives managed code a typed handle around a native auto-save handler object. Because the
 * constructor is protected, instances come from InternalFactory. The file adds no cleanup override
 * and no operations of its own, so release follows the base NativeHandle behaviour. GetNativePtr
 * is the way to reach the native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpAutoSaveHandler : Autodesk.Pelvotor.Api.NativeHandle
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpAutoSaveHandler(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpAutoSaveHandler newMe = new Autodesk.Pelvotor.Api.Interop.LcOpAutoSaveHandler(ref reserved);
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
    /// Casts the stored handle to the native handler type and keeps this reachable until the read
    /// is done.
    /// </summary>
    internal unsafe global::LcOpAutoSaveHandler* GetNativePtr()
    {
      global::LcOpAutoSaveHandler* ret = (global::LcOpAutoSaveHandler*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
