/*
 * Implements the covered-by test for each pairing of this geometry (point, line, polygon or
 * bounding box) with a tested point, line, polygon or box. Each nested class fixes its own
 * geometry and a Tolerance at construction, and Matches answers for the argument. The line,
 * polygon and box checks tag this geometry and the tested one with small integer keys in a
 * PlanePartition, then take difference lines or areas. A non-empty "this minus other" rules
 * coverage out, and a second test requires boundary contact or a part that reaches past the
 * tolerance band. Zero tolerance switches most paths to exact ring-intersection checks instead of
 * hulls, and partitions built from this geometry are cached and cloned per call so tested geometry
 * never lands in the cached copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    /// <summary>
    /// Base of the nested predicates; overloads that have no geometric check for a pairing simply
    /// return false.
    /// </summary>
    public abstract class CoveredBy : GeometryPredicate
    {
        protected CoveredBy()
        {
        }

        #region Point
        /// <summary>
        /// Every overload returns false; the constructor only rejects a null tolerance.
        /// </summary>
        public class Point : CoveredBy
        {
            public Point(Point2D point, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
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
        #endregion

        #region Line
        /// <summary>
        /// LINE, BUFFER and OTHER key this line, its tolerance hull and the tested geometry inside
        /// partitions.
        /// </summary>
        public class Line : CoveredBy
        {
            readonly Line2D line;
            readonly Tolerance tol;

            /// <summary>
            /// Lazily built partitions for this line alone and for its hull; read only through the
            /// Create methods, which hand out clones.
            /// </summary>
            PlanePartition<int> linePartition;
            PlanePartition<int> bufferPartition;

            const int LINE = 0;
            const int BUFFER = 1;
            const int OTHER = 2;

            public Line(Line2D line, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
                // A null or segmentless line is stored as null, so every Matches overload returns
                // false for it.
                this.line = line == null || line.Count == 0 ? null : line;
                tol = tolerance;
            }

            /// <summary>
            /// Builds the partition holding only this line under LINE on first use and returns a
            /// clone each time, so callers can add OTHER without changing the cached copy. It needs
            /// a non-null line, which each caller checks first.
            /// </summary>
            private PlanePartition<int> CreateLinePartition()
            {
                PlanePartition<int> tmp = linePartition;
                if (tmp == null)
                {
                    tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    tmp.AddLine(LINE, line, true);
                    linePartition = tmp;
                }
                return tmp.Clone();
            }

            /// <summary>
            /// Same caching as CreateLinePartition, but stores this line's CalculateHull polygon at
            /// the tolerance under BUFFER.
            /// </summary>
            private PlanePartition<int> CreateBufferPartition()
            {
                PlanePartition<int> tmp = bufferPartition;
                if (tmp == null)
                {
                    Polygon2D bufferPoly = line.CalculateHull(tol.Value);
                    tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    tmp.AddPolygon(BUFFER, bufferPoly, false);
                    bufferPartition = tmp;
                }
                return tmp.Clone();
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            /// <summary>
            /// True when this line lies on or within tolerance of the tested line while the tested
            /// line also reaches beyond it, so an equal line does not match.
            /// </summary>
            public override bool Matches(Line2D line)
            {
                // if this geometry is null then we don't match any geom
                if (this.line == null) return false;
                // if the tested geom is null, then we don't match
                if (line == null) return false;
                // if tested geom has no segments it can't cover any segments
                if (line.Count == 0) return false;

                // FAILS for loops
                if (line.IsLoop) return false;

                PlanePartition<int> partition;
                Line2D[] areaDiff;

                // Zero-tolerance example: this line (0,0)-(1,0), tested (0,0)-(2,0). The tested
                // start lies on this line, nothing of this line lies off the tested one, and the
                // piece (1,0)-(2,0) of the tested line lies off this line, so the result is true;
                // a tested line equal to this one leaves that last difference empty and gives
                // false.
                if (tol.Value == 0.0)
                {
                    // exact covered-by, simple line checks will do

                    partition = CreateLinePartition();
                    partition.AddLine(OTHER, line, true);

                    // At least one end of the tested line must fall on this line; if neither does,
                    // the method returns false before computing any difference.
                    if (!partition.GetKeysForPoint(line.Start).Contains(LINE)
                        && !partition.GetKeysForPoint(line.End).Contains(LINE))
                        return false;

                    areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                    if (areaDiff.Length > 0)
                        return false;

                    areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { LINE }, false);
                    return areaDiff.Length > 0;
                }

                // Tolerance path, first step: any part of this line outside the tested line's hull
                // means it is not covered.
                partition = CreateLinePartition();
                partition.AddPolygon(OTHER, line.CalculateHull(tol.Value), false);
                areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                if (areaDiff.Length > 0) return false;

                // Second step: if this line lies entirely inside the tested line's interior buffer
                // from CalculateLineInteriorBuffer, the method returns false.
                partition = CreateLinePartition();
                partition.AddPolygon(OTHER, GeometryPredicate.CalculateLineInteriorBuffer(line, tol.Value));
                areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                if (areaDiff.Length == 0) return false;

                // The difference in the other geom vs. the buffer must not be empty
                partition = CreateBufferPartition();
                // The tested line is compared with this line's cached hull, so true needs some
                // part of the tested line farther than the tolerance from this line.
                partition.AddLine(OTHER, line, true);
                areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
                return areaDiff.Length > 0;
            }

            /// <summary>
            /// True when this line lies inside the tested polygon, widened by the tolerance when
            /// that is non-zero, and also touches its boundary or reaches into the tolerance band.
            /// </summary>
            public override bool Matches(Polygon2D polygon)
            {
                // if this geometry is null then we don't match any geom
                if (line == null || polygon == null) return false;
                // There must not exist any line segments of this geometry which are outside of the other one:

                Polygon2D[] holes;
                Polygon2D outerRing;

                // At zero tolerance the polygon itself is the region; otherwise CalculateHull
                // widens it and returns hole polygons through holes for the interior test further
                // down.
                if (tol.Value == 0.0) // exact covered-by
                {
                    outerRing = polygon;
                    holes = null;
                }
                else
                {
                    outerRing = polygon.CalculateHull(tol.Value, out holes);
                }

                PlanePartition<int> partition = CreateLinePartition();
                partition.AddPolygon(OTHER, outerRing, false);
                Line2D[] areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                if (areaDiff.Length > 0) return false;

                // Exact case: the line is already inside, so it matches only if it intersects or
                // touches the outer ring or an inner ring; inner rings are first narrowed by
                // FindInnerRingBoxes to those whose boxes meet the line's bounding box. A line
                // strictly inside the polygon returns false.
                if (tol.Value.Equals(0))
                {
                    line.EnsureHasTree();

                    if (line.IntersectsOrTouches(polygon.OuterRing, tol))
                        return true;
                    if (polygon.InnerRingCount > 0)
                    {
                        IEnumerable<BoundingBox<int>> boxes = polygon.FindInnerRingBoxes(line.CalculateBoundingBox());
                        foreach (BoundingBox<int> bbox in boxes)
                        {
                            Line2D innerRing = polygon.GetInnerRing(bbox.BoundedObject);
                            if (line.IntersectsOrTouches(innerRing, tol))
                                return true;
                        }
                    }
                    return false;
                }

                // Tolerance case: a fresh clone receives the interior under OTHER via
                // AddInteriorToPartition; when that call returns false the method answers true,
                // otherwise some part of this line must lie outside the interior.
                partition = CreateLinePartition();
                if (!GeometryPredicate.AddInteriorToPartition(partition, OTHER, holes)) return true;
                areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                return areaDiff.Length > 0;
            }

            /// <summary>
            /// A valid box is turned into a line by CreateLineFor, which leads to three cases: no
            /// line, an open line, or a closed loop.
            /// </summary>
            public override bool Matches(IBoundingBox box)
            {
                if (line == null) return false;
                if (box == null) return false;
                if (!box.IsValid) return false;

                Line2D lineForBox = GeometryPredicate.CreateLineFor(box);
                // With no line, the box is represented by a circle of radius tolerance around its
                // BottomLeft corner; zero tolerance returns false, otherwise the whole of this
                // line must lie within that circle.
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;

                    PlanePartition<int> partitionBox = CreateLinePartition();
                    Line2D buffer = (new Circle2D(box.BottomLeft, tol.Value)).ToLine2D();
                    partitionBox.AddLoop(OTHER, buffer, false, false);
                    Line2D[] lineDif1 = partitionBox.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                    return lineDif1.Length == 0;
                }
                
                // An open box line is used as is at zero tolerance or as its hull otherwise, and
                // this line must lie wholly within it.
                if (!lineForBox.IsLoop)
                {
                    PlanePartition<int> partitionLine = CreateLinePartition();
                    if (tol.Value == 0.0)
                        partitionLine.AddLine(OTHER, lineForBox, false);
                    else
                    {
                        Polygon2D tmp = lineForBox.CalculateHull(tol.Value);
                        partitionLine.AddPolygon(OTHER, tmp, false);
                    }
                    Line2D[] lineDif2 = partitionLine.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                    return lineDif2.Length == 0;
                }
                else
                {
                    // A closed loop becomes a polygon and the polygon overload decides.
                    Polygon2D poly = new Polygon2D(lineForBox);
                    return Matches(poly);
                }
            }
        }
        #endregion

        #region Polygon
        /// <summary>
        /// Holds this polygon, which may be null so that Matches answers false, and the tolerance;
        /// POLYGON and OTHER tag it and the tested geometry in partitions.
        /// </summary>
        public class Polygon : CoveredBy
        {
            readonly Polygon2D polygon;
            readonly Tolerance tol;

            Equal.Polygon equalPredicate;
            PlanePartition<int> polygonPartition;

            const int POLYGON = 0;
            const int OTHER = 1;

            public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
                this.polygon = polygon;
                tol = tolerance;
            }

            /// <summary>
            /// Lazily creates an Equal.Polygon for this polygon and tolerance, used to keep a
            /// tested polygon equal to this one from matching.
            /// </summary>
            private Equal.Polygon EqualPredicate
            {
                get {
                    Equal.Polygon tmp = equalPredicate;
                    if (tmp == null)
                    {
                        tmp = new Equal.Polygon(polygon, tol);
                        equalPredicate = tmp;
                    }
                    return tmp;
                }
            }

            /// <summary>
            /// Builds and caches a partition holding only this polygon under POLYGON, returning a
            /// clone per call so tested geometry added to it leaves the cache untouched.
            /// </summary>
            private PlanePartition<int> CreatePolygonPartition()
            {
                PlanePartition<int> tmp = polygonPartition;
                if (tmp == null)
                {
                    tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    tmp.AddPolygon(POLYGON, polygon);
                    polygonPartition = tmp;
                }
                return tmp.Clone();
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            public override bool Matches(Line2D line)
            {
                return false;
            }

            /// <summary>
            /// True when this polygon lies within the tested polygon or its tolerance hull, touches
            /// its boundary or tolerance band, and is not equal to it.
            /// </summary>
            public override bool Matches(Polygon2D polygon)
            {
                // if this geometry is null then we don't match any geom
                if (this.polygon == null) return false;
                // if the tested geom is null, then we don't match
                if (polygon == null) return false;
                // there must not exist any areas of this geometry which are outside of the other one:

                Polygon2D[] testHoles;
                Polygon2D testOuter;

                if (tol.Value == 0.0) // exact covered-by
                {
                    testOuter = polygon;
                    testHoles = null;
                }
                else
                {
                    testOuter = polygon.CalculateHull(tol.Value, out testHoles);
                }

                PlanePartition<int> partition = CreatePolygonPartition();
                partition.AddPolygon(OTHER, testOuter);
                Polygon2D[] areaDiff = partition.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                if (areaDiff.Length > 0) return false;
                // Exact case: i = -1 is the tested outer ring, then each inner ring in turn. The
                // first contact between a tested ring and this polygon's outer ring, or one of its
                // inner rings pre-filtered by FindInnerRingBoxes, returns the negated equality
                // result; no contact at all gives false.
                if (tol.Value == 0.0)
                {
                    this.polygon.OuterRing.EnsureHasTree();

                    for (int i = -1; i < polygon.InnerRingCount; i++)
                    {
                        Line2D testRing = i == -1 ? polygon.OuterRing : polygon.GetInnerRing(i);
                        if (this.polygon.OuterRing.IntersectsOrTouches(testRing, tol))
                            return !EqualPredicate.Matches(polygon);
                        if (this.polygon.InnerRingCount > 0)
                        {
                            IEnumerable<BoundingBox<int>> boxes = this.polygon.FindInnerRingBoxes(testRing.CalculateBoundingBox());
                            foreach (BoundingBox<int>  bbox in boxes)
                            {
                                Line2D innerRing = this.polygon.GetInnerRing(bbox.BoundedObject);
                                innerRing.EnsureHasTree();
                                if (innerRing.IntersectsOrTouches(testRing, tol))
                                    return !EqualPredicate.Matches(polygon);
                            }
                        }
                    }
                    return false;
                }

                // Tolerance case: if an interior is added from the tested holes and this polygon
                // lies completely inside it, the polygon does not reach the boundary band and the
                // answer is false; otherwise the equality check decides.
                partition = CreatePolygonPartition();
                if (GeometryPredicate.AddInteriorToPartition(partition, OTHER, testHoles))
                {
                    areaDiff = partition.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                    if (areaDiff.Length == 0)
                        return false;
                }
                return !EqualPredicate.Matches(polygon);
            }

            /// <summary>
            /// Same three box cases as in the line predicate; for an open line, zero tolerance
            /// gives false and otherwise this polygon's area must lie within the line's hull, while
            /// a loop is handed to the polygon overload.
            /// </summary>
            public override bool Matches(IBoundingBox box)
            {
                if (polygon == null) return false;
                if (box == null) return false;
                if (!box.IsValid) return false;

                Line2D lineForBox = GeometryPredicate.CreateLineFor(box);
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;
                    
                    // A box with no line is the circle of radius tolerance around BottomLeft, and
                    // this polygon's whole area must lie within it.
                    PlanePartition<int> partitionBox = CreatePolygonPartition();
                    Line2D buffer = (new Circle2D(box.BottomLeft, tol.Value)).ToLine2D();
                    partitionBox.AddLoop(OTHER, buffer, false, false);
                    Polygon2D[] areaDif7 = partitionBox.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                    return areaDif7.Length == 0;
                }
                
                if (!lineForBox.IsLoop)
                {
                    if (tol.Value == 0.0) return false;

                    PlanePartition<int> partitionLine = CreatePolygonPartition();
                    Polygon2D tmp = lineForBox.CalculateHull(tol.Value);
                    partitionLine.AddPolygon(OTHER, tmp, false);
                    Polygon2D[] areaDif8 = partitionLine.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                    return areaDif8.Length == 0;
                }
                else
                {
                    Polygon2D poly = new Polygon2D(lineForBox);
                    return Matches(poly);
                }
            }
        }
        #endregion

        #region IBoundingBox

        /// <summary>
        /// Holds the box and its validity, read once at construction and false for a null box, plus
        /// cached derived forms of the box.
        /// </summary>
        public class Box : CoveredBy
        {
            readonly IBoundingBox box;
            readonly Tolerance tol;
            readonly bool isValid;

            /// <summary>
            /// Cached box line and, when that line is closed, a Polygon predicate over it.
            /// </summary>
            Line2D lineForBox;
            CoveredBy innerCoveredBy;

            const int BOX = 0;
            const int OTHER = 1;

            public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
                this.box = box;
                tol = tolerance;
                if (box != null) isValid = box.IsValid;
            }

            /// <summary>
            /// Calls CreateLineFor once and caches an empty Line2D when it gives null, so later
            /// calls skip the work; callers get null for that empty sentinel.
            /// </summary>
            private Line2D LineForBox
            {
                get {
                    if (lineForBox == null)
                    {
                        lineForBox = GeometryPredicate.CreateLineFor(box);
                        if (lineForBox == null)
                            lineForBox = new Line2D(new LineSegment2D[] { });
                    }
                    return lineForBox.Count == 0 ? null : lineForBox;
                }
            }

            /// <summary>
            /// Returns null without caching when the box line is missing or open; otherwise builds
            /// the Polygon predicate over the loop once. Matches reaches it only after confirming
            /// the loop case.
            /// </summary>
            private CoveredBy InnerCoveredBy
            {
                get
                {
                    CoveredBy tmp = innerCoveredBy;
                    if (tmp == null)
                    {
                        Line2D line = LineForBox;
                        if (line == null || !line.IsLoop) return null;

                        tmp = new Polygon(new Polygon2D(line), tol);
                        innerCoveredBy = tmp;
                    }
                    return tmp;
                }
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            public override bool Matches(Line2D line)
            {
                return false;
            }

            /// <summary>
            /// Dispatches on the box line: with no line the BottomLeft corner must be within
            /// tolerance of the polygon's boundary; with an open line it must lie within the hulls
            /// of the outer and every inner ring; with a loop the Polygon predicate decides.
            /// </summary>
            public override bool Matches(Polygon2D polygon)
            {
                // If the tested geometry is null, then we don't match
                if (!isValid) return false;
                if (polygon == null) return false;
                // there must not exist any parts of this geometry which are outside of the other one:

                Line2D lineForBox = LineForBox;
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;
                    Point2D p = box.BottomLeft;
                    return polygon.IsPointInBoundaryTolerance(p, tol);
                }

                if (!lineForBox.IsLoop)
                {
                    if (tol.Value == 0.0) // exact covered-by
                        return false;

                    PlanePartition<int> partition = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    partition.AddLine(BOX, lineForBox, false);
                    partition.AddPolygon(OTHER, polygon.OuterRing.CalculateHull(tol.Value), false);
                    for (int i = 0; i < polygon.InnerRingCount; i++)
                        partition.AddPolygon(OTHER, polygon.GetInnerRing(i).CalculateHull(tol.Value), false);
                    Line2D[] areaDif9 = partition.CalculateDifferenceLines(new[] { BOX }, new[] { OTHER }, false);
                    return areaDif9.Length == 0;
                }

                return InnerCoveredBy.Matches(polygon);
            }

            /// <summary>
            /// Zero tolerance always gives false, as do corners equal within tolerance; this box
            /// must also lie strictly inside the tested box after ExpandByTolerance.
            /// </summary>
            public override bool Matches(IBoundingBox box)
            {
                // If the tested geometry is null, then we don't match
                if (!isValid) return false;
                if (box == null) return false;
                if (!box.IsValid) return false;

                if (tol.Value == 0)
                    return false;
                else
                {
                    if (box.BottomLeft.Equals(this.box.BottomLeft, tol) && box.TopRight.Equals(this.box.TopRight, tol))
                        return false;
                    MutableBoundingBox<object> expandedBox = new MutableBoundingBox<object>(box, null);
                    expandedBox.ExpandByTolerance(tol);
                    if (expandedBox.MinX >= this.box.MinX || expandedBox.MinY >= this.box.MinY || expandedBox.MaxX <= this.box.MaxX || expandedBox.MaxY <= this.box.MaxY)
                        return false;

                    // The tested box is then shrunk by the tolerance on each side: tested
                    // (0,0)-(10,10) with tolerance 1 gives (1,1)-(9,9), so this box
                    // (0.5,0.5)-(9.5,9.5) is not included and matches, while (2,2)-(8,8) is
                    // included and fails. A shrunken box with negative width or height, from a
                    // tested box narrower than twice the tolerance, also matches.
                    expandedBox.SetMinX(box.MinX + tol.Value);
                    expandedBox.SetMaxX(box.MaxX - tol.Value);
                    expandedBox.SetMinY(box.MinY + tol.Value);
                    expandedBox.SetMaxY(box.MaxY - tol.Value);
                    return expandedBox.Width < 0.0 || expandedBox.Height < 0.0 || !expandedBox.Includes(this.box);
                }
            }
        }
        #endregion
    }
}
