using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Point3D that read or make its native record: three doubles, X, Y and Z.
  /// </summary>
  public partial class Point3D
  {
    /// <summary>
    /// A new point at the origin.
    /// </summary>
    public Point3D() : this(ref NewRecord(0.0, 0.0, 0.0))
    {
    }

    private static unsafe ref NativeHandleInit NewRecord(double x, double y, double z)
    {
      var init = new NativeHandleInit[1];
      init[0].NativePtr = NativeMethods.Pos3fNew(x, y, z);
      init[0].Ownership = NativeHandleOwnership.eWRAPPER;
      return ref init[0];
    }

    private string ToStringImpl()
    {
      return string.Format(CultureInfo.CurrentCulture, "({0},{1},{2})", GetX(), GetY(), GetZ());
    }

    private unsafe double GetValue(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      if (index < 0 || index > 2)
        throw new ArgumentOutOfRangeException("index");
      double value = ((double*)NativeHandleImpl.GetHandle(this))[index];
      GC.KeepAlive(this);
      return value;
    }

    private double GetY()
    {
      return GetValue(1);
    }

    private double GetZ()
    {
      return GetValue(2);
    }

    internal static unsafe Point3D Create(double x, double y, double z)
    {
      return InternalCreator((IntPtr)NativeMethods.Pos3fNew(x, y, z), NativeHandleOwnership.eWRAPPER, null);
    }

    private static Point3D GetOrigin()
    {
      return Create(0.0, 0.0, 0.0);
    }

    /// <summary>
    /// The point moved by the vector.
    /// </summary>
    public Point3D Add(Vector3D vector)
    {
      if ((object)vector == null)
        throw new ArgumentNullException("vector");
      return Create(GetX() + vector.X, GetY() + vector.Y, GetZ() + vector.Z);
    }

    /// <summary>
    /// The vector from the other point to this one.
    /// </summary>
    public Vector3D Subtract(Point3D point)
    {
      if ((object)point == null)
        throw new ArgumentNullException("point");
      return Vector3D.Create(GetX() - point.X, GetY() - point.Y, GetZ() - point.Z);
    }

    /// <summary>
    /// The point moved back by the vector.
    /// </summary>
    public Point3D Subtract(Vector3D vector)
    {
      if ((object)vector == null)
        throw new ArgumentNullException("vector");
      return Create(GetX() - vector.X, GetY() - vector.Y, GetZ() - vector.Z);
    }
  }
}
