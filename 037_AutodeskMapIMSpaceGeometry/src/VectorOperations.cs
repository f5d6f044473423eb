using System;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// The vector arithmetic that <see cref="Catenary"/> and <see cref="Quaternion"/> use: projections to the XY plane,
    /// products, lengths and the scalar helpers.
    /// </summary>
    public static class VectorOperations
    {
        public static double Sqr(double value) => value * value;

        public static double Inverse(double value) => 1.0 / value;

        public static double Asinh(double value) => Math.Log(value + Math.Sqrt(value * value + 1.0));

        public static double Atanh(double value) => 0.5 * Math.Log((1.0 + value) / (1.0 - value));

        public static double Clamp(double value, double minimum, double maximum) => Math.Max(minimum, Math.Min(maximum, value));

        public static Point2D ToPointXY(Vector3D v) => new Point2D(v.X, v.Y);

        public static Vector2D ToVectorXY(Vector3D v) => new Vector2D(v.X, v.Y);

        public static Vector3D ToVectorXYZ(Vector4D v) => new Vector3D(v.X, v.Y, v.Z);

        public static Vector3D Vector3D(Vector2D xy, double z) => new Vector3D(xy.X, xy.Y, z);

        public static double Distance(Point2D a, Point2D b) => a.DistanceTo(b);

        /// <summary>
        /// The linear blend of two vectors: <paramref name="a"/> at t = 0, <paramref name="b"/> at t = 1.
        /// </summary>
        public static Vector2D Mix(Vector2D a, Vector2D b, double t) => new Vector2D(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);

        public static double Dot(Vector3D a, Vector3D b) => a.DotProduct(b);

        public static double Dot(Vector4D a, Vector4D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;

        public static Vector3D Cross(Vector3D a, Vector3D b) => a.CrossProduct(b);

        public static double Length2(Vector3D v) => v.LengthSquared;

        public static double Length2(Vector4D v) => Dot(v, v);

        public static Vector3D Normalized(Vector3D v)
        {
            v.Normalize();
            return v;
        }
    }
}
