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
            return new Matrix2d(
                i11 * fromXAxis.X + i12 * fromXAxis.Y, i11 * fromYAxis.X + i12 * fromYAxis.Y, i11 * ox + i12 * oy,
                i21 * fromXAxis.X + i22 * fromXAxis.Y, i21 * fromYAxis.X + i22 * fromYAxis.Y, i21 * ox + i22 * oy);
        }
    }
}
