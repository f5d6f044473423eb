/*
 * Native-side members of four wrapper classes: ClipPlane, ClipPlaneSet, Viewpoint and
 * SavedViewpointAnimation. The ClipPlane statics pass raw plane pointers straight to NativeMethods
 * and make no handle checks. The instance members run NativeHandleImpl.RuntimeChecks, make the
 * native call with their own pointer, then call GC.KeepAlive so the wrapper is not collected while
 * that pointer is in use. Getters hand geometry back as eEXTERNAL wrappers whose source is this
 * object, so they view memory the native plane holds rather than copies. Getters pass true to
 * RuntimeChecks and setters pass false.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of ClipPlane that no file holds: the native plane calls its wrappers make by name,
  /// and the origin, normal, X axis, transform and plane it hands out.
  /// </summary>
  public partial class ClipPlane
  {
    /// <summary>
    /// These static forwarders take a raw LcOaClipPlane pointer and make no null, disposed or
    /// ownership checks of their own, so callers must hand in a live native plane.
    /// </summary>
    private static unsafe void DeleteNativeRef(LcOaClipPlane* plane) { NativeMethods.ClipPlaneDelete(plane); }
    private static unsafe void Release(LcOaClipPlane* plane, uint count) { NativeMethods.ClipPlaneRelease(plane, count); }
    private static unsafe void Reset(LcOaClipPlane* plane) { NativeMethods.ClipPlaneReset(plane); }
    /// <summary>
    /// There are two Initialize overloads: this one takes a normal and a distance, and the next
    /// takes an origin with up, front, normal and X-axis vectors. Both return the native call's
    /// bool unchanged.
    /// </summary>
    private static unsafe bool Initialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* normal, double distance)
    {
      return NativeMethods.ClipPlaneInitialize(plane, align, normal, distance);
    }
    private static unsafe bool Initialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* up, LcLUnitVec3f* front, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis)
    {
      return NativeMethods.ClipPlaneInitialize(plane, align, origin, up, front, normal, xAxis);
    }
    private static unsafe void AlignOrientation(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* up, LcLUnitVec3f* front)
    {
      NativeMethods.ClipPlaneAlignOrientation(plane, align, up, front);
    }
    private static unsafe void AlignPick(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis)
    {
      NativeMethods.ClipPlaneAlignPick(plane, align, origin, normal, xAxis);
    }
    private static unsafe void OaClipPlane_ApplyTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { NativeMethods.ClipPlaneApplyTransform(plane, transform); }
    private static unsafe void Translate(LcOaClipPlane* plane, LcLVec3f* offset) { NativeMethods.ClipPlaneTranslate(plane, offset); }
    private static unsafe void Move(LcOaClipPlane* plane, double distance) { NativeMethods.ClipPlaneMove(plane, distance); }
    private static unsafe void Copy(LcOaClipPlane* plane, LcOaClipPlane* from) { NativeMethods.ClipPlaneCopy(plane, from); }
    private static unsafe bool IsDefault(LcOaClipPlane* plane) { return NativeMethods.ClipPlaneIsDefault(plane); }
    private static unsafe bool GetEnabled(LcOaClipPlane* plane) { return NativeMethods.ClipPlaneGetEnabled(plane); }
    private static unsafe void SetEnabled(LcOaClipPlane* plane, bool enabled) { NativeMethods.ClipPlaneSetEnabled(plane, enabled); }
    private static unsafe LcOaClipPlane.State GetState(LcOaClipPlane* plane) { return NativeMethods.ClipPlaneGetState(plane); }
    private static unsafe void SetState(LcOaClipPlane* plane, LcOaClipPlane.State state) { NativeMethods.ClipPlaneSetState(plane, state); }
    private static unsafe void SetOrigin(LcOaClipPlane* plane, LcLPos3f* origin) { NativeMethods.ClipPlaneSetOrigin(plane, origin); }
    private static unsafe LcOaClipPlane.Alignment GetAlignment(LcOaClipPlane* plane) { return NativeMethods.ClipPlaneGetAlignment(plane); }
    private static unsafe void SetAlignment(LcOaClipPlane* plane, LcOaClipPlane.Alignment align) { NativeMethods.ClipPlaneSetAlignment(plane, align); }
    private static unsafe void SetTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { NativeMethods.ClipPlaneSetTransform(plane, transform); }
    private static unsafe void SetNormal(LcOaClipPlane* plane, LcLUnitVec3f* normal) { NativeMethods.ClipPlaneSetNormal(plane, normal); }
    private static unsafe double GetDistance(LcOaClipPlane* plane) { return NativeMethods.ClipPlaneGetDistance(plane); }

    /// <summary>
    /// The origin is not copied: the Point3D wraps the pointer the native call returns, marked
    /// eEXTERNAL so that wrapper does not free it, with this clip plane as its source.
    /// </summary>
    private unsafe Point3D GetOrigin()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPos3f* origin = NativeMethods.ClipPlaneGetOrigin(GetNativePtr());
      GC.KeepAlive(this);
      return Point3D.InternalCreator((IntPtr)origin, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// The normal comes back as a UnitVector3D view into the native plane, in the same way as the
    /// origin.
    /// </summary>
    private unsafe UnitVector3D GetNormal()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLUnitVec3f* normal = NativeMethods.ClipPlaneGetNormal(GetNativePtr());
      GC.KeepAlive(this);
      return UnitVector3D.InternalCreator((IntPtr)normal, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe UnitVector3D GetXAxis()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLUnitVec3f* xAxis = NativeMethods.ClipPlaneGetXAxis(GetNativePtr());
      GC.KeepAlive(this);
      return UnitVector3D.InternalCreator((IntPtr)xAxis, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// The transform is also a view, so it points at the plane's own transform record rather than
    /// at a copy.
    /// </summary>
    private unsafe Transform3D GetTransform()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLTransform3f* transform = NativeMethods.ClipPlaneGetTransform(GetNativePtr());
      GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// The clip plane's own plane (its normal, then its distance), owned by the clip plane.
    /// </summary>
    private unsafe Autodesk.Pelvotor.Api.Interop.LcLPlane3f GetPlane3f()
    {
      // The managed return type is named by its full namespace, while the unqualified LcLPlane3f
      // here is the type of the native pointer.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPlane3f* plane = NativeMethods.ClipPlaneGetPlane(GetNativePtr());
      GC.KeepAlive(this);
      return Autodesk.Pelvotor.Api.Interop.LcLPlane3f.InternalCreator((IntPtr)plane, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The box transform of a clip-plane set, a member of ClipPlaneSet that no file holds.
  /// </summary>
  public partial class ClipPlaneSet
  {
    private unsafe Transform3D GetBoxTransform()
    {
      // The box transform is returned as an eEXTERNAL view whose source is the set, with the same
      // order of check, call and KeepAlive as the clip-plane getters.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLTransform3f* transform = NativeMethods.ClipPlaneSetGetBoxTransform(GetNativePtr());
      GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// Members of Viewpoint that no file holds: wrapping a native viewpoint (null for a null pointer)
  /// and setting its clip planes.
  /// </summary>
  public partial class Viewpoint
  {
    public static unsafe Viewpoint InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A null native pointer gives null rather than a wrapper around nothing, so callers must
      // test the result.
      if (null == handleIn.ToPointer())
      {
        return null;
      }
      // The init record carries the pointer, its ownership and the parent for InternalFactory. The
      // cast throws InvalidCastException if the factory yields another type.
      var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
      return (Viewpoint)InternalFactory(ref init);
    }

    private unsafe void SetClipPlaneSet(ClipPlaneSet planes)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // A null or disposed set is refused before the native call, because the native call needs a
      // live pointer from it.
      if (null == planes)
      {
        throw new ArgumentNullException("value", "Argument 'value' is null");
      }
      if (planes.IsDisposed)
      {
        throw new ArgumentException("Argument 'value' has been Disposed", "value");
      }
      NativeMethods.AnonViewSetClipPlaneSet(GetNativePtr(), planes.GetNativePtr());
      // Both wrappers are kept alive, not only the viewpoint, because the native call holds both
      // pointers until it returns.
      GC.KeepAlive(planes);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The smoothing and looping of a saved-viewpoint animation, members that no file holds.
  /// </summary>
  public partial class SavedViewpointAnimation
  {
    /// <summary>
    /// Wraps a native saved-viewpoint animation, or gives null for a null pointer.
    /// </summary>
    public static new unsafe SavedViewpointAnimation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // The method is declared new, so it hides an inherited InternalCreator and returns the
      // derived type. A zero handle gives null.
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      // The init record's fields are set one by one, not through the constructor that Viewpoint
      // uses. Source takes the parent.
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (SavedViewpointAnimation)InternalFactory(ref init);
    }

    private unsafe SavedViewpointAnimationSmoothing GetSmoothing()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native smoothing value is an int cast straight to the enum, so the enum keeps the
      // native numbering. SetSmoothing casts it back the same way.
      int smoothing = NativeMethods.AnimViewGetSmoothing(GetNativePtr());
      GC.KeepAlive(this);
      return (SavedViewpointAnimationSmoothing)smoothing;
    }

    private unsafe void SetSmoothing(SavedViewpointAnimationSmoothing smoothing)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.AnimViewSetSmoothing(GetNativePtr(), (int)smoothing);
      GC.KeepAlive(this);
    }

    private unsafe bool GetLoops()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool loops = NativeMethods.AnimViewGetLoops(GetNativePtr());
      GC.KeepAlive(this);
      return loops;
    }

    private unsafe void SetLoops(bool loops)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.AnimViewSetLoops(GetNativePtr(), loops);
      GC.KeepAlive(this);
    }
  }
}
