using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
	/// <summary>
	/// Represents a base class of all predicates which determine whether some geometry has some relation
	/// to some other geometry.
	/// </summary>
	public abstract class GeometryPredicate : IGeometryPredicate
	{
		/// <summary>Determines whether the specified geometry matches the predicate.</summary>
		/// <param name="point">The geometry to test for matching the predicate.</param>
		/// <returns>
		/// <b>true</b> if the geometry matches the predicate.<br/>
		/// <b>false</b> otherwise.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		[Pure]
		public abstract bool Matches(Point2D point);

		/// <summary>Determines whether the specified geometry matches the predicate.</summary>
		/// <param name="line">The geometry to test for matching the predicate.</param>
		/// <returns>
		/// <b>true</b> if the geometry matches the predicate.<br/>
		/// <b>false</b> otherwise.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		[Pure]
		public abstract bool Matches([CanBeNull] Line2D line);

		/// <summary>Determines whether the specified geometry matches the predicate.</summary>
		/// <param name="polygon">The geometry to test for matching the predicate.</param>
		/// <returns>
		/// <b>true</b> if the geometry matches the predicate.<br/>
		/// <b>false</b> otherwise.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		[Pure]
		public abstract bool Matches([CanBeNull] Polygon2D polygon);

		/// <summary>Determines whether the specified geometry matches the predicate.</summary>
		/// <param name="box">The geometry to test for matching the predicate.</param>
		/// <returns>
		/// <b>true</b> if the geometry matches the predicate.<br/>
		/// <b>false</b> otherwise.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		[Pure]
		public abstract bool Matches([CanBeNull] IBoundingBox box);

		/// <summary>
		/// The result depends on the box shape: null when both corners coincide, a single segment
		/// when the box has zero width or height, and otherwise a closed counter-clockwise ring of
		/// four segments starting at the bottom-left corner.
		/// </summary>
		[Pure, CanBeNull]
		protected static Line2D CreateLineFor([NotNull] IBoundingBox box)
		{
			var bl = box.BottomLeft;
			var tr = box.TopRight;
			if (bl.X == tr.X)
			{
				if (bl.Y == tr.Y) return null;
				return new Line2D(new StraightSegment2D(bl, tr));
			}
			if (bl.Y == tr.Y) return new Line2D(new StraightSegment2D(bl, tr));
			return new Line2D(
				new StraightSegment2D(bl, new Point2D(tr.X, bl.Y)),
				new StraightSegment2D(new Point2D(tr.X, bl.Y), tr),
				new StraightSegment2D(tr, new Point2D(bl.X, tr.Y)),
				new StraightSegment2D(new Point2D(bl.X, tr.Y), bl));
		}

		/// <remarks>LineSegment2D can be a line (probably the most common case) or an arc.</remarks>
		[Pure]
		protected static Polygon2D CalculateLineInteriorBuffer([NotNull] Line2D line, double tolerance)
		{
			// A closed loop has no free ends to cut, so its plain hull serves as the interior
			// buffer.
			if (line.IsLoop) return line.CalculateHull(tolerance);

			// Keys are interleaved per segment: the odd key 2i + 1 holds segment i's buffer, and
			// the even key 2i holds the join wedge before it. For example, segment 3 uses key 7
			// and its wedge uses key 6.
			var partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
			var bufferKeys = new HashSet<int>();
			StraightSegment2D lastEnd = null;
			for (int i = 0, last = line.Count - 1; i <= last; i++)
			{
				var segment = line[i];
				StraightSegment2D newStart;
				StraightSegment2D newEnd;
				// Only the first segment's start cap and the last segment's end cap are cut. The
				// line's free ends therefore get no rounded cap and stay outside the buffer.
				var buffer = CalculateSegmentBufferWithoutStartEnd(segment, tolerance, i == 0, i == last, out newStart, out newEnd);
				partition.AddLoop((i << 1) + 1, buffer, false);
				bufferKeys.Add((i << 1) + 1);
				// Adjacent buffers whose side edges do not meet leave a gap at the shared vertex.
				// The gap is filled by a wedge of the tolerance circle, chosen by the turn
				// direction.
				if (i != 0 && !lastEnd.Equals(newStart))
				{
					var circle = new Circle2D(segment.Start, tolerance);
					Line2D gap;
					// The sign of the cross product of the two side edges tells which side of the
					// vertex the gap is on, and so which edge ends the arc runs between.
					var direction = lastEnd.VectorAt(0).CrossProduct(newStart.VectorAt(0));
					if (direction > 0)
					{
						gap = new Line2D(
							new ArcSegment2D(lastEnd.End, Point2D.Undefined, newStart.End, circle, false),
							newStart.GetStartMovedTo(circle.Center).GetReversed(),
							lastEnd.GetStartMovedTo(circle.Center));
					}
					else
					{
						gap = new Line2D(
							new ArcSegment2D(newStart.Start, Point2D.Undefined, lastEnd.Start, circle, false),
							lastEnd.GetEndMovedTo(circle.Center),
							newStart.GetEndMovedTo(circle.Center).GetReversed());
					}
					partition.AddLoop((i << 1) + 0, gap, false);
					bufferKeys.Add((i << 1) + 0);
				}
				lastEnd = newEnd;
			}
			var resultPolygons = partition.CalculateAreasForKeys(new[] { bufferKeys });
			// The union of all segment buffers and wedges of a connected line must form exactly
			// one polygon; any other result is treated as an internal error.
			if (resultPolygons.Length != 1) throw new InternalTracingException();
			return resultPolygons[0];
		}

		protected static Line2D CalculateSegmentBufferWithoutStartEnd(LineSegment2D segment, double distance, bool cutStart, bool cutEnd,
			out StraightSegment2D start, out StraightSegment2D end)
		{
			var hull = segment.CalculateHullWithoutStartEnd(distance, out start, out end);
			// With neither cap cut, the raw hull is returned unchanged.
			if (!cutStart && !cutEnd) return hull;
			var partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
			partition.AddLoop(0, hull, false);

			if (cutStart)
			{
				// Each cut region is a half-disc at the segment end. Subtracting it from the hull
				// removes the rounded cap there.
				var line = new Line2D(new ArcSegment2D(start.End, Point2D.Undefined, start.Start,
					new Circle2D(segment.Start, distance), false),
					start.GetEndMovedTo(segment.Start),
					start.GetStartMovedTo(segment.Start));
				partition.AddLoop(1, line, false);
			}
			if (cutEnd)
			{
				var newEnd = end.GetReversed();
				var line = new Line2D(new ArcSegment2D(end.Start, Point2D.Undefined, end.End,
					new Circle2D(segment.End, distance), false),
					newEnd.GetEndMovedTo(segment.End),
					newEnd.GetStartMovedTo(segment.End));
				partition.AddLoop(2, line, false);
			}

			var differencePolygons = partition.CalculateDifferenceAreas(new[] { 0 }, new[] { 1, 2 });
			// With both caps cut, the outer ring is used as it is; with one cap cut, the uncut end
			// needs the vertex repair below.
			if (cutStart & cutEnd) return differencePolygons[0].OuterRing;
			var fixedLines = new System.Collections.Generic.List<LineSegment2D>();
			foreach (var srcLine in differencePolygons[0].OuterRing)
			{
				if (srcLine.SegmentType == SegmentType.StraightSegment)
				{
					var segm = (StraightSegment2D)srcLine;
					// On the uncut side, a straight edge that passes over the segment's end point
					// is split there, so the end point becomes a vertex of the ring.
					if (!cutStart && segm.Straight.Equals(start.Straight) && segm.IsOnSection(segment.Start))
					{
						if (!segm.Start.Equals(segment.Start) && !segm.End.Equals(segment.Start))
						{
							fixedLines.Add(segm.GetEndMovedTo(segment.Start));
							fixedLines.Add(segm.GetStartMovedTo(segment.Start));
							continue;
						}
					}
					if (!cutEnd && segm.Straight.Equals(end.Straight) && segm.IsOnSection(segment.End))
					{
						if (!segm.Start.Equals(segment.End) && !segm.End.Equals(segment.End))
						{
							fixedLines.Add(segm.GetEndMovedTo(segment.End));
							fixedLines.Add(segm.GetStartMovedTo(segment.End));
							continue;
						}
					}
				}
				fixedLines.Add(srcLine);
			}
			return new Line2D(fixedLines.ToArray());
		}

		protected static bool AddInteriorToPartition(PlanePartition<int> partition, int key, Polygon2D[] hullsOfRings)
		{
			// False means the hull has no holes, so the buffered polygon has no interior left to
			// add.
			if (hullsOfRings[0].InnerRingCount == 0) return false;
			if (hullsOfRings.Length == 1)
			{
				// Simple, not much to do except adding the inversed inner rings
				for (int i = 0; i < hullsOfRings[0].InnerRingCount; i++)
				{
					// Inner rings are reversed so that the partition treats them as filled areas
					// of their own, not as holes.
					partition.AddLoop(key, hullsOfRings[0].GetInnerRing(i).GetReversed(), false);
				}
				return true;
			}
			// The polygon to buffer has inner rings. We have to process the inner rings of the outer hull
			// and the buffered inner rings and form a new polygon from this mix.
			var partition2 = new PlanePartition<int>();
			for (int i = 0; i < hullsOfRings[0].InnerRingCount; i++)
			{
				partition2.AddLoop(0, hullsOfRings[0].GetInnerRing(i).GetReversed(), false);
			}
			for (int i = 1; i < hullsOfRings.Length; i++)
			{
				partition2.AddLoop(1, hullsOfRings[i].OuterRing, false);
			}
			// The holes of the outer hull, minus the hulls of the inner rings, give the area that
			// stays interior after buffering. If nothing is left, there is no interior.
			var aa = partition2.CalculateDifferenceAreas(new[] { 0 }, new[] { 1 });
			if (aa.Length == 0) return false;
			for (int i = 0; i < aa.Length; i++)
			{
				partition.AddPolygon(key, aa[i], false);
			}
			return true;
		}

		[Pure, NotNull]
		protected static Line2D CalculateBoundingBoxBuffer([NotNull] IBoundingBox box, double tolerance)
		{
			// With zero tolerance there is no buffer, so the result is the box outline, which can
			// be null or a single segment for a degenerate box.
			if (tolerance == 0) return CreateLineFor(box);
			var minX = box.MinX;
			var maxX = box.MaxX;
			var minY = box.MinY;
			var maxY = box.MaxY;
			if (minX == maxX && minY == maxY)
			{
				// A point box is buffered to a full circle of radius tolerance.
				return new Circle2D(box.BottomLeft, tolerance).ToLine2D();
			}
			if (minX == maxX || minY == maxY)
			{
				var line = new StraightSegment2D(new Point2D(minX, minY), new Point2D(maxX, maxY));
				return line.CalculateHull(tolerance).OuterRing;
			}
			// The buffer of a box is its outline pushed outward by the tolerance, with
			// quarter-circle arcs at the corners, traced counter-clockwise from the bottom edge.
			return new Line2D(
				new StraightSegment2D(new Point2D(minX, minY - tolerance), new Point2D(maxX, minY - tolerance)),
				new ArcSegment2D(new Point2D(maxX, minY - tolerance), Point2D.Undefined, new Point2D(maxX + tolerance, minY),
					new Circle2D(new Point2D(maxX, minY), tolerance), false),
				new StraightSegment2D(new Point2D(maxX + tolerance, minY), new Point2D(maxX + tolerance, maxY)),
				new ArcSegment2D(new Point2D(maxX + tolerance, maxY), Point2D.Undefined, new Point2D(maxX, maxY + tolerance),
					new Circle2D(new Point2D(maxX, maxY), tolerance), false),
				new StraightSegment2D(new Point2D(maxX, maxY + tolerance), new Point2D(minX, maxY + tolerance)),
				new ArcSegment2D(new Point2D(minX, maxY + tolerance), Point2D.Undefined, new Point2D(minX - tolerance, maxY),
					new Circle2D(new Point2D(minX, maxY), tolerance), false),
				new StraightSegment2D(new Point2D(minX - tolerance, maxY), new Point2D(minX - tolerance, minY)),
				new ArcSegment2D(new Point2D(minX - tolerance, minY), Point2D.Undefined, new Point2D(minX, minY - tolerance),
					new Circle2D(new Point2D(minX, minY), tolerance), false));
		}
	}
}
