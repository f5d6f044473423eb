using System;
using System.Diagnostics;
using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// An abstract class that represents one line segment. Can be
	/// specialized into <see cref="ArcSegment2D"/> or <see cref="StraightSegment2D"/>.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Start: {Start.X}/{Start.Y}, End: {End.X}/{End.Y}, Type: {SegmentType}")]
	public abstract class LineSegment2D : ILine2D, IBoundingBoxable, IComparable<LineSegment2D>, IEquatable<LineSegment2D>
	{
		/// <summary>
		/// Calculates the length of the linesegment.
		/// <para></para>
		/// </summary>
		/// <returns>Length of the linesegment.</returns>
		public abstract double CalculateLength();

		/// <summary>
		/// Returns a point on the line at the given parameter (abscissa).
		/// This can be seen as a mapping from [0.0, 1.0] -> [Line.Start, Line.End].
		/// <para></para>
		/// </summary>
		/// <param name="abscissa">The given parameter.</param>
		/// <returns>The point in the Cartesian plane being positioned at the given parameter.</returns>
		public abstract Point2D PointAt(double abscissa);

		/// <summary>
		/// Returns the vector running along the line at the given parameter (abscissa).
		/// This can be seen as a mapping from [0.0, 1.0] -> [Vector2D].
		/// <para></para>
		/// </summary>
		/// <param name="abscissa">The given parameter.</param>
		/// <returns>The vector in the Cartesian plane running along the line at the given parameter.</returns>
		public abstract Vector2D VectorAt(double abscissa);

		/// <summary>
		/// Returns the orthogonal projection (footpoint) point of a given point onto the LineSegment,
		/// i.e. the closest point on the line to a given point.
		/// <para></para>
		/// </summary>
		/// <param name="p">The given point.</param>
		/// <returns>The orthogonal projection (footpoint) of the given point onto the LineSegment.</returns>
		public abstract Point2D Projection(Point2D p);

		/// <summary>
		/// Calculates the closest point to the current LineSegment
		/// on the a given point.
		/// <para></para>
		/// </summary>
		/// <param name="p">The given point.</param>
		/// <returns>The orthogonal projection point of the given point onto segment or one of
		/// its start or end points, depending which one is closer to the given point.</returns>
		public abstract Point2D CalculateClosestPoint(Point2D p);

		/// <summary>
		/// Calculates the closest point to another LineSegment2D.<para></para>
		///-- Approach: --<para></para>
		/// Distances for all possible combinations of start and end points are calculated
		/// (4 combinations, 8 calculations). The combination with the shortest distance will
		/// be the closet. If this combination is start-start or end-end, the problem is solved. If it's
		/// start-end or end-start, a line will be built between the two closest points
		/// and the remaining points are projected onto it. Distances from the projected points
		/// to the other two present distances are compared, the shorter distance
		/// determines the closest points on each line segment.
		/// </summary>
		/// <param name="other">The other LineSegment to check.</param>
		/// <param name="otherPoint">The closest point on <paramref name="other"/>, corresponding to the closest point on this Linesegment. See return value. </param>
		/// <param name="squaredDistance">The squared distance between the two closest points, or
		/// <paramref name="squaredDistance"/> is <see cref="double.NaN"/> if the lines have an intersection.</param>
		/// <returns>The closest point on this line, corresponding to the closest point on <paramref name="other"/>,
		/// returned as <paramref name="otherPoint"/>.
		/// See <see cref="CalculateClosestPoint(Point2D)"/> for more information.</returns>
		public abstract Point2D CalculateClosestPoint(LineSegment2D other, out Point2D otherPoint, out double squaredDistance);

		/// <summary>
		/// Calculates the parameter (abscissa) for a given point on the LineSegment.<para></para>
		/// The parameter is expected to be either 0.0 or 1.0
		/// or something in between, when a point on the LineSegment is given. This can be seen
		/// as the (positive) inverse of <see cref="PointAt(double)"/>.
		/// If no point on the LineSegment is given the corresponding parameter it not clearly defined.
		/// </summary>
		/// <param name="p">A point that is expected to be on the LineSegment.</param>
		/// <returns>Parameter such that <code>PointAt(this.AbscissaOf(p)) == p == this.ClosestPoint(p)</code>, if
		/// p is on the line.</returns>
		public abstract double AbscissaOf(Point2D p);

		/// <summary>
		/// Retrieves a <see cref="LineSegment2D"/> with Start and End Points exchanged,
		/// i.e. a clone of the line with orientation exchanged.
		/// <para></para>
		/// </summary>
		/// <returns>A <see cref="LineSegment2D"/> with Start and End Points exchanged to the given
		/// one.</returns>
		public abstract LineSegment2D GetReversed();

		/// <summary>
		/// As <see cref="ILine2D.GetStartMovedTo(Point2D)"/>, but allows changing
		/// a logically read-only property of the line.
		/// The returned line might not be continous with respect otherLine.
		/// </summary>
		public abstract LineSegment2D GetStartMovedTo(Point2D p);

		/// <summary>
		/// As <see cref="ILine2D.GetEndMovedTo(Point2D)"/>, but allows changing
		/// a logically read-only property of the line.
		/// The returned line might not be continous with respect otherLine.
		/// </summary>
		public abstract LineSegment2D GetEndMovedTo(Point2D p);

		// Splits the segment at the given point, resulting in two new segments of the same type.
		// The point is assumed to lie on the line.
		internal abstract void GetSplit(Point2D p, out LineSegment2D first, out LineSegment2D second);

		/// <summary>
		/// Returns a <see cref="LineSegment2D"/> with the same center,
		/// but an Offset of the given <paramref name="offset"/>.
		/// <para></para>
		/// Valid offset range is (-infinity, 0.0). If the ratio is 0.0 the result
		/// is a copy of the current line.
		/// </summary>
		/// <param name="offset">The offset of the new line.</param>
		/// <returns>A <see cref="LineSegment2D"/> with the same center as the original line
		/// but an offset of the given <paramref name="offset"/> is returned.</returns>
		/// <exception cref="T:System.ArgumentOutOfRangeException">If <paramref name="offset"/>
		/// is less than <see cref="P:Autodesk.Map.IM.PlaneGeometry.LinearUnit.MinimumValue"/>.</exception>
		public abstract LineSegment2D GetOffsetSegment(double offset);

		/// <summary>
		/// Computes the hull of the linesegment at the given distance.
		/// <para></para>
		/// </summary>
		/// <param name="distance">The distance to calculate the hull in.</param>
		/// <returns>The closed <see cref="Polygon2D"/> containing only sequentially connected
		/// (no gaps between consecutive points) StraightSegment2D.</returns>
		/// <exception cref="T:System.ArgumentOutOfRangeException">If <paramref name="distance"/>
		/// is less than <see cref="P:Autodesk.Map.IM.PlaneGeometry.LinearUnit.MinimumValue"/>.</exception>
		public abstract Polygon2D CalculateHull(double distance);

		// Returns an open polygon as opposed to CalculateHull
		// (start and end not part of result)
		internal protected abstract Line2D CalculateHullWithoutStartEnd(double distance, out StraightSegment2D startSegment, out StraightSegment2D endSegment);

		/// <summary>
		/// Builds a new LineSegment of the same type as the given
		/// LineSegment, starting and ending within the bounds of
		/// the given &quot;Clip&quot;-Points.
		/// Unlike <see cref="Polyline2D.GetClippedPolylines(Point2D,Point2D)"/>,
		/// the results of this method do not need to be disjoint.
		/// </summary>
		/// <param name="start">One &quot;end&quot; of the &quot;Clip&quot;-Points,
		/// result starts here.</param>
		/// <param name="end">The other &quot;end&quot; of the &quot;Clip&quot;-Points,
		/// result ends here.</param>
		/// <returns>The resulting LineSegment, or null if segment
		/// lies outside the specified limits.</returns>
		/// <exception cref="T:System.ArgumentNullException">If
		/// <i>lineSegment</i> is <i>null</i>.</exception>
		/// <exception cref="T:System.ArgumentException">If at least two
		/// clippoints are <see langword="null"/> or resulting segment
		/// does not start at <paramref name="start"/>
		/// and end at <paramref name="end"/>.</exception>
		public abstract LineSegment2D GetClippedSegment(Point2D start, Point2D end);

		/// <summary>
		/// Determines interactions of two <see cref="LineSegment2D"/>s,
		/// like intersections and common parts.
		/// </summary>
		public abstract LineSegmentInteraction[] FindInteractions(LineSegment2D otherSegment, Tolerance tol);

		// Checks to which side of the segment a given point is.
		internal abstract bool IsOnLeftSide(Point2D p);

		// Represents the BoundingBox of the segment
		public BoundingBox<LineSegment2D> CalculateBoundingBox()
		{
			// Builds the box through the generic overload with this segment as the bounded object,
			// so the result is typed to LineSegment2D.
			return CalculateBoundingBox(this);
		}

		/// <summary>
		/// Explicit interface implementation, so callers holding an IBoundingBoxable get the same
		/// box as the typed public method.
		/// </summary>
		IBoundingBox IBoundingBoxable.CalculateBoundingBox()
		{
			return CalculateBoundingBox();
		}

		/// <summary>
		/// Generic so that a container such as a polyline can reuse the segment geometry while
		/// naming itself as the bounded object.
		/// </summary>
		internal abstract BoundingBox<U> CalculateBoundingBox<U>(U boundedObject);

		/// <summary>
		/// Returns the type (specialization) of the line segment.
		/// </summary>
		public abstract SegmentType SegmentType
		{
			// CompareSegmentTypes orders segments by the numeric value of this enum, so
			// renumbering its members changes sort order.
			get;
		}

		/// <summary>
		/// Determines if a given LineSegment is equal to another given LineSegment.
		/// Lines are considered as unequal if they are from different subclasses
		/// of <i>LineSegment2D</i>, or their paramter lengths are different
		/// and their start and end points are not in the same order.
		/// </summary>
		/// <param name="otherSegment">The polycurve to check.</param>
		/// <param name="tol">The tolerance to use.</param>
		/// <returns>True if the lines are equal, false if not.</returns>
		public abstract bool Equals(LineSegment2D otherSegment, Tolerance tol);

		/// <summary>
		/// Determines if the segment's start point is equal to the other segment's end point within the given tolerance
		/// as well as its end point is equal to the other segment's start point
		/// and its arc point (if segment is a <see cref="M:ArcSegment2D"/>) is equal to another arc point.
		/// </summary>
		/// <param name="otherSegment">The other segment.</param>
		/// <returns><c>True</c>, if segment matches, <c>false</c> otherwise.</returns>
		public abstract bool ReverseEquals(LineSegment2D otherSegment);

		/// <summary>
		/// Determines if the given segment lies within the bounding box of this instance
		/// and that any projections of the contained segment onto the containing segment
		/// lie on the start and or end points of the containing segment.
		/// </summary>
		/// <param name="otherSegment">The otherSegment segment.</param>
		/// <returns><c>True</c>, if segment is contained, <c>false</c> otherwise. If start or end points only match,
		/// this method returns <c>false</c>.</returns>
		internal abstract bool ContainsOtherLineSegment(LineSegment2D otherSegment);

		/// <summary>
		/// If this instance and <paramref name="otherSegment"/> are joinable (at least one of the
		/// start or end points of each object are matching), this method returns the joined
		/// segment, <c>null</c> otherwise.
		/// </summary>
		/// <param name="otherSegment">The other segment to join with.</param>
		/// <returns>LineSegment or <c>null</c> if no join was possible.</returns>
		internal abstract LineSegment2D GetJoined(LineSegment2D otherSegment);

		/// <summary>
		/// Determines if this instance moved at most tolerance distance does not show differences to
		/// the given other segment within given tolerance. This is a strict check. The distance
		/// straight segments do not always return a useful value, see <see cref="M:Straight2D.DistanceTo(Point2D):Double"/>.
		/// </summary>
		/// <param name="otherSegment">The other segment.</param>
		/// <param name="tol">The tolerance to use.</param>
		/// <returns><c>True</c>, if distance of this instance and the other segment is within tolerance,
		/// <c>false</c> otherwise.</returns>
		internal abstract bool IsAlwaysWithinToleranceOf(LineSegment2D otherSegment, Tolerance tol);

		/// <summary>
		/// Tries to merge this instance and <paramref name="otherSegment"/> to one segment.
		/// This method may fail even if <see cref="M:IsAlwaysWithinToleranceOf(LineSegment2D,Tolerance):Boolean"/> returns
		/// <c>true</c> when the resulting segment cannot be represented with this class
		/// hierarchy. For example if this instance is a <see cref="ArcSegment2D"/>, the
		/// <paramref name="otherSegment"/> is a <see cref="StraightSegment2D"/>, the corresponding
		/// straight is tangential to the circle and the tangential point is within tolerance
		/// then the merged segment is a clothoide (not possible to represent).
		/// </summary>
		/// <param name="otherSegment">The other segment.</param>
		/// <param name="merged">The merged segment.</param>
		/// <returns><c>True</c>, if two segments could be merged and the result was set, <c>false</c> otherwise.</returns>
		internal abstract bool TryMergeSegment(LineSegment2D otherSegment, out LineSegment2D merged);

		/// <summary>
		/// Determines if the LineSegment is valid, i.e. it is not degenerated
		/// or an exceptional LineSegment (i.e. great arc) or generally invalid.
		/// <para></para>
		/// </summary>
		/// <param name="tol">A light tolerance for comparison.</param>
		/// <returns>True if the LineSegment is valid in the given context, False if something is invalid.</returns>
		public abstract bool CheckValidity(Tolerance tol);

		/// <summary>
		/// Returns the segment as a chain of points whose spacing is governed by the given
		/// tolerance.
		/// </summary>
		public abstract Point2D[] Linearize(Tolerance tol);

		/// <summary>
		/// A single segment is both the first and the last segment of itself when treated as an
		/// ILine2D.
		/// </summary>
		public LineSegment2D StartSegment
		{
			get { return this; }
		}

		/// <summary>
		/// Same as StartSegment: for a lone segment the end segment is the segment itself.
		/// </summary>
		public LineSegment2D EndSegment
		{
			get { return this; }
		}

		/// <summary>
		/// Start/first <see cref="Point2D"/> of the <see cref="LineSegment2D"/>.
		/// </summary>
		public abstract Point2D Start
		{
			get;
		}

		/// <summary>
		/// End/second <see cref="Point2D"/> of the <see cref="LineSegment2D"/>.
		/// </summary>
		public abstract Point2D End
		{
			get;
		}

		/// <summary>
		/// Determines if the lines start point is equal to its end point.
		/// </summary>
		public abstract bool IsLoop
		{
			get;
		}

		/// <summary>
		/// Determines if a given <see cref="LineSegment2D"/> is equal to another given <see cref="LineSegment2D"/>.
		/// Lines are considered as unequal if they are from different subclasses
		/// of <i>LineSegment2D</i>, or their paramter lengths are different
		/// and their start and end points are not in the same order.
		/// </summary>
		/// <param name="obj">The polycurve to check.</param>
		/// <returns>True if the lines are equal, false if not.</returns>
		public abstract override bool Equals(object obj);

		/// <summary>
		/// Determines if a given LineSegment is equal to another given LineSegment.
		/// Lines are considered as unequal if they are from different subclasses
		/// of <see cref="LineSegment2D"/>, or their paramter lengths are different
		/// and their start and end points are not in the same order.
		/// </summary>
		/// <param name="segment">The polycurve to check.</param>
		/// <returns>True if the lines are equal, false if not.</returns>
		public abstract bool Equals(LineSegment2D segment);

		/// <summary>
		/// Subclasses must keep this consistent with the exact Equals overloads, not with the
		/// tolerance-based Equals.
		/// </summary>
		public abstract override int GetHashCode();

		/// <summary>
		/// Implementations are expected to order by segment type first via CompareSegmentTypes,
		/// then by geometry.
		/// </summary>
		public abstract int CompareTo(LineSegment2D other);

		protected int CompareSegmentTypes(LineSegment2D other)
		{
			// A null other sorts before every segment, following the IComparable convention.
			if (other == null)
				return 1;
			// Only the sign matters; the enum values are small, so the subtraction cannot
			// overflow.
			return (int)this.SegmentType - (int)other.SegmentType;
		}
	}
}
