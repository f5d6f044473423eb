using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
	/// <summary>
	/// Represents a predicate which determines whether some geometry lies within some other geometry.
	/// </summary>
	public abstract class Inside : GeometryPredicate
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Inside"/> class.
		/// </summary>
		protected Inside()
		{
		}

		/// <summary>
		/// The inside predicate for a <see cref="Point2D">point</see>. Determines whether the point lies
		/// within another geometry, using a tolerance or not.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Point : Inside
		{
			private readonly Point2D point;
			private readonly Tolerance tol;

			/// <summary>Initializes a new instance of the <see cref="Point"/> class.</summary>
			/// <param name="tolerance">The point within tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="point">The point to form the predicate around.</param>
			public Point(Point2D point, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.point = point;
				tol = tolerance;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="point">The point to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="line">The line to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if line lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				if (!point.IsRegular || line == null || line.Count == 0) return false;
				if (tol.Value == 0)
				{
					// With zero tolerance, a point on an endpoint is inside only a closed loop; on
					// an open line an endpoint counts as the boundary. Otherwise the point must
					// lie exactly on the line.
					return point.Equals(line.Start) || point.Equals(line.End) ? line.IsLoop : point.Equals(line.CalculateClosestPoint(point));
				}
				// The interior buffer leaves out the free ends of an open line, so a point within
				// the tolerance of an end is not inside.
				var buffer = CalculateLineInteriorBuffer(line, tol.Value);
				if (buffer.IsInPolygon(point)) return true;
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="polygon">The polygon to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if polygon lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (!point.IsRegular || polygon == null) return false;
				// The point must be inside the polygon and farther than the tolerance from every
				// boundary.
				return polygon.IsInPolygon(point) && !polygon.IsPointInBoundaryTolerance(point, tol);
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="box">The bounding box to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if bounding box lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] IBoundingBox box)
			{
				if (!point.IsRegular || box == null || !box.IsValid) return false;
				var tolerance = tol.Value;
				// With zero tolerance the test is strict, so a point on the box edge is not
				// inside. With a tolerance, the point's tolerance square must fit in the box, and
				// touching is allowed.
				if (tolerance == 0) return box.MinX < point.X && box.MaxX > point.X && box.MinY < point.Y && box.MaxY > point.Y;
				return box.MinX <= point.X - tolerance && box.MaxX >= point.X + tolerance &&
					box.MinY <= point.Y - tolerance && box.MaxY >= point.Y + tolerance;
			}
		}

		/// <summary>
		/// The inside predicate for a <see cref="Line2D">line</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Line : Inside
		{
			private readonly Line2D line;
			private readonly Tolerance tol;
			private MutableBoundingBox<object> expandedBoundingBox;
			private PlanePartition<int> linePartition;
			private PlanePartition<int> bufferPartition;
			private const int LINE = 0;
			private const int BUFFER = 1;
			private const int OTHER = 2;

			/// <summary>Initializes a new instance of the <see cref="Line"/> class.</summary>
			/// <param name="tolerance">The within tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="line">The line to form the predicate around.</param>
			public Line(Line2D line, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.line = line == null || line.Count == 0 ? null : line;
				tol = tolerance;
			}

			private MutableBoundingBox<object> ExpandedBoundingBox
			{
				get
				{
					var box = this.expandedBoundingBox;
					if (box == null)
					{
						box = new MutableBoundingBox<object>(this.line.CalculateBoundingBox(), null);
						box.ExpandByTolerance(tol);
						this.expandedBoundingBox = box;
					}
					return box;
				}
			}

			[NotNull]
			private PlanePartition<int> CreateLinePartition()
			{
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
					partition.AddPolygon(BUFFER, this.line.CalculateHull(tol.Value), false);
					this.bufferPartition = partition;
				}
				return partition.Clone();
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="point">The point to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="line">The line to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if line lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				if (this.line == null || line == null || line.Count == 0) return false;
				var partition = CreateLinePartition();
				if (tol.Value == 0)
				{
					if (!line.IsLoop)
					{
						// An open other line cannot contain this line if this line touches either
						// of its endpoints, because those endpoints are its boundary.
						if (partition.GetKeysForPoint(line.Start).Contains(LINE) || partition.GetKeysForPoint(line.End).Contains(LINE)) return false;
					}
					partition.AddLine(OTHER, line, true);
					var diff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
					if (diff.Length > 0) return false;
					if (line.IsLoop)
					{
						diff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { LINE }, false);
						// The other loop must have some part outside this line. An identical loop
						// counts as equal, not as containing this line.
						return diff.Length > 0;
					}
					return true;
				}
				var buffer = CalculateLineInteriorBuffer(line, tol.Value);
				// This line must lie wholly within the other line's interior buffer, which
				// excludes the other line's free ends.
				partition.AddPolygon(OTHER, buffer, false);
				var diff2 = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
				if (diff2.Length > 0) return false;

				if (line.IsLoop)
				{
					// For a loop, some part of the other line must leave this line's buffer,
					// otherwise the two are equal within the tolerance.
					partition = CreateBufferPartition();
					partition.AddLine(OTHER, line, true);
					var diff3 = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
					return diff3.Length > 0;
				}
				return true;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="polygon">The polygon to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if polygon lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (this.line == null || polygon == null) return false;
				// The start point is tested first as a cheap check that the line is on the inside;
				// the boundary checks below then rule out any crossing.
				if (!polygon.IsInPolygon(this.line.Start)) return false;
				this.line.EnsureHasTree();
				// Touching the boundary within the tolerance counts as not inside.
				if (this.line.IntersectsOrTouches(polygon.OuterRing, tol)) return false;
				if (polygon.InnerRingCount > 0)
				{
					// Only the inner rings whose boxes overlap the line's tolerance-expanded box
					// can reach the line, so the others are skipped.
					var boxes = polygon.FindInnerRingBoxes(ExpandedBoundingBox);
					foreach (var index in boxes)
					{
						var innerIndex = (int)index.BoundedObject;
						var innerRing = polygon.GetInnerRing(innerIndex);
						if (this.line.IntersectsOrTouches(innerRing, tol)) return false;
					}
				}
				return true;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="box">The bounding box to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if bounding box lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] IBoundingBox box)
			{
				if (this.line == null || box == null || !box.IsValid) return false;
				if (tol.Value == 0)
				{
					var bb = ExpandedBoundingBox;
					// With zero tolerance the expanded box equals the plain box, and strict
					// comparison keeps a line that touches the edge of the box from counting as
					// inside.
					return box.MinX < bb.MinX && box.MaxX > bb.MaxX && box.MinY < bb.MinY && box.MaxY > bb.MaxY;
				}
				return box.Includes(ExpandedBoundingBox);
			}
		}

		/// <summary>
		/// The inside predicate for a <see cref="Polygon2D">polygon</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Polygon : Inside
		{
			private readonly Polygon2D polygon;
			private readonly Tolerance tol;
			private PlanePartition<int> polygonPartition;
			private const int POLYGON = 0;
			private const int OTHER = 1;

			/// <summary>Initializes a new instance of the <see cref="Polygon"/> class.</summary>
			/// <param name="tolerance">The within tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="polygon">The polygon to form the predicate around.</param>
			public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.polygon = polygon;
				tol = tolerance;
			}

			[NotNull]
			private PlanePartition<int> CreatePolygonPartition()
			{
				var partition = this.polygonPartition;
				if (partition == null)
				{
					partition = new PlanePartition<int>(Int32EqualityComparer.Instance);
					partition.AddPolygon(POLYGON, this.polygon, true);
					this.polygonPartition = partition;
				}
				return partition.Clone();
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="point">The point to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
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

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="polygon">The polygon to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if polygon lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (this.polygon == null || polygon == null) return false;
				var partition = CreatePolygonPartition();
				if (tol.Value == 0)
				{
					// With zero tolerance the other polygon is added as it is; with a tolerance,
					// its interior after buffering is added instead.
					partition.AddPolygon(OTHER, polygon);
				}
				else
				{
					var hullsOfRings = new Polygon2D[1 + polygon.InnerRingCount];
					// Hulls of the outer and inner rings are shrunk into an interior by
					// AddInteriorToPartition. If no interior remains, nothing can lie strictly
					// inside.
					hullsOfRings[0] = polygon.OuterRing.CalculateHull(tol.Value);
					for (int i = 0; i < polygon.InnerRingCount; i++)
					{
						hullsOfRings[i + 1] = polygon.GetInnerRing(i).CalculateHull(tol.Value);
					}
					if (!AddInteriorToPartition(partition, OTHER, hullsOfRings)) return false;
				}
				// This polygon must have no area outside the other polygon's interior.
				var differences = partition.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
				if (differences.Length != 0) return false;
				if (tol.Value == 0)
				{
					// Index -1 stands for the outer ring of the other polygon, and 0 and up for
					// its inner rings. With zero tolerance no ring of either polygon may touch, so
					// shared edges fail the test.
					for (int i = -1; i < polygon.InnerRingCount; i++)
					{
						var otherLine = i == -1 ? polygon.OuterRing : polygon.GetInnerRing(i);
						this.polygon.OuterRing.EnsureHasTree();
						if (this.polygon.OuterRing.IntersectsOrTouches(otherLine, tol)) return false;
						if (this.polygon.InnerRingCount > 0)
						{
							var indexes = this.polygon.FindInnerRingBoxes(otherLine.CalculateBoundingBox());
							foreach (var indedx in indexes)
							{
								var innerIndex = (int)indedx.BoundedObject;
								var innerRing = this.polygon.GetInnerRing(innerIndex);
								innerRing.EnsureHasTree();
								if (innerRing.IntersectsOrTouches(otherLine, tol)) return false;
							}
						}
					}
				}
				return true;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="box">The bounding box to test for lying within the predicate geometry.</param>
			/// <returns>
			/// <b>true</b> if bounding box lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] IBoundingBox box)
			{
				if (this.polygon == null || box == null || !box.IsValid) return false;
				var line = CreateLineFor(box);
				if (line == null || !line.IsLoop) return false;
				var newPolygon = new Polygon2D(line);
				return Matches(newPolygon);
			}
		}

		/// <summary>
		/// The inside predicate for a <see cref="IBoundingBox">bounding box</see>.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public class Box : Inside
		{
			private readonly IBoundingBox box;
			private readonly Tolerance tol;
			private readonly bool isValid;
			private Inside innerInside;

			/// <summary>Initializes a new instance of the <see cref="Box"/> class.</summary>
			/// <param name="tolerance">The within tolerance. Used to determine if the condition is met in all
			/// matching methods. Must not be <b>null</b>.</param>
			/// <param name="box">The bounding box to form the predicate around.</param>
			public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
			{
				if (tolerance == null) throw new ArgumentNullException(nameof(tolerance));
				this.box = box;
				tol = tolerance;
				if (box != null) isValid = box.IsValid;
			}

			[CanBeNull]
			private Inside InnerInside
			{
				get
				{
					var inInside = this.innerInside;
					if (inInside == null)
					{
						var line = CreateLineFor(this.box);
						// A degenerate box becomes the predicate for its shape: a point, a
						// segment, or a rectangle.
						if (line == null) inInside = new Point(this.box.BottomLeft, tol);
						else if (!line.IsLoop) inInside = new Line(line, tol);
						else inInside = new Polygon(new Polygon2D(line), tol);
						this.innerInside = inInside;
					}
					return inInside;
				}
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="point">The geometry to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches(Point2D point)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="line">The geometry to test.</param>
			/// <returns>
			/// <b>false</b> always.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Line2D line)
			{
				return false;
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="polygon">The geometry to test.</param>
			/// <returns>
			/// <b>true</b> if polygon lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] Polygon2D polygon)
			{
				if (!isValid || polygon == null) return false;
				return InnerInside.Matches(polygon);
			}

			/// <summary>Determines whether the specified geometry lies within the predicate geometry.</summary>
			/// <param name="box">The geometry to test.</param>
			/// <returns>
			/// <b>true</b> if bounding box lies within the predicate geometry.<br/>
			/// <b>false</b> otherwise.
			/// </returns>
			/// <filterpriority>2</filterpriority>
			[Pure]
			public override bool Matches([CanBeNull] IBoundingBox box)
			{
				if (!isValid || box == null || !box.IsValid) return false;
				return InnerInside.Matches(box);
			}
		}
	}
}
