/*
 * Provides two-component vectors kept in native memory. Reads index the native block as doubles,
 * and every operation makes a new native vector through Create, leaving its operands unchanged.
 * Scalar overloads apply the number to both components, and vector overloads work component by
 * component.
 */
using System;
using System.Globalization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Vector2D that read or make its native record: two doubles, X and Y. The
  /// arithmetic is done here and its result made as a new record.
  /// </summary>
  public partial class Vector2D
  {
    private string ToStringImpl()
    {
      return string.Format(CultureInfo.CurrentCulture, "({0},{1})", GetX(), GetY());
    }

    private unsafe double GetValue(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Only 0 (X) and 1 (Y) are valid, and this check runs before the raw read of the two-double
      // block.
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

    internal static unsafe Vector2D Create(double x, double y)
    {
      return InternalCreator((IntPtr)NativeMethods.Vec2fNew(x, y), NativeHandleOwnership.eWRAPPER, null);
    }

    private static Vector2D Operand(Vector2D vector)
    {
      // The cast to object makes this a reference test, so any == operator declared for Vector2D
      // is not used.
      if ((object)vector == null)
        throw new ArgumentNullException("vector");
      return vector;
    }

    public Vector2D Add(double value)
    {
      // The same number is added to both components: (1, 2).Add(3) gives (4, 5).
      return Create(GetX() + value, GetY() + value);
    }

    public Vector2D Add(Vector2D vector)
    {
      Operand(vector);
      return Create(GetX() + vector.X, GetY() + vector.Y);
    }

    public Vector2D Subtract(double value)
    {
      return Create(GetX() - value, GetY() - value);
    }

    public Vector2D Subtract(Vector2D vector)
    {
      Operand(vector);
      return Create(GetX() - vector.X, GetY() - vector.Y);
    }

    public Vector2D Multiply(double value)
    {
      return Create(GetX() * value, GetY() * value);
    }

    /// <summary>
    /// Multiplies each component by the same component of the other vector.
    /// </summary>
    public Vector2D Multiply(Vector2D vector)
    {
      Operand(vector);
      return Create(GetX() * vector.X, GetY() * vector.Y);
    }

    public Vector2D Divide(double value)
    {
      // Division by zero follows double rules and throws nothing: (1, -1) divided by 0 gives
      // (+Infinity, -Infinity), and 0 divided by 0 gives NaN.
      return Create(GetX() / value, GetY() / value);
    }

    public Vector2D Divide(Vector2D vector)
    {
      Operand(vector);
      return Create(GetX() / vector.X, GetY() / vector.Y);
    }

    private static Vector2D CreateZero()
    {
      return Create(0.0, 0.0);
    }

    private static Vector2D CreateX()
    {
      return Create(1.0, 0.0);
    }

    private static Vector2D CreateY()
    {
      return Create(0.0, 1.0);
    }
  }
}
