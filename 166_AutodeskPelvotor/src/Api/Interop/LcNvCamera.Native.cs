/*
 * Reads and writes a native camera's position, rotation and six scalar values through
 * NativeMethods. The scalars share one get path and one set path keyed by a small index, and the
 * position and rotation come back as wrappers marked eEXTERNAL with the camera as their parent.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The camera values that Viewpoint reads and edits, members of LcNvCamera that no file holds: the
  /// position and rotation, and the aspect ratio, height field, near and far planes and offset
  /// factors, each one of the native camera's values.
  /// </summary>
  public partial class LcNvCamera
  {
    /// <summary>
    /// Index passed to CameraGetValue and CameraSetValue; the six values run 0 to 5 and must keep
    /// the native side's numbering.
    /// </summary>
    private const int AspectRatioValue = 0;
    private const int HeightFieldValue = 1;
    private const int NearValue = 2;
    private const int FarValue = 3;
    private const int UpOffsetFactorValue = 4;
    private const int RightOffsetFactorValue = 5;

    public unsafe Point3D GetPosition()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLPos3f* position = NativeMethods.CameraGetPosition(GetNativePtr());
      // Keeps the wrapper reachable until the native call has returned, so it cannot be collected
      // while its pointer is in use.
      GC.KeepAlive(this);
      return Point3D.InternalCreator((IntPtr)position, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Setters pass false to RuntimeChecks where getters pass true.
    /// </summary>
    public unsafe void SetPosition(Point3D position)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Null is tested before disposal, so null raises ArgumentNullException and a disposed point
      // raises ArgumentException.
      if (null == position)
      {
        throw new ArgumentNullException("position", "Argument 'position' is null");
      }
      if (position.IsDisposed)
      {
        throw new ArgumentException("Argument 'position' has been Disposed", "position");
      }
      NativeMethods.CameraSetPosition(GetNativePtr(), (global::LcLPos3f*)NativeHandleImpl.GetHandle(position));
      // Keeps the argument alive too, since only its raw handle reached the native call.
      GC.KeepAlive(position);
      GC.KeepAlive(this);
    }

    public unsafe Rotation3D GetRotation()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLRotation3f* rotation = NativeMethods.CameraGetRotation(GetNativePtr());
      GC.KeepAlive(this);
      return Rotation3D.InternalCreator((IntPtr)rotation, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe void SetRotation(Rotation3D rotation)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == rotation)
      {
        throw new ArgumentNullException("rotation", "Argument 'rotation' is null");
      }
      if (rotation.IsDisposed)
      {
        throw new ArgumentException("Argument 'rotation' has been Disposed", "rotation");
      }
      NativeMethods.CameraSetRotation(GetNativePtr(), (global::LcLRotation3f*)NativeHandleImpl.GetHandle(rotation));
      GC.KeepAlive(rotation);
      GC.KeepAlive(this);
    }

    public double GetAspectRatio() { return ReadValue(AspectRatioValue); }
    public void SetAspectRatio(double value) { WriteValue(AspectRatioValue, value); }
    public double GetHeightField() { return ReadValue(HeightFieldValue); }
    public void SetHeightField(double value) { WriteValue(HeightFieldValue, value); }
    public double GetNear() { return ReadValue(NearValue); }
    public void SetNear(double value) { WriteValue(NearValue, value); }
    public double GetFar() { return ReadValue(FarValue); }
    public void SetFar(double value) { WriteValue(FarValue, value); }
    public double GetUpOffsetFactor() { return ReadValue(UpOffsetFactorValue); }
    public void SetUpOffsetFactor(double value) { WriteValue(UpOffsetFactorValue, value); }
    public double GetRightOffsetFactor() { return ReadValue(RightOffsetFactorValue); }
    public void SetRightOffsetFactor(double value) { WriteValue(RightOffsetFactorValue, value); }

    /// <summary>
    /// Shared by every scalar getter: for example GetNear calls ReadValue(2), which returns
    /// CameraGetValue(pointer, 2).
    /// </summary>
    private unsafe double ReadValue(int part)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double value = NativeMethods.CameraGetValue(GetNativePtr(), part);
      GC.KeepAlive(this);
      return value;
    }

    /// <summary>
    /// The value goes to the native side unchecked; no range is enforced here, so a negative near
    /// plane is passed as given.
    /// </summary>
    private unsafe void WriteValue(int part, double value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.CameraSetValue(GetNativePtr(), part, value);
      GC.KeepAlive(this);
    }
  }
}
