using System;
using System.Diagnostics;
using JetBrains.Annotations;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;
using SpaceGeometry = Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// Specifies a location in local space.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{X}/{Y}/{Z}")]
    public class Point
        : SimpleGeometry, IEquatable<Point>
    {
        /// <summary>
        /// Element name used by the compound readers to pick out Point children.
        /// </summary>
        internal const string PointElementName = "Point";

        #region Construction
        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// Constructs a point at (0, 0, 0).
        /// </summary>
        public Point()
            : this(0, 0, 0)
        {
        }

        /// <summary>
        /// Constructs a point given a two-dimensional location.
        /// </summary>
        /// <param name="x">Declares X position</param>
        /// <param name="y">Declares Y position</param>
        public Point(double x, double y)
            : this(x, y, 0) { }

        /// <summary>
        /// Constructs a point given a three-dimensional location.
        /// </summary>
        /// <param name="x">Declares X position</param>
        /// <param name="y">Declares Y position</param>
        /// <param name="z">Declares Z position</param>
        public Point(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }
        #endregion

        #region Implementations
        public override object Clone()
        {
            // A shallow copy is a full copy here, because the coordinates are value-type doubles.
            return MemberwiseClone();
        }

        /// <summary>
        /// Gets and sets X position
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }
        /// <summary>
        /// Gets and sets Y position
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }
        /// <summary>
        /// Gets and sets Z position
        /// </summary>
        public double Z
        {
            get
            {
                return _z;
            }

            set
            {
                _z = value;
            }
        }

        public override BoundingCube Bounds
        {
            get
            {
                // A point's bounds shrink to a zero-size cube at its own location.
                return new BoundingCube(X, Y, Z);
            }
        }

        #region Available predicates
        /// <summary>
        /// All predicates below use only X and Y; Z is dropped by ToPoint2D.
        /// </summary>
        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate AnyInteract2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.AnyInteract.Point(ToPoint2D(), tolerance);
        }
        
        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate Touch2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.Touch.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate Inside2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.Inside.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate Contains2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.Contains.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate Equals2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.Equal.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate CoveredBy2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.CoveredBy.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate Covers2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.Covers.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate On2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.On.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate OverlapBdyIntersect2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.OverlapBdyIntersect.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate OverlapBdyDisjoint2DPredicate(PlaneGeometry.Tolerance tolerance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.OverlapBdyDisjoint.Point(ToPoint2D(), tolerance);
        }

        protected internal override Autodesk.Map.IM.PlaneGeometry.Predicates.IGeometryPredicate WithinDistance2DPlaneGeometryPredicate(double distance)
        {
            return new Autodesk.Map.IM.PlaneGeometry.Predicates.WithinDistance.Point(ToPoint2D(), distance);
        }
        #endregion

        #region Functions
        protected internal override Autodesk.Map.IM.PlaneGeometry.Functions.IGeometryFunction<double> SquaredDistance2DFunction()
        {
            // Builds a function that gives the squared distance, so callers can compare distances
            // without a square root.
            return new Autodesk.Map.IM.PlaneGeometry.Functions.SquaredDistanceTo.Point(ToPoint2D());
        }
        #endregion

        public PlaneGeometry.Point2D ToPoint2D()
        {
            return new PlaneGeometry.Point2D(_x, _y);
        }

        public SpaceGeometry.Point3D ToPoint3D()
        {
            return new SpaceGeometry.Point3D(_x, _y, _z);
        }

        /// <summary>
        /// Calculates the two-dimensional distance between this point and the given point,
        /// using only X and Y values.
        /// </summary>
        /// <param name="pt">Declares other point.</param>
        /// <returns>Returns the distance.</returns>
        public double Distance2D(Point pt)
        {
            // pt is dereferenced straight away, so a null argument throws NullReferenceException.
            double dx = pt.X - X;
            double dy = pt.Y - Y;
            // Z is ignored. For example, (0,0,5) to (3,4,9) is sqrt(9+16) = 5.
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Calculates distance3D between this point and the given point.
        /// </summary>
        /// <param name="pt">Declares other point.</param>
        /// <returns>Returns the distance.</returns>
        public double Distance3D(Point pt)
        {
            double dx = pt.X - X;
            double dy = pt.Y - Y;
            double dz = pt.Z - Z;
            // For example, (0,0,0) to (1,2,2) is sqrt(1+4+4) = 3.
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Equals checks X, Y and Z values.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>True if equal on X, Y and Z.</returns>
        public override bool Equals(object obj)
        {
            var p = obj as Point;
            return p != null && Equals(p);
        }

        /// <summary>
        /// Equals checks X, Y and Z values.
        /// </summary>
        /// <param name="p">The point to compare its X, Y and Z values to.</param>
        /// <returns>True if equal on X, Y and Z.</returns>
        public bool Equals(Point p)
        {
            // The comparison is exact, with no tolerance. A NaN Z equals another NaN Z, so 2D
            // points that store NaN as Z still compare equal. A NaN X or Y never equals anything,
            // not even the same point.
            return p != null && _x == p._x && _y == p._y && (_z == p._z || (double.IsNaN(_z) && double.IsNaN(p._z)));
        }

        public override int GetHashCode()
        {
            // Y and Z hashes are rotated by 11 and 21 bits before the XOR, so points with swapped
            // coordinates such as (1,2,0) and (2,1,0) do not always collide.
            uint Yish = (uint)_y.GetHashCode();
            // double.GetHashCode gives all NaNs the same hash, which keeps this hash consistent
            // with Equals treating NaN Z values as equal.
            uint Zish = (uint)Z.GetHashCode();
            return _x.GetHashCode() ^ (int)((Yish << 11) | (Yish >> 21)) ^ (int)((Zish << 21) | (Zish >> 11));
        }

        public override bool Tolerance2DEquals(Geometry g, double tolerance)
        {
            Point p = g as Point;
            if (p == null) return false;
            // A zero tolerance means exact equality. Otherwise the strict < means points exactly
            // tolerance apart are not equal; with tolerance 5, (0,0) and (3,4) are not equal.
            if (tolerance == 0) return _x == p._x && _y == p._y;
            return Distance2D(p) < tolerance;
        }

        public override bool Tolerance3DEquals(Geometry g, double tolerance)
        {
            Point p = g as Point;
            if (p == null) return false;
            // Zero tolerance falls back to Equals, so the NaN-Z rule applies here too.
            if (tolerance == 0) return this.Equals(p);
            return Distance3D(p) < tolerance;
        }

        #region IIsValid Members
        public override void RoundGeometry(int digits)
        {
            // Math.Round defaults to banker's rounding, so 2.5 rounds to 2 when digits is 0.
            // digits must lie between 0 and 15, or Math.Round throws.
            this.X = Math.Round(this.X, digits);
            this.Y = Math.Round(this.Y, digits);
            this.Z = Math.Round(this.Z, digits);
        }

        public override bool ValidateGeometry(double tolerance)
        {
            // Validity depends only on the 2D point, so Z is not checked and tolerance is ignored.
            return ToPoint2D().IsRegular;
        }

        #endregion

        #region IAffineTransformation implementation

        /// <summary>
        /// A point has no arcs, so there is nothing to linearize.
        /// </summary>
        public override void LinearizeArcs2D(double tolerance)
        {
        }
        #endregion
        #endregion
    }
}
