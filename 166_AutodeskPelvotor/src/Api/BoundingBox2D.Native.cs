using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of BoundingBox2D that read its native record: the minimum point, then the maximum
  /// point, two doubles each.
  /// </summary>
  public partial class BoundingBox2D
  {
    unsafe Point2D GetMax()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double* val = (double*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return Point2D.InternalCreator((IntPtr)(val + 2), NativeHandleOwnership.eEXTERNAL, this);
    }

    Point2D GetCenter()
    {
      Point2D min = GetMin();
      Point2D max = GetMax();
      return Point2D.Create((min.X + max.X) / 2.0, (min.Y + max.Y) / 2.0);
    }

    Vector2D GetSize()
    {
      Point2D min = GetMin();
      Point2D max = GetMax();
      return Vector2D.Create(max.X - min.X, max.Y - min.Y);
    }
  }
}
