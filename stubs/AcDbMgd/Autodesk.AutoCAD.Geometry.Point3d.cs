// Stands in for the CAD host's geometry value types (Autodesk.AutoCAD.Geometry): plain points, vectors,
// a coordinate system and a 2D affine transform.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d Origin
        {
            get { return new Point3d(0, 0, 0); }
        }

        public Point3d TransformBy(Matrix3d leftSide)
        {
            return leftSide.Apply(this);
        }

        public static Vector3d operator -(Point3d a, Point3d b)
        {
            return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
    }

    public partial struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public static Point2d Origin
        {
            get { return new Point2d(0, 0); }
        }

        public Point2d TransformBy(Matrix2d leftSide)
        {
            return leftSide.Apply(this);
        }
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public static Vector2d XAxis
        {
            get { return new Vector2d(1, 0); }
        }

        public static Vector2d YAxis
        {
            get { return new Vector2d(0, 1); }
        }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    /// <summary>A 3D affine transform: a 3x3 linear part m and a translation t (p' = m*p + t).</summary>
    public struct Matrix3d
    {
        /// <summary>
        /// Only twelve numbers are kept: the top three rows of the transform. The host's Matrix3d
        /// holds a full 4x4 matrix whose last row can be projective. This stub drops that row, so
        /// every result here is affine.
        /// </summary>
        private readonly double[] m;

        private Matrix3d(double[] m)
        {
            this.m = m;
        }

        // 12 numbers: rows of the 3x3 part, each followed by its translation
        private double At(int i)
        {
            return m == null ? (i == 0 || i == 5 || i == 10 ? 1 : 0) : m[i];
        }

        public static Matrix3d Identity
        {
            get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 }); }
        }

        internal Point3d Apply(Point3d p)
        {
            return new Point3d(At(0) * p.X + At(1) * p.Y + At(2) * p.Z + At(3),
                At(4) * p.X + At(5) * p.Y + At(6) * p.Z + At(7),
                At(8) * p.X + At(9) * p.Y + At(10) * p.Z + At(11));
        }

        public static Matrix3d Displacement(Vector3d vector)
        {
            return new Matrix3d(new double[] { 1, 0, 0, vector.X, 0, 1, 0, vector.Y, 0, 0, 1, vector.Z });
        }

        /// <summary>Turns by an angle (radians, counterclockwise looking against the axis) about an axis through a point.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            double len = System.Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            double x = axis.X / len, y = axis.Y / len, z = axis.Z / len;
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle), t = 1 - c;
            double[] r =
            {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0
            };
            Matrix3d rotation = new Matrix3d(r);
            Point3d moved = rotation.Apply(center);
            r[3] = center.X - moved.X;
            r[7] = center.Y - moved.Y;
            r[11] = center.Z - moved.Z;
            return new Matrix3d(r);
        }

        /// <summary>The transform from a plane with the given normal (through the origin) to world coordinates, by the
        /// host's arbitrary axis rule.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            double len = System.Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            double nx = normal.X / len, ny = normal.Y / len, nz = normal.Z / len;
            double ax, ay, az;
            if (System.Math.Abs(nx) < 1.0 / 64 && System.Math.Abs(ny) < 1.0 / 64)
            {
                ax = nz; ay = 0; az = -nx; // world Y cross normal
            }
            else
            {
                ax = -ny; ay = nx; az = 0; // world Z cross normal
            }
            double al = System.Math.Sqrt(ax * ax + ay * ay + az * az);
            ax /= al; ay /= al; az /= al;
            double bx = ny * az - nz * ay, by = nz * ax - nx * az, bz = nx * ay - ny * ax;
            return new Matrix3d(new double[] { ax, bx, nx, 0, ay, by, ny, 0, az, bz, nz, 0 });
        }

        public Matrix3d Inverse()
        {
            double a = At(0), b = At(1), c = At(2), d = At(4), e = At(5), f = At(6), g = At(8), h = At(9), i = At(10);
            double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            if (det == 0)
                throw new System.InvalidOperationException("The matrix cannot be inverted.");
            double[] r =
            {
                (e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det, 0,
                (f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det, 0,
                (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det, 0
            };
            Matrix3d linear = new Matrix3d(r);
            Point3d t = linear.Apply(new Point3d(At(3), At(7), At(11)));
            r[3] = -t.X;
            r[7] = -t.Y;
            r[11] = -t.Z;
            return new Matrix3d(r);
        }

        public static Matrix3d operator *(Matrix3d left, Matrix3d right)
        {
            double[] r = new double[12];
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    double sum = col == 3 ? left.At(row * 4 + 3) : 0;
                    for (int k = 0; k < 3; k++)
                        sum += left.At(row * 4 + k) * right.At(k * 4 + col);
                    r[row * 4 + col] = sum;
                }
            }
            return new Matrix3d(r);
        }
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin;
            Xaxis = xAxis;
            Yaxis = yAxis;
        }

        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
    }

    /// <summary>A 2D affine transform: x' = a*x + b*y + c, y' = d*x + e*y + f.</summary>
    public struct Matrix2d
    {
        private readonly double a, b, c, d, e, f;

        private Matrix2d(double a, double b, double c, double d, double e, double f)
        {
            this.a = a; this.b = b; this.c = c; this.d = d; this.e = e; this.f = f;
        }

        internal Point2d Apply(Point2d p)
        {
            return new Point2d(a * p.X + b * p.Y + c, d * p.X + e * p.Y + f);
        }

        /// <summary>The transform that takes coordinates given in system 1 (origin, x and y axis) to the same
        /// point's coordinates in system 2.</summary>
        public static Matrix2d AlignCoordinateSystem(Point2d fromOrigin, Vector2d fromXAxis, Vector2d fromYAxis,
            Point2d toOrigin, Vector2d toXAxis, Vector2d toYAxis)
        {
            // world point of (u,v) in system 1: W = O1 + u*X1 + v*Y1; its system 2 coordinates: inverse of [X2 Y2] times (W - O2)
            double det = toXAxis.X * toYAxis.Y - toYAxis.X * toXAxis.Y;
            if (det == 0)
                throw new System.ArgumentException("The target axes are parallel.");
            double i11 = toYAxis.Y / det, i12 = -toYAxis.X / det, i21 = -toXAxis.Y / det, i22 = toXAxis.X / det;
            double ox = fromOrigin.X - toOrigin.X, oy = fromOrigin.Y - toOrigin.Y;
            // This differs from the host's AlignCoordinateSystem, which returns the transform that
            // moves system 1 onto system 2: origin to origin and axis to axis, so a point with
            // coordinates (u,v) in system 1 goes to the point with coordinates (u,v) in system 2.
            // This stub instead re-expresses one point in system 2's coordinates. For example,
            // with system 1 the world axes and system 2 at origin (5,0) with world-aligned axes,
            // the stub takes (6,0) to (1,0), while the host's transform takes it to (11,0).
            return new Matrix2d(
                i11 * fromXAxis.X + i12 * fromXAxis.Y, i11 * fromYAxis.X + i12 * fromYAxis.Y, i11 * ox + i12 * oy,
                i21 * fromXAxis.X + i22 * fromXAxis.Y, i21 * fromYAxis.X + i22 * fromYAxis.Y, i21 * ox + i22 * oy);
        }
    }
}
