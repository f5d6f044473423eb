using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates {
/// <summary>
/// Base for the partial-overlap predicates: each nested class fixes one shape and tests another
/// against it, within a tolerance.
/// </summary>
public abstract class OverlapBdyIntersect : GeometryPredicate {
	protected OverlapBdyIntersect() { }

	/// <summary>
	/// A point has no parts both inside and outside another shape, so every check is false.
	/// </summary>
	public class Point : OverlapBdyIntersect {
		public Point(Point2D point, [NotNull] Tolerance tolerance) {
			if (tolerance == null)
				throw new ArgumentNullException("tolerance");
		}

		public override bool Matches(Point2D point) { return false; }
		public override bool Matches(Line2D line) { return false; }
		public override bool Matches(Polygon2D polygon) { return false; }
		public override bool Matches(IBoundingBox box) { return false; }
	}

	public class Line : OverlapBdyIntersect {
		/// <summary>
		/// Labels for the regions added to a partition; the difference and intersection queries
		/// select regions by these numbers.
		/// </summary>
		const int LINE   = 0;
		const int BUFFER = 1;
		const int OTHER  = 2;

		readonly Line2D line;
		readonly Tolerance tol;
		Touch.Line touchPredicate;
		PlanePartition<int> linePartition;
		PlanePartition<int> bufferPartition;

		public Line(Line2D line, [NotNull] Tolerance tolerance) {
			if (tolerance == null)
				throw new ArgumentNullException("tolerance");

			// An empty line is kept as null so every Matches call returns false early instead of
			// building partitions.
			this.line = line == null || line.Count == 0 ? null : line;
			tol       = tolerance;
		}


		Touch.Line TouchPredicate {
			get {
				var result = touchPredicate;
				if (result == null) {
					result         = new Touch.Line(line, tol);
					touchPredicate = result;
				}
				return result;
			}
		}

		/// <summary>
		/// The partition is built once and cached; callers get a clone because they add more
		/// regions to it, which must not change the cached copy.
		/// </summary>
		PlanePartition<int> CreateLinePartition() {
			var result = linePartition;
			if (result == null) {
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddLine(LINE, line, true);
				linePartition = result;
			}
			return result.Clone();
		}

		PlanePartition<int> CreateBufferPartition() {
			var result = bufferPartition;
			if (result == null) {
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				// With zero tolerance the buffer is the line itself rather than a hull of zero
				// width.
				if (tol.Value == 0)
					result.AddLine(BUFFER, line, true);
				else
					result.AddPolygon(BUFFER, line.CalculateHull(tol.Value), false);
				bufferPartition = result;
			}
			return result.Clone();
		}

		public override bool Matches(Point2D point) {
			return false;
		}

		public override bool Matches(Line2D line) {
			if (this.line == null || line == null || line.Count == 0)
				return false;

			if (this.line.IsLoop || line.IsLoop)
				return false;
			// Two open lines are only tested further when at least one end of one meets an end of
			// the other within tolerance.
			if (!this.line.Start.Equals(line.Start, tol))
				if (!this.line.Start.Equals(line.End, tol))
					if (!this.line.End.Equals(line.Start, tol))
						if (!this.line.End.Equals(line.End, tol))
							return false;

			// Touch
			if (TouchPredicate.Matches(line))
				return false;

			// Create a partition of (0) this line and (1) a buffer of the lines
			// 1: Find the parts of the other line that is not contained in buffer

			var existing = CreateBufferPartition();
			// Step 1 asks for parts of the other line that lie outside this line's buffer; with
			// none, the other line is covered and cannot partly overlap.
			existing.AddLine(OTHER, line, true);

			var diff = existing.CalculateDifferenceLines(new [] { OTHER }, new [] { BUFFER }, false);
			if (diff.Length == 0)
				return false;

			// 2: Find the parts of the other line interior
			existing = CreateLinePartition();

			// Step 2 runs the other way round: parts of this line outside the other line (or its
			// hull) must also exist.
			if (tol.Value == 0)
				existing.AddLine(OTHER, line, true);
			else
				existing.AddPolygon(OTHER, line.CalculateHull(tol.Value), false);

			diff = existing.CalculateDifferenceLines(new [] { LINE }, new [] { OTHER }, false);
			return diff.Length != 0;
		}

		public override bool Matches(Polygon2D polygon) {
			if (line == null || polygon == null)
				return false;

			// Can't be on a loop
			if (line.IsLoop)
				return false;

			// Consider only intersecting boxes
			if (!polygon.IsPointInBoundaryTolerance(line.Start, tol) && !polygon.IsPointInBoundaryTolerance(line.End, tol))
				return false;

			// Create a slightly larger polygon, as a hull
			Polygon2D[] interiors = null;
			// Interiors are only filled when a hull is computed; with zero tolerance they stay
			// null and the polygon itself is used below.
			var hull = tol.Value == 0 ? polygon : polygon.CalculateHull(tol.Value, out interiors);

			// Find the parts of the line outside hull
			// It's these parts that must be inside polygon
			var existing = CreateLinePartition();
			existing.AddPolygon(OTHER, hull, false);

			// Parts of the line outside the hull are required; if the whole line is within
			// tolerance of the polygon there is no outside part.
			var diff = existing.CalculateDifferenceLines(new [] { LINE }, new [] { OTHER }, false);
			if (diff.Length == 0)
				return false;

			// Find the parts of the line inside the other polygon
			existing = CreateLinePartition();
			if (tol.Value == 0)
				existing.AddPolygon(OTHER, polygon);
			else
				if (!AddInteriorToPartition(existing, OTHER, interiors))
					return false;

			diff = existing.CalculateIntersectionLines(new [] { LINE, OTHER }, false);
			if (diff.Length == 0)
				return false;
			
			// Without tolerance the intersection may run along the polygon's rings; those parts
			// count as boundary, not interior, so they are removed and some interior part must
			// remain.
			if (tol.Value == 0) {
				// For non-tolerance, the difference area is specifically excluded.

				// Find the non-intersecting sections of line
				existing = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				for (var i = 0; i < diff.Length; i++)
					existing.AddLine(LINE, diff[i], false);
				existing.AddLine(OTHER, polygon.OuterRing, true);
				for (var i = 0; i < polygon.InnerRingCount; i++)
					existing.AddLine(OTHER, polygon.GetInnerRing(i), true);

				diff = existing.CalculateDifferenceLines(new [] { LINE }, new [] { OTHER }, false);
				if (diff.Length == 0)
					return false;
			}

			// Looks good
			return true;
		}

		public override bool Matches(IBoundingBox box) {
			if (line == null || box == null || !box.IsValid)
				return false;

			// Find the smallest square box for this geometry...
			var lineForBox = CreateLineFor(box);
			// Only a box that turns into a closed loop can be made a polygon; a degenerate box
			// yields an open line or null.
			if (lineForBox == null || !lineForBox.IsLoop)
				return false;

			// Turn this into a polygon
			var polygon = new Polygon2D(lineForBox);

			// ...and use the polygon discrimination
			return Matches(polygon);
		}
	}

	public class Polygon : OverlapBdyIntersect {
		const int POLYGON  = 0;
		const int BUFFER   = 1;
		/// <summary>
		/// The interior is the polygon shrunk by the tolerance and the buffer is its hull grown by
		/// it; with zero tolerance both equal the polygon.
		/// </summary>
		const int INTERIOR = 2;
		const int RING     = 3;
		const int OTHER    = 4;

		readonly Polygon2D polygon;
		readonly Tolerance tol;
		PlanePartition<int> polygonPartition;
		PlanePartition<int> bufferPartition;
		PlanePartition<int> interiorPartition;
		PlanePartition<int> ringsPartition;

		public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance) {
			if (tolerance == null)
				throw new ArgumentNullException("tolerance");
			this.polygon = polygon;
			tol = tolerance;
		}

		/// <summary>
		/// Buffer and interior come from the same hull call, so both caches are filled together
		/// whichever is asked for first.
		/// </summary>
		void CreateInteriorAndBufferPartitions() {
			PlanePartition<int> result;
			if (tol.Value == 0) {
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddPolygon(BUFFER, polygon);
				bufferPartition = result;

				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddPolygon(INTERIOR, polygon);
				interiorPartition = result;
			}
			else {
				Polygon2D[] interiors;
				var hull = polygon.CalculateHull(tol.Value, out interiors);
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddPolygon(BUFFER, hull);
				bufferPartition = result;

				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				// The interior may stay empty when the tolerance swallows the polygon; callers
				// check IsEmpty before using it.
				AddInteriorToPartition(result, INTERIOR, interiors);
				interiorPartition = result;
			}
		}

		PlanePartition<int> CreatePolygonPartition() {
			var result = polygonPartition;
			if (result == null) {
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddPolygon(POLYGON, polygon, true);
				polygonPartition = result;
			}
			return result.Clone();
		}

		PlanePartition<int> CreateBufferPartition() {
			var result = bufferPartition;
			if (result == null) {
				CreateInteriorAndBufferPartitions();
				result = bufferPartition;
			}
			return result.Clone();
		}

		PlanePartition<int> CreateInteriorPartition() {
			var result = interiorPartition;
			if (result == null) {
				CreateInteriorAndBufferPartitions();
				result = interiorPartition;
			}
			return result.Clone();
		}

		PlanePartition<int> CreateRingsPartition() {
			var result = ringsPartition;
			if (result == null) {
				result = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				result.AddLine(RING, polygon.OuterRing, true);
				for (var i = 0; i < polygon.InnerRingCount; i++)
					result.AddLine(RING, polygon.GetInnerRing(i), true);
				ringsPartition = result;
			}
			return result.Clone();
		}


		public override bool Matches(Point2D point) {
			// Can't fit a polygon inside one point...
			return false;
		}

		public override bool Matches(Line2D line) {
			if (polygon == null || line == null || line.Count == 0)
				return false;

			// Polygons cannot be inside a line or cyclic line

			if (line.IsLoop)
				return false;

			// Consider only intersecting boxes
			if (!polygon.IsPointInBoundaryTolerance(line.Start, tol, true) && !polygon.IsPointInBoundaryTolerance(line.End, tol, true))
				return false;

			// Create a partition of (buffer) this polygon and (other) the line

			// Find the parts of the line buffer...
			var existing = CreateBufferPartition();
			existing.AddLine(OTHER, line, true);
			// The line must reach outside the buffer, or it lies wholly within tolerance of the
			// polygon.
			var diff = existing.CalculateDifferenceLines(new [] { OTHER }, new [] { BUFFER }, false);
			if (diff.Length == 0)
				return false;

			// Find the parts of the line inside polygon...
			existing = CreateInteriorPartition();
			if (existing.IsEmpty)
				return false;

			existing.AddLine(OTHER, line, true);
			diff = existing.CalculateIntersectionLines(new [] { OTHER, INTERIOR }, false);
			if (diff.Length == 0)
				return false;

			// With zero tolerance the interior includes the rings, so parts running along a ring
			// are removed; only if some part remains inside is there a real overlap.
			if (tol.Value == 0) {
				// Ensure none of the intersecting parts is on a ring
				existing = CreateRingsPartition();
				for (var i = 0; i < diff.Length; i++)
					existing.AddLine(OTHER, diff[i], false);
				diff = existing.CalculateDifferenceLines(new [] { OTHER }, new [] { RING }, false);

				// Found overlapping rings...
				if (diff.Length == 0)
					return false;
			}

			// Nothing was found against us...
			return true;
		}

		public override bool Matches(Polygon2D polygon) {
			if (this.polygon == null || polygon == null)
				return false;

			// 1: Find the parts of the other polygon interior to this interior
			var existing = CreateInteriorPartition();

			// The hull is kept so step 3 can reuse it without computing it again.
			Polygon2D hull = null;
			// Consider only intersecting polygons
			var found = false;
			Polygon2D[] diff;
			if (!existing.IsEmpty) {
				existing.AddPolygon(OTHER, polygon);
				diff  = existing.CalculateIntersectionAreas(new [] { INTERIOR, OTHER });
				found = diff.Length != 0;
			}

			// The shrunk interiors of the two polygons may not meet even when they overlap near
			// the edges; this time the other polygon is shrunk and compared with this polygon.
			if (!found && tol.Value != 0) {
				// Try again with a hull
				existing = CreatePolygonPartition();
				Polygon2D[] interiors;
				hull = polygon.CalculateHull(tol.Value, out interiors);
				if (!AddInteriorToPartition(existing, OTHER, interiors))
					return false;
				diff  = existing.CalculateIntersectionAreas(new [] { POLYGON, OTHER });
				found = diff.Length != 0;
			}

			if (!found)
				return false;

			// 2: Find the parts of the other polygon within the buffer area
			existing = CreateBufferPartition();
			existing.AddPolygon(OTHER, polygon);
			// Parts of the other polygon outside this buffer; none means it is covered by this
			// polygon within tolerance.
			diff     = existing.CalculateDifferenceAreas(new [] { OTHER }, new [] { BUFFER });
			if (diff.Length == 0)
				return false;

			// 3: Find the parts of the other polygon outside this polygon
			if (tol.Value == 0)
				diff = existing.CalculateDifferenceAreas(new [] { BUFFER }, new [] { OTHER });
			else {
				existing = CreatePolygonPartition();
				// Only the else branch reaches this test, where the tolerance is not zero, so the
				// hull branch is always the one taken.
				if (tol.Value == 0)
					existing.AddPolygon(OTHER, polygon);
				else {
					if (hull == null)
						hull = polygon.CalculateHull(tol.Value);
					existing.AddPolygon(OTHER, hull, false);
				}
				diff = existing.CalculateDifferenceAreas(new [] { POLYGON }, new [] { OTHER });
			}

			if (diff.Length == 0)
				return false;

			// Nothing was found against us...
			return true;
		}

		public override bool Matches(IBoundingBox box) {
			if (polygon == null || box == null || !box.IsValid)
				return false;

			// Find the smallest square box for this geometry...
			var lineForBox = CreateLineFor(box);
			if (lineForBox == null)
				return false;

			// A box that does not close into a loop is treated as a line; it must reach into the
			// interior and also outside the buffer.
			if (!lineForBox.IsLoop) {
				// 1: Find the parts of the line inside polygon...
				var existing = CreateInteriorPartition();
				if (existing.IsEmpty)
					return false;
				existing.AddLine(OTHER, lineForBox, false);
				var diff = existing.CalculateIntersectionLines(new [] { INTERIOR, OTHER }, false);
				if (diff.Length == 0)
					return false;

				// 2: Find the parts of the line taking into account the buffer...
				existing = CreateBufferPartition();
				existing.AddLine(OTHER, lineForBox, false);
				diff     = existing.CalculateDifferenceLines(new [] { OTHER }, new [] { BUFFER }, false);
				return diff.Length != 0;
			}
			// Turn the box into a polygon
			var boxPolygon = new Polygon2D(lineForBox);

			// ...and use the polygon discrimination
			return Matches(boxPolygon);
		}
	}

	public class Box : OverlapBdyIntersect {
		const int INTERIOR = 0;
		const int BUFFER   = 1;
		const int LINE     = 2;

		readonly IBoundingBox box;
		readonly Tolerance tol;
		readonly bool isValid;
		Line2D lineForBox;
		OverlapBdyIntersect innerOverlapBdyIntersect;

		public Box(IBoundingBox box, [NotNull] Tolerance tolerance) {
			if (tolerance == null)
				throw new ArgumentNullException("tolerance");

			this.box = box;
			tol      = tolerance;
			// A null box leaves isValid false, so every Matches call returns false.
			if (box != null)
				// Returns false for NaN ordinates
				isValid = box.IsValid;
		}

		Line2D LineForBox {
			get {
				if (lineForBox == null) {
					lineForBox = CreateLineFor(box);
					if (lineForBox == null)
						lineForBox = new Line2D(new LineSegment2D[0]);
				}
				// An empty line marks a box that gave no outline, so CreateLineFor is not called
				// again; callers see null.
				return lineForBox.Count == 0 ? null : lineForBox;
			}
		}

		OverlapBdyIntersect InnerOverlapBdyIntersect {
			get {
				var result = innerOverlapBdyIntersect;
				if (result == null) {
					var lineForBox = LineForBox;
					// Only a closed outline makes a polygon, so a degenerate box gets no inner
					// predicate and null comes back.
					if (lineForBox == null || !lineForBox.IsLoop)
						return null;
					result = new Polygon(new Polygon2D(lineForBox), tol);
					innerOverlapBdyIntersect = result;
				}
				return result;
			}
		}

		public override bool Matches(Point2D point) {
			return false;
		}

		public override bool Matches(Line2D line) {
			if (!isValid || line == null || line.Count == 0)
				return false;

			// Find the smallest square box for this geometry...
			var lineForBox = LineForBox;
			if (lineForBox == null || !lineForBox.IsLoop)
				return false;

			return InnerOverlapBdyIntersect.Matches(line);
		}

		public override bool Matches(Polygon2D polygon) {
			if (!isValid || polygon == null)
				return false;

			// Find the smallest square box for this geometry...
			var lineForBox = LineForBox;
			if (lineForBox == null)
				return false;

			// A degenerate box is an open line: it must meet the polygon's interior and also leave
			// its hull.
			if (!lineForBox.IsLoop) {
				var existing = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);

				Polygon2D hull;
				if (tol.Value == 0) {
					hull = polygon;
					existing.AddPolygon(INTERIOR, polygon);
				}
				else {
					Polygon2D[] interiors;
					hull = polygon.CalculateHull(tol.Value, out interiors);
					if (!AddInteriorToPartition(existing, INTERIOR, interiors))
						return false;
				}
				existing.AddLine(LINE, lineForBox, false);

				var diff = existing.CalculateIntersectionLines(new [] { INTERIOR, LINE }, false);
				if (diff.Length == 0)
					return false;

				existing = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				existing.AddPolygon(BUFFER, hull, false);
				existing.AddLine(LINE, lineForBox, false);

				diff = existing.CalculateDifferenceLines(new [] { LINE }, new [] { BUFFER }, false);
				return diff.Length != 0;
			}
			// Turn the box into a polygon
			return InnerOverlapBdyIntersect.Matches(polygon);
		}

		public override bool Matches(IBoundingBox box) {
			if (!isValid || box == null || !box.IsValid)
				return false;

			// Find the smallest square box for this geometry...
			var lineForBox = LineForBox;
			if (lineForBox == null)
				return false;

			if (!lineForBox.IsLoop) {
				var existing = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);

				// Shrinking by the tolerance, e.g. box 0..10 with tolerance 2 gives 2..8; if the
				// tolerance reaches half the width or more, nothing is left and there is no
				// interior.
				var interior = new MutableBoundingBox<object>(box.MinX + tol.Value, box.MinY + tol.Value, box.MaxX - tol.Value, box.MaxY - tol.Value, null);
				if (interior.MinX >= interior.MaxX || interior.MinY >= interior.MaxY)
					return false;

				existing.AddLoop(INTERIOR, CreateLineFor(interior), false, false);
				existing.AddLine(LINE, lineForBox, false);
				var diff = existing.CalculateIntersectionLines(new [] { INTERIOR, LINE }, false);
				if (diff.Length == 0)
					return false;

				existing = new PlanePartition<int>(EqualityComparers.Int32EqualityComparer.Instance);
				// The buffer is the other box grown by the tolerance; the degenerate box must
				// reach outside it.
				existing.AddLoop(BUFFER, CalculateBoundingBoxBuffer(box, tol.Value), false, false);
				existing.AddLine(LINE, lineForBox, false);

				diff = existing.CalculateDifferenceLines(new [] { LINE }, new [] { BUFFER }, false);
				return diff.Length != 0;
			}
			// Turn the box into a polygon, and get that poly instance to handle it elsewhere
			return InnerOverlapBdyIntersect.Matches(box);
		}
	}
}
}
