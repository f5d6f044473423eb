using System;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// An axis-aligned box, used as a geometry of its own (for example as a spatial query window)
    /// and as the bounds of every geometry. A bound that is NaN is not set: a new empty cube has
    /// none, a cube made from X and Y only has no Z limits, and UpdateBounds sets a bound that is
    /// not set yet.
    /// </summary>
    [Serializable]
    public class BoundingCube : Geometry
    {
        public BoundingCube()
            : this(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// The cube of a single point.
        /// </summary>
        public BoundingCube(double x, double y, double z)
            : this(x, y, z, x, y, z)
        {
        }

        public BoundingCube(double minX, double minY, double maxX, double maxY)
            : this(minX, minY, double.NaN, maxX, maxY, double.NaN)
        {
        }

        public BoundingCube(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            MinX = minX;
            MinY = minY;
            MinZ = minZ;
            MaxX = maxX;
            MaxY = maxY;
            MaxZ = maxZ;
        }

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MinZ { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }

        public double MaxZ { get; private set; }

        /// <summary>
        /// True when the cube spans a real area or point in x and y: no NaN bound and each minimum not above its maximum.
        /// </summary>
        public bool IsValid2D => MinX <= MaxX && MinY <= MaxY;

        /// <summary>The extent in x (MaxX - MinX).</summary>
        public double Width => MaxX - MinX;

        /// <summary>The extent in y (MaxY - MinY).</summary>
        public double Height => MaxY - MinY;

        /// <summary>
        /// The point halfway between the minimum and the maximum corner.
        /// </summary>
        public Point CenterPoint => new Point((MinX + MaxX) / 2, (MinY + MaxY) / 2, (MinZ + MaxZ) / 2);

        /// <summary>
        /// Widens the cube to include the point; a NaN coordinate leaves its axis as it is.
        /// </summary>
        public void UpdateBounds(double x, double y, double z)
        {
            MinX = Min(MinX, x);
            MinY = Min(MinY, y);
            MinZ = Min(MinZ, z);
            MaxX = Max(MaxX, x);
            MaxY = Max(MaxY, y);
            MaxZ = Max(MaxZ, z);
        }

        /// <summary>
        /// Widens the cube to include the other one; null changes nothing.
        /// </summary>
        public void UpdateBounds([CanBeNull] BoundingCube other)
        {
            if (other == null)
                return;
            UpdateBounds(other.MinX, other.MinY, other.MinZ);
            UpdateBounds(other.MaxX, other.MaxY, other.MaxZ);
        }

        private static double Min(double bound, double value) => double.IsNaN(bound) || value < bound ? (double.IsNaN(value) ? bound : value) : bound;

        private static double Max(double bound, double value) => double.IsNaN(bound) || value > bound ? (double.IsNaN(value) ? bound : value) : bound;

        /// <summary>
        /// The X/Y extent of the cube as a plane geometry box.
        /// </summary>
        public BoundingBox<T> ToBoundingBox<T>(T boundedObject)
        {
            return new MutableBoundingBox<T>(MinX, MinY, MaxX, MaxY, boundedObject);
        }

        public override object Clone()
        {
            return new BoundingCube(MinX, MinY, MinZ, MaxX, MaxY, MaxZ);
        }

        public override BoundingCube Bounds => (BoundingCube)Clone();

        public override bool Equals(object obj)
        {
            var other = obj as BoundingCube;
            return other != null && MinX.Equals(other.MinX) && MinY.Equals(other.MinY) && MinZ.Equals(other.MinZ)
                   && MaxX.Equals(other.MaxX) && MaxY.Equals(other.MaxY) && MaxZ.Equals(other.MaxZ);
        }

        public override int GetHashCode()
        {
            return MinX.GetHashCode() ^ (MinY.GetHashCode() << 5) ^ (MaxX.GetHashCode() << 11) ^ (MaxY.GetHashCode() << 17)
                   ^ MinZ.GetHashCode() ^ MaxZ.GetHashCode();
        }

        public override bool Tolerance2DEquals(Geometry g, double tolerance)
        {
            var other = g as BoundingCube;
            return other != null && Near(MinX, other.MinX, tolerance) && Near(MinY, other.MinY, tolerance)
                   && Near(MaxX, other.MaxX, tolerance) && Near(MaxY, other.MaxY, tolerance);
        }

        public override bool Tolerance3DEquals(Geometry g, double tolerance)
        {
            var other = g as BoundingCube;
            return Tolerance2DEquals(g, tolerance) && Near(MinZ, other.MinZ, tolerance) && Near(MaxZ, other.MaxZ, tolerance);
        }

        private static bool Near(double a, double b, double tolerance) => a.Equals(b) || Math.Abs(a - b) <= tolerance;

        public override Predicate<Geometry> AnyInteract2DPredicate(double tolerance) => Wrap(new AnyInteract.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), false);

        public override Predicate<Geometry> Touch2DPredicate(double tolerance) => Wrap(new Touch.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), false);

        public override Predicate<Geometry> Inside2DPredicate(double tolerance) => Wrap(new Inside.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), true);

        public override Predicate<Geometry> Contains2DPredicate(double tolerance) => Wrap(new Contains.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), true);

        public override Predicate<Geometry> Equals2DPredicate(double tolerance) => Wrap(new Equal.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), false);

        public override Predicate<Geometry> CoveredBy2DPredicate(double tolerance) => Wrap(new CoveredBy.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), true);

        public override Predicate<Geometry> Covers2DPredicate(double tolerance) => Wrap(new Covers.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), true);

        public override Predicate<Geometry> On2DPredicate(double tolerance) => Wrap(new On.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), true);

        public override Predicate<Geometry> OverlapBdyIntersect2DPredicate(double tolerance) => Wrap(new OverlapBdyIntersect.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), false);

        public override Predicate<Geometry> OverlapBdyDisjoint2DPredicate(double tolerance) => Wrap(new OverlapBdyDisjoint.Box(ToBoundingBox<object>(null), Tolerance.Create(tolerance)), false);

        public override Predicate<Geometry> WithinDistance2DPredicate(double distance) => Wrap(new WithinDistance.Box(ToBoundingBox<object>(null), distance), false);

        public override Func<Geometry, double> Distance2DFunction()
        {
            var function = new PlaneGeometryFunctionWrapper<double>(
                new PlaneGeometry.Functions.IGeometryFunction<double>[] { new PlaneGeometry.Functions.SquaredDistanceTo.Box(ToBoundingBox<object>(null)) },
                (x, y) => Double.IsNaN(x) ? y : (Double.IsNaN(y) ? x : Math.Min(x, y)), Double.NaN);
            return geom => Math.Sqrt(function.Calculate(geom));
        }

        private static Predicate<Geometry> Wrap(IGeometryPredicate predicate, bool matchAllCompoundParts)
        {
            return new PlaneGeometryPredicateWrapper(new[] { predicate }, matchAllCompoundParts).Matches;
        }

        public override void RoundGeometry(int digits)
        {
            MinX = Math.Round(MinX, digits);
            MinY = Math.Round(MinY, digits);
            MinZ = Math.Round(MinZ, digits);
            MaxX = Math.Round(MaxX, digits);
            MaxY = Math.Round(MaxY, digits);
            MaxZ = Math.Round(MaxZ, digits);
        }

        /// <summary>
        /// Valid when the X/Y extent is set and not inverted.
        /// </summary>
        public override bool ValidateGeometry(double tolerance)
        {
            return MinX <= MaxX && MinY <= MaxY;
        }

        /// <summary>
        /// A box has no arcs.
        /// </summary>
        public override void LinearizeArcs2D(double tolerance)
        {
        }
    }
}
