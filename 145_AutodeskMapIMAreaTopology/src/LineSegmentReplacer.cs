using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology
{
    /// <summary>
    /// Used by <see cref="AreaTopologyCreator"/> to 'linearize'
    /// the arcs present in a <see cref="Line2D"/> object.
    /// </summary>
    internal class LineSegmentReplacer
    {
        /// <summary>
        /// The tolerance used to determine whether two parallel <see cref="LineSegment2D"/>
        /// objects intersect or not.
        /// </summary>
        private readonly Tolerance _tolerance;

        /// <summary>
        /// This tolerance every time a method must determine
        /// whether two or more points (or lines) coincide or not,
        /// because the value of the distance ArcWrongSide has no
        /// meaning here.
        /// </summary>
        private readonly Tolerance _baseTolerance;

        /// <summary>
        /// How much a point of an arc will be shifted to avoid shared lines.
        /// </summary>
        private readonly double _shiftAmount;

        /// <summary>
        /// Creates a new LineSegmentReplacer.
        /// </summary>
        /// <param name="tolerance"> The error used to determine whether two lines intersect or not. </param>
        /// <exception cref="ArgumentException"> If the specified error value is negative. </exception>
        internal LineSegmentReplacer(Tolerance tolerance)
        {
            // Only a negative value is rejected; zero is accepted and gives a shift amount of
            // zero.
            if (tolerance.Value < 0)
            {
                throw new ArgumentException();
            }

            // A tolerance value of at least 2.5 times the value of the distance tolerance must be used
            // to shift the arcs to prevent shared lines.
            _shiftAmount = tolerance.Value * 2.5;

            // The caller's tolerance is kept unchanged for the final check in TryReplaceSegments,
            // which refuses a pair that still touches at an unshared point under it.
            _tolerance = tolerance;

            // The tolerance to use every time is the same as specified (to work like any other method receiving a Tolerance),
            // except that it must not be ContextDependent (the arcWrongSide value has no meaning in this case).
            if (_tolerance.ArcWrongSideValue == 0.0)
            {
                _baseTolerance = _tolerance;
            }
            else
            {
                // Only the distance value is carried over, so every coincidence and interaction
                // test made with _baseTolerance ignores the ArcWrongSide distance.
                _baseTolerance = Tolerance.Create(_tolerance.Value);
            }
        }

        /// <summary>
        /// The tolerance used to determine whether two parallel <see cref="LineSegment2D"/>
        /// objects intersect or not.
        /// </summary>
        internal Tolerance Tolerance => _tolerance;

        /// <summary>
        /// Tries to modify the outer and/or inner rings of a <see cref="Polygon2D"/> object
        /// so that all the arcs present on its border have no crossings between them.
        /// </summary>
        /// <param name="poly"> Points to a <see cref="Polygon2D"/> object. </param>
        /// <returns> True if the shifting works as expected; otherwise false. </returns>
        internal bool TryResolveInteractingRings(ref Polygon2D poly)
        {
            // Index 0 always holds the outer ring and index i + 1 holds inner ring i, so the
            // polygon can be rebuilt in the same order later.
            Line2D[] lines = new Line2D[poly.InnerRingCount + 1];
            lines[0] = poly.OuterRing;
            for (int i = 0; i < poly.InnerRingCount; i++)
            {
                lines[i + 1] = poly.GetInnerRing(i);
            }

            // Every unordered pair of rings is visited once; with one outer and two inner rings
            // that is (0,1), (0,2) and (1,2).
            for (int i = 0; i < lines.Length - 1; i++)
            {
                Line2D lineI = lines[i];
                for (int j = i + 1; j < lines.Length; j++)
                {
                    Line2D lineJ = lines[j];
                    // lineI is passed by reference on every inner pass, so changes made against
                    // ring j carry into the comparison with ring j + 1.
                    if (!TryLinearizeArcs(ref lineI, ref lineJ))
                    {
                        // On failure poly is left untouched, because it is only reassigned after
                        // every pair and the final ring check succeed.
                        return false;
                    }

                    // This line changes only if this.TryLinearizeArcs returns true.
                    lines[j] = lineJ;
                }
                // This line changes only if this.TryLinearizeArcs returns true.
                lines[i] = lineI;
            }

            // At this time all the lines have their arcs shifted to prevent crossings.
            Polygon2D toReturn = new Polygon2D(lines[0]);
            // Inner rings are re-added in their original order, so ring indices of the result
            // match those of the input.
            for (int i = 1; i < lines.Length; i++)
            {
                toReturn.AddInnerRing(lines[i]);
            }

            // Now it must be checked whether all the rings are still ok, i.e., they don't
            // cross between them. If they do, replacing the rings by their straight counterparts is
            // only an option when the distance between the crossing lines is small, so
            // this method returns false.
            if (!toReturn.RingInteractionsOkey(_baseTolerance))
            {
                return false;
            }

            // poly is replaced only when the rebuilt rings pass the interaction check; otherwise
            // the caller keeps its original polygon.
            poly = toReturn;

            return true;
        }

        /// <summary>
        /// Tries to find various pairs of <see cref="LineSegment2D"/> objects that are interacting
        /// and to modify them a little bit so that there are not multiple crossings between the lines.
        /// </summary>
        /// <param name="lineOne"> Points to a line which may have arcs that cross another. </param>
        /// <param name="lineTwo"> Points to a line which may have arcs that cross another. </param>
        /// <returns> True if the shifting works as expected; False otherwise. </returns>
        internal bool TryLinearizeArcs(ref Line2D lineOne, ref Line2D lineTwo)
        {
            // Calculating the interactions now the 'value' of the
            // ArcWrongSide distance has no meaning.
            List<LineSegmentInteraction> interactions = lineOne.FindInteractions(lineTwo, _baseTolerance);

            // With no interactions the lines are returned unchanged and no new Line2D objects are
            // built.
            if (interactions.Count == 0)
            {
                return true;
            }

            bool boo;
            Line2D modifiedOne, modifiedTwo, newLineOne = lineOne, newLineTwo = lineTwo;
            LineSegment2D segmentOne, segmentTwo;

            // It can be the case that while solving crossings, some collinear coinciding lines begin to
            // appear, which is bad (intersections are not resolvable). For that reason, when the shifting
            // finishes, interactions are calculated again to see if there are some collinear coinciding
            // arcs that must be shifted as well.
            while (true)
            {
                // The pair and modification sets are rebuilt on every pass, because the segments
                // of newLineOne and newLineTwo change after each rebuild.
                Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<LineSegment2D>> crossingPairs = new Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<LineSegment2D>>();

                // Shifting is done like this: a new Line2D is to be created and the arc shifted belongs to it,
                // like a new Line2D.
                // Later it gets replaced in lines 'newLineOne' and 'newLineTwo' (which are the same as the input
                // when this method starts or (if we are re-running this method) are the two lines from
                // the last time).
                HashMap<LineSegment2D, Line2D> modificationsOne = new HashMap<LineSegment2D, Line2D>();
                HashMap<LineSegment2D, Line2D> modificationsTwo = new HashMap<LineSegment2D, Line2D>();

                boo = false;
                // A failure part-way through this loop returns false and leaves lineOne and
                // lineTwo as they were on entry.
                foreach (LineSegmentInteraction intersection in interactions)
                {
                    segmentOne = intersection.FirstSegment;
                    segmentTwo = intersection.SecondSegment;

                    // Only the pairs of arcs that don't share a point are to be joined.
                    if ((intersection.Location.Equals(segmentOne.Start) ||
                         intersection.Location.Equals(segmentOne.End)) &&
                        (intersection.Location.Equals(segmentTwo.Start) ||
                         intersection.Location.Equals(segmentTwo.End)))
                    {
                        // Interactions that fall on an endpoint of both segments are shared
                        // vertices, not crossings, and are left alone.
                        continue;
                    }

                    UnorderedPair<LineSegment2D> pair = new UnorderedPair<LineSegment2D>(segmentOne, segmentTwo);

                    // A pair already seen, or a segment already replaced in this pass, cannot be
                    // replaced twice against the same original, so it is put off to the next pass
                    // by setting boo.
                    if (!crossingPairs.Put(pair) ||
                        modificationsOne.ContainsKey(segmentOne) ||
                        modificationsTwo.ContainsKey(segmentTwo))
                    {
                        // Some interesting arcs are parallel to other interesting arcs. Backtrack.
                        boo = true;
                        continue;
                    }

                    // A failure here aborts the whole pair of lines rather than skipping one
                    // interaction.
                    if (!TryReplaceSegments(segmentOne, segmentTwo, out modifiedOne, out modifiedTwo))
                    {
                        // It can happen when a coincidence has been found between the borders.
                        return false;
                    }

                    // A replacement is recorded only when it differs from the original segment, so
                    // unchanged segments keep their identity for the lookups in the next pass.
                    if (modifiedOne.Count != 1 || !modifiedOne[0].Equals(segmentOne))
                    {
                        // If the modified line has only one segment and it is the same as the
                        // original one, it has not been modified, so no point on modifying
                        // the rings.
                        modificationsOne.Add(segmentOne, modifiedOne);
                    }
                    if (modifiedTwo.Count != 1 || !modifiedTwo[0].Equals(segmentTwo))
                    {
                        modificationsTwo.Add(segmentTwo, modifiedTwo);
                    }
                }

                // Calculating interactions again.
                List<LineSegment2D> segments = new List<LineSegment2D>();
                // Unmodified segments are copied as they are and modified ones are expanded in
                // place, so the segment order of the line is kept.
                foreach (LineSegment2D original in newLineOne)
                {
                    // If we're re-running this method and one of the segments is not modified now,
                    // its line must be added anyway.
                    if (!modificationsOne.TryGetValue(original, out Line2D line))
                    {
                        segments.Add(original);
                    }
                    else
                    {
                        segments.AddRange(line);
                    }
                }
                // newLineOne is rebuilt even when no segment changed, so the next pass always
                // searches the current geometry.
                newLineOne = new Line2D(segments);

                segments = new List<LineSegment2D>();
                foreach (LineSegment2D original in newLineTwo)
                {
                    if (!modificationsTwo.TryGetValue(original, out Line2D line))
                    {
                        segments.Add(original);
                    }
                    else
                    {
                        segments.AddRange(line);
                    }
                }
                newLineTwo = new Line2D(segments);

                // Only a pass with no deferred pairs ends the loop; the loop has no other limit
                // and repeats for as long as some pair is put off.
                if (!boo)
                {
                    lineOne = newLineOne;
                    lineTwo = newLineTwo;
                    return true;
                }

                // Re-iteration.
                interactions = newLineOne.FindInteractions(newLineTwo, _baseTolerance);
            }
        }

        /// <summary>
        /// Tries to resolve all the interactions present in a <see cref="Line2D"/> object
        /// which belong to a single line (i.e., the arcs forming the line self intersect).
        /// </summary>
        /// <param name="line"> The line object to solve. </param>
        /// <returns> False if something goes wrong; true otherwise. </returns>
        internal bool TryLinearizeArcs(ref Line2D line)
        {
            // Considering only the parallel near arcs. The ArcWrongSide
            // value has no meaning anymore.
            List<LineSegmentInteraction> interactions = line.FindInteractionsWithSelf(_baseTolerance);
            // A line with no self interactions is returned unchanged.
            if (interactions.Count == 0)
            {
                return true;
            }

            bool boo;
            Line2D lastStep = line;
            while(true) {
                Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<LineSegment2D>> crossingPairs = new Autodesk.Map.IM.Collections.Generic.HashSet<UnorderedPair<LineSegment2D>>();
                HashMap<LineSegment2D, Line2D> modifications = new HashMap<LineSegment2D, Line2D>();
                boo = false;
                foreach (LineSegmentInteraction intersection in interactions)
                {
                    // Unlike the two-line version, interactions that sit on shared endpoints are
                    // not skipped here; TryReplaceSegments refuses a pair when its only
                    // interactions lie on shared points.
                    LineSegment2D segmentOne = intersection.FirstSegment, segmentTwo = intersection.SecondSegment;
                    UnorderedPair<LineSegment2D> pair = new UnorderedPair<LineSegment2D>(segmentOne, segmentTwo);
                    // A single map is used because both segments come from the same line, so a
                    // segment replaced as the first of one pair must not be replaced again as the
                    // second of another.
                    if (!crossingPairs.Put(pair) || modifications.ContainsKey(segmentOne) || modifications.ContainsKey(segmentTwo))
                    {
                        // Some interesting arcs are parallel to other interesting arcs. Backtrack.
                        // The second boolean check is to validate a situation like: A_1 X B_1 X A_2 X B_2 X A_3
                        // interacting like: A_1 B_1 A_2, then A_1 B_2 A_2 (wrong).
                        boo = true;
                        continue;
                    }
                    // One refusal from TryReplaceSegments makes the whole self-resolution fail,
                    // and line keeps its input value.
                    if (!TryReplaceSegments(segmentOne, segmentTwo, out Line2D one, out Line2D two))
                    {
                        // It can happen when a coincidence has been found between the borders.
                        return false;
                    }
                    if (one.Count != 1 || !one[0].Equals(segmentOne))
                    {
                        // If the modified line has only one segment and it is the same as the
                        // original one, it has not been modified, so no point on modifying
                        // the rings.
                        modifications.Add(segmentOne, one);
                    }
                    if (two.Count != 1 || !two[0].Equals(segmentTwo))
                    {
                        modifications.Add(segmentTwo, two);
                    }
                }

                // Calculating interactions again.
                List<LineSegment2D> segments = new List<LineSegment2D>();
                // The walk follows lastStep's own order, so each replacement piece stays at the
                // place of the segment it replaces.
                foreach (LineSegment2D original in lastStep)
                {
                    // If we're re-running this method and one of the segments is not modified now,
                    // its line must be added anyway.
                    if (modifications.TryGetValue(original, out Line2D newLine))
                    {
                        segments.AddRange(newLine);
                    }
                    else
                    {
                        segments.Add(original);
                    }
                }
                lastStep = new Line2D(segments);

                // As in the two-line version, the loop has no limit on the number of passes.
                if (!boo)
                {
                    line = lastStep;
                    return true;
                }

                // Re-iteration.
                interactions = lastStep.FindInteractionsWithSelf(_baseTolerance);
            }
        }

        /// <summary>
        /// if one of the segments is an arc and the other one is an arc, the arc will be replaced by
        /// a 'straight' line with the same points as the arc.
        /// </summary>
        /// <param name="segmentOne"> One of the receptacle lines in the replacement. </param>
        /// <param name="segmentTwo"> One of the receptacle lines in the replacement. </param>
        /// <param name="lineOne"> If not null: where the arc will be stored as it would be a <see cref="Line2D"/>. </param>
        /// <param name="lineTwo"> If not null: where the arc will be stored as it would be a <see cref="Line2D"/>. </param>
        /// <returns> True if the replacement was successful; otherwise false. </returns>
        internal bool TryReplaceSegments(LineSegment2D segmentOne, LineSegment2D segmentTwo, out Line2D lineOne, out Line2D lineTwo)
        {
            // At least one of the two segments must be an arc; two straight segments cannot be
            // shifted this way.
            if (segmentOne.SegmentType != SegmentType.ArcSegment && segmentTwo.SegmentType != SegmentType.ArcSegment)
            {
                lineOne = null;
                lineTwo = null;
                return false;
            }

            // Only segments that share at least one endpoint are handled, because the shift is
            // made at the shared end.
            Point2D[] shared = FindSharedPoints(segmentOne, segmentTwo);
            if (shared == null)
            {
                lineOne = null;
                lineTwo = null;
                return false;
            }

            LineSegmentInteraction[] interactions = segmentOne.FindInteractions(segmentTwo, _baseTolerance);
            int selected = -1;
            for (int i = 0; i < interactions.Length; i++)
            {
                // Only interactions of the default Interaction type are considered as crossings.
                if (interactions[i].Type != default(Interaction))
                {
                    continue;
                }
                // The first crossing that is not a shared vertex becomes the point around which
                // the arc is shifted.
                if (!ContainsPoint(shared, interactions[i].Location))
                {
                    selected = i;
                    break;
                }
            }
            if (selected == -1)
            {
                lineOne = null; lineTwo = null;
                return false;
            }

            // The crossing point found with the base tolerance is passed on, not the one found
            // with the original tolerance.
            if (!ReplaceSegments(segmentOne, segmentTwo, interactions[selected].Location, shared, out lineOne, out lineTwo))
            {
                return false;
            }

            // The replaced segments are tested again with the caller's tolerance, ArcWrongSide included,
            // and any crossing away from a shared vertex makes the pair refused.
            List<LineSegmentInteraction> withOriginalTolerance = lineOne.FindInteractions(lineTwo, _tolerance);
            for (int i = 0; i < withOriginalTolerance.Count; i++)
            {
                if (withOriginalTolerance[i].Type == default(Interaction) && !ContainsPoint(shared, withOriginalTolerance[i].Location))
                {
                    lineOne = null; lineTwo = null;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns which <see cref="Point2D"/> objects are shared in two <see cref="LineSegment2D"/> objects.
        /// </summary>
        /// <param name="segmentOne"> One of the line segments. </param>
        /// <param name="segmentTwo"> One of the line segments. </param>
        /// <returns> An array with all the points present in both lines. </returns>
        private static Point2D[] FindSharedPoints(LineSegment2D segmentOne, LineSegment2D segmentTwo)
        {
            // Points are compared with Point2D.Equals and no tolerance, so endpoints that are
            // merely close do not count as shared.
            bool oneStartTheSame = segmentOne.Start.Equals(segmentTwo.Start);
            bool oneStartEndSame = segmentOne.Start.Equals(segmentTwo.End);
            if (oneStartTheSame || oneStartEndSame)
            {
                bool oneEndTheSame = segmentOne.End.Equals(segmentTwo.Start);
                bool oneEndEndSame = segmentOne.End.Equals(segmentTwo.End);
                if (oneEndTheSame || oneEndEndSame)
                {
                    // When both ends of segmentOne match, the result has two points in
                    // segmentOne's order, whatever the orientation of segmentTwo.
                    return new Point2D[] { segmentOne.Start, segmentOne.End };
                }
                else
                {
                    return new Point2D[] { segmentOne.Start };
                }
            }
            else
            {
                bool oneEndTheSame = segmentOne.End.Equals(segmentTwo.Start);
                bool oneEndEndSame = segmentOne.End.Equals(segmentTwo.End);
                if (oneEndTheSame || oneEndEndSame)
                {
                    return new Point2D[] { segmentOne.End };
                }
                // A null result means no shared endpoint; the caller treats it as a refused
                // replacement.
                return null;
            }
        }

        /// <summary>
        /// Checks if a point is in an array of points.
        /// </summary>
        /// <param name="points"> The array containing the points. </param>
        /// <param name="p"> The point to look for. </param>
        /// <returns> True if the point is in the array; otherwise false. </returns>
        private static bool ContainsPoint(Point2D[] points, Point2D p)
        {
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].Equals(p))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Performs the segment replacement.
        /// </summary>
        /// <param name="sOne"> One of the segments to replace. </param>
        /// <param name="sTwo"> One of the segments to replace. </param>
        /// <param name="inters"> The intersection point of the two segments. </param>
        /// <param name="shared"> Vertices shared between both segments. </param>
        /// <param name="lineOne"> Output: replacement of sOne. </param>
        /// <param name="lineTwo"> Output: replacement of sTwo. </param>
        /// <returns> True if the replacement was successful; otherwise false. </returns>
        private bool ReplaceSegments(LineSegment2D sOne, LineSegment2D sTwo, Point2D inters, Point2D[] shared, out Line2D lineOne, out Line2D lineTwo)
        {
            ArcSegment2D arc;
            LineSegment2D other;
            bool areTheseSame;
            if (sOne.SegmentType == SegmentType.ArcSegment)
            {
                if (sTwo.SegmentType == SegmentType.ArcSegment)
                {
                    ArcSegment2D arcOne = (ArcSegment2D)sOne, arcTwo = (ArcSegment2D)sTwo;
                    // With two arcs, the one of smaller or equal radius is shifted and the larger
                    // one is kept; on equal radii sOne is the one shifted.
                    areTheseSame = arcOne.Circle.Radius <= arcTwo.Circle.Radius;
                    if (areTheseSame)
                    {
                        arc = arcOne;
                        other = arcTwo;
                    }
                    else
                    {
                        arc = arcTwo;
                        other = arcOne;
                    }
                }
                else
                {
                    // areTheseSame tells whether the shifted arc came from sOne, so its
                    // replacement goes to lineOne and the unchanged segment goes to lineTwo.
                    areTheseSame = true;
                    arc = (ArcSegment2D)sOne;
                    other = sTwo;
                }
            }
            else
            {
                areTheseSame = false;
                // The cast is valid because TryReplaceSegments only calls this method when at
                // least one segment is an arc.
                arc = (ArcSegment2D)sTwo;
                other = sOne;
            }

            // The idea is to modify the arc by shifting one of its extreme points, either the start point
            // towards the end point of the arc, or the end point towards the start point of the arc.
            // To determine which one is the point to shift, the other curve that comes from the intersection
            // point represents which extreme point is the appropriate one to shift.
            // The same point is calculated with the same method but shifting the other extreme point in the
            // case shifting the wrong point ends up in a situation where the distance from the shifted point
            // to the other arc is not bigger than the tolerance.

            if (shared.Length == 1 ? shared[0].Equals(arc.Start) :
                inters.SquaredDistanceTo(arc.Start) <= inters.SquaredDistanceTo(arc.End))
            {
                if (areTheseSame)
                {
                    // The unchanged segment is wrapped as a one-segment line, so the callers see
                    // it as not modified and record no replacement.
                    lineTwo = new Line2D(new LineSegment2D[] { other });
                    return ReplaceStart(arc, other, inters, out lineOne);
                }
                else
                {
                    lineOne = new Line2D(new LineSegment2D[] { other });
                    return ReplaceStart(arc, other, inters, out lineTwo);
                }
            }
            else
            {
                if (areTheseSame)
                {
                    lineTwo = new Line2D(new LineSegment2D[]{other});
                    return ReplaceEnd(arc, other, inters, out lineOne);
                }
                else
                {
                    lineOne = new Line2D(new LineSegment2D[]{other});
                    return ReplaceEnd(arc, other, inters, out lineTwo);
                }
            }
        }

        /// <summary>
        /// Given a segment whose start is the same as the start of an arc.
        /// The aim is to shift the start point of the arc.
        /// </summary>
        /// <param name="arc"> The arc whose start point will be shifted. </param>
        /// <param name="other"> The other segment, which is an input to obtain the proper point to shift. </param>
        /// <param name="p"> The intersection point of <paramref name="arc"/> and <paramref name="other"/>. </param>
        /// <param name="arcAsLine"> The arc after the modification, stored like a <see cref="Line2D"/>. </param>
        /// <returns> True if the shifting was successful. </returns>
        private bool ReplaceStart(ArcSegment2D arc, LineSegment2D other, Point2D p, out Line2D arcAsLine)
        {
            // The other segment is turned so that its start is the shared point, and VectorAt(0.0)
            // then points away from it.
            if (other.End.Equals(arc.Start))
            {
                // The first one is the 'start' point.
                other = other.GetReversed();
            }

            // The modified arc will have a different radius (either smaller or bigger),
            // according to the fact of whether the arc is either clockwise or counterclockwise.
            double offset = arc.Clockwise ? _shiftAmount : -_shiftAmount;

            Point2D[] toShift;

            // To calculate where the start point of the new arc is, the other segment must be separately
            // offset or shifted by the adequate amount so that it works like a boundary.
            switch (other.SegmentType)
            {
                case SegmentType.StraightSegment:
                    // This is a trick. The same argument that prevents crossings on arcs works here
                    // to calculate the corresponding offset as a line.

                    // An arc C and a segment AB intersect. The point to shift is the nearest extreme point
                    // of the arc to the intersection point P. Consider the vector AB and its orthogonal.
                    // Scale its magnitude to the amount of shifting and add it to A. The resulting point is A'.
                    // The line A'B will intersect C in another point K (close to P by definition), and
                    // that's precisely the shifted extreme point which guarantees no crossings.
                    // (Calculating it faster is the objective).
                    Vector2D v = other.VectorAt(0.0);
                    // w is a copy of v, turned a quarter clockwise and scaled to the offset, so it
                    // is a normal of length |offset| whose side depends on the sign of the offset.
                    Vector2D w = v;
                    w.TurnByQuarterClockwise();
                    w.Length = offset;

                    // The corresponding offset of AB passes through A'.
                    Straight2D shiftedOther = new Straight2D(new Point2D(other.Start, w), v);

                    // Points K1 and K2. One of which is P.
                    toShift = arc.Circle.CalculateIntersectionPoints(shiftedOther);
                    break;
                case SegmentType.ArcSegment:
                    ArcSegment2D otherArc = (ArcSegment2D)other;
                    // A concentric offset circle is used; for example, radius 10 with offset 0.25
                    // on a counterclockwise other arc gives 10.25.
                    double newRadius = otherArc.Circle.Radius + (otherArc.Clockwise ? -offset : offset);
                    // A negative or zero radius would give no valid circle, so the shift fails.
                    if (newRadius <= 0)
                    {
                        arcAsLine = null;
                        return false;
                    }
                    // The other offset is now a circumference, since the segment is an arc.
                    Circle2D circ = new Circle2D(otherArc.Circle.Center, newRadius);
                    toShift = arc.Circle.CalculateIntersectionPoints(circ);
                    break;
                default:
                    throw new NotSupportedException();
            }

            Point2D selected = Point2D.Undefined;
            double minDist = double.PositiveInfinity;
            // Of the two candidate intersections, the one nearer the crossing point p is taken;
            // with no intersection, selected stays undefined.
            for (int i = 0; i < toShift.Length; i++)
            {
                double dist = toShift[i].SquaredDistanceTo(p);
                if (dist < minDist)
                {
                    selected = toShift[i];
                    minDist = dist;
                }
            }
            if (selected.IsUndefined)
            {
                arcAsLine = null;
                return false;
            }

            // AbscissaOf gives the distance along the arc from its start; the new start must fall
            // strictly inside the arc.
            double x1 = arc.AbscissaOf(selected);
            double length = arc.CalculateLength();

            // A point at or past the arc's end would leave no arc to keep after the shift.
            if (x1 >= length)
            {
                arcAsLine = null;
                return false;
            }

            // The midpoint of the remaining stretch is used as the middle point that fixes the
            // curvature of the three-point arc.
            Point2D medium = arc.PointAt((x1 + length) * 0.5);

            LineSegment2D start;
            switch (other.SegmentType)
            {
                case SegmentType.StraightSegment:
                    // The gap from the old start to the shifted point is bridged by a straight
                    // piece when the other segment is straight.
                    start = new StraightSegment2D(arc.Start, selected);
                    break;
                case SegmentType.ArcSegment:
                    ArcSegment2D offsetArc = (ArcSegment2D)other;
                    // When the other segment is an arc, the bridge takes its bulge from the part
                    // of that arc that runs from its start to the point closest to the shifted
                    // point.
                    Point2D closest = offsetArc.CalculateClosestPoint(selected);
                    ArcSegment2D offsetArcToSmall = new ArcSegment2D(offsetArc.Start, closest, offsetArc.Circle, offsetArc.Clockwise);
                    start = new ArcSegment2D(arc.Start, selected, offsetArcToSmall.CalculateBulge());
                    break;
                default:
                    throw new NotSupportedException();
            }
            // The result starts at arc.Start and ends at arc.End, so the line's endpoints and its
            // links to neighbouring segments are unchanged.
            arcAsLine = new Line2D(new LineSegment2D[]
            {
                start, new ArcSegment2D(selected, medium, arc.End)
            });

            return true;
        }

        /// <summary>
        /// Given a segment whose <i>end</i> is the same as the <i>end</i> of an arc.
        /// The aim is to shift the end point of the arc.
        /// </summary>
        /// <param name="arc"> The arc whose end point will be shifted. </param>
        /// <param name="other"> The other segment, which is an input to obtain the proper point to shift. </param>
        /// <param name="p"> The intersection point of <paramref name="arc"/> and <paramref name="other"/>. </param>
        /// <param name="arcAsLine"> The arc after the modification, stored as a <see cref="Line2D"/>. </param>
        /// <returns> True if the shifting was successful. </returns>
        private bool ReplaceEnd(ArcSegment2D arc, LineSegment2D other, Point2D p, out Line2D arcAsLine)
        {
            // Reversing the segments to use the method ReplaceStart on them, since shifting
            // the end point of an arc is equivalent to shifting the start point of its reverse,
            // and its reverse is more general.
            bool boo = ReplaceStart((ArcSegment2D)arc.GetReversed(), other.GetReversed(), p, out arcAsLine);
            if (boo)
            {
                // The reversed result is turned back so that it runs in the original arc's
                // direction and ends at arc.End.
                arcAsLine = arcAsLine.GetReversed();
                return true;
            }
            return false;
        }
    }
}
