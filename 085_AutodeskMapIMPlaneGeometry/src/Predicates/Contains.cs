/*
 * Decides whether a reference geometry contains another, with a Tolerance controlling how
 * boundaries count. Each nested subclass holds one kind of reference and answers four Matches
 * overloads. Line and polygon references build a PlanePartition once, with regions labelled by
 * small int keys, cache it, and give each call a Clone to which the candidate is added as OTHER.
 * Containment then requires the difference of OTHER minus the reference region to be empty, plus
 * extra boundary checks at zero tolerance. A box reference turns its outline into a Polygon or
 * Point predicate and forwards every call to it.
 */
using System;
using JetBrains.Annotations;
using Int32EqualityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    public abstract class Contains : GeometryPredicate
    {
        protected Contains()
        {
        }

        /// <summary>
        /// A point reference contains nothing. The constructor only checks the tolerance, and every
        /// overload returns false.
        /// </summary>
        public class Point : Contains
        {
            public Point(Point2D point, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            public override bool Matches(Line2D line)
            {
                return false;
            }

            public override bool Matches(Polygon2D polygon)
            {
                return false;
            }

            public override bool Matches(IBoundingBox box)
            {
                return false;
            }
        }

        /// <summary>
        /// With zero tolerance the candidate is compared with the exact line. Otherwise it is
        /// compared with the polygon that CalculateLineInteriorBuffer builds from the line and
        /// tol.Value. Only points and lines can be contained, so the polygon and box overloads
        /// return false.
        /// </summary>
        public class Line : Contains
        {
            private readonly Line2D line;
            private readonly Tolerance tol;

            /// <summary>
            /// Partitions are built on first use and stay null until then.
            /// </summary>
            private PlanePartition<int> linePartition;
            private PlanePartition<int> interiorBufferPartition;

            /// <summary>
            /// Keys label the regions inside a partition. OTHER marks the candidate geometry added
            /// in each call.
            /// </summary>
            private const int LINE = 0;
            private const int INTERIOR_BUFFER = 1;
            private const int OTHER = 2;

            public Line(Line2D line, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.line = line == null || line.Count == 0 ? null : line;
                this.tol = tolerance;
            }

            private PlanePartition<int> CreateLinePartition()
            {
                var pp = linePartition;

                if (pp == null)
                {
                    pp = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    pp.AddLine(LINE, line, true);
                    linePartition = pp;
                }

                // The cached partition is never changed. Callers get a Clone, so adding OTHER does
                // not carry over into later calls.
                return pp.Clone();
            }

            private PlanePartition<int> CreateInteriorBufferPartition()
            {
                var pp = interiorBufferPartition;

                if (pp == null)
                {
                    Polygon2D polygon = CalculateLineInteriorBuffer(line, tol.Value);

                    pp = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    pp.AddPolygon(INTERIOR_BUFFER, polygon, false);
                    interiorBufferPartition = pp;
                }

                // A Clone again keeps the cached buffer partition free of per-call additions.
                return pp.Clone();
            }

            public override bool Matches(Point2D point)
            {
                if (line == null || !point.IsRegular)
                    return false;

                // At zero tolerance the endpoints of an open line do not count as contained, while
                // for a loop they do. Any other point must coincide with its closest point on the
                // line.
                if (tol.Value == 0)
                {
                    if (point.Equals(line.Start) ||
                        point.Equals(line.End))
                    {
                        return line.IsLoop;
                    }

                    return point.Equals(line.CalculateClosestPoint(point));
                }

                // With a tolerance, the point must fall in the region keyed INTERIOR_BUFFER.
                PlanePartition<int> pp = CreateInteriorBufferPartition();

                var keys = pp.GetKeysForPoint(point);
                return keys.Contains(INTERIOR_BUFFER);
            }

            public override bool Matches(Line2D line)
            {
                if (this.line == null ||
                    line == null || line.Count == 0)
                    return false;

                if (tol.Value == 0)
                {
                    // Both lines go into one partition so their shared and unshared pieces can be
                    // separated by key.
                    PlanePartition<int> pp = CreateLinePartition();
                    pp.AddLine(OTHER, line, true);

                    if (!this.line.IsLoop)
                    {
                        // If the inner line contains points of the outer line,
                        // then the outer line cannot contain the inner line.

                        var keys1 = pp.GetKeysForPoint(this.line.Start);
                        var keys2 = pp.GetKeysForPoint(this.line.End);

                        if (keys1.Contains(OTHER) ||
                            keys2.Contains(OTHER))
                        {
                            return false;
                        }
                    }

                    // Any piece of the candidate not lying on this line rules out containment.
                    var lines = pp.CalculateDifferenceLines(new[] { OTHER }, new[] { LINE }, false);

                    if (lines.Length != 0)
                        return false;

                    // For a loop, some part of the loop must stay outside the candidate. A
                    // candidate covering the whole loop leaves an empty difference and gives
                    // false.
                    if (this.line.IsLoop)
                    {
                        lines = pp.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);

                        return lines.Length != 0;
                    }

                    return true;
                }
                else
                {
                    // Tolerance case: nothing of the candidate may remain once the interior buffer
                    // is subtracted.
                    PlanePartition<int> pp = CreateInteriorBufferPartition();
                    pp.AddLine(OTHER, line, true);

                    var lines = pp.CalculateDifferenceLines(new[] { OTHER }, new[] { INTERIOR_BUFFER }, false);

                    if (lines.Length != 0)
                        return false;

                    if (this.line.IsLoop)
                    {
                        // For a loop, a fresh line partition takes the hull of the candidate (the
                        // parameter line, not this.line) as OTHER. Some of this loop must lie
                        // outside that hull.
                        pp = CreateLinePartition();
                        pp.AddPolygon(OTHER, line.CalculateHull(tol.Value), false);

                        lines = pp.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);

                        // At very small buffers the compare line for the inner buffer
                        // will not be the same as the line used to calculate the buffer.

                        return lines.Length != 0;
                    }

                    return true;
                }
            }

            public override bool Matches(Polygon2D polygon)
            {
                return false;
            }

            public override bool Matches(IBoundingBox box)
            {
                return false;
            }
        }

        public class Polygon : Contains
        {
            private readonly Polygon2D polygon;
            private readonly Tolerance tol;

            /// <summary>
            /// The cached interior partition is shared by all overloads and cloned before each use.
            /// </summary>
            private PlanePartition<int> interiorPartition;

            private const int INTERIOR = 0;
            private const int OTHER = 1;

            public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.polygon = polygon;
                this.tol = tolerance;
            }

            private PlanePartition<int> CreateInteriorPatition()
            {
                var pp = interiorPartition;

                if (pp == null)
                {
                    // At zero tolerance the polygon itself forms INTERIOR. Otherwise INTERIOR is
                    // built from hulls of width tol.Value around each ring, combined by
                    // AddInteriorToPartition.
                    if (tol.Value == 0)
                    {
                        pp = new PlanePartition<int>(Int32EqualityComparer.Instance);
                        pp.AddPolygon(INTERIOR, polygon);
                        interiorPartition = pp;
                    }
                    else
                    {
                        // Slot 0 holds the outer-ring hull and slot k + 1 the hull of inner ring
                        // k. A polygon with two holes therefore gives three hulls.
                        var interior = new Polygon2D[1 + polygon.InnerRingCount];

                        interior[0] = polygon.OuterRing.CalculateHull(tol.Value);

                        for (int k = 0; k < polygon.InnerRingCount; k++)
                        {
                            interior[k + 1] = polygon.GetInnerRing(k).CalculateHull(tol.Value);
                        }

                        pp = new PlanePartition<int>(Int32EqualityComparer.Instance);
                        AddInteriorToPartition(pp, INTERIOR, interior);
                        interiorPartition = pp;
                    }
                }

                return pp.Clone();
            }

            public override bool Matches(Point2D point)
            {
                if (polygon == null || !point.IsRegular)
                    return false;

                PlanePartition<int> pp = CreateInteriorPatition();

                var keys = pp.GetKeysForPoint(point);

                // At zero tolerance, a point keyed INTERIOR is still rejected when
                // IsPointInBoundaryTolerance reports it on the boundary. With a nonzero tolerance
                // the INTERIOR key alone decides.
                return keys.Contains(INTERIOR) && (tol.Value != 0 || !polygon.IsPointInBoundaryTolerance(point, tol));
            }

            public override bool Matches(Line2D line)
            {
                if (polygon == null ||
                    line == null || line.Count == 0)
                    return false;

                PlanePartition<int> pp = CreateInteriorPatition();

                // An empty interior contains nothing, and returning here skips adding the
                // candidate.
                if (pp.IsEmpty)
                    return false;

                pp.AddLine(OTHER, line, true);

                // Any piece of the line outside INTERIOR rules out containment.
                var lines = pp.CalculateDifferenceLines(new[] { OTHER }, new[] { INTERIOR }, false);

                if (lines.Length != 0)
                    return false;

                if (tol.Value == 0)
                {
                    // If the inner line intersects the boundary of the polygon,
                    // then the outer polygon cannot contain the inner line.

                    polygon.OuterRing.EnsureHasTree();
                    if (polygon.OuterRing.IntersectsOrTouches(line, tol))
                        return false;

                    if (polygon.InnerRingCount != 0)
                    {
                        // Only inner rings whose boxes FindInnerRingBoxes returns for the line's
                        // bounding box are tested. Each BoundedObject is used as an inner-ring
                        // index.
                        var innerBoxes = polygon.FindInnerRingBoxes(line.CalculateBoundingBox());

                        foreach (var box in innerBoxes)
                        {
                            Line2D l = polygon.GetInnerRing(box.BoundedObject);
                            l.EnsureHasTree();
                            if (l.IntersectsOrTouches(line, tol))
                                return false;
                        }
                    }
                }

                return true;
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (this.polygon == null || polygon == null)
                    return false;

                PlanePartition<int> pp = CreateInteriorPatition();

                if (pp.IsEmpty)
                    return false;

                pp.AddPolygon(OTHER, polygon);

                // Any area of the candidate outside INTERIOR rules out containment.
                var areas = pp.CalculateDifferenceAreas(new[] { OTHER }, new[] { INTERIOR });

                if (areas.Length != 0)
                    return false;

                if (tol.Value == 0)
                {
                    //boundary
                    int innerRingCount = polygon.InnerRingCount;
                    // ir -1 selects the candidate's outer ring and 0 to InnerRingCount - 1 its
                    // holes. A candidate with two holes checks three boundaries, each against this
                    // polygon's outer ring and the inner rings near it.
                    for (int ir = -1; ir < innerRingCount; ir++)
                    {
                        Line2D boundary = ir == -1 ? polygon.OuterRing : polygon.GetInnerRing(ir);

                        // If the inner line intersects the boundary of the polygon,
                        // then the outer polygon cannot contain the inner line.

                        this.polygon.OuterRing.EnsureHasTree();
                        if (this.polygon.OuterRing.IntersectsOrTouches(boundary, tol))
                            return false;

                        if (this.polygon.InnerRingCount != 0)
                        {
                            var innerBoxes = this.polygon.FindInnerRingBoxes(boundary.CalculateBoundingBox());

                            foreach (var box in innerBoxes)
                            {
                                Line2D l = this.polygon.GetInnerRing(box.BoundedObject);
                                l.EnsureHasTree();
                                if (l.IntersectsOrTouches(boundary, tol))
                                    return false;
                            }
                        }
                    }
                }

                return true;
            }

            public override bool Matches(IBoundingBox box)
            {
                if (polygon == null || box == null || !box.IsValid)
                    return false;

                // The box outline picks the test. No outline means a point test on BottomLeft, an
                // open outline means a line test, and a closed outline means a polygon test.
                Line2D line = CreateLineFor(box);

                if (line == null) //c = p
                    return Matches(box.BottomLeft);

                if (!line.IsLoop)
                    return Matches(line);

                Polygon2D p = new Polygon2D(line);

                return Matches(p);
            }
        }

        /// <summary>
        /// A box reference forwards to a predicate built from its outline on first use, after each
        /// overload has rejected an invalid box or empty input.
        /// </summary>
        public class Box : Contains
        {
            private readonly IBoundingBox box;
            private readonly Tolerance tol;
            private readonly bool isValid;
            private Contains innerContains;

            public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                    throw new ArgumentNullException(nameof(tolerance));

                this.box = box;
                this.tol = tolerance;

                if (box != null)
                    this.isValid = box.IsValid;
            }

            private Contains InnerContains
            {
                get
                {
                    var contains = innerContains;

                    if (contains == null)
                    {
                        Line2D innerLine = CreateLineFor(box);

                        // A missing or open outline gives a Contains.Point, which matches nothing,
                        // so such a box contains no geometry. A closed outline becomes a Polygon2D
                        // handled by Contains.Polygon.
                        if (innerLine == null || !innerLine.IsLoop)
                            contains = new Point(Point2D.Undefined, tol);
                        else
                            contains = new Polygon(new Polygon2D(innerLine), tol);

                        // The built predicate is never null, so the null check above runs the
                        // build only once.
                        innerContains = contains;
                    }

                    return contains;
                }
            }

            public override bool Matches(Point2D point)
            {
                if (!isValid || !point.IsRegular)
                    return false;

                return InnerContains.Matches(point);
            }

            public override bool Matches(Line2D line)
            {
                if (!isValid || line == null || line.Count == 0)
                    return false;

                return InnerContains.Matches(line);
            }

            public override bool Matches(Polygon2D polygon)
            {
                if (!isValid || polygon == null)
                    return false;

                return InnerContains.Matches(polygon);
            }

            public override bool Matches(IBoundingBox box)
            {
                if (!isValid || box == null || !box.IsValid)
                    return false;

                return InnerContains.Matches(box);
            }
        }
    }
}
