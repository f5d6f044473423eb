/*
 * Holds a direction as three doubles in native memory, scaled to length one when it is built, so
 * reads give a unit vector or the zero vector. GetIndexedValue checks the handle and reads the
 * native block as a double array. The static functions that take LcLUnitVec3f pointers work on
 * that same three-double layout: they copy, compare, test for zero, take dot products and angles,
 * and hash. Arithmetic goes to Vector3D, because the result need not have length one.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of UnitVector3D that read or make its native record: three doubles of a vector of
  /// length one, or of the zero vector.
  /// </summary>
  public partial class UnitVector3D
  {
    /// <summary>
    /// The direction of (x, y, z), scaled to length one; the zero vector stays zero.
    /// </summary>
    public UnitVector3D(double x, double y, double z) : this(ref NewRecord(x, y, z))
    {
    }

    private static unsafe ref NativeHandleInit NewRecord(double x, double y, double z)
    {
      // Dividing each component by the Euclidean length gives length one: (3, 0, 4) has length 5
      // and becomes (0.6, 0, 0.8).
      double length = Math.Sqrt(x * x + y * y + z * z);
      // The zero vector is left as it is; dividing by a zero length would turn every component
      // into NaN.
      if (length != 0.0)
      {
        x /= length;
        y /= length;
        z /= length;
      }
      // A one-element array lets a ref to its element be returned to the constructor, because the
      // element lives on the heap and not in this method's frame.
      var init = new NativeHandleInit[1];
      init[0].NativePtr = NativeMethods.Allocate3(x, y, z);
      init[0].Ownership = NativeHandleOwnership.eWRAPPER;
      return ref init[0];
    }

    private string ToStringImpl()
    {
      return string.Format(CultureInfo.CurrentCulture, "({0},{1},{2})", GetX(), GetY(), GetZ());
    }

    internal unsafe double GetIndexedValue(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      if (index < 0 || index > 2)
        throw new ArgumentOutOfRangeException("index");
      // The handle points at the doubles in X, Y, Z order, so index 1 reads Y. KeepAlive below
      // keeps this wrapper reachable until the raw read is done.
      double value = ((double*)NativeHandleImpl.GetHandle(this))[index];
      GC.KeepAlive(this);
      return value;
    }

    private double GetY()
    {
      return GetIndexedValue(1);
    }

    private double GetZ()
    {
      return GetIndexedValue(2);
    }

    /// <summary>
    /// The result is a general Vector3D, because adding to or scaling a unit vector usually changes
    /// its length.
    /// </summary>
    public Vector3D Add(double value)
    {
      return ToVector3D().Add(value);
    }

    public Vector3D Add(Vector3D vector)
    {
      return ToVector3D().Add(vector);
    }

    public Vector3D Subtract(double value)
    {
      return ToVector3D().Subtract(value);
    }

    public Vector3D Subtract(Vector3D vector)
    {
      return ToVector3D().Subtract(vector);
    }

    public Vector3D Multiply(double value)
    {
      return ToVector3D().Multiply(value);
    }

    public Vector3D Divide(double value)
    {
      return ToVector3D().Divide(value);
    }

    private static UnitVector3D CreateX()
    {
      return new UnitVector3D(1.0, 0.0, 0.0);
    }

    private static UnitVector3D CreateY()
    {
      return new UnitVector3D(0.0, 1.0, 0.0);
    }

    private static UnitVector3D CreateZ()
    {
      return new UnitVector3D(0.0, 0.0, 1.0);
    }

    private static unsafe void Managed_UnitVector3D_Cleanup_LcLUnitVec3f(LcLUnitVec3f* vector)
    {
      HandleHandleOps.DeleteOnAnyThread(vector);
    }

    private static unsafe void LcLUnitVec3f_Destructor(LcLUnitVec3f* vector, uint flags)
    {
      NativeMethods.Free3(vector);
    }

    private static unsafe void LcUWeakReferenceHandle_Destructor(LcUWeakReferenceHandle* handle)
    {
      WeakRefHandleOps.DeleteOnAnyThread(handle);
    }

    private static unsafe LcLUnitVec3f* Managed_UnitVector3D_InternalFactory_LcLUnitVec3f(LcLUnitVec3f* at, LcLUnitVec3f* from)
    {
      double* p = (double*)at, q = (double*)from;
      p[0] = q[0];
      p[1] = q[1];
      p[2] = q[2];
      return at;
    }

    private static unsafe bool Managed_UnitVector3D_Equals_LcLUnitVec3f(LcLUnitVec3f* a, LcLUnitVec3f* b)
    {
      // A tolerance of zero makes this exact equality per component, and NaN components never
      // match.
      return Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double(a, b, 0.0);
    }

    private static double Managed_UnitVector3D_DefaultTolerance()
    {
      return NativeMethods.ComUtilGetTolerance();
    }

    private static unsafe bool Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double(LcLUnitVec3f* a, LcLUnitVec3f* b, double tolerance)
    {
      double* p = (double*)a, q = (double*)b;
      // Each component is tested on its own, so this is a box test and not a distance test.
      return Math.Abs(p[0] - q[0]) <= tolerance && Math.Abs(p[1] - q[1]) <= tolerance && Math.Abs(p[2] - q[2]) <= tolerance;
    }

    private static unsafe bool Managed_UnitVector3D_get_IsZero_LcLUnitVec3f(LcLUnitVec3f* a)
    {
      double* p = (double*)a;
      return p[0] == 0.0 && p[1] == 0.0 && p[2] == 0.0;
    }

    private static unsafe double Managed_UnitVector3D_Dot_LcLVec3f_LcLVec3f(LcLVec3f* a, LcLVec3f* b)
    {
      double* p = (double*)a, q = (double*)b;
      return p[0] * q[0] + p[1] * q[1] + p[2] * q[2];
    }

    /// <summary>
    /// The angle between two unit vectors, from 0 to pi.
    /// </summary>
    private static unsafe double Managed_UnitVector3D_Angle_LcLUnitVec3f_LcLUnitVec3f(LcLUnitVec3f* a, LcLUnitVec3f* b)
    {
      double dot = Managed_UnitVector3D_Dot_LcLVec3f_LcLVec3f((LcLVec3f*)a, (LcLVec3f*)b);
      // Rounding can push the dot product of two unit vectors just past 1 or -1, where Acos
      // returns NaN; clamping keeps the result between 0 and pi.
      return Math.Acos(Math.Max(-1.0, Math.Min(1.0, dot)));
    }

    /// <summary>
    /// The angle from one unit vector to the other, from 0 to 2 pi, turning the way that makes their
    /// cross product point along the reference.
    /// </summary>
    private static unsafe double Managed_UnitVector3D_AngleWithReference_LcLUnitVec3f_LcLUnitVec3f_LcLUnitVec3f(LcLUnitVec3f* a, LcLUnitVec3f* b, LcLUnitVec3f* reference)
    {
      double angle = Managed_UnitVector3D_Angle_LcLUnitVec3f_LcLUnitVec3f(a, b);
      double* p = (double*)a, q = (double*)b, r = (double*)reference;
      double cx = p[1] * q[2] - p[2] * q[1];
      double cy = p[2] * q[0] - p[0] * q[2];
      double cz = p[0] * q[1] - p[1] * q[0];
      // For a = (1,0,0) and b = (0,1,0) the cross product is (0,0,1). With reference (0,0,1) the
      // result is pi/2, and with (0,0,-1) it is 3pi/2. When the reference is perpendicular to the
      // cross product, the dot is zero and the smaller angle is kept.
      return cx * r[0] + cy * r[1] + cz * r[2] < 0.0 ? 2.0 * Math.PI - angle : angle;
    }

    private static unsafe uint Managed_UnitVector3D_CalculateHashCode_LcLBaseVec3f(LcLBaseVec3f* a)
    {
      double* p = (double*)a;
      // Plain XOR would give permuted components, such as (1,0,0) and (0,1,0), the same hash; the
      // 1- and 2-bit shifts usually separate them.
      return (uint)(p[0].GetHashCode() ^ (p[1].GetHashCode() << 1) ^ (p[2].GetHashCode() << 2));
    }
  }
}
