/*
 * Reads the model-transform-changing event record through NativeMethods calls and lets a handler
 * allow or refuse the change. Each getter runs RuntimeChecks with true, copies the native answer
 * into a local, then calls GC.KeepAlive before returning. The transform and the model are wrapped
 * as eEXTERNAL with the event as parent. SetAllowChange is the one writer and passes false to
 * RuntimeChecks.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>The model-transform event's phase, the model moved and its new transform.</summary>
  public partial class LcOpModelTransformChangingEvent
  {
    public unsafe LcOpModelTransformChangingEventPhase GetPhase()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The phase comes from the shared StateEventGetPhase call and is cast to this event's phase
      // enum without a range check.
      var phase = (LcOpModelTransformChangingEventPhase)NativeMethods.StateEventGetPhase(GetNativePtr());
      GC.KeepAlive(this);
      return phase;
    }

    public unsafe Transform3D GetTransform()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var transform = NativeMethods.ModelTransformEventGetTransform(GetNativePtr());
      GC.KeepAlive(this);
      // The transform wrapper does not own the native transform; the event is its parent.
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe bool GetTransformReverses()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool reverses = NativeMethods.ModelTransformEventGetTransformReverses(GetNativePtr());
      GC.KeepAlive(this);
      return reverses;
    }

    public unsafe Units GetLinearUnits()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The raw units value is cast straight to Units with no check.
      var units = (Units)NativeMethods.ModelTransformEventGetLinearUnits(GetNativePtr());
      GC.KeepAlive(this);
      return units;
    }

    public unsafe Model GetModel()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var model = NativeMethods.ModelTransformEventGetModel(GetNativePtr());
      GC.KeepAlive(this);
      return Model.InternalCreator((IntPtr)model, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe bool GetSourceIsUI()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool sourceIsUI = NativeMethods.ModelTransformEventGetSourceIsUI(GetNativePtr());
      GC.KeepAlive(this);
      return sourceIsUI;
    }

    public unsafe void SetAllowChange(bool allow)
    {
      // The flag passed here is false, against true in every getter above.
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ModelTransformEventSetAllowChange(GetNativePtr(), allow);
      GC.KeepAlive(this);
    }
  }
}
