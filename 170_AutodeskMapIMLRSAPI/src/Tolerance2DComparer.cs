using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Compares <see cref="Point"/>s for equality with the specified tolerance (XY only).
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEqualityComparer{T}" />
    public class Point2DComparer : IEqualityComparer<Point>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Point2DComparer"/> class.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        public Point2DComparer(double tolerance) : this(Tolerance.Create(tolerance))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2DComparer"/> class.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        public Point2DComparer([NotNull] Tolerance tolerance)
        {
            // Only the Tolerance overload checks for null; the double overload relies on
            // Tolerance.Create to supply an instance.
            if (tolerance is null)
            {
                throw new System.ArgumentNullException(nameof(tolerance));
            }

            Tolerance = tolerance;
        }

        /// <summary>
        /// Gets the tolerance.
        /// </summary>
        public Tolerance Tolerance { get; private set; }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <see cref="Point"/> to compare.</param>
        /// <param name="y">The second object of type <see cref="Point"/> to compare.</param>
        /// <returns>True if the specified objects are equal; otherwise, false.</returns>
        public virtual bool Equals(Point x, Point y)
        {
            if (!(x is null))
            {
                // When x is set, the null case of y is left to Tolerance2DEquals; only a null x is
                // handled here.
                return x.Tolerance2DEquals(y, Tolerance.Value);
            }
            else if (!(y is null))
            {
                // A null point never matches a non-null one.
                return false;
            }

            // Two null points are treated as equal.
            return true;
        }

        /// <summary>
        /// Returns a hashcode for this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> for which a hashcode is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public virtual int GetHashCode(Point obj)
        {
            // Tolerant equality is not transitive, so no hash code can keep equal points together;
            // this comparer therefore fails in dictionaries, hash sets and Distinct, and suits
            // only pairwise checks.
            throw new System.NotSupportedException("Point equality comparer can only be used to compare points.");
        }
    }

    /// <summary>
    /// Compares <see cref="Point"/>s for equality with the specified tolerance (XYZ).
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEqualityComparer{T}" />
    public class Point3DComparer : Point2DComparer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Point3DComparer"/> class.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        public Point3DComparer(double tolerance) : base(tolerance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point3DComparer"/> class.
        /// </summary>
        /// <param name="tolerance">The tolerance.</param>
        public Point3DComparer([NotNull] Tolerance tolerance) : base(tolerance)
        {
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <see cref="Point"/> to compare.</param>
        /// <param name="y">The second object of type <see cref="Point"/> to compare.</param>
        /// <returns>True if the specified objects are equal; otherwise, false.</returns>
        public override bool Equals(Point x, Point y)
        {
            if (!(x is null))
            {
                // Height is compared as well, using the same tolerance as X and Y; GetHashCode
                // still throws, as it does in the base class.
                return x.Tolerance3DEquals(y, Tolerance.Value);
            }
            else if (!(y is null))
            {
                // As in the 2D case, a null point never matches a non-null one, and two nulls
                // match.
                return false;
            }

            return true;
        }
    }
}
