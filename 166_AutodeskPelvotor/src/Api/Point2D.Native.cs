using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Point2D that read or make its native record: two doubles, X and Y.
  /// </summary>
  public partial class Point2D
  {
    private string ToStringImpl()
    {
      return string.Format(CultureInfo.CurrentCulture, "({0},{1})", GetX(), GetY());
    }

    private unsafe double GetValue(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      if (index < 0 || index > 1)
        throw new ArgumentOutOfRangeException("index");
      double value = ((double*)NativeHandleImpl.GetHandle(this))[index];
      GC.KeepAlive(this);
      return value;
    }

    private double GetY()
    {
      return GetValue(1);
    }

    internal static unsafe Point2D Create(double x, double y)
    {
      return InternalCreator((IntPtr)NativeMethods.Pos2fNew(x, y), NativeHandleOwnership.eWRAPPER, null);
    }

    private static Point2D GetOrigin()
    {
      return Create(0.0, 0.0);
    }

    /// <summary>
    /// The point moved by the vector.
    /// </summary>
    public Point2D Add(Vector2D vector)
    {
      if ((object)vector == null)
        throw new ArgumentNullException("vector");
      return Create(GetX() + vector.X, GetY() + vector.Y);
    }
  }
}
