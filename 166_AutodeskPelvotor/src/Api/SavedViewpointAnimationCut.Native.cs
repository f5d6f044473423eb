using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The delay of a saved viewpoint animation cut, read from and written to its native cut view;
  /// members that no file holds.
  /// </summary>
  public partial class SavedViewpointAnimationCut
  {
    private unsafe double GetDelay()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double delay = NativeMethods.CutViewGetDelay(GetNativePtr());
      GC.KeepAlive(this);
      return delay;
    }

    private unsafe void SetDelay(double delay)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.CutViewSetDelay(GetNativePtr(), delay);
      GC.KeepAlive(this);
    }
  }
}
