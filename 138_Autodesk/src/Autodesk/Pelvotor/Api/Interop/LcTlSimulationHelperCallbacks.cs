/*
 * Wraps a native helper-callbacks object in a managed handle: the factory builds the wrapper and
 * takes ownership of it, and GetNativePtr recovers the typed native pointer for interop calls.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcTlSimulationHelperCallbacks : NativeHandle
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlSimulationHelperCallbacks(ref NativeHandleInit init) : base(ref init)
    {
    }
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcTlSimulationHelperCallbacks wrapper = new LcTlSimulationHelperCallbacks(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override bool IsReadOnly
    {
      get
      {
        // Always reports false, so this wrapper is never treated as read-only.
        byte res = 0; return  res != 0;
      }
    }

    internal unsafe global::LcTlSimulationHelperCallbacks* GetNativePtr()
    {
      // KeepAlive holds the wrapper reachable until its handle has been read, so collection cannot
      // release the native object partway through this call.
      void* res = (void*)NativeHandleImpl.GetHandle(this); System.GC.KeepAlive(this);  global::LcTlSimulationHelperCallbacks* res2 = (global::LcTlSimulationHelperCallbacks*)res;
      return res2;
    }
  }
}
