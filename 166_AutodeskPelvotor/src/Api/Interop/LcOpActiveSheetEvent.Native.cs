/*
 * Reads a native active-sheet event's phase: StateEventGetPhase's number is cast unchecked to
 * LcOpActiveSheetEventPhase, whose only member is eAFTER_CHANGE.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>The active-sheet event's phase.</summary>
  public partial class LcOpActiveSheetEvent
  {
    public unsafe LcOpActiveSheetEventPhase GetPhase()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var phase = (LcOpActiveSheetEventPhase)NativeMethods.StateEventGetPhase(GetNativePtr());
      GC.KeepAlive(this);
      return phase;
    }
  }
}
