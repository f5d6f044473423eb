/*
 * Defines the abstract contract for one segment in 3D space: geometry queries, moves and reversals
 * that return a segment, tolerance checks, comparison and bounding, with nearly all members left
 * to subclasses. The few concrete members let a lone segment act as a whole ILine3D: its start and
 * end segments are itself, and its box comes from the generic overload called with the segment as
 * the bounded object. CompareSegmentTypes gives subclasses a first ordering key for CompareTo.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// An abstract class that represents one line segment in the XYZ space, specialized into
    /// <see cref="StraightSegment3D"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}, Type: {SegmentType}")]
    public abstract class LineSegment3D : ILine3D, IBoundingBoxable, IComparable<LineSegment3D>, IEquatable<LineSegment3D>
    {
        /// <summary>
        /// The point of the segment closest to p in the XY plane, with the segment's height there.
        /// </summary>
        public abstract Point3D CalculateClosestVerticalProjectedPoint(Point3D p);

        public abstract double CalculateLength();

        public abstract Point3D PointAt(double abscissa);

        public abstract Vector3D VectorAt(double abscissa);

        public abstract Point3D Projection(Point3D p);

        public abstract Point3D CalculateClosestPoint(Point3D p);

        public abstract Point3D CalculateClosestPoint(LineSegment3D other, out Point3D otherPoint, out double squaredDistance);

        public abstract double AbscissaOf(Point3D p);

        public abstract LineSegment3D GetReversed();

        /// <summary>
        /// GetCleanedUp in Line3DExtensionMethods uses this to carry a dropped short segment's
        /// start onto the next segment, and GetEndMovedTo to stretch the last kept segment to the
        /// chain's end.
        /// </summary>
        public abstract LineSegment3D GetStartMovedTo(Point3D p);

        public abstract LineSegment3D GetEndMovedTo(Point3D p);

        protected internal abstract void GetSplit(Point3D p, out LineSegment3D first, out LineSegment3D second);

        public abstract LineSegment3D GetClippedSegment(Point3D start, Point3D end);

        public abstract LineSegment3DInteraction[] FindInteractions(LineSegment3D otherSegment, Tolerance tol);

        public BoundingBox3D<LineSegment3D> CalculateBoundingBox()
        {
            // Passes the segment itself as the bounded object, so the box is typed to
            // LineSegment3D.
            return CalculateBoundingBox(this);
        }

        /// <summary>
        /// The untyped interface view returns the same box as the public method.
        /// </summary>
        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        protected internal abstract BoundingBox3D<T> CalculateBoundingBox<T>(T boundedObject);

        /// <summary>
        /// Line3DExtensionMethods throws NotSupportedException for any value other than
        /// StraightSegment.
        /// </summary>
        public abstract SegmentType SegmentType { get; }

        public abstract bool Equals(LineSegment3D otherSegment, Tolerance tol);

        public abstract bool ReverseEquals(LineSegment3D otherSegment);

        protected internal abstract bool ContainsOtherLineSegment(LineSegment3D otherSegment);

        protected internal abstract LineSegment3D GetJoined(LineSegment3D otherSegment);

        protected internal abstract bool IsAlwaysWithinToleranceOf(LineSegment3D otherSegment, Tolerance tol);

        protected internal abstract bool TryMergeSegment(LineSegment3D otherSegment, out LineSegment3D merged);

        public abstract bool CheckValidity(Tolerance tol);

        public abstract Point3D[] Linearize(Tolerance tol);

        /// <summary>
        /// A lone segment is both the first and the last segment of itself as an ILine3D.
        /// </summary>
        public LineSegment3D StartSegment
        {
            get { return this; }
        }

        public LineSegment3D EndSegment
        {
            get { return this; }
        }

        public abstract Point3D Start { get; }

        public abstract Point3D End { get; }

        public abstract bool IsLoop { get; }

        public abstract override bool Equals(object obj);

        public abstract bool Equals(LineSegment3D segment);

        public abstract override int GetHashCode();

        public abstract int CompareTo(LineSegment3D other);

        /// <summary>
        /// A null other gives 1, so null sorts first; otherwise the result is the difference of the
        /// enum values, e.g. types 2 and 0 give 2, and 0 leaves the tie to the caller.
        /// </summary>
        protected int CompareSegmentTypes(LineSegment3D other)
        {
            if (other == null)
                return 1;
            return (int)this.SegmentType - (int)other.SegmentType;
        }
    }
}
