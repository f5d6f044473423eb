using System;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// A vector in the XYZ space.
    /// </summary>
    [Serializable]
    public struct Vector3D : IComparable<Vector3D>, IEquatable<Vector3D>
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The vector from one point to another.
        /// </summary>
        public Vector3D(Point3D from, Point3D to)
            : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z)
        {
        }

        public static Vector3D XAxis => new Vector3D(1, 0, 0);

        public static Vector3D YAxis => new Vector3D(0, 1, 0);

        public static Vector3D ZAxis => new Vector3D(0, 0, 1);

        public bool IsNullVector => X == 0.0 && Y == 0.0 && Z == 0.0;

        public bool IsRegular => !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z)
                                 && !double.IsInfinity(X) && !double.IsInfinity(Y) && !double.IsInfinity(Z);

        /// <summary>
        /// Setting the length keeps the direction; a negative length turns the vector round. A
        /// null vector stays null.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(LengthSquared); }
            set
            {
                var length = Length;
                if (length != 0.0)
                    Multiply(value / length);
            }
        }

        public double LengthSquared => X * X + Y * Y + Z * Z;

        public double DotProduct(Vector3D v) => X * v.X + Y * v.Y + Z * v.Z;

        public Vector3D CrossProduct(Vector3D v) => new Vector3D(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        /// <summary>
        /// Scales the vector to length 1; a null vector stays as it is.
        /// </summary>
        public void Normalize()
        {
            var length = Length;
            if (length == 0.0)
                return;
            X /= length;
            Y /= length;
            Z /= length;
        }

        public void Multiply(double factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        public void Subtract(Vector3D v)
        {
            X -= v.X;
            Y -= v.Y;
            Z -= v.Z;
        }

        public void Reverse()
        {
            X = -X;
            Y = -Y;
            Z = -Z;
        }

        /// <summary>
        /// Orders by X, then Y, then Z.
        /// </summary>
        public int CompareTo(Vector3D other)
        {
            var result = X.CompareTo(other.X);
            if (result == 0)
                result = Y.CompareTo(other.Y);
            return result == 0 ? Z.CompareTo(other.Z) : result;
        }

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3D operator *(double factor, Vector3D v) => new Vector3D(v.X * factor, v.Y * factor, v.Z * factor);

        public static Vector3D operator /(Vector3D v, double divisor) => new Vector3D(v.X / divisor, v.Y / divisor, v.Z / divisor);

        /// <summary>
        /// The coordinate of an axis: 0 is X, 1 is Y and 2 is Z (a quaternion reads a rotation
        /// matrix's columns this way).
        /// </summary>
        public double this[int index] => index switch
        {
            0 => X,
            1 => Y,
            2 => Z,
            _ => throw new ArgumentOutOfRangeException(nameof(index))
        };

        public bool Equals(Vector3D v) => v.X == X && v.Y == Y && v.Z == Z;

        public override bool Equals(object obj) => obj is Vector3D && Equals((Vector3D)obj);

        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);
    }
}
