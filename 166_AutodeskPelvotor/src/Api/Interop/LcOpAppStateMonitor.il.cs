/*
 * Wraps a native app-state monitor in a managed NativeHandle. The static GetImpl turns the native
 * instance pointer into a wrapper, and GetNativePtr turns a wrapper back into the typed native
 * pointer for interop calls.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcOpAppStateMonitor : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpAppStateMonitor(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The wrapper is built from the init data first, then NativeHandleImpl takes ownership of it
      // before it is returned.
      LcOpAppStateMonitor wrapper = new LcOpAppStateMonitor(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpAppStateMonitor* GetNativePtr()
    {
      // The raw handle is read before the KeepAlive, so the wrapper stays reachable until the
      // pointer has been taken.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpAppStateMonitor*) nativeThis;
    }

    public static unsafe LcOpAppStateMonitor GetImpl()
    {
      // The pointer from the native GetImpl is wrapped with eEXTERNAL ownership and no parent
      // handle.
      return InternalCreator(new IntPtr(global::LcOpAppStateMonitor.GetImpl()), NativeHandleOwnership.eEXTERNAL, null);
    }
  }
}
