/*
 * Wraps a native view watcher, a kind of LcOpStateEvent, in a managed handle. It adds only
 * construction through InternalFactory, which uses the protected constructor, an IsReadOnly
 * override returning false, and GetNativePtr. GetNativePtr casts the stored handle to the native
 * view-watcher type. Event and cleanup behaviour come from the LcOpStateEvent base.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpViewWatcher : Autodesk.Pelvotor.Api.Interop.LcOpStateEvent
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpViewWatcher(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpViewWatcher newMe = new Autodesk.Pelvotor.Api.Interop.LcOpViewWatcher(ref reserved);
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
    /// Casts the stored handle without checking its type and keeps this reachable until the read is
    /// done.
    /// </summary>
    internal unsafe global::LcOpViewWatcher* GetNativePtr()
    {
      global::LcOpViewWatcher* ret = (global::LcOpViewWatcher*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
