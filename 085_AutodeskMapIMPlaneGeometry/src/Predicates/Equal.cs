using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
	/// <summary>
	/// Represents a predicate which determines whether some geometry equals/matches some other geometry.
	/// </summary>
	public abstract class Equal : GeometryPredicate
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Equal"/> class.
		/// </summary>
		protected Equal()
		{
		}

		/// <summary>
		/// The equal predicate for a <see cref="Point2D">point</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Point : Equal
		{
			private readonly Point2D point;
			private readonly Tolerance tol;

			/// <summary>Initializes a new instance of the <see cref="Point"/> class.</summary>
			/// <param name="tolerance">The point equal tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="point">The point to form the predicate around.</param>
			public Point(Point2D point, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.point = point;
				tol = tolerance;
			}

			/// <summary>Determines whether the specified geometry equals the <see cref="Point2D">point</see>.</summary>
			/// <param name="point">The point to test for equality to the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if point equals the predicate geometry within the tolerance.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return this.point.Equals(point, tol);
			}

			/// <summary>Determines whether the specified geometry equals the <see cref="Point2D">point</see>.</summary>
			/// <param name="line">The line to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry equals the <see cref="Point2D">point</see>.</summary>
			/// <param name="polygon">The polygon to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry equals the <see cref="Point2D">point</see>.</summary>
			/// <param name="box">The bounding box to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(IBoundingBox box)
			{
				return false;
			}
		}

		/// <summary>
		/// The equal predicate for a <see cref="Line2D">line</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Line : Equal
		{
			private readonly Line2D line;
			private readonly Tolerance tol;
			private PlanePartition<int> linePartition;
			private PlanePartition<int> bufferPartition;
			private const int LINE = 0;
			private const int BUFFER = 1;
			private const int OTHER = 2;

			/// <summary>Initializes a new instance of the <see cref="Line"/> class.</summary>
			/// <param name="tolerance">The equal tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="line">The line to form the predicate around. May be <b>null</b>.</param>
			public Line(Line2D line, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				// An empty line is stored as null so that every matching method can treat "no
				// line" and "empty line" alike and return false.
				this.line = line == null || line.Count == 0 ? null : line;
				tol = tolerance;
			}

			[NotNull]
			private PlanePartition<int> CreateLinePartition()
			{
				// The partition is built once and cached, and each caller gets a clone, because
				// callers add the other geometry under OTHER and must not change the cached copy.
				var partition = this.linePartition;
				if (partition == null)
				{
					partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
					partition.AddLine(LINE, this.line, true);
					this.linePartition = partition;
				}
				return partition.Clone();
			}

			[NotNull]
			private PlanePartition<int> CreateBufferPartition()
			{
				var partition = this.bufferPartition;
				if (partition == null)
				{
					partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
					// The buffer is the hull of the line at the tolerance distance, so it is only
					// meaningful when the tolerance is not zero, which is the only branch that
					// calls this method.
					partition.AddPolygon(BUFFER, this.line.CalculateHull(tol.Value), false);
					this.bufferPartition = partition;
				}
				return partition.Clone();
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="point">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="line">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>true</b> if the geometry matches the predicate.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				if (this.line == null || line == null || line.Count == 0) return false;
				// Two loops may start at different vertices, so their endpoints are not compared;
				// open lines must share both ends within tolerance, in the same or reversed
				// direction.
				if (this.line.IsLoop && line.IsLoop || this.line.Start.Equals(line.Start, tol) && this.line.End.Equals(line.End, tol) || this.line.End.Equals(line.Start, tol) && this.line.Start.Equals(line.End, tol))
				{
					if (tol.Value == 0)
					{
						// With zero tolerance, equality means each line has no part outside the
						// other, so the difference is checked both ways.
						var p = CreateLinePartition();
						p.AddLine(OTHER, line, true);
						var diff = p.CalculateDifferenceLines(new[] { OTHER }, new[] { LINE }, false);
						if (diff.Length > 0) return false;
						diff = p.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
						return diff.Length == 0;
					}
					else
					{
						// With a tolerance, the other line must lie inside the buffer of this
						// line, and this line must lie inside the buffer of the other line; one
						// direction alone would accept a line that covers only part of this one.
						var p = CreateBufferPartition();
						p.AddLine(OTHER, line, true);
						var diff = p.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
						if (diff.Length > 0) return false;
						// A fresh clone is taken here because the previous partition already holds
						// the other line under OTHER.
						p = CreateLinePartition();
						p.AddPolygon(OTHER, line.CalculateHull(tol.Value), false);
						diff = p.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
						return diff.Length == 0;
					}
				}
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="polygon">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="box">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(IBoundingBox box)
			{
				return false;
			}
		}

		/// <summary>
		/// The equal predicate for a <see cref="Polygon2D">polygon</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Polygon : Equal
		{
			private readonly Polygon2D polygon;
			private readonly Tolerance tol;
			private Line[] linePredicates;

			/// <summary>Initializes a new instance of the <see cref="Polygon"/> class.</summary>
			/// <param name="tolerance">The equal tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="polygon">The polygon to form the predicate around. May be <b>null</b>.</param>
			public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.polygon = polygon;
				tol = tolerance;
			}

			[NotNull]
			private Line GetOuterRingPredicate()
			{
				var predicates = this.linePredicates;
				// The cache holds one slot per ring: slot 0 for the outer ring, slot i + 1 for
				// inner ring i. For example, two inner rings give an array of length 3.
				if (predicates == null) this.linePredicates = predicates = new Line[this.polygon.InnerRingCount + 1];
				var result = predicates[0];
				if (result == null)
				{
					result = new Line(this.polygon.OuterRing, tol);
					predicates[0] = result;
				}
				return result;
			}

			[NotNull]
			private Line GetInnerRingPredicate(int index)
			{
				var predicates = this.linePredicates;
				if (predicates == null) this.linePredicates = predicates = new Line[this.polygon.InnerRingCount + 1];
				var result = predicates[index + 1];
				if (result == null)
				{
					result = new Line(this.polygon.GetInnerRing(index), tol);
					predicates[index + 1] = result;
				}
				return result;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="point">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="line">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="polygon">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>true</b> if the geometry matches the predicate.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (this.polygon == null || polygon == null) return false;
				// The ring counts must be equal, so each inner ring of the other polygon can be
				// paired with exactly one inner ring of this polygon.
				if (this.polygon.InnerRingCount != polygon.InnerRingCount) return false;
				if (!GetOuterRingPredicate().Matches(polygon.OuterRing)) return false;
				if (polygon.InnerRingCount > 0)
				{
					// The used-ring set and the box cache are shared across the whole backtracking
					// search, so each inner ring's candidate list is computed only once.
					var usedRings = new HashSet<int>(Int32EqualityComparer.Instance);
					var boundingBoxMatchCache = new System.Collections.Generic.List<BoundingBox<int>>[polygon.InnerRingCount];
					if (!MatchInnerRings(polygon, 0, usedRings, boundingBoxMatchCache)) return false;
				}
				return true;
			}

			/// <summary>
			/// This is a backtracking search. It pairs inner ring ringIndex of the other polygon
			/// with an unused inner ring of this polygon, then recurses on the next ring, and
			/// undoes the pairing if the rest cannot be matched. Inner ring order therefore does
			/// not matter.
			/// </summary>
			private bool MatchInnerRings(Polygon2D polygon, int ringIndex, HashSet<int> usedRingsOfThisPolygon, System.Collections.Generic.List<BoundingBox<int>>[] boundingBoxMatchCache)
			{
				var ring = polygon.GetInnerRing(ringIndex);
				var boxes = boundingBoxMatchCache[ringIndex];
				if (boxes == null)
				{
					// The ring's box is widened by the tolerance, so candidate rings that lie just
					// outside the exact box are still found.
					var bb = new MutableBoundingBox<object>(ring.CalculateBoundingBox(), null);
					bb.ExpandByTolerance(tol);
					boxes = this.polygon.FindInnerRingBoxes(bb);
					boundingBoxMatchCache[ringIndex] = boxes;
				}
				foreach (var index in boxes)
				{
					var innerIndex = (int)index.BoundedObject;
					if (!usedRingsOfThisPolygon.Contains(innerIndex) &&
						GetInnerRingPredicate(innerIndex).Matches(ring))
					{
						// The last ring index reached with a match means every ring has been
						// paired; the counts were checked equal before the search.
						if (ringIndex == this.polygon.InnerRingCount - 1) return true;
						usedRingsOfThisPolygon.Add(innerIndex);
						if (MatchInnerRings(polygon, ringIndex + 1, usedRingsOfThisPolygon, boundingBoxMatchCache)) return true;
						// The ring is released so that a later candidate for an earlier ring can
						// try it.
						usedRingsOfThisPolygon.Remove(innerIndex);
					}
				}
				return false;
			}

			/// <summary>Determines whether the specified geometry matches the equal condition.</summary>
			/// <param name="box">The geometry to test for matching the predicate.</param>
			/// <returns>
			/// <b>true</b> if the geometry matches the predicate.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[SuppressMessage("ReSharper", "RedundantNameQualifier", Justification = "false positive")]
			[Pure]
			public override bool Matches(IBoundingBox box)
			{
				if (this.polygon == null || box == null || !box.IsValid) return false;
				// A degenerate box becomes a single segment or null, not a loop, so it can never
				// equal a polygon.
				var line = CreateLineFor(box);
				if (line == null || !line.IsLoop) return false;
				return Matches(new Polygon2D(line));
			}
		}

		/// <summary>
		/// The equal predicate for a <see cref="IBoundingBox">bounding box</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Box : Equal
		{
			private readonly IBoundingBox box;
			private readonly Tolerance tol;
			private readonly bool isValid;
			private Line2D lineForBox;
			private Equal innerEqual;

			/// <summary>Initializes a new instance of the <see cref="Box"/> class.</summary>
			/// <param name="tolerance">The equal tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="box">The bounding box to form the predicate around. May be <b>null</b>.</param>
			public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.box = box;
				tol = tolerance;
				if (box != null) isValid = box.IsValid;
			}

			private Line2D LineForBox
			{
				get
				{
					if (lineForBox == null)
					{
						lineForBox = CreateLineFor(this.box);
						// An empty line is cached as a sentinel, so a degenerate box is not
						// converted again on every call; the getter maps it back to null.
						if (lineForBox == null) lineForBox = new Line2D();
					}
					return lineForBox.Count > 0 ? lineForBox : null;
				}
			}

			[CanBeNull]
			private Equal InnerEqual
			{
				get
				{
					var inEqual = this.innerEqual;
					if (inEqual == null)
					{
						var line = LineForBox;
						if (line == null || !line.IsLoop) return null;
						inEqual = new Polygon(new Polygon2D(line), tol);
						innerEqual = inEqual;
					}
					return inEqual;
				}
			}

			/// <summary>Determines whether this geometry is equal to the specified geometry.</summary>
			/// <param name="point">The geometry to test for equality to this geometry.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether this geometry is equal to the specified geometry.</summary>
			/// <param name="line">The geometry to test for equality to this geometry.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				return false;
			}

			/// <summary>Determines whether this geometry is equal to the specified geometry.</summary>
			/// <param name="polygon">The geometry to test for equality to this geometry.</param>
			/// <returns>
			/// <b>true</b> if this geometry is equal to the specified geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (!isValid || polygon == null) return false;
				var line = LineForBox;
				if (line == null || !line.IsLoop) return false;
				// InnerEqual is not null here, because the same loop check on LineForBox was just
				// made.
				return InnerEqual.Matches(polygon);
			}

			/// <summary>Determines whether this geometry is equal to the specified geometry.</summary>
			/// <param name="box">The geometry to test for equality to this geometry.</param>
			/// <returns>
			/// <b>true</b> if this geometry is equal to the specified geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(IBoundingBox box)
			{
				if (!isValid || box == null || !box.IsValid) return false;
				// Two boxes are equal when both corners are equal within the tolerance; no polygon
				// is built for this case.
				return this.box.BottomLeft.Equals(box.BottomLeft, tol) && this.box.TopRight.Equals(box.TopRight, tol);
			}
		}
	}
}
