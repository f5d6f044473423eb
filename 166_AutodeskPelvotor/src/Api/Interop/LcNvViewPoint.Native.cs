/*
 * Forwards a native viewpoint's camera, speeds, focal distance, render style, world up vector,
 * lighting, tool and viewer to NativeMethods, plus the viewer's avatar and camera mode and the
 * state's conversion of a viewpoint to and from camera JSON. Each member runs RuntimeChecks, makes
 * one native call and then calls GC.KeepAlive on the wrappers it used, so none is collected
 * mid-call. Native objects come back as wrappers marked eEXTERNAL with the object that gave them
 * as parent, and enums cross as plain casts between the managed and native types.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The parts of a native viewpoint that Viewpoint reads and edits, members of LcNvViewPoint that no
  /// file holds: the camera, speeds, focal distance, render style, world up vector, lighting, tool
  /// and viewer.
  /// </summary>
  public partial class LcNvViewPoint
  {
    /// <summary>
    /// The camera wrapper has this viewpoint as parent; its position and rotation in turn have the
    /// camera as parent.
    /// </summary>
    public unsafe LcNvCamera GetCamera()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcNvCamera* camera = NativeMethods.ViewPointGetCamera(GetNativePtr());
      GC.KeepAlive(this);
      return LcNvCamera.InternalCreator((IntPtr)camera, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe double GetLinearSpeed()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double speed = NativeMethods.ViewPointGetLinearSpeed(GetNativePtr());
      GC.KeepAlive(this);
      return speed;
    }

    /// <summary>
    /// Setters pass false to RuntimeChecks and getters true; the speed is passed unchecked.
    /// </summary>
    public unsafe void SetLinearSpeed(double speed)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetLinearSpeed(GetNativePtr(), speed);
      GC.KeepAlive(this);
    }

    public unsafe double GetAngularSpeed()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double speed = NativeMethods.ViewPointGetAngularSpeed(GetNativePtr());
      GC.KeepAlive(this);
      return speed;
    }

    public unsafe void SetAngularSpeed(double speed)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetAngularSpeed(GetNativePtr(), speed);
      GC.KeepAlive(this);
    }

    public unsafe double GetFocalDistance()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double distance = NativeMethods.ViewPointGetFocalDistance(GetNativePtr());
      GC.KeepAlive(this);
      return distance;
    }

    public unsafe void SetFocalDistance(double distance)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetFocalDistance(GetNativePtr(), distance);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The native value is cast with no range check, so a native style with no matching member
    /// still comes back as its number.
    /// </summary>
    public unsafe ViewpointRenderStyle GetRenderStyle()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var style = NativeMethods.ViewPointGetRenderStyle(GetNativePtr());
      GC.KeepAlive(this);
      return (ViewpointRenderStyle)style;
    }

    public unsafe void SetRenderStyle(ViewpointRenderStyle style)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetRenderStyle(GetNativePtr(), (global::LcNvViewPoint.RenderStyle)style);
      GC.KeepAlive(this);
    }

    public unsafe UnitVector3D GetWorldUpVector()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLUnitVec3f* up = NativeMethods.ViewPointGetWorldUpVector(GetNativePtr());
      GC.KeepAlive(this);
      return UnitVector3D.InternalCreator((IntPtr)up, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// The cast makes the null test go through NativeHandle's equality rather than any that
    /// UnitVector3D may declare.
    /// </summary>
    public unsafe void SetWorldUpVector(UnitVector3D up)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == (NativeHandle)up)
      {
        throw new ArgumentNullException("up", "Argument 'up' is null");
      }
      if (up.IsDisposed)
      {
        throw new ArgumentException("Argument 'up' has been Disposed", "up");
      }
      NativeMethods.ViewPointSetWorldUpVector(GetNativePtr(), (global::LcLUnitVec3f*)NativeHandleImpl.GetHandle(up));
      GC.KeepAlive(up);
      GC.KeepAlive(this);
    }

    public unsafe ViewpointLighting GetLighting()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var lighting = NativeMethods.ViewPointGetLighting(GetNativePtr());
      GC.KeepAlive(this);
      return (ViewpointLighting)lighting;
    }

    public unsafe void SetLighting(ViewpointLighting lighting)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetLighting(GetNativePtr(), (global::LcNvViewPoint.Lighting)lighting);
      GC.KeepAlive(this);
    }

    public unsafe Tool GetTool()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var tool = NativeMethods.ViewPointGetTool(GetNativePtr());
      GC.KeepAlive(this);
      return (Tool)tool;
    }

    public unsafe void SetTool(Tool tool)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewPointSetTool(GetNativePtr(), (global::LcNvTool.Tool)tool);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads through the viewpoint with RuntimeChecks(this, true); EditViewer below makes the other
    /// native call and passes false.
    /// </summary>
    public unsafe LcNvViewer GetViewer()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcNvViewer* viewer = NativeMethods.ViewPointGetViewer(GetNativePtr());
      GC.KeepAlive(this);
      return LcNvViewer.InternalCreator((IntPtr)viewer, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe LcNvViewer EditViewer()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcNvViewer* viewer = NativeMethods.ViewPointEditViewer(GetNativePtr());
      GC.KeepAlive(this);
      return LcNvViewer.InternalCreator((IntPtr)viewer, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Hands the box's native handle to ViewPointViewAll; null and disposed boxes are refused
    /// first.
    /// </summary>
    public unsafe void ViewAll(BoundingBox3D box)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == box)
      {
        throw new ArgumentNullException("box", "Argument 'box' is null");
      }
      if (box.IsDisposed)
      {
        throw new ArgumentException("Argument 'box' has been Disposed", "box");
      }
      NativeMethods.ViewPointViewAll(GetNativePtr(), (global::LcLBox3f*)NativeHandleImpl.GetHandle(box));
      GC.KeepAlive(box);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The avatar and camera mode of a viewpoint's viewer part, members of LcNvViewer that no file holds.
  /// </summary>
  public partial class LcNvViewer
  {
    /// <summary>
    /// A null native string gives an empty string rather than null; otherwise the text is copied up
    /// to its first null character.
    /// </summary>
    public unsafe string GetAvatar()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* avatar = NativeMethods.ViewerGetAvatar(GetNativePtr());
      GC.KeepAlive(this);
      return null == avatar ? string.Empty : new string(avatar);
    }

    /// <summary>
    /// The fixed block pins the string only for the call; a null string becomes a null pointer, and
    /// the native side must not keep the pointer after it returns.
    /// </summary>
    public unsafe void SetAvatar(string avatar)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      fixed (char* text = avatar)
      {
        NativeMethods.ViewerSetAvatar(GetNativePtr(), text);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The native int is cast straight to CameraMode, so its numbering must match the native modes.
    /// </summary>
    public unsafe CameraMode GetCameraMode()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int mode = NativeMethods.ViewerGetCameraMode(GetNativePtr());
      GC.KeepAlive(this);
      return (CameraMode)mode;
    }

    public unsafe void SetCameraMode(CameraMode mode)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.ViewerSetCameraMode(GetNativePtr(), (int)mode);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// A viewpoint read from and written as the common camera JSON, members of LcOpState that no file holds.
  /// </summary>
  public partial class LcOpState
  {
    /// <summary>
    /// viewPoint has no null check: GetNativePtr is called on it, so null throws
    /// NullReferenceException.
    /// </summary>
    public unsafe bool SetViewpointFromJsonAutodeskCommonCamera(string cameraJson, LcNvViewPoint viewPoint)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool ok;
      // cameraJson is pinned only while the native call reads it; a null string passes a null
      // pointer.
      fixed (char* json = cameraJson)
      {
        ok = NativeMethods.StateSetViewpointFromJson(GetNativePtr(), json, viewPoint.GetNativePtr());
      }
      GC.KeepAlive(viewPoint);
      GC.KeepAlive(this);
      return ok;
    }

    /// <summary>
    /// A null native result gives a null string, where GetAvatar gives an empty one; viewPoint is
    /// not null-checked here either.
    /// </summary>
    public unsafe void GetViewpointAsJsonAutodeskCommonCamera(LcNvViewPoint viewPoint, out string cameraJson)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* json = NativeMethods.StateGetViewpointAsJson(GetNativePtr(), viewPoint.GetNativePtr());
      GC.KeepAlive(viewPoint);
      GC.KeepAlive(this);
      cameraJson = null == json ? null : new string(json);
    }
  }
}
