/*
 * Mutable two-component double vector for offsets and directions in the plane. Reverse, Rotate,
 * Normalize and the Length and Direction setters change the instance in place; being a struct, it
 * changes only the copy they are called on. Angles are radians counterclockwise from Right (1, 0),
 * and Direction reports them in [0, 2π). Equality and CompareTo compare components exactly, X
 * first, while IsInTolerance tests closeness against a Tolerance.
 */
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.PlaneGeometry
{
  [DebuggerDisplay("{X}/{Y}, Direction: {Direction}, Length: {Length}")]
  [Serializable]
  public struct Vector2D : IComparable<Vector2D>, IEquatable<Vector2D>, ICloneable
  {
    public double X;
    public double Y;

    public const double PiHalf = Math.PI / 2.0;
    public const double PiOneHalf = 3.0 * Math.PI / 2.0;
    public const double TwoPi = Math.PI * 2.0;
    public const double SquareRootTwo = 1.4142135623730951;
    public const double HalfSquareRootTwo = 1.4142135623730951 / 2.0;

    public Vector2D(double x, double y)
    {
      X = x;
      Y = y;
    }

    public Vector2D(Point2D from, Point2D to)
    {
      X = to.X - from.X;
      Y = to.Y - from.Y;
    }

    public Vector2D(Vector2D v1, Vector2D v2)
    {
      X = v1.X + v2.X;
      Y = v1.Y + v2.Y;
    }

    [Obsolete("Use CreateNormalizedVector instead.", true)]
    public Vector2D(double direction)
    {
      X = Math.Cos(direction);
      Y = Math.Sin(direction);
    }

    public bool IsUndefined => double.IsNaN(X) || double.IsNaN(Y);

    /// <summary>
    /// True when one component is infinite and the other is not NaN, so (∞, NaN) is not infinite.
    /// </summary>
    public bool IsInfinite
    {
      get
      {
        if (double.IsInfinity(X))
          return !double.IsNaN(Y);
        return double.IsInfinity(Y) && !double.IsNaN(X);
      }
    }

    public bool IsRegular =>
      !double.IsNaN(X) && !double.IsNaN(Y) &&
      !double.IsInfinity(X) && !double.IsInfinity(Y);

    public bool IsNullVector => X == 0.0 && Y == 0.0;

    public double Length
    {
      get => Math.Sqrt(X * X + Y * Y);
      // Rescales along the current direction. Dividing the smaller component by the larger gives
      // |k| <= 1, so 1 + k * k cannot overflow, and the larger component's sign is restored after
      // the square root. (3, 4) set to 10 gives k = 0.75, Y = 10 / 1.25 = 8 and X = 0.75 * 8 = 6.
      set
      {
        if (!IsRegular || IsNullVector)
          throw new InvalidOperationException();
        
        if (Math.Abs(X) >= Math.Abs(Y))
        {
          var k = Y / X;
          var s = X < 0.0;
          X = value / Math.Sqrt(1.0 + k * k);
          if (s)
            X = -X;

          Y = k * X;
        }
        else
        {
          var k = X / Y;
          var s = Y < 0.0;
          Y = value / Math.Sqrt(1.0 + k * k);
          if (s)
            Y = -Y;

          X = k * Y;
        }
      }
    }

    public double LengthSquared => X * X + Y * Y;

    public double Direction
    {
      get
      {
        // Axis-aligned vectors get exact angles without Atan2. The null vector, or a zero
        // component paired with NaN, gives NaN.
        if (Y == 0.0)
        {
          if (X > 0.0)
            return 0.0;
          if (X < 0.0)
            return Math.PI;
          return double.NaN;
        }

        if (X == 0.0)
        {
          if (Y > 0.0)
            return PiHalf;
          if (Y < 0.0)
            return PiOneHalf;
          return double.NaN;
        }

        var dir = Math.Atan2(Y, X);

        // "normal" atan2() returns angles in range -pi <= angle <= pi,
        // while we need 0 <= angle <= 2*pi.
        //
        if (dir < 0)
          dir += Math.PI;
        // For Y < 0 Atan2 is negative, so π is added twice: (1, -1) gives -π/4 + 2π = 7π/4.
        if (Y < 0)
          dir += Math.PI;
        return dir;
      }
      // Keeps the current length and points the vector at the new angle; a zero, NaN or infinite
      // length throws.
      set
      {
        var length = Length;
        if (double.IsNaN(length) || double.IsInfinity(length) || length == 0)
          throw new InvalidOperationException();
        X = Math.Cos(value) * length;
        Y = Math.Sin(value) * length;
      }
    }

    public void Reverse()
    {
      X = -X;
      Y = -Y;
    }

    /// <summary>
    /// Clockwise turns (1, 0) into (0, -1), counterclockwise into (0, 1).
    /// </summary>
    public void TurnByQuarter(bool clockwise)
    {
      if (clockwise)
        TurnByQuarterClockwise();
      else
        TurnByQuarterCounterClockwise();
    }

    public void TurnByQuarterClockwise()
    {
      var x = X;
      X = Y;
      Y = -x;
    }

    public void TurnByQuarterCounterClockwise()
    {
      var x = X;
      X = -Y;
      Y = x;
    }

    /// <summary>
    /// Distance is compared squared and strictly. The null-vector check lets identical vectors pass
    /// even with a zero tolerance, where 0 &lt; 0 would fail.
    /// </summary>
    public bool IsInTolerance(Vector2D v, Tolerance tol)
    {
      if (tol == null)
        throw new ArgumentNullException(nameof(tol));

      var delta = new Vector2D(v.X - X, v.Y - Y);
      return delta.IsNullVector || delta.LengthSquared < tol.ValueSquared;
    }

    /// <summary>
    /// Signed angle in (-π, π] from this vector to v, positive when v lies counterclockwise. NaN if
    /// either vector is null or the product of lengths is NaN or infinite. x is the product of
    /// squared lengths, so d is 1 / (|this| · |v|), and crs and dt are the angle's sine and cosine.
    /// </summary>
    public double AngleTo(Vector2D v)
    {
      var x = LengthSquared * v.LengthSquared;
      if (x == 0 || double.IsNaN(x) || double.IsInfinity(x))
        return double.NaN;

      var d = 1.0 / Math.Sqrt(x);
      var crs = CrossProduct(v) * d;
      // Asin is used only where |sin| <= √2/2, within 45° of 0 or 180°, and Acos elsewhere, so
      // neither is evaluated near ±1, where its result is most sensitive to input error.
      if (Math.Abs(crs) <= HalfSquareRootTwo)
      {
        var y = Math.Asin(crs);
        var dot = DotProduct(v);
        // Asin returns only [-π/2, π/2], and a negative dot product means the angle is past 90°,
        // so the angle is mirrored: sine 0.1 with a negative cosine gives π - 0.1002 ≈ 3.04.
        if (dot < 0)
        {
          // Map y for the angle interval 90<= x <= 270
          //
          if (y < 0)
          {
            y = -Math.PI - y;
          }
          else
          {
            y = Math.PI - y;
          }
        }

        return y;
      }
      var dt = DotProduct(v) * d;
      var ang = Math.Acos(dt);
      // Acos gives only the magnitude in [0, π]; the sign of the cross product supplies the
      // direction.
      if (crs < 0)
        ang = -ang;
      return ang;
    }

    public void Multiply(double factor)
    {
      X *= factor;
      Y *= factor;
    }

    public void Normalize()
    {
      var length = X * X + Y * Y;
      // Skips the square root when the squared length is already exactly 1.
      if (length != 1.0)
      {
        if (double.IsNaN(length) || double.IsInfinity(length) || length == 0)
          throw new InvalidOperationException();

        var factor = 1.0 / Math.Sqrt(length);
        X *= factor;
        Y *= factor;
      }
    }

    /// <summary>
    /// Counterclockwise rotation by angle radians. The new Y goes into help first because both new
    /// components use the old X.
    /// </summary>
    public void Rotate(double angle)
    {
      var s = Math.Sin(angle);
      var c = Math.Cos(angle);

      var help = s * X + c * Y;
      X = c * X - s * Y;
      Y = help;
    }

    /// <summary>
    /// Positive when v is counterclockwise from this vector: (1, 0) × (0, 1) = 1.
    /// </summary>
    public double CrossProduct(Vector2D v) => X * v.Y - v.X * Y;

    public double DotProduct(Vector2D v) => X * v.X + Y * v.Y;

    public static bool operator ==(Vector2D x, Vector2D y) => x.Equals(y);

    public static bool operator !=(Vector2D x, Vector2D y) => !x.Equals(y);

    public static Vector2D operator +(Vector2D x, Vector2D y) => new Vector2D(x.X + y.X, x.Y + y.Y);

    public static Vector2D operator *(double a, Vector2D x) => new Vector2D(x.X * a, x.Y * a);

    public override bool Equals(object obj) => (obj is Vector2D) && Equals((Vector2D) obj);

    /// <summary>
    /// Exact comparison; a vector with a NaN component is never equal to itself, so Undefined !=
    /// Undefined.
    /// </summary>
    public bool Equals(Vector2D v) => v.X == X && v.Y == Y;

    public override int GetHashCode()
    {
      // Swapping the 16-bit halves of Y's hash means that exchanging X and Y usually changes the
      // result, which a plain XOR would not.
      var u = (uint) Y.GetHashCode();
      // Don't remove the casts here
      return X.GetHashCode() ^ ((int) (u << 16) ^ (int) (u >> 16));
    }

    public object Clone() => MemberwiseClone();

    /// <summary>
    /// Orders by X, then Y. NaN is neither less nor greater, so it falls through to the next test
    /// or to 0.
    /// </summary>
    public int CompareTo(Vector2D other)
    {
      if (X < other.X)
        return -1;
      if (X > other.X)
        return 1;
      if (Y < other.Y)
        return -1;
      if (Y > other.Y)
        return 1;
      return 0;
    }

    /// <summary>
    /// (0, 0), the same as default(Vector2D).
    /// </summary>
    public static Vector2D Null => new Vector2D();

    public static Vector2D Right => new Vector2D(1.0, 0.0);

    public static Vector2D Up => new Vector2D(0.0, 1.0);

    public static Vector2D Undefined => new Vector2D(double.NaN, double.NaN);

    /// <summary>
    /// Unit vector at the given angle: 0 gives Right and π/2 gives Up, within the rounding of Cos
    /// and Sin.
    /// </summary>
    public static Vector2D CreateNormalizedVector(double direction)
    {
      var cos = Math.Cos(direction);
      var sin = Math.Sin(direction);
      return new Vector2D(cos, sin);
    }

    public static Vector2D CreateVectorFromDirectionLength(double direction, double length)
    {
      var x = Math.Cos(direction) * length;
      var y = Math.Sin(direction) * length;
      return new Vector2D(x, y);
    }
  }
}
