/*
 * Decides whether a source geometry (a point, line, polygon or bounding box) meets an argument
 * geometry only at boundaries, allowing the given tolerance. Most tests build a PlanePartition
 * keyed by small integer constants, add the source (or its tolerance hull) and the argument, and
 * then compute difference or intersection lines or areas; whether the result is empty decides the
 * answer. Line, Polygon and Box build their source partitions lazily, cache them and hand out
 * clones, so each call can add argument geometry without changing the cached copy. Zero and
 * non-zero tolerance take separate paths: zero compares exact geometry, while non-zero compares
 * grown hulls and shrunk interiors. Box hands its work to a Polygon predicate whenever its outline
 * forms a closed loop.
 */
namespace Autodesk.Map.IM.PlaneGeometry.Predicates
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Map.IM.Collections.Generic;
    using Int32EqualityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer;

    using JetBrains.Annotations;

    /// <summary>
    ///   A predicate for testing whether a source geometry touches a given geometry.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     Two geometries are said to touch when they interact on their boundaries but do not share any interior points.
    ///   </para>
    /// </remarks>
    public abstract class Touch : GeometryPredicate
    {
        #region Constructors (1) 

        /// <summary>
        ///   Creates a new instance of <see cref="Touch" />.
        /// </summary>
        protected Touch()
        {
            // nothing to do
        }

        #endregion Constructors 

        #region Nested Types 

        /// <summary>
        ///   A <see cref="Touch" /> predicate where the source geometry is a point.
        /// </summary>
        public class Point : Touch
        {
            #region Fields (2) 

            /// <summary>
            /// Source point as given; the constructor does not check it, so every Matches method
            /// tests IsRegular before using it.
            /// </summary>
            private readonly Point2D point;
            /// <summary>
            /// Never null, because the constructor rejects a null tolerance.
            /// </summary>
            private readonly Tolerance tol;

            #endregion Fields 

            #region Constructors (1) 

            /// <summary>
            ///   Creates a new instance of <see cref="Touch.Point" /> for the given source point and with the specified <see cref="Tolerance" />.
            /// </summary>
            /// <param name="point">
            ///   The point.
            /// </param>
            /// <param name="tolerance">
            ///   The tolerance.
            /// </param>
            /// <exception cref="System.ArgumentNullException">
            ///   <paramref name="tolerance" /> is <see langword="null" />.
            /// </exception>
            public Point(Point2D point, [NotNull] Tolerance tolerance)
            {
                // Only the tolerance is checked here; an irregular point is allowed and simply
                // makes every Matches return false.
                if (tolerance == null)
                {
                    throw new System.ArgumentNullException("tolerance");
                }

                this.point = point;
                this.tol = tolerance;
            }

            #endregion Constructors 

            #region Methods (4) 

            // Public Methods (4) 

            /// <inheritdoc />
            public override bool Matches(Point2D point)
            {
                // A point has no boundary, so two points can only meet in their interiors and
                // never touch.
                return false;
            }

            /// <inheritdoc />
            public override bool Matches(Line2D line)
            {
                // test if other geometry falls outside our tolerance buffer
                if (!this.point.IsRegular || line == null || line.Count == 0 || line.IsLoop)
                {
                    // A closed loop has no end points and therefore no boundary for the point to
                    // lie on; null or empty lines cannot touch anything.
                    return false;
                }

                // The boundary of an open line is its two end points, so the point must match the
                // start or the end within the tolerance. For example, with tolerance 0.1 a point
                // at (0, 0.05) passes for a line starting at (0, 0).
                if (!this.point.Equals(line.Start, this.tol) && !this.point.Equals(line.End, this.tol))
                {
                    return false;
                }

                // look for intersections of line with itself
                if (this.tol.Value == 0)
                {
                    // With zero tolerance, an end point where the line crosses or meets itself
                    // also belongs to the interior, so a self interaction exactly at the point
                    // rules out touching.
                    foreach (LineSegmentInteraction interaction in line.FindInteractionsWithSelf(this.tol))
                    {
                        if (interaction.Location.Equals(this.point))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // intersection detection works properly, but for some reason GEOSBuffer of a line crossing itself
                    // leaves out some of the area
                    Polygon2D buffer = CalculateLineInteriorBuffer(line, this.tol.Value);
                    // With a tolerance, any point inside the interior buffer from
                    // CalculateLineInteriorBuffer counts as near the line's interior, even if it
                    // also matches an end point.
                    if (buffer.IsInPolygon(this.point))
                    {
                        return false;
                    }
                }

                // Reached only when the point sits on an end point and no interior part of the
                // line is at or near it.
                return true;
            }

            /// <inheritdoc />
            public override bool Matches(Polygon2D polygon)
            {
                if (!this.point.IsRegular || polygon == null)
                {
                    return false;
                }

                // A point touches a polygon when it lies on the outer ring or on an inner ring
                // within the tolerance; a point inside the area does not count.
                return polygon.IsPointInBoundaryTolerance(this.point, this.tol);
            }

            /// <inheritdoc />
            public override bool Matches(IBoundingBox box)
            {
                if (!this.point.IsRegular || box == null || !box.IsValid)
                {
                    return false;
                }

                // The box outline is built as a line. When no outline is produced, the box is
                // treated as its bottom-left corner alone.
                Line2D lineBox = CreateLineFor(box);
                if (lineBox == null)
                {
                    return box.BottomLeft.Equals(this.point, this.tol);
                }

                // The whole outline of a box is its boundary, so any point within tolerance of it
                // touches, whether or not the outline closes into a loop.
                return lineBox.IsPointInTolerance(this.point, this.tol);
            }

            #endregion Methods 
        }

        /// <summary>
        ///   A <see cref="Touch" /> predicate where the source geometry is a line.
        /// </summary>
        public class Line : Touch
        {
            #region Constants (5) 

            /// <summary>
            /// Partition keys that record which input a region or line comes from: LINE is the
            /// source line, BUFFER a buffered or hulled geometry (the source's in most tests, the
            /// argument's in the linePartition built in Matches(Line2D)), INTERIOR_BUFFER the
            /// interior buffer, and OTHER the argument or segment being tested.
            /// </summary>
            private const int LINE = 0;
            private const int BUFFER = 1;
            private const int INTERIOR_BUFFER = 2;
            private const int OTHER = 3;

            #endregion Constants 

            #region Fields (6) 

            /// <summary>
            /// Null when the caller passed a null or empty line, so later code needs only a null
            /// test; Matches(Point2D) and Matches(Line2D) both perform it.
            /// </summary>
            private readonly Line2D line;
            private readonly Tolerance tol;
            /// <summary>
            /// Lazily built caches, reused by every call on this instance; the partition caches are
            /// only ever handed out as clones.
            /// </summary>
            private AnyInteract.Line anyInteract;
            private PlanePartition<int> linePartition;
            private PlanePartition<int> bufferPartition;
            private PlanePartition<int> interiorBufferPartition;
            private LineSegmentInteraction[] interactionsWithSelf;

            #endregion Fields 

            #region Constructors (1) 

            /// <summary>
            ///   Creates a new instance of <see cref="Touch.Line" /> for the given source line and with the specified <see cref="Tolerance" />.
            /// </summary>
            /// <param name="line">
            ///   The line.
            /// </param>
            /// <param name="tolerance">
            ///   The tolerance.
            /// </param>
            /// <exception cref="System.ArgumentNullException">
            ///   <paramref name="tolerance" /> is <see langword="null" />.
            /// </exception>
            public Line(Line2D line, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                {
                    throw new System.ArgumentNullException("tolerance");
                }

                // An empty line is stored as null so it is rejected like a missing one.
                this.line = line == null || line.Count == 0 ? null : line;
                this.tol = tolerance;
            }

            #endregion Constructors 

            #region Properties (4) 

            /// <summary>
            /// Lazily created any-interact predicate, used as a quick pre-filter: geometries that
            /// do not interact at all cannot touch.
            /// </summary>
            private AnyInteract.Line AnyInteract
            {
                get
                {
                    AnyInteract.Line result = this.anyInteract;
                    if (result == null)
                    {
                        result = new AnyInteract.Line(this.line, this.tol);
                        this.anyInteract = result;
                    }

                    return result;
                }
            }

            #endregion Properties 

            #region Methods (10) 

            // Private Methods (8) 

            private PlanePartition<int> CreateLinePartition()
            {
                // Built once with the source line under LINE.
                PlanePartition<int> result = this.linePartition;
                if (result == null)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    result.AddLine(LINE, this.line, true);
                    this.linePartition = result;
                }

                // Callers add the argument under OTHER, so they get a clone; working on the cached
                // copy would leak one call's geometry into the next.
                return result.Clone();
            }

            private PlanePartition<int> CreateBufferPartition()
            {
                PlanePartition<int> result = this.bufferPartition;
                if (result == null)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // With zero tolerance the buffer is the line itself; otherwise it is the hull
                    // polygon grown around the line by the tolerance.
                    if (this.tol.Value == 0)
                    {
                        result.AddLine(BUFFER, this.line, true);
                    }
                    else
                    {
                        result.AddPolygon(BUFFER, this.line.CalculateHull(this.tol.Value), false);
                    }

                    this.bufferPartition = result;
                }

                return result.Clone();
            }

            private PlanePartition<int> CreateInteriorBufferPartition()
            {
                PlanePartition<int> result = this.interiorBufferPartition;
                if (result == null)
                {
                    // The interior buffer is computed once per instance and cached as a partition
                    // region under INTERIOR_BUFFER.
                    Polygon2D interiorPolygon = CalculateLineInteriorBuffer(this.line, this.tol.Value);
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    result.AddPolygon(INTERIOR_BUFFER, interiorPolygon, false);
                    this.interiorBufferPartition = result;
                }

                return result.Clone();
            }

            private LineSegmentInteraction[] GetInteractionsWithSelf()
            {
                LineSegmentInteraction[] result = this.interactionsWithSelf;
                if (result == null)
                {
                    // The tree is ensured before the self-interaction search; ToArray turns the
                    // result into an array so it can be cached and looped over again by later
                    // calls.
                    this.line.EnsureHasTree();
                    result = this.line.FindInteractionsWithSelf(this.tol).ToArray();
                    this.interactionsWithSelf = result;
                }

                return result;
            }

            // Public Methods (2) 

            /// <inheritdoc />
            public override bool Matches(Point2D point)
            {
                // Null, closed or irregular inputs cannot touch, for the same reasons as in
                // Touch.Point.
                if (this.line == null || this.line.IsLoop || !point.IsRegular)
                {
                    return false;
                }

                // The point has to lie on one of the two end points within the tolerance.
                if (!point.Equals(this.line.Start, this.tol) && !point.Equals(this.line.End, this.tol))
                {
                    return false;
                }

                // look for intersections of line with itself
                if (this.tol.Value == 0)
                {
                    this.line.EnsureHasTree();
                    // The self interactions come from the cached array, so the search runs at most
                    // once per instance.
                    foreach (LineSegmentInteraction interaction in this.GetInteractionsWithSelf())
                    {
                        if (interaction.Location.Equals(point))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // this branch uses plane partition, because calculation of the exact
                    // buffer polygon seems to miss out areas where intersecting buffer
                    // parts overlap eventually (don't know, if this is a GEOS bug)
                    PlanePartition<int> bufferPartition = this.CreateInteriorBufferPartition();
                    // Here the answer is decided at once: the point touches only if no part of the
                    // interior buffer region covers it.
                    return !bufferPartition.GetKeysForPoint(point).Contains(INTERIOR_BUFFER);
                }

                // Zero tolerance, the point is an end point, and no self interaction lies exactly
                // on it.
                return true;
            }

            /// <inheritdoc />
            public override bool Matches(Line2D line)
            {
                if (this.line == null || line == null || line.Count == 0)
                {
                    return false;
                }

                this.line.EnsureHasTree();
                // All places where the two lines meet within the tolerance; with none, the lines
                // do not interact and cannot touch.
                List<LineSegmentInteraction> interactions = this.line.FindInteractions(line, this.tol);

                if (interactions.Count == 0)
                {
                    return false;
                }

                // Partitions are created only when a branch needs them. The four lengths start as
                // NaN meaning not yet computed: sourceStart and sourceEnd measure how far into the
                // source's first and last segment the argument's hull reaches from the source's
                // ends, and argStart and argEnd do the same for the argument against the source's
                // hull.
                PlanePartition<int> bufferPartition = null;
                PlanePartition<int> linePartition = null;
                double sourceStart = double.NaN;
                double sourceEnd = double.NaN;
                double argStart = double.NaN;
                double argEnd = double.NaN;

                // Every interaction has to be explained by an end point of one of the lines; an
                // interaction that no check below excuses with continue falls through to return
                // false, because the interiors meet.
                foreach (LineSegmentInteraction interaction in interactions)
                {
                    // An interaction on the source's start segment is excused with zero tolerance
                    // only if it lies exactly at the source start.
                    if (ReferenceEquals(interaction.FirstSegment, this.line.StartSegment))
                    {
                        if (this.tol.Value == 0)
                        {
                            if (interaction.Location.Equals(this.line.Start))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // With a tolerance, the stretch of the start segment covered by the
                            // argument's hull is measured once; a false result means the hull
                            // covers the whole segment.
                            if (!CalculateAndCheckStartEndIntersections(
                                    ref linePartition,
                                    line,
                                    this.tol.Value,
                                    this.line,
                                    true,
                                    ref sourceStart,
                                    ref sourceEnd))
                            {
                                return false;
                            }

                            // The interaction is excused if it lies within that covered stretch.
                            // For example, with sourceStart 0.5, an interaction at abscissa 0.3 is
                            // excused, while one at 2.0 goes on to the remaining checks.
                            if (this.line.StartSegment.AbscissaOf(interaction.Location) <= sourceStart)
                            {
                                continue;
                            }
                        }
                    }

                    // The same test at the source's end, using its end segment and end point.
                    if (ReferenceEquals(interaction.FirstSegment, this.line.EndSegment))
                    {
                        if (this.tol.Value == 0)
                        {
                            if (interaction.Location.Equals(this.line.End))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!CalculateAndCheckStartEndIntersections(
                                    ref linePartition, 
                                    line, 
                                    this.tol.Value, 
                                    this.line, 
                                    false, 
                                    ref sourceStart, 
                                    ref sourceEnd))
                            {
                                return false;
                            }

                            // The distance is measured back from the segment end: a segment of
                            // length 10 with the interaction at abscissa 9.7 gives 0.3, which is
                            // then compared with sourceEnd.
                            double endAbscissa = this.line.EndSegment.CalculateLength()
                                                 - this.line.EndSegment.AbscissaOf(interaction.Location);
                            if (endAbscissa <= sourceEnd)
                            {
                                continue;
                            }
                        }
                    }

                    // The same two end tests for the argument line, this time against the source's
                    // hull in bufferPartition.
                    if (ReferenceEquals(interaction.SecondSegment, line.StartSegment))
                    {
                        if (this.tol.Value == 0)
                        {
                            if (interaction.Location.Equals(line.Start))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (bufferPartition == null)
                            {
                                // A clone of the cached source buffer; the helper clones it again
                                // for each segment, so it stays free of argument geometry.
                                bufferPartition = this.CreateBufferPartition();
                            }
                            if (!CalculateAndCheckStartEndIntersections(
                                    ref bufferPartition, 
                                    this.line, 
                                    this.tol.Value, 
                                    line, 
                                    true, 
                                    ref argStart, 
                                    ref argEnd))
                            {
                                return false;
                            }

                            if (line.StartSegment.AbscissaOf(interaction.Location) <= argStart)
                            {
                                continue;
                            }
                        }
                    }

                    if (ReferenceEquals(interaction.SecondSegment, line.EndSegment))
                    {
                        if (this.tol.Value == 0)
                        {
                            if (interaction.Location.Equals(line.End))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (bufferPartition == null)
                            {
                                bufferPartition = this.CreateBufferPartition();
                            }
                            if (!CalculateAndCheckStartEndIntersections(
                                    ref bufferPartition, 
                                    this.line, 
                                    this.tol.Value, 
                                    line, 
                                    false, 
                                    ref argStart, 
                                    ref argEnd))
                            {
                                return false;
                            }

                            double endAbscissa = line.EndSegment.CalculateLength() - line.EndSegment.AbscissaOf(interaction.Location);
                            if (endAbscissa <= argEnd)
                            {
                                continue;
                            }
                        }
                    }

                    // None of the four end point tests explained this interaction, so interior
                    // meets interior.
                    return false;
                }

                // No end segment of the source was measured, either because the tolerance is zero
                // or because no interaction touched its end segments. The source must then still
                // reach outside the argument (or its hull); if nothing is left after removing the
                // argument's region, the source is covered and cannot merely touch.
                if (double.IsNaN(sourceStart) && double.IsNaN(sourceEnd))
                {
                    if (linePartition == null)
                    {
                        // This may be the partition the helper already filled with the argument's
                        // hull; it holds only BUFFER, so adding the source under OTHER is safe.
                        linePartition = new PlanePartition<int>(Int32EqualityComparer.Instance);
                        if (this.tol.Value == 0)
                        {
                            linePartition.AddLine(BUFFER, line, true);
                        }
                        else
                        {
                            linePartition.AddPolygon(BUFFER, line.CalculateHull(this.tol.Value));
                        }
                    }

                    linePartition.AddLine(OTHER, this.line, true);
                    Line2D[] tmp = linePartition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                    if (tmp.Length == 0)
                    {
                        return false;
                    }
                }

                // The same coverage test for the argument against the source's buffer, when no
                // argument end segment was measured.
                if (double.IsNaN(argStart) && double.IsNaN(argEnd))
                {
                    if (bufferPartition == null)
                    {
                        bufferPartition = this.CreateBufferPartition();
                    }

                    bufferPartition.AddLine(OTHER, line, true);
                    Line2D[] tmp = bufferPartition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                    if (tmp.Length == 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Measures how much of the line's start or end segment lies inside the hull of
            /// lineToBuffer, starting from that end of the line. It writes the length through the
            /// ref argument, and it writes NegativeInfinity when no such stretch exists. It returns
            /// false only when the hull covers the whole segment from the end being measured.
            /// </summary>
            private static bool CalculateAndCheckStartEndIntersections(
                ref PlanePartition<int> bufferPartition,
                Line2D lineToBuffer,
                double tolerance,
                Line2D line,
                bool atStart,
                ref double startIntersectionLength,
                ref double endIntersectionLength)
            {
                // Each side is measured at most once per Matches call; a value that is no longer
                // NaN was set by an earlier interaction.
                if (atStart ? (!double.IsNaN(startIntersectionLength)) : !double.IsNaN(endIntersectionLength))
                {
                    // nothing to check
                    return true;
                }

                // The hull partition is created on first use and handed back through the ref
                // argument, so later calls reuse it.
                if (bufferPartition == null)
                {
                    bufferPartition = new PlanePartition<int>();
                    bufferPartition.AddPolygon(BUFFER, lineToBuffer.CalculateHull(tolerance), false);
                }

                // The segment goes into a clone so that the shared hull partition stays clean for
                // the other end.
                PlanePartition<int> bufferPartitionWithSegment = bufferPartition.Clone();
                LineSegment2D segment = atStart ? line.StartSegment : line.EndSegment;
                // Only the chosen end segment is intersected, not the whole line.
                bufferPartitionWithSegment.AddLine(OTHER, new Line2D(segment), false);
                Line2D[] intersections =
                    bufferPartitionWithSegment.CalculateIntersectionLines(new[] { BUFFER, OTHER });

                foreach (Line2D intersectionLine in intersections)
                {
                    Line2D intersection = intersectionLine;
                    Vector2D intersectionDir = intersection.VectorAt(0);
                    Vector2D segmentDir = segment.VectorAt(segment.AbscissaOf(intersection.Start));
                    if (intersectionDir.DotProduct(segmentDir) < 0)
                    {
                        // the partition appears to sometimes have intersections going in the wrong direction, but
                        // this seems to happen only at the beginning
                        intersection = intersection.GetReversed();
                    }

                    if (intersection.Start.Equals(segment.Start))
                    {
                        // With a single segment the start and end segments are the same, so both
                        // ends are handled in one call. A piece that runs from the segment's start
                        // to its end means the hull swallows the whole segment.
                        if ((atStart || line.Count == 1) && intersection.End.Equals(segment.End))
                        {
                            return false;
                        }

                        if (atStart || line.Count == 1)
                        {
                            if (intersection.End != segment.End)
                            {
                                // For example, a start segment of length 4 whose first 0.5 lies in
                                // the hull gives startIntersectionLength 0.5.
                                startIntersectionLength = intersection.CalculateLength();
                                continue;
                            }
                        }
                    }

                    if ((!atStart || line.Count == 1) && intersection.End.Equals(segment.End))
                    {
                        if (intersection.Start != segment.Start)
                        {
                            endIntersectionLength = intersection.CalculateLength();
                        }
                    }
                }

                // NegativeInfinity marks a side as measured but uncovered: an abscissa is then
                // never less than or equal to it, and the NaN tests in Matches(Line2D) see a
                // computed value.
                const double lengthUndefined = double.NegativeInfinity;

                if (double.IsNaN(startIntersectionLength))
                {
                    if (atStart || line.Count == 1)
                    {
                        startIntersectionLength = lengthUndefined;
                    }
                }

                if (double.IsNaN(endIntersectionLength))
                {
                    if (!atStart || line.Count == 1)
                    {
                        endIntersectionLength = lengthUndefined;
                    }
                }

                return true;
            }

            /// <inheritdoc />
            public override bool Matches(Polygon2D polygon)
            {
                // Pre-filter: without any interaction there can be no touch.
                if(!this.AnyInteract.Matches(polygon))
                {
                    return false;
                }
                
                // First test: part of the source line must lie outside the polygon, or outside its
                // outer hull when there is a tolerance. If nothing is left, the result is false.
                PlanePartition<int> linePartition = this.CreateLinePartition();
                Polygon2D[] holePolygons;
                Line2D[] diff;
                if (this.tol.Value == 0)
                {
                    linePartition.AddPolygon(OTHER, polygon);
                    holePolygons = null;
                }
                else
                {
                    // The hole polygons returned here are used below as the polygon's interior
                    // shrunk away from its boundary.
                    Polygon2D outerHull = polygon.CalculateHull(this.tol.Value, out holePolygons);
                    linePartition.AddPolygon(OTHER, outerHull);
                }

                diff = linePartition.CalculateDifferenceLines(new int[] { LINE }, new[] { OTHER });
                if (diff.Length == 0)
                {
                    return false;
                }

                // A fresh clone, because the previous one already holds the polygon under OTHER.
                linePartition = this.CreateLinePartition();

                if (this.tol.Value == 0)
                {
                    linePartition.AddPolygon(OTHER, polygon);
                }
                else
                {
                    // With a tolerance, the comparison region is assembled from the hull's hole
                    // polygons: the inner rings of the first entry and the outer rings of the
                    // rest, each added reversed. This is the same interior that
                    // AddInteriorToPartition builds elsewhere in this file.
                    for (int i = 0; i < holePolygons[0].InnerRingCount; ++i)
                    {
                        linePartition.AddLoop(OTHER, holePolygons[0].GetInnerRing(i).GetReversed());
                    }

                    for (int i = 1; i < holePolygons.Length; ++i)
                    {
                        linePartition.AddLoop(OTHER, holePolygons[i].OuterRing.GetReversed(), true, false);
                    }
                }

                // If no part of the line lies in the interior region, the line meets the polygon
                // only at or near its boundary and touches it.
                diff = linePartition.CalculateIntersectionLines(new[] { LINE, OTHER });
                if (diff.Length == 0)
                {
                    return true;
                }

                // With a tolerance the region excludes the boundary band, so any overlap with it
                // is interior contact.
                if (this.tol.Value != 0)
                {
                    return false;
                }

                // With zero tolerance the region was the whole polygon, boundary included. The
                // overlap pieces are rebuilt under LINE (0), and the rings are added as lines so
                // that pieces lying along a ring can be subtracted.
                linePartition = new PlanePartition<int>(Int32EqualityComparer.Instance);
                for (int i = 0; i < diff.Length; ++i)
                {
                    linePartition.AddLine(LINE, diff[i], false);
                }

                linePartition.AddLine(OTHER, polygon.OuterRing, true);
                for (int i = 0; i < polygon.InnerRingCount; ++i)
                {
                    linePartition.AddLine(OTHER, polygon.GetInnerRing(i), true);
                }

                diff = linePartition.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });
                // Touching holds only if every overlap piece lies on the outer ring or an inner
                // ring.
                return diff.Length == 0;
            }

            /// <inheritdoc />
            public override bool Matches(IBoundingBox box)
            {
                // Pre-filter through the any-interact predicate.
                if (!this.AnyInteract.Matches(box))
                {
                    return false;
                }

                // The box boundary buffered by the tolerance; if the line lies entirely within it,
                // nothing is left and the result is false. The buffer may be a closed loop or an
                // open line, and each kind is added differently.
                Line2D buffered = CalculateBoundingBoxBuffer(box, this.tol.Value);
                if (buffered != null)
                {
                    PlanePartition<int> part = this.CreateLinePartition();
                    if (buffered.IsLoop)
                    {
                        part.AddLoop(OTHER, buffered);
                    }
                    else
                    {
                        part.AddLine(OTHER, buffered, false);
                    }

                    Line2D[] diff = part.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });
                    if (diff.Length == 0)
                    {
                        return false;
                    }
                }

                // BB is the tolerance, by which the box is shrunk on each side to get its
                // interior.
                double BB = this.tol.Value;

                // If the box is no wider or taller than twice the tolerance, no interior is left.
                // For example, with tolerance 1 and width 1.5 this returns true. With zero
                // tolerance it catches flat boxes.
                if (box.Width <= BB + BB || box.Height <= BB + BB)
                {
                    return true;
                }

                PlanePartition<int> bufPart = this.CreateLinePartition();
                // For example, box (0,0)-(10,4) with tolerance 1 gives the interior (1,1)-(9,3).
                MutableBoundingBox<object> interiorBox = new MutableBoundingBox<object>(
                    box.MinX + BB, box.MinY + BB, box.MaxX - BB, box.MaxY - BB, null);
                bufPart.AddLoop(OTHER, interiorBox.ToLine2D());
                // With no overlap between the line and the shrunk interior, the line stays on the
                // boundary band and touches.
                Line2D[] inter = bufPart.CalculateIntersectionLines(new[] { LINE, OTHER });
                if (inter.Length == 0)
                {
                    return true;
                }

                // With a tolerance, the shrunk interior excludes the boundary band, so any overlap
                // with it means shared interior.
                if (this.tol.Value != 0)
                {
                    return false;
                }

                PlanePartition<int> boxPart = new PlanePartition<int>(Int32EqualityComparer.Instance);
                // With zero tolerance the overlap may lie along the box edge. When the box
                // produces no outline, the result is true.
                Line2D real = CreateLineFor(box);
                if (real == null)
                {
                    return true;
                }

                for (int i = 0; i < inter.Length; ++i)
                {
                    // Key 0 is the value of LINE, so the difference below subtracts the box
                    // outline from these overlap pieces.
                    boxPart.AddLine(0, inter[i], false);
                }

                boxPart.AddLine(OTHER, real, false);
                inter = boxPart.CalculateDifferenceLines(new[] { LINE }, new[] { OTHER });

                // The line touches only if every overlap piece lies on the box outline.
                return inter.Length == 0;
            }

            #endregion Methods 
        }

        /// <summary>
        ///   A <see cref="Touch" /> predicate where the source geometry is a polygon.
        /// </summary>
        public class Polygon : Touch
        {
            #region Constants (3) 

            /// <summary>
            /// Partition keys: BUFFER for the source hull, INTERIOR for its shrunk interior, RING
            /// for its rings as lines, POLYGON for the exact source area, OTHER for the argument.
            /// </summary>
            private const int BUFFER = 0;
            private const int INTERIOR = 1;
            private const int RING = 2;
            private const int POLYGON = 3;
            private const int OTHER = 4;

            #endregion Constants 

            #region Fields (8) 

            /// <summary>
            /// May be null; Matches(Point2D) tests for it, and the other Matches methods rely on
            /// the any-interact pre-filter first.
            /// </summary>
            private readonly Polygon2D polygon;
            private readonly Tolerance tol;
            /// <summary>
            /// Lazily built caches; the buffer and interior partitions are always filled together
            /// by CreateInteriorAndBufferPartitions.
            /// </summary>
            private AnyInteract.Polygon anyInteract;
            private PlanePartition<int> bufferPartition;
            private PlanePartition<int> interiorPartition;
            private PlanePartition<int> ringsPartition;
            private PlanePartition<int> polygonPartition;

            #endregion Fields 

            #region Constructors (1) 

            /// <summary>
            ///   Creates a new instance of <see cref="Touch.Polygon" /> for the given source polygon and with the specified <see cref="Tolerance" />.
            /// </summary>
            /// <param name="polygon">
            ///   The polygon.
            /// </param>
            /// <param name="tolerance">
            ///   The tolerance.
            /// </param>
            /// <exception cref="System.ArgumentNullException">
            ///   <paramref name="tolerance" /> is <see langword="null" />.
            /// </exception>
            public Polygon(Polygon2D polygon, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                {
                    throw new System.ArgumentNullException("tolerance");
                }

                this.polygon = polygon;
                this.tol = tolerance;
            }

            #endregion Constructors 

            #region Properties (1) 

            private AnyInteract.Polygon AnyInteract
            {
                get
                {
                    AnyInteract.Polygon result = this.anyInteract;
                    if (result == null)
                    {
                        result = new AnyInteract.Polygon(this.polygon, this.tol);
                        this.anyInteract = result;
                    }

                    return result;
                }
            }

            #endregion Properties 

            #region Methods (13) 

            // Private Methods (6) 

            private void CreateInteriorAndBufferPartitions()
            {
                // Fills both caches in one pass. With zero tolerance, the buffer and the interior
                // are both the polygon itself. With a tolerance, the buffer is the outer hull
                // grown by the tolerance, and the interior comes from the hull's hole polygons,
                // which may leave the interior partition empty.
                PlanePartition<int> result;
                if (this.tol.Value == 0)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    result.AddPolygon(BUFFER, this.polygon);
                    this.bufferPartition = result;
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    result.AddPolygon(INTERIOR, this.polygon);
                    this.interiorPartition = result;
                }
                else
                {
                    Polygon2D[] holes;
                    Polygon2D outerHull = this.polygon.CalculateHull(this.tol.Value, out holes);
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    result.AddPolygon(BUFFER, outerHull);
                    this.bufferPartition = result;
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    AddInteriorToPartition(result, INTERIOR, holes);
                    this.interiorPartition = result;
                }
            }

            private PlanePartition<int> CreateBufferPartition()
            {
                PlanePartition<int> result = this.bufferPartition;
                if (result == null)
                {
                    // Filling the buffer also fills the interior cache, so a later
                    // CreateInteriorPartition call reuses it.
                    this.CreateInteriorAndBufferPartitions();
                    result = this.bufferPartition;
                }

                return result.Clone();
            }

            private PlanePartition<int> CreateInteriorPartition()
            {
                PlanePartition<int> result = this.interiorPartition;
                if (result == null)
                {
                    // The shared builder also fills the buffer cache.
                    this.CreateInteriorAndBufferPartitions();
                    result = this.interiorPartition;
                }

                return result.Clone();
            }

            private PlanePartition<int> CreateRingsPartition()
            {
                PlanePartition<int> result = this.ringsPartition;
                if (result == null)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // The outer and inner rings are added as lines so that pieces lying exactly on
                    // the boundary can be subtracted.
                    result.AddLine(RING, this.polygon.OuterRing, true);
                    for (int i = 0; i < this.polygon.InnerRingCount; ++i)
                    {
                        result.AddLine(RING, this.polygon.GetInnerRing(i), true);
                    }

                    this.ringsPartition = result;
                }

                return result.Clone();
            }

            private PlanePartition<int> CreatePolygonPartition()
            {
                PlanePartition<int> result = this.polygonPartition;
                if (result == null)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // The exact source area, kept apart from the hull-based buffer.
                    result.AddPolygon(POLYGON, this.polygon, true);
                    this.polygonPartition = result;
                }

                return result.Clone();
            }

            // Public Methods (7) 

            /// <inheritdoc />
            public override bool Matches(Point2D point)
            {
                if (this.polygon == null || !point.IsRegular)
                {
                    return false;
                }

                // A point touches a polygon only when it lies on a ring within the tolerance.
                return this.polygon.IsPointInBoundaryTolerance(point, this.tol, true);
            }

            /// <inheritdoc />
            public override bool Matches(Line2D line)
            {
                // Pre-filter through the any-interact predicate.
                if(!this.AnyInteract.Matches(line))
                {
                    return false;
                }

                // If nothing of the line lies outside the source's buffer, the line is inside the
                // polygon and does not merely touch.
                PlanePartition<int> buf = this.CreateBufferPartition();
                buf.AddLine(OTHER, line, true);
                Line2D[] diff = buf.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                if (diff.Length == 0)
                {
                    return false;
                }

                PlanePartition<int> interior = this.CreateInteriorPartition();
                // When the tolerance hull leaves no interior region, nothing interior can be met.
                if (interior.IsEmpty)
                {
                    return true;
                }

                interior.AddLine(OTHER, line, true);
                // No overlap with the interior means the line stays on or near the boundary.
                diff = interior.CalculateIntersectionLines(new[] { INTERIOR, OTHER });
                if (diff.Length == 0)
                {
                    return true;
                }

                // With a tolerance the interior excludes the boundary band, so any overlap is
                // interior contact.
                if (this.tol.Value != 0)
                {
                    return false;
                }

                // With zero tolerance the interior is the whole polygon, so overlap pieces may lie
                // on rings. Touching holds if all of them do.
                PlanePartition<int> rings = this.CreateRingsPartition();
                for (int i = 0; i < diff.Length; ++i)
                {
                    rings.AddLine(OTHER, diff[i], false);
                }

                diff = rings.CalculateDifferenceLines(new[] { OTHER }, new[] { RING });
                return diff.Length == 0;
            }

            /// <inheritdoc />
            public override bool Matches(Polygon2D polygon)
            {
                // Pre-filter through the any-interact predicate.
                if(!this.AnyInteract.Matches(polygon))
                {
                    return false;
                }

                PlanePartition<int> interior = this.CreateInteriorPartition();
                Polygon2D outerHull = null;
                Polygon2D[] holes = null;
                // The source has no interior left after shrinking, so the test flips: the source
                // area must stick out of the argument's outer hull. If nothing is left, the source
                // is covered and the result is false.
                if (interior.IsEmpty)
                {
                    interior = this.CreatePolygonPartition();
                    outerHull = polygon.CalculateHull(this.tol.Value, out holes);
                    interior.AddPolygon(OTHER, outerHull, false);
                    Polygon2D[] diff = interior.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                    if (diff.Length == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    // The areas are compared directly; any shared area with the source interior
                    // means the interiors overlap.
                    interior.AddPolygon(OTHER, polygon);
                    Polygon2D[] diff = interior.CalculateIntersectionAreas(new[] { INTERIOR, OTHER });
                    if (diff.Length != 0)
                    {
                        return false;
                    }
                }

                // With a tolerance, the argument's own shrunk interior must also stay clear of the
                // source. Its hole polygons are reused when the hull was already computed above.
                if (this.tol.Value != 0)
                {
                    interior = this.CreatePolygonPartition();
                    if (outerHull == null)
                    {
                        polygon.CalculateHull(this.tol.Value, out holes);
                    }

                    // The source area must not overlap the argument's shrunk interior.
                    if (AddInteriorToPartition(interior, OTHER, holes))
                    {
                        Polygon2D[] diff = interior.CalculateIntersectionAreas(new[] { POLYGON, OTHER });
                        if (diff.Length != 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The argument has no interior left, so it must reach outside the source's
                        // buffer; if it is fully inside, the result is false.
                        interior = this.CreateBufferPartition();
                        interior.AddPolygon(OTHER, polygon, false);
                        Polygon2D[] diff = interior.CalculateDifferenceAreas(new[] { OTHER }, new[] { BUFFER });
                        if (diff.Length == 0)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <inheritdoc />
            public override bool Matches(IBoundingBox box)
            {
                // Without an outline the box cannot be compared, so the result is false before any
                // other test.
                Line2D argBoxLine = CreateLineFor(box);
                if (argBoxLine == null)
                {
                    return false;
                }

                if(!this.AnyInteract.Matches(box))
                {
                    return false;
                }

                PlanePartition<int> interior = this.CreateInteriorPartition();
                if (interior.IsEmpty)
                {
                    // With no source interior left, the source area must reach outside the box
                    // buffered by the tolerance; this is only checked when the buffer forms a
                    // loop.
                    interior = this.CreatePolygonPartition();
                    Line2D bufferedBox = CalculateBoundingBoxBuffer(box, this.tol.Value);
                    if (bufferedBox.IsLoop)
                    {
                        interior.AddLoop(OTHER, bufferedBox, false, false);
                        Polygon2D[] diff = interior.CalculateDifferenceAreas(new[] { POLYGON }, new[] { OTHER });
                        if (diff.Length == 0)
                        {
                            return false;
                        }
                    }
                }
                else if (argBoxLine.IsLoop)
                {
                    // A box with area overlaps the source interior as an area.
                    interior.AddLoop(OTHER, argBoxLine, false, false);
                    Polygon2D[] inter = interior.CalculateIntersectionAreas(new[] { INTERIOR, OTHER });
                    if (inter.Length != 0)
                    {
                        return false;
                    }
                }
                else
                {
                    // A flat box whose outline is not a loop is compared as a line instead.
                    interior.AddLine(OTHER, argBoxLine, false);
                    Line2D[] inter = interior.CalculateIntersectionLines(new[] { INTERIOR, OTHER });
                    if (inter.Length != 0)
                    {
                        return false;
                    }
                }

                if (this.tol.Value != 0)
                {
                    // With a tolerance, the box is shrunk on each side. For example, box
                    // (0,0)-(10,1) with tolerance 0.5 gives MinY equal to MaxY, which counts as no
                    // interior.
                    MutableBoundingBox<object> innerBox = new MutableBoundingBox<object>(
                        box.MinX + this.tol.Value,
                        box.MinY + this.tol.Value,
                        box.MaxX - this.tol.Value,
                        box.MaxY - this.tol.Value,
                        null);
                    if (innerBox.MinX < innerBox.MaxX && innerBox.MinY < innerBox.MaxY)
                    {
                        interior = this.CreatePolygonPartition();
                        interior.AddLoop(OTHER, CreateLineFor(innerBox), false, false);
                        // Any overlap between the shrunk box and the exact source area is interior
                        // contact.
                        Polygon2D[] inter = interior.CalculateIntersectionAreas(new[] { POLYGON, OTHER });
                        if (inter.Length != 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A box too thin for an interior must instead reach outside the source's
                        // buffer, tested as an area or as a line depending on whether its outline
                        // closes.
                        interior = this.CreateBufferPartition();
                        if (argBoxLine.IsLoop)
                        {
                            interior.AddLoop(OTHER, argBoxLine, false, false);
                            Polygon2D[] inter = interior.CalculateDifferenceAreas(new[] { OTHER }, new[] { BUFFER });
                            if (inter.Length == 0)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            interior.AddLine(OTHER, argBoxLine, false);
                            Line2D[] inter = interior.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                            if (inter.Length == 0)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }

            #endregion Methods 
        }

        /// <summary>
        ///   A <see cref="Touch" /> predicate where the source geometry is a bounding box.
        /// </summary>
        public class Box : Touch
        {
            #region Constants (3) 

            /// <summary>
            /// Partition keys: BUFFER for a buffered box, INTERIOR for an interior region, OTHER
            /// for the geometry under test.
            /// </summary>
            private const int BUFFER = 0;
            private const int INTERIOR = 1;
            private const int OTHER = 2;

            #endregion Constants 

            #region Fields (7) 

            private readonly IBoundingBox box;
            private readonly Tolerance tol;
            /// <summary>
            /// Stays false for a null box, and every Matches method returns false when it is false.
            /// </summary>
            private readonly bool isValid;
            /// <summary>
            /// Cached outline; an empty Line2D marks a box for which no outline could be built.
            /// </summary>
            private Line2D lineForBox;
            /// <summary>
            /// Polygon predicate over the box's closed outline, created on first use.
            /// </summary>
            private Touch innerTouch;
            private PlanePartition<int> bufferPartition;

            #endregion Fields 

            #region Constructors (1) 

            /// <summary>
            ///   Creates a new instance of <see cref="Touch.Box" /> for the given source line and with the specified <see cref="Tolerance" />.
            /// </summary>
            /// <param name="box">
            ///   The line.
            /// </param>
            /// <param name="tolerance">
            ///   The tolerance.
            /// </param>
            /// <exception cref="System.ArgumentNullException">
            ///   <paramref name="tolerance" /> is <see langword="null" />.
            /// </exception>
            public Box(IBoundingBox box, [NotNull] Tolerance tolerance)
            {
                if (tolerance == null)
                {
                    throw new System.ArgumentNullException("tolerance");
                }

                this.box = box;
                this.tol = tolerance;
                if (box != null)
                {
                    this.isValid = box.IsValid;
                }
            }

            #endregion Constructors 

            #region Properties (2) 

            private Line2D LineForBox
            {
                get
                {
                    // The empty Line2D stored below stops CreateLineFor from being called again
                    // for a box without an outline.
                    if (this.lineForBox == null)
                    {
                        this.lineForBox = CreateLineFor(this.box);
                        if (this.lineForBox == null)
                        {
                            this.lineForBox = new Line2D();
                        }
                    }

                    // change back to null, if lineForBox was new'ed above
                    return this.lineForBox.Count == 0 ? null : this.lineForBox;
                }
            }

            private Touch InnerTouch
            {
                // Only a box whose outline is a closed loop becomes a polygon; otherwise null is
                // returned and nothing is cached. Matches calls it only after checking for a loop.
                get
                {
                    Touch result = this.innerTouch;
                    if (result == null)
                    {
                        Line2D line = this.LineForBox;
                        if (line == null || !line.IsLoop)
                        {
                            return null;
                        }

                        result = new Polygon(new Polygon2D(line), this.tol);
                        this.innerTouch = result;
                    }

                    return result;
                }
            }

            #endregion Properties 

            #region Methods (8) 

            // Private Methods (1) 

            private PlanePartition<int> CreateBufferPartition()
            {
                PlanePartition<int> result = this.bufferPartition;
                if (result == null)
                {
                    result = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // The box boundary buffered by the tolerance, added as a loop or a line. When
                    // no buffer is produced, the partition stays empty, and Matches(Line2D) checks
                    // for that.
                    Line2D buffer = CalculateBoundingBoxBuffer(this.box, this.tol.Value);
                    if (buffer != null)
                    {
                        if (buffer.IsLoop)
                        {
                            result.AddLoop(BUFFER, buffer);
                        }
                        else
                        {
                            result.AddLine(BUFFER, buffer, false);
                        }
                    }

                    this.bufferPartition = result;
                }

                return result.Clone();
            }

            // Public Methods (5) 

            /// <inheritdoc />
            public override bool Matches(Point2D point)
            {
                if (!this.isValid || !point.IsRegular)
                {
                    return false;
                }

                Line2D line = this.LineForBox;
                if (line == null)
                {
                    // Without an outline the box is its bottom-left corner.
                    return this.box.BottomLeft.Equals(point, this.tol);
                }

                // A box's whole outline is its boundary.
                return line.IsPointInTolerance(point, this.tol);
            }

            /// <inheritdoc />
            public override bool Matches(Line2D line)
            {
                if (!this.isValid || line == null || line.Count == 0)
                {
                    return false;
                }

                Line2D boxLine = this.LineForBox;
                // A box with no outline, or a flat one whose outline is open, is handled here; a
                // box with area goes to InnerTouch.
                if (boxLine == null || !boxLine.IsLoop)
                {
                    if (boxLine == null)
                    {
                        // There must be contact first, with the corner point or with the open
                        // outline, within the tolerance.
                        if (!line.IsPointInTolerance(this.box.BottomLeft, this.tol))
                        {
                            return false;
                        }
                    }
                    else if (!boxLine.IntersectsOrTouches(line, this.tol))
                    {
                        return false;
                    }

                    // The line must also reach outside the buffered box; if it is covered
                    // entirely, the result is false.
                    PlanePartition<int> bufferPartition = this.CreateBufferPartition();
                    if (!bufferPartition.IsEmpty)
                    {
                        bufferPartition.AddLine(OTHER, line, true);
                        Line2D[] diff = bufferPartition.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                        if (diff.Length == 0)
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return this.InnerTouch.Matches(line);
            }

            /// <inheritdoc />
            public override bool Matches(Polygon2D polygon)
            {
                if (!this.isValid || polygon == null)
                {
                    return false;
                }

                Line2D boxLine = this.LineForBox;
                if (boxLine == null)
                {
                    return false;
                }

                if (!boxLine.IsLoop)
                {
                    // Contact test for a flat box: the outline starts inside the polygon or meets
                    // its outer ring or one of its inner rings.
                    bool matched = polygon.IsInPolygon(boxLine.Start)
                                   || boxLine.IntersectsOrTouches(polygon.OuterRing, this.tol);
                    for (int i = 0; !matched && i < polygon.InnerRingCount; ++i)
                    {
                        matched = boxLine.IntersectsOrTouches(polygon.GetInnerRing(i), this.tol);
                    }

                    if (!matched)
                    {
                        return false;
                    }

                    PlanePartition<int> outers = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    Polygon2D hull;
                    if (this.tol.Value == 0)
                    {
                        // With zero tolerance, any overlap of the outline with the polygon area
                        // rejects the touch.
                        hull = polygon;
                        outers.AddPolygon(INTERIOR, polygon);
                        outers.AddLine(OTHER, boxLine, false);
                        Line2D[] polyIntersection = outers.CalculateIntersectionLines(new[] { INTERIOR, OTHER });
                        if (polyIntersection.Length != 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        Polygon2D[] holes;
                        // With a tolerance, only the polygon's shrunk interior counts, and only if
                        // the hull leaves one.
                        hull = polygon.CalculateHull(this.tol.Value, out holes);
                        if (AddInteriorToPartition(outers, INTERIOR, holes))
                        {
                            outers.AddLine(OTHER, boxLine, false);
                            Line2D[] polyIntersection = outers.CalculateIntersectionLines(new[] { INTERIOR, OTHER });
                            if (polyIntersection.Length != 0)
                            {
                                return false;
                            }
                        }
                    }

                    // Finally, part of the outline must lie outside the polygon or its hull.
                    outers = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    outers.AddPolygon(BUFFER, hull, false);
                    outers.AddLine(OTHER, boxLine, false);
                    Line2D[] diff = outers.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                    return diff.Length != 0;
                }

                // A box with area is treated as a polygon.
                return this.InnerTouch.Matches(polygon);
            }

            /// <inheritdoc />
            public override bool Matches(IBoundingBox box)
            {
                if (!this.isValid || box == null || !box.IsValid)
                {
                    return false;
                }

                Line2D boxLine = this.LineForBox;
                if (boxLine == null)
                {
                    return false;
                }

                if (!boxLine.IsLoop)
                {
                    // Quick box-to-box check first; if it fails, the outlines are compared within
                    // the tolerance.
                    if (!this.box.OverlapsOrTouches(box))
                    {
                        Line2D argBoxLine = CreateLineFor(box);
                        if (argBoxLine == null)
                        {
                            return false;
                        }

                        if (!boxLine.IntersectsOrTouches(argBoxLine, this.tol))
                        {
                            return false;
                        }
                    }

                    PlanePartition<int> outers = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // The argument box is shrunk by the tolerance; only if area remains is the
                    // source outline tested against it.
                    MutableBoundingBox<object> innerBox = new MutableBoundingBox<object>(
                        box.MinX + this.tol.Value,
                        box.MinY + this.tol.Value,
                        box.MaxX - this.tol.Value,
                        box.MaxY - this.tol.Value,
                        null);
                    if (innerBox.MinX < innerBox.MaxX && innerBox.MinY < innerBox.MaxY)
                    {
                        outers.AddLoop(INTERIOR, CreateLineFor(innerBox), false, false);
                        outers.AddLine(OTHER, boxLine, false);
                        Line2D[] inter = outers.CalculateIntersectionLines(new[] { INTERIOR, OTHER });
                        if (inter.Length != 0)
                        {
                            return false;
                        }
                    }

                    outers = new PlanePartition<int>(Int32EqualityComparer.Instance);
                    // Part of the source outline must lie outside the argument box buffered by the
                    // tolerance for the boxes to touch.
                    Line2D oBuffer = CalculateBoundingBoxBuffer(box, this.tol.Value);
                    if (oBuffer.IsLoop)
                    {
                        outers.AddLoop(BUFFER, oBuffer, false, false);
                    }
                    else
                    {
                        outers.AddLine(BUFFER, oBuffer, false);
                    }

                    outers.AddLine(OTHER, boxLine, false);
                    Line2D[] diff = outers.CalculateDifferenceLines(new[] { OTHER }, new[] { BUFFER });
                    return diff.Length != 0;
                }

                // A source box with area is handled as a polygon.
                return this.InnerTouch.Matches(box);
            }

            #endregion Methods 
        }

        #endregion Nested Types 
    }
}
