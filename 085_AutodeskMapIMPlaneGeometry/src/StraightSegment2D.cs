using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using System.Diagnostics;
using Autodesk.Map.IM.PlaneGeometry.Properties;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// A straight segment in the two-dimensional plane defined by a start and an end point
    /// on a <see cref="Straight2D"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}, End: {End.X}/{End.Y}, Type: {SegmentType}")]
    public sealed class StraightSegment2D : LineSegment2D, IEquatable<StraightSegment2D>
    {
        /// <summary>
        /// The internal constructor takes the straight as given, without checking that the points
        /// lie on it. Segments derived from this one (reversed, moved, split, clipped, joined) pass
        /// the same straight instance on. Straight.Equals between them therefore holds by
        /// reference, and collinear pieces can still be merged despite rounding.
        /// </summary>
        private readonly Point2D _start;
        private readonly Point2D _end;
        private readonly Straight2D _straight;

        /// <summary>
        /// Constructs a straight segment from a start and an end point.
        /// </summary>
        /// <param name="start">the start point of the segment</param>
        /// <param name="end">the end point of the segment</param>
        [DelegationMethod]
        public StraightSegment2D(Point2D start, Point2D end)
        {
            this._start = start;
            this._end = end;
            this._straight = new Straight2D(this._start, this._end);
        }

        /// <summary>
        /// Neither point is validated here, so equal points are allowed. The public constructor
        /// rejects them, because Straight2D throws PointsEqualException.
        /// </summary>
        internal StraightSegment2D(Point2D start, Point2D end, Straight2D straight)
        {
            this._start = start;
            this._end = end;
            this._straight = straight;
        }

        /// <summary>
        /// Gets the straight this segment is on.
        /// </summary>
        public Straight2D Straight
        { get { return (this._straight); } }

        /// <summary>
        /// Calculates the closest points with the other specified <see cref="StraightSegment2D"/>
        /// and returns the other points from that.
        /// </summary>
        /// <param name="other">LineSegment to calculate closest points with</param>
        /// <param name="otherPoint">returned other point of the closest points</param>
        /// <param name="squaredDistance">squared distance between closest points</param>
        /// <returns>the closest point on this segment</returns>
        public Point2D CalculateClosestPoint(StraightSegment2D other, out Point2D otherPoint, out double squaredDistance)
        {
            // Shared endpoints are checked first, so touching segments report a distance of
            // exactly 0 without relying on the rounded intersection.
            if (this._start.Equals(other._start) || this._start.Equals(other._end))
            {
                otherPoint = this._start;
                squaredDistance = 0.0;
                return (this._start);
            }
            else if (this._end.Equals(other._start) || this._end.Equals(other._end))
            {
                otherPoint = this._end;
                squaredDistance = 0.0;
                return (this._end);
            }

            // When the straights do not cross inside both segments, the minimum lies at one of the
            // four endpoints, so each endpoint is measured against the other segment. Strict
            // comparisons keep the earlier candidate on ties.
            Point2D intersection = this._straight.CalculateIntersectionPoint(other._straight);
            if (intersection.IsRegular && this.IsOnSection(intersection) && other.IsOnSection(intersection))
            {
                otherPoint = intersection;
                squaredDistance = 0.0;
                return (intersection);
            }

            otherPoint = other.CalculateClosestPoint(this._start);
            squaredDistance = this._start.SquaredDistanceTo(otherPoint);
            Point2D closest = this._start;

            Point2D p = other.CalculateClosestPoint(this._end);
            double iSquaredDistance = this._end.SquaredDistanceTo(p);
            if (iSquaredDistance < squaredDistance)
            {
                otherPoint = p;
                squaredDistance = iSquaredDistance;
                closest = this._end;
            }

            p = this.CalculateClosestPoint(other._start);
            iSquaredDistance = p.SquaredDistanceTo(other._start);
            if (iSquaredDistance < squaredDistance)
            {
                otherPoint = other._start;
                squaredDistance = iSquaredDistance;
                closest = p;
            }

            p = this.CalculateClosestPoint(other._end);
            iSquaredDistance = p.SquaredDistanceTo(other._end);
            if (iSquaredDistance < squaredDistance)
            {
                otherPoint = other._end;
                squaredDistance = iSquaredDistance;
                return (p);
            }

            return (closest);
        }

        /// <summary>
        /// Returns an array of interactions between this StraightSegment2D and the other one.
        /// </summary>
        /// <param name="other">LineSegment to find interactions with</param>
        /// <param name="tol">the tolerance to check what are touch points</param>
        /// <returns>An array of interactions between segments or NO_INTERACTIONS if there are none</returns>
        public LineSegmentInteraction[] FindInteractions(StraightSegment2D other, Tolerance tol)
        {
            Point2D interactionPoint;
            LineSegmentInteraction interaction = null;

            // Shared endpoints become Intersect interactions. If both ends are shared, the
            // segments are equal or reversed, and the result is fixed: the two end intersections
            // plus two Touch entries at the midpoint.
            if (this._start.Equals(other._end) || this._start.Equals(other._start))
            {
                interaction = new LineSegmentInteraction(Interaction.Intersect, this._start, this, other);
                if (this._end.Equals(other.End) || this._end.Equals(other._start))
                {
                    interactionPoint = this._start.CentralPoint(this._end);
                    return (new [] {
                        interaction,
                        new LineSegmentInteraction(Interaction.Intersect, this._end, this, other),
                        new LineSegmentInteraction(Interaction.Touch, interactionPoint, this, other),
                        new LineSegmentInteraction(Interaction.Touch, interactionPoint, this, other)});
                }
            }
            else if (this._end.Equals(other._start) || this._end.Equals(other._end))
                interaction = new LineSegmentInteraction(Interaction.Intersect, this._end, this, other);
            else
            {
                interactionPoint = this._straight.CalculateIntersectionPoint(other._straight);
                if (this.IsOnSection(interactionPoint) && other.IsOnSection(interactionPoint))
                    interaction = new LineSegmentInteraction(Interaction.Intersect, interactionPoint, this, other);
            }

            // Endpoints equal to the intersection point are skipped below, so the intersection is
            // not reported once more as a touch.
            Point2D intersectionPoint = interaction == null ? Point2D.Undefined : interaction.Location;

            // any touch within the specified tolerance?
            List<LineSegmentInteraction> touches = null;
            // Collinear segments are tested exactly with IsOnSection. Other pairs count an
            // endpoint as a touch when its closest point on the other segment is within tol.
            bool parallel = this._straight.Equals(other._straight);

            if (!intersectionPoint.Equals(this._start))
            {
                if ( parallel ? other.IsOnSection(this._start) :
                    this._start.Equals(other.CalculateClosestPoint(this._start), tol) )
                {
                    // The list is created at the first touch found, with room for every check
                    // still to come plus the intersection appended at the end: 4 touches + 1 = 5
                    // here, then 4, 3 and 2 below.
                    touches = new List<LineSegmentInteraction>(5);
                    touches.Add(new LineSegmentInteraction(Interaction.Touch, this._start, this, other));
                }
            }

            if (!intersectionPoint.Equals(this._end))
            {
                if ( parallel ? other.IsOnSection(this._end) :
                    this._end.Equals(other.CalculateClosestPoint(this._end), tol) )
                {
                    if (touches == null)
                        touches = new List<LineSegmentInteraction>(4);
                    touches.Add(new LineSegmentInteraction(Interaction.Touch, this._end, this, other));
                }
            }

            if (!intersectionPoint.Equals(other._start))
            {
                if ( parallel ? this.IsOnSection(other._start) :
                    other._start.Equals(this.CalculateClosestPoint(other._start), tol) )
                {
                    if (touches == null)
                        touches = new List<LineSegmentInteraction>(3);
                    touches.Add(new LineSegmentInteraction(Interaction.Touch, other._start, this, other));
                }
            }

            if (!intersectionPoint.Equals(other._end))
            {
                if ( parallel ? this.IsOnSection(other._end) :
                    other._end.Equals(this.CalculateClosestPoint(other._end), tol) )
                {
                    if (touches == null)
                        touches = new List<LineSegmentInteraction>(2);
                    touches.Add(new LineSegmentInteraction(Interaction.Touch, other._end, this, other));
                }
            }

            if (touches != null)
            {
                // The intersection is appended after the touches, so it is last whenever both
                // kinds exist.
                if (interaction != null)
                    touches.Add(interaction);
                return (touches.ToArray());
            }
            if (interaction != null)
                return (new[] { interaction });
            else
                return LineSegmentInteraction.NO_INTERACTIONS;
        }

        /// <summary>
        /// Checks, if the specified Point2D is on the section of this straight segment.
        /// </summary>
        /// <param name="p">point to check</param>
        /// <returns>true, if the specified Point2D is on the section of this straight segment</returns>
        internal bool IsOnSection(Point2D p)
        {
            // Only tests that the projection of p falls between start and end, both inclusive; the
            // distance of p from the straight is not checked. Example: the segment (0,0)-(2,0)
            // accepts (1,5).
            if (!p.IsRegular)
                return (false);

            Vector2D direction = new Vector2D(this._start, this._end);
            Vector2D normal = new Vector2D(this._start, p);
            double dotProduct = direction.DotProduct(normal);
            if (dotProduct < 0.0)
                return (false);

            // The same vector is reversed, so the second test measures from the end back towards
            // the start.
            direction.Reverse();
            normal = new Vector2D(this._end, p);
            dotProduct = direction.DotProduct(normal);
            return (dotProduct >= 0.0);
        }

        /// <summary>
        /// Checks if this <see cref="StraightSegment2D"/> equals the other one,
        /// depending on the tolerance. The direction of both checked segments is significant.
        /// </summary>
        public bool Equals(StraightSegment2D otherSegment, Tolerance tol)
        {
            // Start is compared with start and end with end, so a reversed copy is not equal here.
            if (this._start.Equals(otherSegment._start, tol))
                return (this._end.Equals(otherSegment._end, tol));
            else
                return (false);
        }

        /// <summary>
        /// Checks, if this <see cref="StraightSegment2D"/> equals the other one reversed.
        /// </summary>
        public bool ReverseEquals(StraightSegment2D otherSegment)
        {
            if (this._start.Equals(otherSegment._end))
                return (this._end.Equals(otherSegment._start));
            else
                return (false);
        }

        /// <summary>
        /// The result keeps this straight and spans from this start to other end. Callers must pass
        /// a collinear segment that continues this one, as TryMergeSegment arranges.
        /// </summary>
        internal StraightSegment2D GetJoined(StraightSegment2D other)
        {
            // Note, that direction of both segments is not checked, that means
            // direction of result will always be from start of this to end of other segment
            return (new StraightSegment2D(this._start, other._end, this._straight));
        }

        internal bool IsAlwaysWithinToleranceOf(StraightSegment2D straight, Tolerance tol)
        {
            // Only the endpoints are tested. For a straight target, the Euclidean distance along
            // this segment is convex and peaks at an end.
            Point2D pp = straight.CalculateClosestPoint(this._start);
            if (pp.Equals(this._start, tol))
            {
                pp = straight.CalculateClosestPoint(this._end);
                return (pp.Equals(this._end, tol));
            }
            else
                return (false);
        }

        internal bool IsAlwaysWithinToleranceOf(ArcSegment2D arc, Tolerance tol)
        {
            Point2D pp = arc.CalculateClosestPoint(this._start);
            if (pp.Equals(this._start, tol))
            {
                pp = arc.CalculateClosestPoint(this._end);
                if (pp.Equals(this._end, tol))
                {
                    // if the projection onto this straight is between the start and end point
                    // of this segment, it has to be checked as well
                    Point2D sip = this._straight.Projection(pp);
                    // The distance to an arc can peak between the ends, so the point of this
                    // segment facing the arc's closest point to the end is checked too. The
                    // dominant axis is compared, y for steep and x for flat segments, as in
                    // Straight2D.Projection. A projection outside the span needs no further test.
                    if (Math.Abs(this._straight.Slope) >= 1.0)
                    {
                        if (this._start.Y <= this._end.Y)
                        {
                            if (sip.Y <= this._start.Y || sip.Y >= this._end.Y)
                                return (true);
                        }
                        else if (sip.Y <= this._end.Y || sip.Y >= this._start.Y)
                            return (true);
                    }
                    else if (this._start.X <= this._end.X)
                    {
                        if (sip.X <= this._start.X || sip.X >= this._end.X)
                            return (true);
                    }
                    else if (sip.X <= this._end.X || sip.X >= this._start.X)
                        return (true);

                    pp = arc.CalculateClosestPoint(sip);
                    return (pp.Equals(sip, tol));
                }
            }

            return (false);
        }

        #region implementation of LineSegment2D
        /// <summary>
        /// Overridden to return precise length of the segment.
        /// </summary>
        public override double CalculateLength()
        {
            return (this._start.DistanceTo(this._end));
        }

        /// <summary>
        /// Overridden to return Point2D at the precise abscissa.
        /// </summary>
        /// <seealso cref="LineSegment2D.PointAt"/>
        public override Point2D PointAt(double abscissa)
        {
            Vector2D abscissaVector = new Vector2D(this._start, this._end);
            // The abscissa runs from start towards end and is not clamped. Example: (0,0)-(3,4)
            // with abscissa 2.5 gives (1.5, 2).
            abscissaVector.Length = abscissa;
            return (new Point2D(this._start, abscissaVector));
        }

        /// <summary>
        /// Overridden to return Vector2D between its start and end Point2D.
        /// </summary>
        /// <seealso cref="LineSegment2D.VectorAt"/>
        public override Vector2D VectorAt(double abscissa)
        {
            // The tangent is the same everywhere on a straight, so the abscissa is ignored. The
            // full start-to-end vector is returned, not a unit one.
            Vector2D abscissaVector = new Vector2D(this._start, this._end);
            return (abscissaVector);
        }

        /// <summary>
        /// Overriden to return slope related projection in the straight of this line segment.
        /// </summary>
        public override Point2D Projection(Point2D p)
        {
            // Projects onto the infinite straight, so the result can lie beyond either end;
            // CalculateClosestPoint clamps to the segment.
            return (this._straight.Projection(p));
        }

        /// <summary>
        /// Overriden to return the closest point on this straight segment <see cref="StraightSegment2D"/>
        /// depending on the projected point of the projection of the specified Point2D <paramref name="p"/>.
        /// </summary>
        public override Point2D CalculateClosestPoint(Point2D p)
        {
            Point2D pp = this._straight.Projection(p);

            Vector2D direction = new Vector2D(this._start, this._end);
            Vector2D normal = new Vector2D(this._start, pp);
            double dotProduct = direction.DotProduct(normal);
            // Feet at or behind the start snap to the start.
            if (dotProduct <= 0.0)
                return (this._start);

            direction.Reverse();
            normal = new Vector2D(this._end, p);
            dotProduct = direction.DotProduct(normal);
            if (dotProduct <= 0.0)
                return (this._end);

            return (pp);
        }

        /// <summary>
        /// Overriden to return the closest points on this straight segment <see cref="StraightSegment2D"/>
        /// and the other segment.
        /// </summary>
        public override Point2D CalculateClosestPoint(LineSegment2D other, out Point2D otherPoint, out double squaredDistance)
        {
            StraightSegment2D ss = other as StraightSegment2D;
            if (ss != null)
                return (CalculateClosestPoint(ss, out otherPoint, out squaredDistance));
            ArcSegment2D arc = other as ArcSegment2D;
            if (arc != null)
            {
                Point2D closest;
                // The arc returns its own point and reports the point on this segment through the
                // out parameter, so the two are swapped here.
                otherPoint = arc.CalculateClosestPoint(this, out closest, out squaredDistance);
                return (closest);
            }
            throw (new NotImplementedException());
        }

        /// <summary>
        /// Overridden to return exact Abscissa of this straight segment.
        /// </summary>
        /// <seealso cref="LineSegment2D.AbscissaOf"/>
        public override double AbscissaOf(Point2D p)
        {
            // Exact endpoint matches return 0 and the length without rounding.
            if (p.Equals(this._start))
                return (0.0);
            else if (p.Equals(this._end))
                return (this.CalculateLength());
            else
            {
                double slope = this._straight.Slope;
                // Axis-parallel segments are measured directly, since -1 / slope below would be
                // infinite or 0 for them.
                if (double.IsInfinity(slope))
                    return (this._start.Y < this._end.Y ? p.Y - this._start.Y : this._start.Y - p.Y);
                else if (slope == 0.0)
                    return (this._start.X < this._end.X ? p.X - this._start.X : this._start.X - p.X);

                // calculation via the slope avoids problems with floating point precision
                double orthogonalSlope = -1 / slope;
                // x is the foot of p on the straight. It is scaled by √(1 + m²) into length along
                // the straight and signed by the segment's direction, so points before the start
                // give negative values. Example: (0,0)-(3,4) with p = (1.5,2) gives m = 4/3, x =
                // 3.125 / 2.0833 = 1.5, and 1.5 · 5/3 = 2.5.
                double x = (-orthogonalSlope * (p.X - this._start.X) + (p.Y - this._start.Y)) / (slope - orthogonalSlope) + this._start.X;
                if (this._start.X < this._end.X)
                    return ((x - this._start.X) * Math.Sqrt(1.0 + slope * slope));
                else
                    return ((this._start.X - x) * Math.Sqrt(1.0 + slope * slope));
            }
        }

        /// <summary>
        /// Overriden to return a reversed StraightSegment2D from
        /// the end to the start.
        /// </summary>
        /// <returns>this straight segment reversed from its end to its start</returns>
        /// <seealso cref="LineSegment2D.GetReversed"/>
        public override LineSegment2D GetReversed()
        {
            // The straight has no direction of its own, so the reversed segment shares it.
            return (new StraightSegment2D(this._end, this._start, this._straight));
        }

        /// <summary>
        /// Overriden to return a StraightSegment2D with a new start point and
        /// old end point from this straight segment.
        /// </summary>
        /// <param name="p">the new start point of the straight segment to return.</param>
        /// <returns>a new StraightSegment2D with the new start point and old end point from this straight segment</returns>
        /// <seealso cref="LineSegment2D.GetStartMovedTo"/>
        public override LineSegment2D GetStartMovedTo(Point2D p)
        {
            // p is not checked to lie on the straight, and the straight is kept regardless. An
            // unchanged point returns this instance.
            if (!p.Equals(this._start))
                return (new StraightSegment2D(p, this._end, this._straight));
            else
                return (this);
        }

        /// <summary>
        /// Overriden to return a StraightSegment2D with a new end point and
        /// old start point from this straight segment.
        /// </summary>
        /// <param name="p">the new end point of the straight segment to return</param>
        /// <returns>a new StraightSegment2D with the new end point and old start point from this straight segment</returns>
        /// <seealso cref="LineSegment2D.GetEndMovedTo"/>
        public override LineSegment2D GetEndMovedTo(Point2D p)
        {
            if (!p.Equals(this._end))
                return (new StraightSegment2D(this._start, p, this._straight));
            else
                return (this);
        }

        /// <summary>
        /// Overriden to return splitted straight segments from the start
        /// to <paramref name="p"/> and from <paramref name="p"/> to the end.
        /// </summary>
        /// <param name="p">the splitting point</param>
        /// <param name="first">the first split straight segment from the start
        /// to <paramref name="p"/></param>
        /// <param name="second">the second split straight segment from <paramref name="p"/>
        /// to the end</param>
        /// <seealso cref="LineSegment2D.GetSplit"/>
        internal override void GetSplit(Point2D p, out LineSegment2D first, out LineSegment2D second)
        {
            // p is not checked; both halves share this straight.
            first = new StraightSegment2D(this._start, p, this._straight);
            second = new StraightSegment2D(p, this._end, this._straight);
        }

        /// <summary>
        /// Overriden to return the segment offset by a given value.
        /// </summary>
        /// <param name="offset">distance of the offset</param>
        public override LineSegment2D GetOffsetSegment(double offset)
        {
            Vector2D orthogonalDirection = new Vector2D(this._start, this._end);
            // Uses the public constructor, so the shifted segment gets its own straight. Positive
            // and negative offsets shift to opposite sides.
            orthogonalDirection.TurnByQuarterClockwise();
            orthogonalDirection.Length = offset;

            StraightSegment2D shiftedSegment = new StraightSegment2D(new Point2D(this._start, orthogonalDirection), new Point2D(this._end, orthogonalDirection));
            return (shiftedSegment);
        }

        /// <summary>
        /// Overriden to return the polygonal hull around this segment with the
        /// specified distance from this segment.
        /// </summary>
        public override Polygon2D CalculateHull(double distance)
        {
            // The condition is written negated so NaN is rejected along with zero and negative
            // distances.
            if (!(distance > 0.0))
                throw (new ArgumentOutOfRangeException("distance"));
            // Hull points layout:
            // 0 /-----\ 3
            //   | this|
            // 1 \-----/ 2
            LineSegment2D[] hullSegments = new LineSegment2D[4];
            Vector2D orthogonalDirection = new Vector2D(this._start, this._end);
            orthogonalDirection.Length = distance;
            orthogonalDirection.TurnByQuarterClockwise();
            // The four segments chain end to start, p0→p3, p3→p2 around the end, p2→p1, and p1→p0
            // around the start, closing the ring passed to Polygon2D.
            Point2D p0 = new Point2D(this._start, orthogonalDirection),
                p3 = new Point2D(this._end, orthogonalDirection);
            hullSegments[0] = new StraightSegment2D(p0, p3);
            orthogonalDirection.Reverse();
            Point2D p2 = new Point2D(this._end, orthogonalDirection);
            hullSegments[1] = new ArcSegment2D(p3, Point2D.Undefined, p2, new Circle2D(this._end, distance), false);
            Point2D p1 = new Point2D(this._start, orthogonalDirection);
            hullSegments[2] = new StraightSegment2D(p2, p1);
            hullSegments[3] = new ArcSegment2D(p1, Point2D.Undefined, p0, new Circle2D(this._start, distance), false);
            Line2D hull = new Line2D(hullSegments);
            return (new Polygon2D(hull));
        }

        /// <summary>
        /// Overriden to return a Line2D, which is the hull of this straight segment
        /// with the closing segments at start and end split at the segment's own start and end point.
        /// </summary>
        /// <param name="distance">the distance of the hull around this straight segment</param>
        /// <param name="startSegment">returns the closing StraightSegment2D across the start point</param>
        /// <param name="endSegment">returns the closing StraightSegment2D across the end point</param>
        /// <returns>new Line2D which is a hull around this StraightSegment2D</returns>
        protected internal override Line2D CalculateHullWithoutStartEnd(double distance, out StraightSegment2D startSegment, out StraightSegment2D endSegment)
        {
            if (!(distance > 0.0))
                throw (new ArgumentOutOfRangeException("distance"));

            LineSegment2D[] hullSegments = new LineSegment2D[6];
            Vector2D orthogonalDirection = new Vector2D(this._start, this._end);
            orthogonalDirection.Length = distance;
            orthogonalDirection.TurnByQuarterClockwise();
            Point2D b = new Point2D(this._start, orthogonalDirection),
                e = new Point2D(this._end, orthogonalDirection);
            // The six segments chain b→e, e→end, end→p1, p1→p2, p2→start, start→b. Each cap is a
            // straight split at the segment's own end point, so this segment's start and end
            // become vertices of the hull.
            hullSegments[0] = new StraightSegment2D(b, e);
            orthogonalDirection.Reverse();
            Point2D p1 = new Point2D(this._end, orthogonalDirection);
            endSegment = new StraightSegment2D(p1, e);

            // GetEndMovedTo and GetStartMovedTo keep the cap's straight, so both halves lie
            // exactly on it.
            LineSegment2D reversed = endSegment.GetReversed();
            hullSegments[1] = reversed.GetEndMovedTo(this._end);
            hullSegments[2] = reversed.GetStartMovedTo(this._end);

            Point2D p2 = new Point2D(this._start, orthogonalDirection);
            hullSegments[3] = new StraightSegment2D(p1, p2);
            startSegment = new StraightSegment2D(p2, b);
            hullSegments[4] = startSegment.GetEndMovedTo(this._start);
            hullSegments[5] = startSegment.GetStartMovedTo(this._start);

            Line2D hull = new Line2D(hullSegments);
            return (hull);
        }

        /// <summary>
        /// Overridden to return a LineSegment2D with new start and end point
        /// on this LineSegment2D's straight.
        /// </summary>
        /// <param name="start">the new start point of the returned segment</param>
        /// <param name="end">the new end point of the returned segment</param>
        /// <returns>a clipped StraightSegment2D from the specified
        /// Point2Ds on this LineSegment2D's straight</returns>
        public override LineSegment2D GetClippedSegment(Point2D start, Point2D end)
        {
            // The points are not checked to lie on the straight. An unchanged request returns this
            // instance.
            if (start.Equals(this._start) && end.Equals(this._end))
                return (this);
            else
                return (new StraightSegment2D(start, end, this._straight));
        }

        /// <summary>
        /// Overridden to check possible interactions and returning an array with those
        /// with this and the specified LineSegment2D.
        /// </summary>
        /// <param name="otherSegment">the other LineSegment2D to report interactions with</param>
        /// <param name="tol">the tolerance to check what is a Touch point</param>
        /// <returns>an arrays with all interactions found between this and the other</returns>
        /// <seealso cref="LineSegment2D.FindInteractions"/>
        public override LineSegmentInteraction[] FindInteractions(LineSegment2D otherSegment, Tolerance tol)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment != null)
                return (this.FindInteractions(straightSegment, tol));
            ArcSegment2D arcSegment = otherSegment as ArcSegment2D;
            if (arcSegment != null)
            {
                // The arc reports itself as the first segment; swapping restores this segment as
                // first. The interaction objects returned by the arc are changed in place.
                LineSegmentInteraction[] arcInteractions = arcSegment.FindInteractions(this, tol);
                // we need to invert the switched interaction results
                for (int i = 0; i < arcInteractions.Length; i++)
                {
                    LineSegmentInteraction si = arcInteractions[i];
                    LineSegment2D temp = si.FirstSegment;
                    si.FirstSegment = si.SecondSegment;
                    si.SecondSegment = temp;
                }

                return (arcInteractions);
            }
            throw (new NotImplementedException());
        }

        /// <summary>
        /// Overriden to check whether the given point is on the left side of this straight segment.
        /// </summary>
        /// <param name="p">the point to check</param>
        internal override bool IsOnLeftSide(Point2D p)
        {
            // The y-range is half-open, [min, max). A point level with a vertex shared by two
            // segments is therefore counted for only one of them. Horizontal segments never count,
            // which also keeps CalculateX away from slope 0.
            if (this._start.Y <= this._end.Y)
            {
                if (p.Y < this._start.Y || p.Y >= this._end.Y)
                    return (false);
            }
            else if (p.Y < this._end.Y || p.Y >= this._start.Y)
                return (false);

            // Outside the x-range of the segment, the answer is known without computing the
            // crossing x.
            if (this._start.X < this._end.X)
            {
                if (p.X <= this._start.X)
                    return (true);
                else if (p.X > this._end.X)
                    return (false);
            }
            else
            {
                if (p.X <= this._end.X)
                    return (true);
                else if (p.X > this._start.X)
                    return (false);
            }

            double x = this._straight.CalculateX(p.Y);
            // Points exactly on the segment count as left.
            return (p.X <= x);
        }

        internal override PlaneGeometry.BoundingBox<U> CalculateBoundingBox<U>(U boundedObject)
        {
            return (new StraightSegment2D.BoundingBox<U>(this, boundedObject));
        }

        #region members of ICurveSegment
        /// <summary>
        /// Implements LineSegment2D.SegmentType to return the segment type <see cref="SegmentType.StraightSegment"/>.
        /// </summary>
        /// <seealso cref="LineSegment2D.SegmentType"/>
        public override SegmentType SegmentType
        { get { return (SegmentType.StraightSegment); } }

        /// <summary>
        /// Overridden to check equals with given tolerance.
        /// </summary>
        /// <param name="otherSegment">the other segment to check equality with</param>
        /// <param name="tol">the tolerance to check equality</param>
        /// <seealso cref="LineSegment2D.Equals(LineSegment2D, Tolerance)"/>
        public override bool Equals(LineSegment2D otherSegment, Tolerance tol)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment != null)
                return (this.Equals(straightSegment, tol));
            ArcSegment2D arcSegment = otherSegment as ArcSegment2D;
            if (arcSegment != null)
                return (arcSegment.Equals(this, tol));
            throw (new NotImplementedException());
        }

        /// <summary>
        /// Overridden to check reversed equaliy with the other segment.
        /// </summary>
        /// <param name="otherSegment">the other segment to check equals with</param>
        /// <seealso cref="LineSegment2D.ReverseEquals"/>
        public override bool ReverseEquals(LineSegment2D otherSegment)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment == null)
                return (false);

            return (this.ReverseEquals(straightSegment));
        }

        /// <summary>
        /// Checks, if this segment and the other one are equal or this contains the other segment all.
        /// </summary>
        /// <param name="otherSegment">the segment to check, if contained</param>
        internal override bool ContainsOtherLineSegment(LineSegment2D otherSegment)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment == null)
                return (false);

            // Covers an equal segment, a reversed one, or a collinear sub-segment lying within
            // this section.
            if (this.Equals(straightSegment) || this.ReverseEquals(straightSegment))
                return (true);

            if (straightSegment.Straight.Equals(this.Straight) && this.IsOnSection(straightSegment.Start) && this.IsOnSection(straightSegment.End))
                return (true);
            return (false);
        }

        /// <summary>
        /// Overridden to join with the other segment and returning the
        /// joined LineSegment2D.
        /// </summary>
        internal override LineSegment2D GetJoined(LineSegment2D otherSegment)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment == null)
                return (null);
            return (this.GetJoined(straightSegment));
        }

        /// <summary>
        /// Overridden to check, if this segment is always within tolerance of the specified segment.
        /// </summary>
        internal override bool IsAlwaysWithinToleranceOf(LineSegment2D otherSegment, Tolerance tol)
        {
            // Dispatches on SegmentType and casts; a segment whose type does not match its class
            // fails the cast.
            switch (otherSegment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    return (this.IsAlwaysWithinToleranceOf((StraightSegment2D)otherSegment, tol));
                case SegmentType.ArcSegment:
                    return (this.IsAlwaysWithinToleranceOf((ArcSegment2D)otherSegment, tol));
                default:
                    throw (new NotImplementedException());
            }
        }

        /// <summary>
        /// Overriden to merge segments. At this time it is not possible to merge ArcSegments.
        /// </summary>
        internal override bool TryMergeSegment(LineSegment2D otherSegment, out LineSegment2D merged)
        {
            StraightSegment2D straightSegment = otherSegment as StraightSegment2D;
            if (straightSegment == null)
            {
                merged = null;
                return (false);
            }

            // Merging needs the exact same straight and at least one shared endpoint. Overlapping
            // segments without a common end are not merged.
            if (straightSegment.Straight.Equals(this.Straight))
            {
                if ( this.Start.Equals(straightSegment.Start) || this.Start.Equals(straightSegment.End)
                || this.End.Equals(straightSegment.Start) || this.End.Equals(straightSegment.End) )
                {
                    if (this.ContainsOtherLineSegment(straightSegment))
                        merged = this;
                    else if (straightSegment.ContainsOtherLineSegment(this))
                        merged = straightSegment;
                    else
                    {
                        // The pieces are ordered so that first ends where second starts. The
                        // default case is this end at other start; the other cases put other first
                        // or reverse it. The merged segment then runs from first start to second
                        // end on first's straight.
                        LineSegment2D first = this, second = straightSegment;
                        if (this.Start.Equals(straightSegment.End))
                        {
                            first = straightSegment;
                            second = this;
                        }
                        else if (this.Start.Equals(straightSegment.Start))
                        {
                            first = straightSegment.GetReversed();
                            second = this;
                        }
                        else if (this.End.Equals(straightSegment.End))
                        {
                            first = this;
                            second = straightSegment.GetReversed();
                        }

                        merged = first.GetJoined(second);
                    }

                    return (true);
                }
            }

            merged = null;
            return (false);
        }

        /// <summary>
        /// Implementation of ICurveSegment.CheckValidity to
        /// check, if this straight segment is valid. At this time, there are
        /// only zero length tests applying.
        /// </summary>
        /// <returns>true, if this straight segment is valid</returns>
        /// <param name="tol">the tolerance for the specific check within the operation</param>
        public override bool CheckValidity(Tolerance tol)
        {
            // Only zero length within tol is treated as invalid.
            if (this.Start.Equals(this.End, tol))
                return (false);
            return (true);
        }

        /// <summary>
        /// Overridden to return the closing points.
        /// </summary>
        public override Point2D[] Linearize(Tolerance tol)
        {
            // tol is not needed, since the two end points represent a straight exactly.
            return (new[] { this._start, this._end });
        }
        #endregion
        #endregion

        #region public members

        /// <summary>
        /// Gets the start point of the segment.
        /// </summary>
        public override Point2D Start
        { get { return (this._start); } }

        /// <summary>
        /// Gets the end point of the segment.
        /// </summary>
        public override Point2D End
        { get { return (this._end); } }

        /// <summary>
        /// Gets whether start and end point of the segment are equal.
        /// </summary>
        public override bool IsLoop
        {
            // The comparison is exact. Only the internal constructor can produce a loop, as the
            // public one rejects equal points.
            get { return (this._start.Equals(this._end)); }
        }

        /// <summary>
        /// Determines whether the specified Object is equals to the current StraightSegment2D.
        /// </summary>
        /// <param name="obj">The Object to compare with the current StraightSegment2D.</param>
        /// <returns>true if the specified Object is equal to the current StraightSegment2D; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            StraightSegment2D straightSegment = obj as StraightSegment2D;
            return (straightSegment != null && Equals(straightSegment));
        }

        /// <param name="segment">LineSegment2D to compare</param>
        public override bool Equals(LineSegment2D segment)
        {
            // Equality goes through CompareTo, so it is exact, direction-sensitive and requires
            // the same segment type.
            return CompareTo(segment) == 0;
        }

        /// <summary>
        /// Determines whether the specified StraightSegment2D is equal to the current StraightSegment2D.
        /// </summary>
        /// <param name="straight">The StraightSegment2D to compare with the current StraightSegment2D.</param>
        /// <returns>true if the specified StraightSegment2D is equal to the
        /// current StraightSegment2D; otherwise, false.</returns>
        public bool Equals(StraightSegment2D straight)
        {
            return CompareTo(straight) == 0;
        }

        /// <summary>
        /// Returns the hash code for the current StraightSegment2D.
        /// </summary>
        public override int GetHashCode()
        {
            // The end hash is rotated right by 8 bits before combining, so swapping start and end
            // usually changes the hash. The cast binds before the shift.
            uint endHash = (uint)this._end.GetHashCode();
            return this._start.GetHashCode() ^ (int)(endHash >> 8) ^ (int)endHash << 24;
        }

        /// <summary>
        /// Overridden to compare this straight segment to another one.
        /// Returns 0 if the two straight segments are equal, next
        /// the segment types are checked, then start, and then the end point.
        /// </summary>
        public override int CompareTo(LineSegment2D other)
        {
            if (other == null)
                return (1);

            // The cast below relies on equal segment types meaning that other is a
            // StraightSegment2D.
            int rt = this.CompareSegmentTypes(other);
            if (rt == 0)
            {
                StraightSegment2D ss = (StraightSegment2D)other;
                rt = this._start.CompareTo(ss._start);
                if (rt == 0)
                    rt = this._end.CompareTo(ss._end);
            }
            return (rt);
        }
        #endregion

        #region private nested classes
        [Serializable]
        private sealed class BoundingBox<T> : PlaneGeometry.BoundingBox<T>
        {
            private readonly double _minX, _minY, _maxX, _maxY;
            private readonly T _boundedObject;

            public BoundingBox(StraightSegment2D straightSegment, T boundedObject)
            {
                // Each axis is sorted so that min ≤ max. Vertical or horizontal segments give a
                // width or height of 0.
                if (straightSegment._start.X <= straightSegment._end.X)
                {
                    this._minX = straightSegment._start.X;
                    this._maxX = straightSegment._end.X;
                }
                else
                {
                    this._minX = straightSegment._end.X;
                    this._maxX = straightSegment._start.X;
                }

                if (straightSegment._start.Y <= straightSegment._end.Y)
                {
                    this._minY = straightSegment._start.Y;
                    this._maxY = straightSegment._end.Y;
                }
                else
                {
                    this._minY = straightSegment._end.Y;
                    this._maxY = straightSegment._start.Y;
                }

                this._boundedObject = boundedObject;
            }

            public override double MinX
            { get { return (this._minX); } }

            public override double MinY
            { get { return (this._minY); } }

            public override double MaxX
            { get { return (this._maxX); } }

            public override double MaxY
            { get { return (this._maxY); } }

            public override Point2D BottomLeft
            { get { return (new Point2D(this._minX, this._minY)); } }

            public override Point2D Center
            { get { return (new Point2D((this._minX + this._maxX) * 0.5, (this._minY + this._maxY) * 0.5)); } }

            public override Point2D TopRight
            { get { return (new Point2D(this._maxX, this._maxY)); } }

            public override double Width
            { get { return (this._maxX - this._minX); } }

            public override double Height
            { get { return (this._maxY - this._minY); } }

            public override T BoundedObject
            { get { return (this._boundedObject); } }

        }
        #endregion

    }
}
