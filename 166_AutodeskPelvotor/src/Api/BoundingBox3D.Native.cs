using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of BoundingBox3D that read or make its native record: the minimum point, then the
  /// maximum point, three doubles each.
  /// </summary>
  public partial class BoundingBox3D
  {
    /// <summary>
    /// The maximum point, copied out of the box like the minimum.
    /// </summary>
    unsafe Point3D GetMax()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double* val = (double*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return Point3D.InternalCreator((IntPtr)(val + 3), NativeHandleOwnership.eEXTERNAL, this);
    }

    Point3D GetCenter()
    {
      Point3D min = GetMin();
      return min + (GetMax() - min) * 0.5;
    }

    Vector3D GetSize()
    {
      return GetMax() - GetMin();
    }

    static unsafe BoundingBox3D CreateEmpty()
    {
      return InternalCreator((IntPtr)NativeMethods.LcLBox3f_NewEmpty(), NativeHandleOwnership.eWRAPPER, null);
    }
  }
}
