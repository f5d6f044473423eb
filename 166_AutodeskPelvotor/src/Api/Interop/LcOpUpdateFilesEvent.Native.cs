/*
 * Reads two facts from the native update-files event, its phase and whether any file was updated,
 * each through a checked native call on the wrapper's pointer.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>The update-files event's phase and whether any file was updated.</summary>
  public partial class LcOpUpdateFilesEvent
  {
    public unsafe LcOpUpdateFilesEventPhase GetPhase()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var phase = (LcOpUpdateFilesEventPhase)NativeMethods.StateEventGetPhase(GetNativePtr());
      // Keeps this wrapper alive until the native call returns, so its native event is not freed
      // mid-call.
      GC.KeepAlive(this);
      return phase;
    }

    public unsafe bool AnyFilesUpdated()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool updated = NativeMethods.UpdateFilesEventAnyFilesUpdated(GetNativePtr());
      GC.KeepAlive(this);
      return updated;
    }
  }
}
