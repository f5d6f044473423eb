/*
 * Keeps six bounds and a bounded object in fields that every constructor fills through the
 * six-double constructor. Setters replace single bounds or, via SetBoundsTo, all six at once. The
 * ExpandToInclude overloads treat a point as a box whose minimum and maximum coincide, then share
 * one routine that only ever moves a bound outward. Every derived property is computed from the
 * current fields on each read.
 */
using System;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// A bounding box in the XYZ space whose bounds can be changed, for example to accumulate the
    /// box of many points. Made with only a bounded object, it starts inverted (min +infinity,
    /// max -infinity), so the first included point sets all bounds.
    /// </summary>
    [Serializable]
    public sealed class MutableBoundingBox3D<T> : BoundingBox3D<T>
    {
        private double minX;
        private double minY;
        private double minZ;
        private double maxX;
        private double maxY;
        private double maxZ;
        private T boundedObject;

        public MutableBoundingBox3D(T boundedObject)
            : this(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity,
                   double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity, boundedObject)
        {
        }

        /// <summary>
        /// The six bounds are copied as doubles, so later changes to either box do not affect the
        /// other.
        /// </summary>
        public MutableBoundingBox3D(IBoundingBox boundingBox, T boundedObject)
            : this(boundingBox.MinX, boundingBox.MinY, boundingBox.MinZ, boundingBox.MaxX, boundingBox.MaxY, boundingBox.MaxZ, boundedObject)
        {
        }

        public MutableBoundingBox3D(Point3D minPoint, Point3D maxPoint, T boundedObject)
            : this(minPoint.X, minPoint.Y, minPoint.Z, maxPoint.X, maxPoint.Y, maxPoint.Z, boundedObject)
        {
        }

        /// <summary>
        /// Values are stored as given, with no check that each minimum is at most its maximum.
        /// </summary>
        public MutableBoundingBox3D(double minX, double minY, double minZ, double maxX, double maxY, double maxZ, T boundedObject)
        {
            this.minX = minX;
            this.minY = minY;
            this.minZ = minZ;
            this.maxX = maxX;
            this.maxY = maxY;
            this.maxZ = maxZ;
            this.boundedObject = boundedObject;
        }

        public void SetBoundedObject(T boundedObject)
        {
            this.boundedObject = boundedObject;
        }

        /// <summary>
        /// None of these setters checks a minimum against its maximum, so a box can be left
        /// inverted.
        /// </summary>
        public void SetMinX(double value) => minX = value;
        public void SetMinY(double value) => minY = value;
        public void SetMinZ(double value) => minZ = value;
        public void SetMaxX(double value) => maxX = value;
        public void SetMaxY(double value) => maxY = value;
        public void SetMaxZ(double value) => maxZ = value;

        /// <summary>
        /// Replaces the bounds rather than merging them with the current ones; the bounded object
        /// is kept.
        /// </summary>
        public void SetBoundsTo(IBoundingBox boundingBox)
        {
            minX = boundingBox.MinX;
            minY = boundingBox.MinY;
            minZ = boundingBox.MinZ;
            maxX = boundingBox.MaxX;
            maxY = boundingBox.MaxY;
            maxZ = boundingBox.MaxZ;
        }

        /// <summary>
        /// Widens the box by value on every side; value must not be negative.
        /// </summary>
        public void ExpandByScalar(double value)
        {
            // Written as a negated comparison so that NaN is also rejected, since every comparison
            // with NaN is false.
            if (!(value >= 0))
                throw new ArgumentOutOfRangeException("value");
            // For example, X from 0 to 10 expanded by 2 becomes -2 to 12, so Width grows by 4.
            minX -= value;
            minY -= value;
            minZ -= value;
            maxX += value;
            maxY += value;
            maxZ += value;
        }

        public void ExpandByTolerance(Tolerance tol)
        {
            ExpandByScalar(tol.Value);
        }

        /// <summary>
        /// Returns whether the box grew.
        /// </summary>
        public bool ExpandToInclude(Point3D p)
        {
            return ExpandToInclude(p.X, p.Y, p.Z, p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Returns whether the box grew.
        /// </summary>
        public bool ExpandToInclude(IBoundingBox boundingBox)
        {
            return ExpandToInclude(boundingBox.MinX, boundingBox.MinY, boundingBox.MinZ, boundingBox.MaxX, boundingBox.MaxY, boundingBox.MaxZ);
        }

        /// <summary>
        /// Each bound moves only outward. With X from 0 to 10, a point at X 12 raises maxX to 12
        /// and returns true, while X 5 changes nothing. On a freshly inverted box, the first finite
        /// input moves all six bounds. NaN inputs compare false and are ignored.
        /// </summary>
        private bool ExpandToInclude(double otherMinX, double otherMinY, double otherMinZ, double otherMaxX, double otherMaxY, double otherMaxZ)
        {
            var grown = false;
            if (otherMinX < minX) { minX = otherMinX; grown = true; }
            if (otherMinY < minY) { minY = otherMinY; grown = true; }
            if (otherMinZ < minZ) { minZ = otherMinZ; grown = true; }
            if (otherMaxX > maxX) { maxX = otherMaxX; grown = true; }
            if (otherMaxY > maxY) { maxY = otherMaxY; grown = true; }
            if (otherMaxZ > maxZ) { maxZ = otherMaxZ; grown = true; }
            return grown;
        }

        public override double MinX => minX;
        public override double MinY => minY;
        public override double MinZ => minZ;
        public override double MaxX => maxX;
        public override double MaxY => maxY;
        public override double MaxZ => maxZ;
        /// <summary>
        /// A new point is built from the current fields on every read.
        /// </summary>
        public override Point3D MinPoint => new Point3D(minX, minY, minZ);
        public override Point3D Center => new Point3D((minX + maxX) / 2.0, (minY + maxY) / 2.0, (minZ + maxZ) / 2.0);
        public override Point3D MaxPoint => new Point3D(maxX, maxY, maxZ);
        /// <summary>
        /// While the box is still inverted, Width, Depth and Height are negative infinity and
        /// Center is NaN, because infinity minus infinity is NaN.
        /// </summary>
        public override double Width => maxX - minX;
        public override double Depth => maxY - minY;
        public override double Height => maxZ - minZ;
        public override T BoundedObject => boundedObject;
    }
}
