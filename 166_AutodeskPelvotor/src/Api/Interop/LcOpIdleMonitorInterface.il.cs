/*
 * Wraps a native idle-monitor interface. GetImpl turns the native instance into a wrapper, while
 * StartBusy, EndBusy and ActionDone are static pass-throughs to the native statics.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcOpIdleMonitorInterface : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpIdleMonitorInterface(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpIdleMonitorInterface wrapper = new LcOpIdleMonitorInterface(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpIdleMonitorInterface* GetNativePtr()
    {
      // KeepAlive follows the handle read so the wrapper stays reachable until then.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpIdleMonitorInterface*) nativeThis;
    }

    public static unsafe LcOpIdleMonitorInterface GetImpl()
    {
      // Wraps the pointer from the native GetImpl with eEXTERNAL ownership and no parent.
      return InternalCreator(new IntPtr(global::LcOpIdleMonitorInterface.GetImpl()),
          NativeHandleOwnership.eEXTERNAL, null);
    }

    /// <summary>
    /// Calls the native static directly: no handle is read, no RuntimeChecks run, and no wrapper
    /// instance is needed.
    /// </summary>
    public static void StartBusy()
    {
      global::LcOpIdleMonitorInterface.StartBusy();
    }

    /// <summary>
    /// Same direct static forwarding as StartBusy, with no handle or checks.
    /// </summary>
    public static void EndBusy()
    {
      global::LcOpIdleMonitorInterface.EndBusy();
    }

    /// <summary>
    /// Forwarded straight to the native static, with no handle or checks.
    /// </summary>
    public static void ActionDone()
    {
      global::LcOpIdleMonitorInterface.ActionDone();
    }
  }
}
