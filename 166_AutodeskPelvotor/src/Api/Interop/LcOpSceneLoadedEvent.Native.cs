/*
 * Wraps the model that the scene-loaded event reports, using LcOpState.EventInitOf, so it is
 * eEXTERNAL with the event as source. A null native model gives null.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>The model the scene-loaded event tells of.</summary>
  public partial class LcOpSceneLoadedEvent
  {
    public unsafe LcOpModel GetModel()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var model = NativeMethods.SceneLoadedEventGetModel(GetNativePtr());
      GC.KeepAlive(this);
      if (model == null) return null;
      NativeHandleInit init = LcOpState.EventInitOf(model, this);
      return (LcOpModel)LcOpModel.InternalFactory(ref init);
    }
  }
}
