/*
 * Tests whether a reference geometry and another geometry come into contact within a tolerance.
 * Each nested subclass holds one kind of reference (point, line, polygon or box) plus a Tolerance,
 * and each of its four Matches overloads handles one kind of other geometry. Most tests first try
 * a cheap inclusion check on one representative point, such as a line's Start, a ring's Start or a
 * box's BottomLeft. Only then do they compare the single boundary ring that can separate the two
 * shapes, using IsInPolygon's out index to pick an inner ring, or the outer ring when no index
 * comes back. Box outlines come from the base class's CreateLineFor, and when that gives null the
 * box is tested through its BottomLeft corner alone.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    public abstract class AnyInteract : GeometryPredicate
    {
        protected AnyInteract()
        {
        }

        /// <summary>
        /// Point reference: another geometry matches when some part of it lies within tol of the
        /// stored point.
        /// </summary>
        public class Point : AnyInteract
        {
            private readonly Point2D point;
            private readonly Tolerance tol;

            public Point(Point2D point, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.point = point;
                this.tol = tolerance;
            }

            public override bool Matches(Point2D point)
            {
                return this.point.Equals(point, tol);
            }

            public override bool Matches(Line2D line)
            {
                return point.IsRegular &&
                       line != null &&
                       line.IsPointInTolerance(point, tol);
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (!point.IsRegular || polygon == null)
                    return false;

                // index comes back set when the point lies in the inner ring with that index, so a
                // point outside the polygon can still reach it only through that hole's ring, or
                // through the outer ring when index is null.
                int? index;
                if (polygon.IsInPolygon(point, out index))
                    return true;

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                return ringline.IsPointInTolerance(point, tol);
            }

            public override bool Matches(IBoundingBox box)
            {
                if (box == null)
                    return false;

                // The gap to the box is clamped to zero per axis. With MinX 0, MaxX 10 and X 12,
                // dx starts at -12 and becomes max(2, 0) = 2. X 5 gives max(-5, 0) = 0, and X -3
                // keeps dx at 3.
                double dx = box.MinX - point.X;
                if (dx < 0)
                    dx = Math.Max(point.X - box.MaxX, 0);

                double dy = box.MinY - point.Y;
                if (dy < 0)
                    dy = Math.Max(point.Y - box.MaxY, 0);

                // The squared gap is compared with tol.ValueSquared so no square root is needed.
                // The test is strict: if ValueSquared is 1, a gap of exactly 1 gives false.
                double d2 = dx * dx +
                            dy * dy;

                return d2 < tol.ValueSquared;
            }
        }

        public class Line : AnyInteract
        {
            private readonly Line2D line;
            private readonly Tolerance tol;

            public Line(Line2D line, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                // Empty lines are stored as null, so every overload in this class returns false
                // through its null check, and later code can read Start without a count check.
                this.line = line == null || line.Count == 0 ? null : line;
                this.tol = tolerance;
            }

            public override bool Matches(Point2D point)
            {
                if (line == null || !point.IsRegular)
                    return false;

                // EnsureHasTree is run on the stored line before every tolerance query made on it
                // in this class.
                line.EnsureHasTree();

                return line.IsPointInTolerance(point, tol);
            }

            public override bool Matches(Line2D line)
            {
                if (this.line == null ||
                    line == null || line.Count == 0)
                    return false;

                this.line.EnsureHasTree();

                return this.line.IntersectsOrTouches(line, tol);
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (line == null || polygon == null)
                    return false;

                int? index;
                // If the line's first vertex is inside the polygon they interact. Otherwise the
                // connected line can reach the polygon only by crossing or touching the ring that
                // bounds the region holding Start.
                if (polygon.IsInPolygon(line.Start, out index))
                    return true;

                line.EnsureHasTree();

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                return line.IntersectsOrTouches(ringline, tol);
            }

            public override bool Matches(IBoundingBox box)
            {
                if (line == null || box == null || !box.IsValid)
                    return false;

                // A Start inside the box settles the case; otherwise the line must meet the box
                // outline within tol.
                if (box.Includes(line.Start))
                    return true;

                line.EnsureHasTree();

                // When CreateLineFor gives no outline, the box is reduced to its BottomLeft corner
                // and tested with IsPointInTolerance.
                Line2D boxline = CreateLineFor(box);

                // If I make boxline a polygon and then continue with
                // the polygon routine, the performance decreases because you
                // need to check the outer ring and the inner rings are not there.

                if (boxline == null)
                    return line.IsPointInTolerance(box.BottomLeft, tol);

                return line.IntersectsOrTouches(boxline, tol);
            }
        }

        public class Polygon : AnyInteract
        {
            private readonly Polygon2D polygon;
            private readonly Tolerance tol;

            public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.polygon = polygon;
                this.tol = tolerance;
            }

            public override bool Matches(Point2D point)
            {
                if (polygon == null || !point.IsRegular)
                    return false;

                int? index;
                if (polygon.IsInPolygon(point, out index))
                    return true;

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                return ringline.IsPointInTolerance(point, tol);
            }

            public override bool Matches(Line2D line)
            {
                if (polygon == null ||
                    line == null || line.Count == 0)
                    return false;

                int? index;
                if (polygon.IsInPolygon(line.Start, out index))
                    return true;

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                // The ring chosen from where line.Start fell is the only boundary the line can
                // cross to reach the polygon.
                return ringline.IntersectsOrTouches(line, tol);
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (this.polygon == null || polygon == null)
                    return false;

                // The following routine is quicker for overlapping and similar polygons.

                int? index;
                // If the other polygon's outer-ring start lies inside this polygon, they overlap.
                // If that start lies in hole index of this polygon, the other outer ring stays
                // inside that hole unless it crosses or touches the hole's ring, so only that ring
                // is compared.
                if (this.polygon.IsInPolygon(polygon.OuterRing.Start, out index))
                    return true;

                if (index.HasValue)
                {
                    Line2D ringline = this.polygon.GetInnerRing(index.Value);
                    return ringline.IntersectsOrTouches(polygon.OuterRing, tol);
                }

                // The same test is repeated with the roles swapped. If neither start lies inside
                // the other polygon or in one of its holes, the two outer rings must cross or
                // touch.
                if (polygon.IsInPolygon(this.polygon.OuterRing.Start, out index))
                    return true;

                if (index.HasValue)
                {
                    Line2D ringline = polygon.GetInnerRing(index.Value);
                    return this.polygon.OuterRing.IntersectsOrTouches(ringline, tol);
                }

                return this.polygon.OuterRing.IntersectsOrTouches(polygon.OuterRing, tol);
            }

            public override bool Matches(IBoundingBox box)
            {
                if (polygon == null || box == null || !box.IsValid)
                    return false;

                // A polygon inside the box is caught by its outer start, and a box inside the
                // polygon by BottomLeft. Only after both checks fail are outlines compared, using
                // the ring chosen from where BottomLeft fell.
                if (box.Includes(polygon.OuterRing.Start))
                    return true;

                int? index;
                if (polygon.IsInPolygon(box.BottomLeft, out index))
                    return true;

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                Line2D boxline = CreateLineFor(box);

                // If I make the boxline a polygon and then continue with
                // the polygon routine, the performance decreases because you
                // need to check the outer ring and the inner rings are not there.

                if (boxline == null)
                    return ringline.IsPointInTolerance(box.BottomLeft, tol);

                return ringline.IntersectsOrTouches(boxline, tol);
            }
        }

        /// <summary>
        /// isValid is fixed at construction and is false for a null box, so every overload returns
        /// false for a null or invalid box before the box is read.
        /// </summary>
        public class Box : AnyInteract
        {
            private readonly IBoundingBox box;
            private readonly Tolerance tol;
            private readonly bool isValid;

            /// <summary>
            /// The box outline is built once on first use. A separate flag is needed because
            /// CreateLineFor may return null, and a null check alone would then rebuild it on every
            /// call.
            /// </summary>
            private Line2D lineForBox;
            private bool lineForBoxCached;

            public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.box = box;
                this.tol = tolerance;

                if (box != null)
                    this.isValid = box.IsValid;
            }

            private Line2D LineForBox
            {
                get
                {
                    Line2D vertices;
                    if (lineForBoxCached)
                    {
                        vertices = lineForBox;
                    }
                    else
                    {
                        vertices = CreateLineFor(box);
                        lineForBox = vertices;
                        lineForBoxCached = true;
                    }
                    return vertices;
                }
            }

            public override bool Matches(Point2D point)
            {
                if (!isValid)
                    return false;

                // Same clamped per-axis gap as Point.Matches(IBoundingBox). For MinY 0, MaxY 4 and
                // Y 7, dy is max(3, 0) = 3.
                double dx = box.MinX - point.X;
                if (dx < 0)
                    dx = Math.Max(point.X - box.MaxX, 0);

                double dy = box.MinY - point.Y;
                if (dy < 0)
                    dy = Math.Max(point.Y - box.MaxY, 0);

                double d2 = dx * dx +
                            dy * dy;

                return d2 < tol.ValueSquared;
            }

            public override bool Matches(Line2D line)
            {
                if (!isValid || line == null || line.Count == 0)
                    return false;

                // A line starting inside the box interacts at once; otherwise the cached outline
                // must meet the line.
                if (box.Includes(line.Start))
                    return true;

                Line2D boxline = LineForBox;

                // If I make boxline a polygon and then continue with
                // the polygon routine, the performance decreases because you
                // need to check the outer ring and the inner rings are not there.

                if (boxline == null)
                    return line.IsPointInTolerance(box.BottomLeft, tol);

                return boxline.IntersectsOrTouches(line, tol);
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (!isValid || polygon == null)
                    return false;

                // Mirrors Polygon.Matches(IBoundingBox), but reuses the cached outline of this
                // box.
                if (box.Includes(polygon.OuterRing.Start))
                    return true;

                int? index;
                if (polygon.IsInPolygon(box.BottomLeft, out index))
                    return true;

                Line2D ringline;
                if (index.HasValue)
                    ringline = polygon.GetInnerRing(index.Value);
                else
                    ringline = polygon.OuterRing;

                Line2D boxline = LineForBox;

                // If I make boxline a polygon and then continue with
                // the polygon routine, the performance decreases because you
                // need to check the outer ring and the inner rings are not there.

                if (boxline == null)
                    return ringline.IsPointInTolerance(box.BottomLeft, tol);

                return boxline.IntersectsOrTouches(ringline, tol);
            }

            public override bool Matches(IBoundingBox box)
            {
                if (!isValid || box == null || !box.IsValid)
                    return false;

                // Boxes that overlap or touch match at once. Boxes apart by less than tol are
                // found by comparing outlines, with each missing outline falling back to a corner
                // test.
                if (this.box.OverlapsOrTouches(box))
                    return true;

                Line2D boxline = CreateLineFor(box);

                // If I make boxline a polygon and then continue with
                // the polygon routine, the performance decreases because you
                // need to check the outer ring and the inner rings are not there.

                if (boxline == null)
                    return Matches(box.BottomLeft);

                // The other box has an outline. If this box has none, its BottomLeft corner is
                // tested against that outline instead.
                Line2D vertices = LineForBox;

                if (vertices == null)
                    return boxline.IsPointInTolerance(this.box.BottomLeft, tol);

                return vertices.IntersectsOrTouches(boxline, tol);
            }
        }
    }
}
