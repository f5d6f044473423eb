/*
 * Implements the covers test, the mirror of covered-by: each nested class fixes this geometry
 * (point, line, polygon or bounding box) and a Tolerance, and Matches asks whether this geometry
 * covers the tested one. Line, polygon and box checks label both geometries with integer keys in a
 * PlanePartition and compare difference lines or areas. The tested geometry minus this one must be
 * empty, and a second test requires boundary contact or a part of this geometry beyond the tested
 * one. Partitions derived from this geometry (the geometry itself, its tolerance hull, its
 * interior) are built lazily, cached and cloned before tested geometry is added. Zero tolerance
 * uses the geometry directly with exact ring intersection tests; a positive tolerance uses hulls
 * and interior regions.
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
    /// Base of the nested predicates; overloads with no geometric check for a pairing return false
    /// directly.
    /// </summary>
    public abstract class Covers : GeometryPredicate
    {
        protected Covers()
        {
        }

        #region Point
        /// <summary>
        /// Every overload returns false; the constructor only rejects a null tolerance.
        /// </summary>
        public class Point : Covers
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
        /// Only Matches(Line2D) performs a check; LINE, BUFFER, INTERIOR_BUFFER and OTHER key the
        /// cached partitions and the tested line.
        /// </summary>
        public class Line : Covers
        {
            readonly Line2D line;
            readonly Tolerance tol;

            /// <summary>
            /// Lazily built partitions for this line, its hull and its interior buffer; read only
            /// through the Create methods, which return clones.
            /// </summary>
            PlanePartition<int> linePartition;
            PlanePartition<int> bufferPartition;
            PlanePartition<int> interiorBufferPartition;

            const int LINE = 0;
            const int BUFFER = 1;
            const int INTERIOR_BUFFER = 2;
            const int OTHER = 3;

            public Line(Line2D line, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
                // A null or segmentless line is stored as null, making Matches(Line2D) return
                // false.
                this.line = line == null || line.Count == 0 ? null : line;
                tol = tolerance;
            }

            /// <summary>
            /// Builds the partition holding only this line under LINE once and returns a clone each
            /// call, so adding OTHER never alters the cache; callers must have checked that line is
            /// not null.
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
            /// Caches the polygon from CalculateLineInteriorBuffer at the tolerance under
            /// INTERIOR_BUFFER and returns clones; used only on the tolerance path of
            /// Matches(Line2D).
            /// </summary>
            private PlanePartition<int> CreateInteriorBufferPartition()
            {
                PlanePartition<int> tmp = interiorBufferPartition;
                if (tmp == null)
                {
                    Polygon2D interiorBufferPoly = GeometryPredicate.CalculateLineInteriorBuffer(line, tol.Value);
                    tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    tmp.AddPolygon(INTERIOR_BUFFER, interiorBufferPoly, false);
                    interiorBufferPartition = tmp;
                }
                return tmp.Clone();
            }

            /// <summary>
            /// Caches this line's hull at the tolerance under BUFFER and returns clones.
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
            /// True when the tested line lies on or within tolerance of this line while this line
            /// also reaches beyond it, so equal lines do not match.
            /// </summary>
            public override bool Matches(Line2D line)
            {
                // if this geometry is null then we don't match any geom
                if (this.line == null) return false;
                // if the tested geom is null, then we don't match
                if (line == null) return false;
                // if tested geom has no segments it can't cover any segments
                if (line.Count == 0) return false;
                // There must not exist any line segments of the other geometry which are outside of this one:

                // FAILS for loops
                if (this.line.IsLoop) return false;

                PlanePartition<int> partition;
                Line2D[] areaDiff;

                // Zero-tolerance example: this line (0,0)-(2,0), tested (0,0)-(1,0). This line's
                // start lies on the tested line, nothing of the tested line lies off this one, and
                // (1,0)-(2,0) of this line is left over, so the result is true; identical lines
                // leave that last difference empty and give false.
                if (tol.Value == 0.0)
                {
                    // exact covers, simple line checks will do

                    partition = CreateLinePartition();
                    partition.AddLine(OTHER, line, true);

                    // At least one end of this line must fall on the tested line; otherwise the
                    // method returns false before any difference is computed.
                    if (!partition.GetKeysForPoint(this.line.Start).Contains(OTHER)
                        && !partition.GetKeysForPoint(this.line.End).Contains(OTHER))
                        return false;

                    areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { LINE }, false);
                    if (areaDiff.Length > 0)
                        return false;

                    areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                    return areaDiff.Length > 0;
                }

                // Tolerance path: any part of the tested line outside this line's hull rules
                // coverage out.
                partition = CreateBufferPartition();
                partition.AddLine(OTHER, line, true);
                areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
                if (areaDiff.Length > 0) return false;

                // If the tested line lies wholly inside this line's interior buffer, the method
                // returns false.
                partition = CreateInteriorBufferPartition();
                partition.AddLine(OTHER, line, true);
                areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { INTERIOR_BUFFER }, false);
                if (areaDiff.Length == 0) return false;

                // The difference of this line vs. the buffer of the other geom must not be empty
                partition = CreateLinePartition();
                // Uses the tested line's hull, so true needs part of this line farther than the
                // tolerance from the tested line.
                partition.AddPolygon(OTHER, line.CalculateHull(tol.Value), false);
                areaDiff = partition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER }, false);
                return areaDiff.Length > 0;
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

        #region Polygon
        /// <summary>
        /// Holds this polygon, which may be null so that Matches returns false, and the tolerance;
        /// BUFFER, INTERIOR and OTHER key the cached partitions and the tested geometry.
        /// </summary>
        public class Polygon : Covers
        {
            readonly Polygon2D polygon;
            readonly Tolerance tol;

            /// <summary>
            /// Lazily built helpers: the equality predicate and the buffer and interior partitions,
            /// each reached through its own accessor.
            /// </summary>
            Equal.Polygon equalPredicate;
            PlanePartition<int> bufferPartition;
            PlanePartition<int> interiorPartition;

            const int BUFFER = 0;
            const int INTERIOR = 1;
            const int OTHER = 2;

            public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null) throw new ArgumentNullException("tolerance");
                this.polygon = polygon;
                tol = tolerance;
            }

            /// <summary>
            /// Lazily creates an Equal.Polygon for this polygon and tolerance, used to stop a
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
            /// Caches this polygon under BUFFER, as is at zero tolerance or widened by
            /// CalculateHull otherwise, and returns clones; the line, polygon and box overloads
            /// first check tested geometry against it.
            /// </summary>
            private PlanePartition<int> CreateBufferPartition()
            {
                PlanePartition<int> tmp = bufferPartition;
                if (tmp == null)
                {
                    if (tol.Value == 0.0)
                    {
                        tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                        tmp.AddPolygon(BUFFER, polygon);
                        bufferPartition = tmp;
                    }
                    else
                    {
                        tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                        tmp.AddPolygon(BUFFER, polygon.CalculateHull(tol.Value));
                        bufferPartition = tmp;
                    }
                }
                return tmp.Clone();
            }

            /// <summary>
            /// Caches this polygon's interior under INTERIOR and returns clones. At positive
            /// tolerance, an array of 1 + InnerRingCount hulls is filled with the outer ring's hull
            /// at index 0 and each inner ring's hull after it, then handed to
            /// AddInteriorToPartition. The result can be empty, which callers test with IsEmpty.
            /// </summary>
            private PlanePartition<int> CreateInteriorPartition()
            {
                PlanePartition<int> tmp = interiorPartition;
                if (tmp == null)
                {
                    if (tol.Value == 0.0)
                    {
                        tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                        tmp.AddPolygon(INTERIOR, polygon);
                        interiorPartition = tmp;
                    }
                    else
                    {
                        Polygon2D[] testHoles = new Polygon2D[1 + polygon.InnerRingCount];
                        testHoles[0] = polygon.OuterRing.CalculateHull(tol.Value);
                        for (int i = 0; i < polygon.InnerRingCount; i++)
                            testHoles[i + 1] = polygon.GetInnerRing(i).CalculateHull(tol.Value);
                        tmp = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                        GeometryPredicate.AddInteriorToPartition(tmp, INTERIOR, testHoles);
                        interiorPartition = tmp;
                    }
                }
                return tmp.Clone();
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            /// <summary>
            /// True when the tested line lies inside this polygon or its hull and either touches
            /// the boundary at zero tolerance or, at positive tolerance, has some part outside the
            /// interior.
            /// </summary>
            public override bool Matches(Line2D line)
            {
                // if this geometry is null then we don't match any geom
                if (polygon == null) return false;
                // if the tested geom is null, then we don't match
                if (line == null) return false;
                // if tested geom has no segments it can't cover any segments
                if (line.Count == 0) return false;
                // no part of the other geometry is allowed to be outside this one.

                PlanePartition<int> partition = CreateBufferPartition();
                partition.AddLine(OTHER, line, true);
                Line2D[] areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
                if (areaDiff.Length > 0) return false;

                // Exact case: coverage holds only when the line intersects or touches the outer
                // ring or an inner ring whose box, found by FindInnerRingBoxes, meets the line's
                // bounding box; a line strictly inside returns false.
                if (tol.Value.Equals(0.0))
                {
                    polygon.OuterRing.EnsureHasTree();
                    if (polygon.OuterRing.IntersectsOrTouches(line, tol))
                        return true;
                    if (polygon.InnerRingCount > 0)
                    {
                        IEnumerable<BoundingBox<int>> boxes = polygon.FindInnerRingBoxes(line.CalculateBoundingBox());
                        foreach (BoundingBox<int> bbox in boxes)
                        {
                            Line2D innerRing = polygon.GetInnerRing(bbox.BoundedObject);
                            innerRing.EnsureHasTree();
                            if (innerRing.IntersectsOrTouches(line, tol))
                                return true;
                        }
                    }
                    return false;
                }

                // Tolerance case: an empty interior makes any line already within the hull match;
                // otherwise some part of the tested line must lie outside the interior.
                partition = CreateInteriorPartition();
                if (partition.IsEmpty) return true;
                partition.AddLine(OTHER, line, true);
                areaDiff = partition.CalculateDifferenceLines(new[] { OTHER }, new[] { INTERIOR }, false);
                return areaDiff.Length > 0;
            }

            /// <summary>
            /// True when the tested polygon lies inside this polygon or its hull, touches the
            /// boundary or the tolerance band, and is not equal to this polygon.
            /// </summary>
            public override bool Matches(Polygon2D polygon)
            {
                // if this geometry is null then we don't match any geom
                if (this.polygon == null) return false;
                // if the tested geom is null, then we don't match
                if (polygon == null) return false;
                // there must not exist any areas of the other geometry which are outside of this one:

                PlanePartition<int> partition = CreateBufferPartition();
                partition.AddPolygon(OTHER, polygon);
                Polygon2D[] areaDiff = partition.CalculateDifferenceAreas(new[] { OTHER }, new[] { BUFFER });
                if (areaDiff.Length > 0) return false;

                // Exact case: i = -1 is the tested outer ring, then its inner rings. The first
                // contact with this polygon's outer ring, or with one of its inner rings
                // pre-filtered by FindInnerRingBoxes, returns the negated equality result; no
                // contact gives false.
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

                // Tolerance case: a non-empty interior that fully contains the tested polygon
                // means it never reaches the boundary band, so false; an empty interior skips this
                // check and only the equality test decides.
                partition = CreateInteriorPartition();
                if (!partition.IsEmpty)
                {
                    partition.AddPolygon(OTHER, polygon);
                    areaDiff = partition.CalculateDifferenceAreas(new[] { OTHER }, new[] { INTERIOR });
                    if (areaDiff.Length == 0)
                        return false;
                }

                return !EqualPredicate.Matches(polygon);
            }

            /// <summary>
            /// Same three box cases as elsewhere (no line, open line, closed loop); zero tolerance
            /// returns false for the first two.
            /// </summary>
            public override bool Matches(IBoundingBox box)
            {
                if (polygon == null) return false;
                // if the tested geometry is null, then we don't match
                if (box == null) return false;
                if (!box.IsValid) return false;

                Line2D lineForBox = GeometryPredicate.CreateLineFor(box);
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;

                    // A box with no line is tested as its BottomLeft corner, which must lie in the
                    // buffer but not in the interior.
                    PlanePartition<int> partitionBox = CreateBufferPartition();
                    if (!partitionBox.GetKeysForPoint(box.BottomLeft).Contains(BUFFER)) return false;
                    partitionBox = CreateInteriorPartition();
                    return !partitionBox.GetKeysForPoint(box.BottomLeft).Contains(INTERIOR);
                }                
                
                if (!lineForBox.IsLoop)
                {
                    if (tol.Value == 0.0) return false;

                    // An open box line must lie within the buffer and, unless the interior is
                    // empty, have some part outside the interior.
                    PlanePartition<int> partitionBox = CreateBufferPartition();
                    partitionBox.AddLine(OTHER, lineForBox, false);
                    Line2D[] lineDif3 = partitionBox.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER }, false);
                    if (lineDif3.Length > 0)
                        return false;

                    partitionBox = CreateInteriorPartition();
                    if (partitionBox.IsEmpty)
                        return true;

                    partitionBox.AddLine(OTHER, lineForBox, false);
                    Line2D[] lineDif4 = partitionBox.CalculateDifferenceLines(new[] { OTHER }, new[] { INTERIOR }, false);
                    return lineDif4.Length > 0;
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

        #region IBoundingBox

        /// <summary>
        /// Holds the box and its validity, read once at construction and false for a null box; HULL
        /// keys the shape derived from the box and OTHER the tested geometry.
        /// </summary>
        public class Box : Covers
        {
            readonly IBoundingBox box;
            readonly Tolerance tol;
            readonly bool isValid;

            /// <summary>
            /// Cached box line and, when that line is closed, a Polygon covers predicate over it.
            /// </summary>
            Line2D lineForBox;
            Covers innerCovers;

            const int HULL = 0;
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
            /// calls skip the work; callers get null for that sentinel.
            /// </summary>
            private Line2D LineForBox
            {
                get
                {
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
            /// the Polygon predicate over the loop once. Matches uses it only after confirming the
            /// loop case.
            /// </summary>
            private Covers InnerCovers
            {
                get {
                    Covers tmp = innerCovers;
                    if (tmp == null)
                    {
                        Line2D line = LineForBox;
                        if (line == null || !line.IsLoop) return null;

                        tmp = new Polygon(new Polygon2D(line), tol);
                        innerCovers = tmp;
                    }
                    return innerCovers;
                }
            }

            public override bool Matches(Point2D point)
            {
                return false;
            }

            /// <summary>
            /// True when the tested line lies within the box's shape: the circle of radius
            /// tolerance around BottomLeft when the box has no line, the open line or its hull, or
            /// for a loop whatever the Polygon predicate decides.
            /// </summary>
            public override bool Matches(Line2D line)
            {
                // If the tested geometry is null, then we don't match
                if (!isValid) return false;
                if (line == null) return false;
                if (line.Count == 0) return false;
                // there must not exist any lines of the other geometry which are outside of this one:

                Line2D lineForBox = LineForBox;
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;

                    PlanePartition<int> partitionLine = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    Line2D buffer = (new Circle2D(box.BottomLeft, tol.Value)).ToLine2D();
                    partitionLine.AddLoop(HULL, buffer, false, false);
                    partitionLine.AddLine(OTHER, line, true);
                    Line2D[] lineDif5 = partitionLine.CalculateDifferenceLines(new[] { OTHER }, new[] { HULL }, false);
                    return lineDif5.Length == 0;
                }
                
                if (!lineForBox.IsLoop)
                {
                    PlanePartition<int> partitionLine = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    // At zero tolerance the tested line must lie exactly on the open box line;
                    // otherwise it must lie within that line's hull.
                    if (tol.Value == 0.0) // exact covers
                    {
                        partitionLine.AddLine(HULL, lineForBox, false);
                    }
                    else
                    {
                        Polygon2D tmp = lineForBox.CalculateHull(tol.Value);
                        partitionLine.AddPolygon(HULL, tmp, false);
                    }
                    partitionLine.AddLine(OTHER, line, true);
                    Line2D[] lineDif6 = partitionLine.CalculateDifferenceLines(new[] { OTHER }, new[] { HULL }, false);
                    return lineDif6.Length == 0;
                }

                return InnerCovers.Matches(line);
            }

            /// <summary>
            /// Same dispatch for a tested polygon; with an open box line, zero tolerance returns
            /// false because a line has no area to hold it.
            /// </summary>
            public override bool Matches(Polygon2D polygon)
            {
                // If the tested geometry is null, then we don't match
                if (!isValid) return false;
                if (polygon == null) return false;
                // there must not exist any areas of the other geometry which are outside of this one:

                Line2D lineForBox = LineForBox;
                if (lineForBox == null)
                {
                    if (tol.Value == 0.0) return false;
                    PlanePartition<int> partitionLine = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    Line2D buffer = (new Circle2D(box.BottomLeft, tol.Value)).ToLine2D();
                    partitionLine.AddLoop(HULL, buffer, false, false);
                    partitionLine.AddPolygon(OTHER, polygon, true);
                    Polygon2D[] areaDif10 = partitionLine.CalculateDifferenceAreas(new[] { OTHER }, new[] { HULL });
                    return areaDif10.Length == 0;
                }

                if (!lineForBox.IsLoop)
                {
                    if (tol.Value == 0.0) return false; // exact covers
                    PlanePartition<int> partitionLine = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
                    Polygon2D tmp = lineForBox.CalculateHull(tol.Value);
                    partitionLine.AddPolygon(HULL, tmp, false);
                    partitionLine.AddPolygon(OTHER, polygon, true);
                    Polygon2D[] areaDif11 = partitionLine.CalculateDifferenceAreas(new[] { OTHER }, new[] { HULL });
                    return areaDif11.Length == 0;
                }

                return InnerCovers.Matches(polygon);
            }

            /// <summary>
            /// Mirror of the covered-by box test with the roles swapped: zero tolerance and corners
            /// equal within tolerance both give false, and the tested box must lie strictly inside
            /// this box after ExpandByTolerance.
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
                    if (this.box.BottomLeft.Equals(box.BottomLeft, tol) && this.box.TopRight.Equals(box.TopRight, tol))
                        return false;
                    MutableBoundingBox<object> expandedBox = new MutableBoundingBox<object>(this.box, null);
                    expandedBox.ExpandByTolerance(tol);
                    if (expandedBox.MinX >= box.MinX || expandedBox.MinY >= box.MinY || expandedBox.MaxX <= box.MaxX || expandedBox.MaxY <= box.MaxY)
                        return false;
                    // This box is then shrunk by the tolerance on each side, e.g. (0,0)-(10,10)
                    // with tolerance 1 becomes (1,1)-(9,9). A tested box (0.5,0.5)-(9.5,9.5) is
                    // not included and matches, while (2,2)-(8,8) is included and does not. A
                    // shrunken box with negative width or height, when this box is narrower than
                    // twice the tolerance, also gives true.
                    expandedBox.SetMinX(this.box.MinX + tol.Value);
                    expandedBox.SetMaxX(this.box.MaxX - tol.Value);
                    expandedBox.SetMinY(this.box.MinY + tol.Value);
                    expandedBox.SetMaxY(this.box.MaxY - tol.Value);
                    return expandedBox.Width < 0.0 || expandedBox.Height < 0.0 || !expandedBox.Includes(box);
                }
            }
        }
        #endregion
    }
}
