/*
 * Reads a model's orientation vectors from its native model. Each getter passes one direction to a
 * shared native query, and the result comes back as a unit vector that owns its native record.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The orientation vectors of a model (up, north, front, right) that no file holds.
  /// </summary>
  public partial class Model
  {
    private unsafe UnitVector3D Direction(NativeMethods.ModelDirection direction)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var vector = NativeMethods.ModelGetDirection((LcOaModel*)NativeHandleImpl.GetHandle(this).ToPointer(), direction);
      GC.KeepAlive(this);
      // eWRAPPER with no source: the returned vector owns its native record and belongs to no
      // parent or document.
      return UnitVector3D.InternalCreator((IntPtr)vector, NativeHandleOwnership.eWRAPPER, null);
    }

    private UnitVector3D GetUpVector() { return Direction(NativeMethods.ModelDirection.Up); }

    private UnitVector3D GetNorthVector() { return Direction(NativeMethods.ModelDirection.North); }

    private UnitVector3D GetFrontVector() { return Direction(NativeMethods.ModelDirection.Front); }

    private UnitVector3D GetRightVector() { return Direction(NativeMethods.ModelDirection.Right); }

    private unsafe bool GetHasRightVector()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // This asks whether a right direction is present rather than reading it.
      bool has = NativeMethods.ModelHasDirection((LcOaModel*)NativeHandleImpl.GetHandle(this).ToPointer(), NativeMethods.ModelDirection.Right);
      GC.KeepAlive(this);
      return has;
    }
  }
}
