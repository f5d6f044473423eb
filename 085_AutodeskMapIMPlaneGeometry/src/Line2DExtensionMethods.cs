using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// Provides functionality on the user level such as validating a line
	/// and rounding to the user level tolerance.
	/// </summary>
	public static class Line2DExtensionMethods
	{
		/// <summary>
		/// Rounds the <paramref name="lineSegments"/> to the given tolerance by
		/// rounding points to the tolerance and if linear segment type
		/// checking whether the center of the segment does not
		/// deviate by more than the given tolerance in that case
		/// retaining the linear type; in case that the start and end point of a
		/// segment are not to far apart and the center deviates
		/// from the segment caused by tolerance rounding, the segments
		/// are kept as is. If start and end point are the same, the segment is
		/// eliminated by splitting into two segments only if shows a deviation
		/// of more than tolerance.
		/// It is assumed that different line segments are not intersecting
		/// each other apart from connecting points. In case of
		/// intersecting lines, the resulting segment list is invalid.
		/// </summary>
		/// <exception cref="T:System.ArgumentNullException">If <paramref name="lineSegments"/> is <see langword="null"/>.</exception>
		public static IEnumerable<LineSegment2D> GetRounded([NotNull]this IEnumerable<LineSegment2D> lineSegments, Tolerance tol)
		{
			// Checked eagerly only when enumeration starts, because this is an iterator method and
			// the body runs lazily.
			if (lineSegments == null)
				throw new ArgumentNullException("lineSegments");
			foreach (var segment in lineSegments)
			{
				var start = segment.Start;
				// Points are value copies here, so rounding them leaves the source segment
				// untouched.
				start.RoundTo(tol);
				var end = segment.End;
				end.RoundTo(tol);
				switch (segment.SegmentType)
				{
					case SegmentType.StraightSegment:
						// A straight segment whose ends round to the same point is dropped rather
						// than emitted with zero length.
						if (!start.Equals(end))
							yield return new StraightSegment2D(start, end);
						break;
					case SegmentType.ArcSegment:
						var arc = (ArcSegment2D)segment;
						if (!start.Equals(end))
						{
							// The stored arc point is rounded separately; if it then lies on the
							// chord within tolerance the arc is emitted as a straight.
							var arcMid = arc.ArcMid;
							arcMid.RoundTo(tol);
							var straight = new Straight2D(start, end);
							// Compares the arc point to its own foot on the chord, that is its
							// distance from the straight through start and end.
							if (arcMid.Equals(straight.Projection(arcMid), tol))
								yield return new StraightSegment2D(start, end);
							else
								yield return new ArcSegment2D(start, arcMid, end);
						}
						else
						{
							// A closed arc has no chord, so it is split at its geometric midpoint
							// into two halves that each have distinct ends.
							var arcMid = arc.CalculateMidPoint();
							arcMid.RoundTo(tol);
							// If the midpoint also rounds onto the start, the whole loop is
							// smaller than tolerance and is dropped.
							if (arcMid.Equals(start))
								break;
							var length = arc.CalculateLength();
							// Quarter and three-quarter points serve as the arc points of the two
							// halves; for length 8 these are PointAt(2) and PointAt(6).
							var arcQuarter = arc.PointAt(length * 0.25);
							arcQuarter.RoundTo(tol);
							var straight = new Straight2D(start, arcMid);
							if (arcQuarter.Equals(straight.Projection(arcQuarter), tol))
								yield return new StraightSegment2D(start, arcMid);
							else
								yield return new ArcSegment2D(start, arcQuarter, arcMid);

							// The second half runs from the midpoint back to the end, which equals
							// start, closing the loop.
							arcQuarter = arc.PointAt(length * 0.75);
							arcQuarter.RoundTo(tol);
							straight = new Straight2D(arcMid, end);
							if (arcQuarter.Equals(straight.Projection(arcQuarter), tol))
								yield return new StraightSegment2D(arcMid, end);
							else
								yield return new ArcSegment2D(arcMid, arcQuarter, end);
						}
						break;
					default:
						// Only straight and arc segments are handled; any other segment type fails
						// here.
						throw new NotImplementedException();
				}
			}
		}

		/// <summary>
		/// Verifies if all segments in the given enumeration are sequential without gaps from start to end.
		/// See also <see cref="M:GetCleanedUp(IEnumerable`1,Tolerance):IList`1"/>.
		/// </summary>
		/// <param name="lineSegments">The enumeration of segments over which to iterate.</param>
		/// <returns>The input enumeration <paramref name="lineSegments"/>.</returns>
		/// <exception cref="T:Autodesk.Map.IM.PlaneGeometry.LinesNotConsecutiveException">If any two consecutive segments are not joining.</exception>
		public static IEnumerable<LineSegment2D> ValidateConsecutive([NotNull]this IEnumerable<LineSegment2D> lineSegments, Tolerance tolerance)
		{
			// no check if we have our own geometry classes
			if (lineSegments is Line2D)
			{
				// Line2D instances are taken as already consecutive, so they pass through without
				// the gap check.
				foreach (var segment in lineSegments)
					yield return segment;
				yield break;
			}

			// The first segment has no predecessor and is never checked.
			LineSegment2D previousSegment = null;
			foreach (var currentSegment in lineSegments)
			{
				if (previousSegment != null)
				{
					// Throws lazily at the point of enumeration, after earlier segments were
					// already yielded.
					if (!previousSegment.End.Equals(currentSegment.Start, tolerance))
						throw new LinesNotConsecutiveException(new[] { previousSegment, currentSegment });
				}
				yield return currentSegment;
				previousSegment = currentSegment;
			}
		}

		/// <summary>
		/// Assumes that all segments in the given enumeration are sequential
		/// without gaps from start to end. In case that two consecutive segments do not meet
		/// (within tolerance), the gap is closed. In case of two arcs that are not (shown as)
		/// tangential, the difference is erased. Segments that have start and end point
		/// within tolerance or the centered deviation is of less than tolerance, straight
		/// segments with start and end within tolerance are removed.
		/// </summary>
		/// <param name="lineSegments">The enumeration of segments over which to iterate.</param>
		/// <returns>The cleaned up list of segments.</returns>
		/// <exception cref="T:Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException">If not tangential or otherwise invalid shapes are detected.</exception>
		public static IList<LineSegment2D> GetCleanedUp([NotNull]this IEnumerable<LineSegment2D> lineSegments, Tolerance tolerance)
		{
			// Public entry always throws on a degenerate result instead of returning null.
			return GetCleanedUp(lineSegments, tolerance, true);
		}

		internal static IList<LineSegment2D> GetCleanedUp([NotNull]this IEnumerable<LineSegment2D> lineSegments,
			Tolerance tolerance, bool throwException = true)
		{
			List<LineSegment2D> newLines;
			// Pre-sizes the list when the count is known; cleaning can only keep or drop segments,
			// never add one.
			if (lineSegments is ICollection<LineSegment2D>)
			{
				newLines = new List<LineSegment2D>(((ICollection<LineSegment2D>)lineSegments).Count);
			}
			else
			{
				newLines = new List<LineSegment2D>();
			}
			// Holds a start point carried from a dropped or trimmed segment to the next one, so
			// the chain stays joined.
			var additionalStart = Point2D.Undefined;
			LineSegment2D lastAppended = null;
			LineSegment2D previousSegment = null;
			foreach (var currentSegment in lineSegments)
			{
				// After the loop this holds the last processed segment, even if it was dropped, so
				// its end can be carried onto the last kept one.
				previousSegment = currentSegment;

				if (!additionalStart.IsUndefined)
				{
					// Moves the start onto the carried point, closing the gap left by the previous
					// step.
					previousSegment = previousSegment.GetStartMovedTo(additionalStart);
					additionalStart = Point2D.Undefined;
				}

				bool appendIt = true;
				// Closes gaps if between two consecutive segments
				// eliminates segments with start == end
				switch (previousSegment.SegmentType)
				{
					case SegmentType.StraightSegment:
						appendIt = !previousSegment.Start.Equals(previousSegment.End, tolerance);
						break;
					case SegmentType.ArcSegment:
						var arc = (ArcSegment2D)previousSegment;
						// An arc point that coincides with an end cannot define a circle, so it is
						// first replaced by the computed arc midpoint.
						if (arc.Start.Equals(arc.ArcMid, tolerance) || arc.End.Equals(arc.ArcMid, tolerance))
						{
							arc = new ArcSegment2D(arc.Start, arc.CalculateMidPoint(), arc.End);
							if (arc.Start.Equals(arc.ArcMid, tolerance) || arc.End.Equals(arc.ArcMid, tolerance))
							{
								// If even the midpoint is too near an end, the arc degenerates:
								// dropped when closed, otherwise kept as a straight.
								appendIt = !previousSegment.Start.Equals(previousSegment.End, tolerance);
								if (!appendIt)
									break;
								previousSegment = new StraightSegment2D(arc.Start, arc.End);
								break;
							}
							previousSegment = arc;
						}
						// A closed or nearly closed arc is cut where a circle slightly wider than
						// tolerance around the start meets the arc.
						if (arc.Start.Equals(arc.End, tolerance))
						{
							// now Start/ArcMid/End are all different
							var tolCircle = new Circle2D(arc.Start, tolerance.Value * 1.001);
							var projectionPoints = tolCircle.CalculateIntersectionPoints(arc.Circle);
							if (projectionPoints.Length == 0)
							{
								appendIt = !previousSegment.Start.Equals(previousSegment.End, tolerance);
								if (!appendIt)
									break;
								previousSegment = new StraightSegment2D(arc.Start, arc.End);
								break;
							}
							Point2D proj1;
							// Keeps the cut point with the larger abscissa, the one near the far
							// end of the arc, so the arc keeps almost its full length.
							if (arc.AbscissaOf(projectionPoints[0]) <= arc.AbscissaOf(projectionPoints[1]))
								proj1 = projectionPoints[1];
							else
								proj1 = projectionPoints[0];
							arc = new ArcSegment2D(arc.Start, arc.ArcMid, proj1);
							previousSegment = arc;
							// The small remaining piece from the cut to the original end is
							// absorbed by moving the next segment's start there.
							additionalStart = proj1;
							if (arc.ArcMid.Equals(proj1, tolerance))
							{
								arc = new ArcSegment2D(arc.Start, arc.CalculateMidPoint(), proj1);
								if (arc.ArcMid.Equals(proj1, tolerance))
								{
									// Dropping here leaves additionalStart set to this arc's start
									// below, overriding the cut point.
									appendIt = false;
									break;
								}
								previousSegment = arc;
							}
						}
						var straight = new Straight2D(arc.Start, arc.End);
						var arcMidProjection = straight.Projection(arc.ArcMid);
						// An arc whose arc point lies within tolerance of the chord is flat enough
						// to be stored as a straight, after retrying with the true midpoint.
						if (arc.ArcMid.Equals(arcMidProjection, tolerance))
						{
							arc = new ArcSegment2D(arc.Start, arc.CalculateMidPoint(), arc.End);
							arcMidProjection = straight.Projection(arc.ArcMid);
							if (arc.ArcMid.Equals(arcMidProjection, tolerance))
								previousSegment = new StraightSegment2D(arc.Start, arc.End);
							else
								previousSegment = arc;
						}
						break;
					default:
						throw new NotImplementedException();
				}
				if (appendIt)
				{
					newLines.Add(previousSegment);
					lastAppended = previousSegment;
				}
				else
				{
					// The next segment's start is pulled back to this dropped segment's start so
					// no gap opens.
					additionalStart = previousSegment.Start;
				}
			}
			if (newLines.Count == 0)
			{
				if (throwException)
					throw new InvalidGeometryException(Properties.Resources.Exception_SegmentsEmptyAfterCleanup);
				return null;
			}

			// The last segment was dropped or trimmed, so the last kept one is stretched to the
			// original end of the chain.
			if (lastAppended != previousSegment)
			{
				lastAppended = lastAppended.GetEndMovedTo(previousSegment.End);
				// Stretching can make the final segment collapse to a point, which is treated as
				// invalid geometry.
				if (lastAppended.Start.Equals(lastAppended.End, tolerance))
				{
					if (throwException)
						throw new InvalidGeometryException(Properties.Resources.Exception_StartEndSameAfterCleanup);
					return null;
				}
				newLines[newLines.Count - 1] = lastAppended;
			}

			return newLines;
		}
	}
}
