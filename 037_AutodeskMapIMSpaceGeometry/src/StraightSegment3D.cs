using System;
using Autodesk.Map.IM.PlaneGeometry;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using System.Diagnostics;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Class representing a mathematical straight segment, that is a segment belonging to a straight.
    /// As such, it can intersect other straigth segments at one or more points. Such an interstion
    /// may be either a 'Intersection' or a 'Touch' depending on the tolerance.
    /// This class is intended to be used with the SpaceGeometry module, and is unrelated to the OdGeStraightSegment3d
    /// class.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}, Type: {SegmentType}")]
    public sealed class StraightSegment3D : LineSegment3D, IEquatable<StraightSegment3D>
    {
        /// <summary>
        /// The start point of this straight segment
        /// </summary>
        private readonly Point3D start;

        /// <summary>
        /// The end point of this straight segment.
        /// </summary>
        private readonly Point3D end;

        /// <summary>
        /// This is the infinite straight through start and end. Copies made by split, clip, move,
        /// reverse and join share it.
        /// </summary>
        readonly Straight3D straight;

        /// <summary>
        /// Creates a straight segment from start to end
        /// </summary>
        [DelegationMethod]
        public StraightSegment3D(Point3D start, Point3D end)
        {
            this.start = start;
            this.end = end;
            straight = new Straight3D(start, end);
        }

        /// <summary>
        /// The given straight is taken as is and must pass through start and end; this is not
        /// checked. Derived copies use this constructor to share one straight.
        /// </summary>
        internal StraightSegment3D(Point3D start, Point3D end, Straight3D straight)
        {
            this.start = start;
            this.end = end;
            this.straight = straight;
        }
        
        public Straight3D Straight
        {
            get { return straight; }
        }

        public Point3D CalculateClosestPoint(StraightSegment3D other, out Point3D otherPoint, out double squaredDistance)
        {
            // Exactly shared endpoints short-circuit with zero distance. Start is checked before
            // end, so a segment that is equal or reverse-equal to other reports its start.
            if (start.Equals(other.start) || start.Equals(other.end))
            {
                otherPoint = start;
                squaredDistance = 0;
                return start;
            }

            if (end.Equals(other.start) || end.Equals(other.end))
            {
                otherPoint = end;
                squaredDistance = 0;
                return end;
            }
            
            Vector3D v;
            // v runs from p1 to the closest point on the other straight. So p1 moved by v is
            // otherPoint, and v.LengthSquared is the squared gap.
            Point3D p1 = straight.CalculateClosestPoint(other.straight, out v);
            otherPoint = new Point3D(p1, v);

            // The infinite-line result is accepted only if it falls inside both segments.
            // Otherwise the minimum lies at an endpoint of one segment, so the four
            // endpoint-to-segment distances below are compared instead.
            if (IsOnSection(p1) && other.IsOnSection(otherPoint))
            {
                squaredDistance = v.LengthSquared; 
                return p1;
            }

            // Candidates are tried in order: this start, this end, other start, other end. Strict
            // less-than keeps the earlier candidate on ties.
            otherPoint = other.CalculateClosestPoint(start);
            
            squaredDistance = start.SquaredDistanceTo(otherPoint);
            Point3D p3 = start;
            Point3D p = other.CalculateClosestPoint(end);
            double dist = end.SquaredDistanceTo(p);
            if (dist < squaredDistance)
            {
                otherPoint = p;
                squaredDistance = dist;
                p3 = end;
            }

            p = CalculateClosestPoint(other.start);
            dist = p.SquaredDistanceTo(other.start);
            if(dist<squaredDistance)
            {
                otherPoint = other.start;
                squaredDistance = dist;
                p3 = p;
            }

            p = CalculateClosestPoint(other.end);
            dist = p.SquaredDistanceTo(other.end);
            if (dist < squaredDistance)
            {
                otherPoint = other.end;
                squaredDistance = dist;
                // This is the last candidate, so it returns directly instead of updating p3.
                return p;
            }

            return p3;
        }
        
        /// <summary>
        /// Finds out if that straight segment has interactions with another straight segment.
        /// For this straight segment, it checks if the two segments interact and what this interaction
        /// is. For the start and end points of both segments, the method checks if they are
        /// within the given tolerance of the other straight segment and checks if the point
        /// is on the other segment. If so, it adds a touch interaction.
        /// </summary>
        /// <param name="other"> The other straight segment to check </param>
        /// <param name="tol"> The tolerance to use </param>
        /// <returns> A list of interactions </returns>
        public LineSegment3DInteraction[] FindInteractions(StraightSegment3D other, Tolerance tol)
        {
            Point3D p;
            Point3D p0;
            LineSegment3DInteraction listInteraction = null;
            List<LineSegment3DInteraction> list = null;
            // Collinearity is decided once. Endpoints of collinear segments are tested exactly
            // with IsOnSection; all others are tested by distance within tol.
            bool isOnSameLine = straight.Equals(other.straight);

            //This way to use == is a analogue of OdGeSegment3d::intersectwith()

            // special values
            if (start.Equals(other.end) || start.Equals(other.start))
            {
                listInteraction = new LineSegment3DInteraction(Interaction3D.Intersect, start, this, other);
                // Both ends shared means the segments are equal or reversed, and the result is
                // returned at once. It holds two Intersects at the ends and the midpoint Touch
                // listed twice.
                if (end.Equals(other.End) || end.Equals(other.start))
                {
                    Point3D point = start.CentralPoint(end);
                    return new[]
                               {
                                   listInteraction, new LineSegment3DInteraction(Interaction3D.Intersect, end, this, other),
                                   new LineSegment3DInteraction(Interaction3D.Touch, point, this, other),
                                   new LineSegment3DInteraction(Interaction3D.Touch, point, this, other)
                               };
                }
                // p and p0 are set to the shared point so the endpoint checks below skip the
                // endpoint already reported as Intersect.
                p = start;
                p0 = start;
            }
            else if (end.Equals(other.start) || end.Equals(other.end))
            {
                listInteraction = new LineSegment3DInteraction(Interaction3D.Intersect, end, this, other);
                p = end;
                p0 = end;
            }
            else
            {
                double distance;
                p = CalculateClosestPoint(other, out p0, out distance);

                //This is not an identical routine to OdTrBSegmentImp::intersectWith, as we are dealing with absolute tolerances.
                //This means that we cannot yet say whether geometries are the same, if the tolerance is greater or equals
                //to their lengths, but simply check whether the closes point of the otherwise parallel lines are equal or
                //within tolerance.
                if (distance < tol.ValueSquared && IsOnSection(p) && other.IsOnSection(p0))
                {
                    listInteraction = new LineSegment3DInteraction( distance == 0 ? Interaction3D.Intersect : Interaction3D.Touch , p, this, other);
                }
                else
                {
                    // No crossing was found, so neither p nor p0 may hold a point that would skip
                    // an endpoint in the checks below.
                    p = Point3D.Undefined;
                    p0 = Point3D.Undefined;
                }
            }

            //Extract touch interactions.

            if (!p.Equals(start))
            {
                if ((isOnSameLine ? other.IsOnSection(start) : other.CalculateClosestPoint(start).Equals(start, tol)))
                {
                    // The capacity is the most entries still possible. Here that is up to four
                    // touches plus the crossing, so 5; each later check allows one fewer.
                    if (list == null) list = new List<LineSegment3DInteraction>(5);
                    list.Add(new LineSegment3DInteraction(Interaction3D.Touch, start, this, other));
                }
            }

            if (!p.Equals(end))
            {
                if ((isOnSameLine ? other.IsOnSection(end) : other.CalculateClosestPoint(end).Equals(end, tol)))
                {
                    if (list == null) list = new List<LineSegment3DInteraction>(4);
                    list.Add(new LineSegment3DInteraction(Interaction3D.Touch, end, this, other));
                }
            }

            if (!p0.Equals(other.start))
            {
                if ((isOnSameLine ? IsOnSection(other.start) : CalculateClosestPoint(other.start).Equals(other.start, tol)))
                {
                    if (list == null) list = new List<LineSegment3DInteraction>(3);
                    list.Add(new LineSegment3DInteraction(Interaction3D.Touch, other.start, this, other));
                }
            }

            if (!p0.Equals(other.end))
            {
                if ((isOnSameLine ? IsOnSection(other.end) : CalculateClosestPoint(other.end).Equals(other.end, tol)))
                {
                    if (list == null) list = new List<LineSegment3DInteraction>(2);
                    list.Add(new LineSegment3DInteraction(Interaction3D.Touch, other.end, this, other));
                }
            }

            //Merge intersection interaction with the list of touches
            if (list != null)
            {
                // Touches keep the order start, end, other start, other end. The crossing, if any,
                // is appended last.
                if (listInteraction != null) list.Add(listInteraction);
                return list.ToArray();
            }

            //If list of touches is null, it means there are no touches, only the intersection.
            if (listInteraction != null)
            {
                return new[] { listInteraction };
            }

            // No touch and no crossing was found.
            return LineSegment3DInteraction.NO_INTERACTIONS;
        }

        /// <summary>
        /// Tests only that p lies between the two planes through start and end that are
        /// perpendicular to the segment, endpoints included. Distance from the straight is never
        /// checked, so callers must pass points already on the straight. With start (0,0,0), end
        /// (10,0,0) and p (4,3,0), the dot products are 40 and 60, so the result is true. A
        /// zero-length segment accepts every regular point.
        /// </summary>
        internal bool IsOnSection(Point3D p)
        {
            // Non-regular points are never on the section, so a non-regular result from the
            // straight-to-straight calculation is rejected here.
            if (!p.IsRegular) return false;

            Vector3D v1 = new Vector3D(start, end);
            Vector3D v2 = new Vector3D(start, p);
            double v = v1.DotProduct(v2);
            if (v < 0)
            {
                return false;
            }

            v1.Reverse();
            v2 = new Vector3D(end, p);
            v = v1.DotProduct(v2);
            return v >= 0;
        }

        /// <summary>
        /// Tests the equality for this and a given straight segment for a given tolerance. The check
        /// compares the start points and the end points of both segments.
        /// </summary>
        /// <param name="otherSegment"> </param>
        /// <param name="tol"> The tolerance to check for </param>
        /// <returns> True in case this and the other straight segment are equal in the given tolerance </returns>
        public bool Equals(StraightSegment3D otherSegment, Tolerance tol)
        {
            // Start is compared with start and end with end, so a reversed segment is not equal
            // here. ReverseEquals covers that case.
            if (start.Equals(otherSegment.start, tol))
            { 
                return end.Equals(otherSegment.end, tol);
            }
           return false;
        }

        /// <summary>
        /// Tests, if the given straight segment has the same points as this straight segment, just in reverse
        /// order.
        /// </summary>
        /// <param name="otherSegment"> The straight segment to check </param>
        /// <returns> True, if the straight segments have the same points in reversed order </returns>
        public bool ReverseEquals(StraightSegment3D otherSegment)
        {
            if (start.Equals(otherSegment.end))
            {
                return end.Equals(otherSegment.start);
            }
            return false;
        }

        /// <summary>
        /// The caller must make other start where this ends, on the same straight. Neither
        /// condition is checked, and this segment's straight is reused.
        /// </summary>
        internal StraightSegment3D GetJoined(StraightSegment3D other)
        {
            return new StraightSegment3D(start, other.end, straight);
        }

        /// <summary>
        /// Calculates if that straight segment is always within tolerance to another straight segment. A straight segment
        /// is within tolerance of another, if the other segment's closest point to each point of that straight segment
        /// is less than or equal to tolerance. The check is done with the start and end point of that segment, which
        /// are the extreme values, so no check for each middle point is necessary.
        /// </summary>
        /// <param name="straight"> The other straight segment to calculate the closest points for </param>
        /// <param name="tol"> The tolerance  </param>
        /// <returns> True, if that straight segment is always within tolerance of the other, false if not </returns>
        internal bool IsAlwaysWithinToleranceOf(StraightSegment3D straight, Tolerance tol)
        {
            if (straight.CalculateClosestPoint(start).Equals(start, tol))
            {
                return straight.CalculateClosestPoint(end).Equals(end, tol);
            }
            return false;
        }

        #region LineSegment3D overrides

        public override Point3D CalculateClosestVerticalProjectedPoint(Point3D p)
        {
            // The closest point is found in the XY plane, so Z does not affect which point is
            // chosen.
            StraightSegment2D twoDimensionalCurve = new StraightSegment2D(this.Start.ToPoint2D(), this.End.ToPoint2D());
            Point2D result = ((LineSegment2D)twoDimensionalCurve).CalculateClosestPoint(p.ToPoint2D());
            // The 2D result is lifted back to 3D by solving the straight for its X. When that
            // gives no point, Y is used instead.
            Point3D point = Straight.CalculatePointForX(result.X);
            if (point.IsUndefined)
                point = Straight.CalculatePointForY(result.Y);
            return point;
        }

        /// <summary>
        /// Calculates the length of a straight segment
        /// </summary>
        /// <returns> The distance from start to end point </returns>
        public override double CalculateLength()
        {
            return start.DistanceTo(end);
        }

        /// <summary>
        /// Calculates a point at a certain value from the start of this straight segment.
        /// </summary>
        /// <param name="abscissa"> The distance from this straight segment's start to the point to be calculated. </param>
        /// <returns> The point at the abscissa </returns>
        public override Point3D PointAt(double abscissa)
        {
            // The direction is scaled to the abscissa and added to start. Start (0,0,0), end
            // (3,4,0) and abscissa 2.5 give (1.5,2,0). Values beyond the length are not clamped to
            // end.
            Vector3D v = new Vector3D(start, end);
            v.Length = abscissa;
            return new Point3D(start, v);
        }

        /// <summary>
        /// Calculates a vector that represents this  
        /// </summary>
        /// <param name="abscissa"> The given abscissa (has no influence for a StraightSegment) </param>
        /// <returns> A vector from the start point to the end point </returns>
        public override Vector3D VectorAt(double abscissa)
        {
            // The vector has the segment's full length and does not depend on abscissa.
            Vector3D v = new Vector3D(start, end);
            return v;
        }

        /// <summary>
        /// Calculates the projection of a given point to this straight segment
        /// </summary>
        /// <param name="p"> The point to project on the segment </param>
        /// <returns> The projection of the point on the segment </returns>
        public override Point3D Projection(Point3D p)
        {
            // Projects onto the infinite straight, so the result may lie outside the segment.
            // CalculateClosestPoint gives a clamped point.
            return straight.Projection(p);
        }

        /// <summary>
        /// Calculates the closest point on a segment to the given point
        /// </summary>
        /// <param name="p"> The point used to calculate the closest point of this segment </param>
        /// <returns> The closest point of this segment to the point </returns>
        public override Point3D CalculateClosestPoint(Point3D p)
        {
            // Clamped results are start or end themselves, so an exact Equals against an endpoint
            // succeeds.
            Point3D proj = straight.Projection(p);
            Vector3D v1 = new Vector3D(start, end);
            Vector3D v2 = new Vector3D(start, proj);
            double dotProduct = v1.DotProduct(v2);
            // A projection at or before start (dot product <= 0) clamps to start.
            if(dotProduct <= 0)
            {
                return start;
            }
            v1.Reverse();
            v2 = new Vector3D(end, p);
            dotProduct = v1.DotProduct(v2);
            // The dot product is measured from end towards p. A value <= 0 means p lies at or
            // beyond end.
            if( dotProduct <= 0)
            {
                return end;
            }
            return proj;
        }

        /// <summary>
        /// Calculates the closest point and the closest point for the other segment based on this segment. Please
        /// note that this usually is not equal to calculating the closest point of the given other segment and then
        /// its closest point on that segment.
        /// </summary>
        public override Point3D CalculateClosestPoint(LineSegment3D other, out Point3D otherPoint, out double squaredDistance)
        {
            StraightSegment3D otherAsStraight = other as StraightSegment3D;
            if (otherAsStraight != null)
            {
                return CalculateClosestPoint(otherAsStraight, out otherPoint, out squaredDistance);
            }
            // Only straight segments are supported; other segment types throw.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calculates the 2D abscissa of a point on the straight segment. As the segment in 3D is straight
        /// and the given point must be on the straight, the abscissa is the linear distance from
        /// start to the projection of that point.
        /// </summary>
        /// <param name="p"> The point to calculate the abscissa for </param>
        /// <returns> The distance from start to the given point </returns>
        public override double AbscissaOf(Point3D p)
        {
            // Subtracting the parameter of start makes the result zero at start. The sign follows
            // the segment's direction, which may oppose the shared straight's direction.
            double t = straight.CalculateTFor(p) - straight.CalculateTFor(start);
            return straight.CalculateTFor(end) < straight.CalculateTFor(start) ? -t : t;
        }

        /// <summary>
        /// Returns a reversed copy of the straight segment, having the start point of this
        /// created as its end point and vice versa. This does not affect the original straight segment.
        /// </summary>
        /// <returns> A reversed copy of the straight segment. </returns>
        public override LineSegment3D GetReversed()
        {
            // The existing straight is shared rather than built from end to start, so the segment
            // and its reverse hold the same Straight object.
            return new StraightSegment3D(end, start, straight);
        }

        /// <summary>
        /// Returns a copy of that instance of StraightSegment with the start point changed to match
        /// the given new start point. That instance is unchanged.
        /// </summary>
        /// <param name="p"> The new start point of the segment </param>
        /// <returns> A copy of that instance of StraightSegment with a changed start point </returns>
        public override LineSegment3D GetStartMovedTo(Point3D p)
        {
            // Returns this when p equals start exactly. Otherwise p is assumed to lie on the
            // current straight, which is reused unchanged.
            return p.Equals(start) ? this : new StraightSegment3D(p, end, straight);
        }

        /// <summary>
        /// Returns a copy of that instance of StraightSegment with the end point changed to match
        /// the given new end point. That instance is unchanged.
        /// </summary>
        /// <param name="p"> The new end point of the segment </param>
        /// <returns> A copy of that instance of StraightSegment with a changed end point </returns>
        public override LineSegment3D GetEndMovedTo(Point3D p)
        {
            // Returns this when p equals end exactly. Otherwise p is assumed to lie on the current
            // straight, which is reused unchanged.
            return p.Equals(end) ? this : new StraightSegment3D(start, p, straight);
        }

        /// <summary>
        /// Splits the straight segment at a given splitting point to two new straight segment: One from the start
        /// up to and including the splitting point, and one from the splitting point up to the end of the segment.
        /// The new splitting point is created from the given point using the tolerance given in the class, thus
        /// guaranteeing that new segment may share that point and are connectible.
        /// </summary>
        /// <param name="p"> The point to split the straight segment at. </param>
        /// <param name="first"> The new first straight segment from start up to and including the splitting point </param>
        /// <param name="second"> The new second straight segment from the splitting point to the end point </param>
        protected internal override void GetSplit(Point3D p, out LineSegment3D first, out LineSegment3D second)
        {
            // A non-regular split point yields two nulls instead of segments. A regular p is not
            // checked against the segment's range or straight.
            if (!p.IsRegular)
            {
                first = null;
                second = null;
                return;
            }
            first = new StraightSegment3D(start, p, straight);
            second = new StraightSegment3D(p, end, straight);
        }

        /// <summary>
        /// Creates a sub line with a given start and end point. That function does not use
        /// the tolerance like the GetSplit function.
        /// </summary>
        /// <param name="start"> The start to use for the new segment </param>
        /// <param name="end"> The end to use for the new segment </param>
        /// <returns></returns>
        public override LineSegment3D GetClippedSegment(Point3D start, Point3D end)
        {
            // Returns this only when both points match exactly. The new points are assumed to lie
            // on this straight.
            return (start.Equals(this.start) && end.Equals(this.end)) ? this : new StraightSegment3D(start, end, straight);
        }

        /// <summary>
        /// Gets the interactions with another straight segment as specified in the LineSegment class. If the two segments
        /// are not straight segments, the method only calculates the interaction between the two straights that the
        /// two segments belong to. If the method is interested in exact segment-to-segment interactions, it must pass
        /// two StraightSegments to this method, or call the other overload of this method.
        /// </summary>
        /// <param name="otherSegment"> The other segment to check interactions with </param>
        /// <param name="tol"> The tolerance to use when calculating interactions </param>
        /// <returns> A list of interactions of this segment with the given other segment sorted by the order of this segment.
        /// If there are no interactions, an empty list of interactions is returned. </returns>
        public override LineSegment3DInteraction[] FindInteractions(LineSegment3D otherSegment, Tolerance tol)
        {
            StraightSegment3D straightSegment = otherSegment as StraightSegment3D;
            if (straightSegment != null)
            {
                return FindInteractions(straightSegment, tol);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calculates a generic bounding box for that straight segment.
        /// </summary>
        /// <typeparam name="T"> The generic type that the bounding box has a reference to </typeparam>
        /// <param name="boundedObject"> The object to bound </param>
        /// <returns> A bounding box around that straight segment </returns>
        protected internal override BoundingBox3D<T> CalculateBoundingBox<T>(T boundedObject)
        {
            return new BoundingBox<T>(this, boundedObject);
        }

        [Serializable]
        private sealed class BoundingBox<T> : BoundingBox3D<T>
        {
            private readonly double minX;
            private readonly double minY;
            private readonly double minZ;
            private readonly double maxX;
            private readonly double maxY;
            private readonly double maxZ;
            private readonly T boundedObject;

            public BoundingBox(StraightSegment3D straightSegment, T boundedObject)
            {
                // Each axis is ordered independently. Start (5,1,0) and end (2,4,0) give min
                // (2,1,0) and max (5,4,0).
                if (straightSegment.start.X <= straightSegment.end.X)
                {
                    minX = straightSegment.start.X;
                    maxX = straightSegment.end.X;
                }
                else
                {
                    minX = straightSegment.end.X;
                    maxX = straightSegment.start.X;
                }

                if (straightSegment.start.Y <= straightSegment.end.Y)
                {
                    minY = straightSegment.start.Y;
                    maxY = straightSegment.end.Y;
                }
                else
                {
                    minY = straightSegment.end.Y;
                    maxY = straightSegment.start.Y;
                }

                if (straightSegment.start.Z <= straightSegment.end.Z)
                {
                    minZ = straightSegment.start.Z;
                    maxZ = straightSegment.end.Z;
                }
                else
                {
                    minZ = straightSegment.end.Z;
                    maxZ = straightSegment.start.Z;
                }
                
                this.boundedObject = boundedObject;
            }

            public override double MinX
            {
                get { return minX; }
            }
            public override double MinY
            {
                get { return minY; }
            }
            public override double MinZ
            {
                get { return minZ; }
            }
            public override double MaxX
            {
                get { return maxX; }
            }
            public override double MaxY
            {
                get { return maxY; }
            }
            public override double MaxZ
            {
                get { return maxZ; }
            }
            public override Point3D MinPoint
            {
                get { return new Point3D( minX, minY, minZ); }
            }
            public override Point3D Center
            {
                // The box corners take their per-axis values from the endpoints, so this per-axis
                // midpoint is also the segment midpoint.
                get { return new Point3D( (minX + maxX)*0.5, (minY + maxY)*0.5, (minZ + maxZ)*0.5 ); }
            }
            public override Point3D MaxPoint
            {
                get { return new Point3D( maxX, maxY, maxZ); }
            }

            public override double Width
            {
                get { return maxX - minX; }
            }
            public override double Depth
            {
                get { return maxY - minY; }
            }
            public override double Height
            {
                get { return maxZ - minZ; }
            }
            public override T BoundedObject
            {
                get { return boundedObject; }
            }
        }

        
        /// <summary>
        /// Returns the type of that segment implementation, which is a StraightSegment in this case
        /// </summary>
        public override SegmentType SegmentType
        {
            get { return SegmentType.StraightSegment; }
        }

        /// <summary>
        /// Tests the equality for this and a given segment for a given tolerance. If the segment is a 
        /// StraightSegment3D, the test is equal to the Equals( StraightSegment3D, Tolerance ) overload.
        /// </summary>
        /// <param name="otherSegment"> The segment to check for </param>
        /// <param name="tol"> the tolerance to use for the check </param>
        /// <returns> True, if the two segments are the same within the given tolerance </returns>
        public override bool Equals(LineSegment3D otherSegment, Tolerance tol)
        {
            StraightSegment3D straightSegment = otherSegment as StraightSegment3D;
            if (straightSegment != null)
            {
                return Equals(straightSegment, tol);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks if the given segment is of type StraightSegment3D and has the same points as this straight
        /// segment, just in reverse order. If not, this method shall return false.
        /// </summary>
        /// <param name="otherSegment"> The segment to check for </param>
        /// <returns> True, if the segment given is a StraightSegment3D and the given segment has the points in
        /// reversed order. </returns>
        public override bool ReverseEquals(LineSegment3D otherSegment)
        {
            var straightSegment = otherSegment as StraightSegment3D;
            return straightSegment != null && ReverseEquals(straightSegment);
        }

        /// <summary>
        /// Returns, if another line segment is contained inside of that straight segment. Contained
        /// here means, that the other line segment can be spanned between the end points of this one,
        /// thus its start and end are both regular points. Equals and ReverseEquals are also contained
        /// in this function.
        /// </summary>
        /// <param name="otherSegment"> The other segment to test for containment </param>
        /// <returns> True, if the otherSegment is StraightSegment3D and lies on this straight segment,
        /// or is Equal to this one. False else. </returns>
        protected internal override bool ContainsOtherLineSegment(LineSegment3D otherSegment)
        {
            var straightSegment = otherSegment as StraightSegment3D;
            if (straightSegment == null) return false;

            // Exact matches in either direction count as contained.
            if (Equals(straightSegment) || ReverseEquals(straightSegment)) return true;

            // The Straight check is required because IsOnSection ignores distance from the line.
            if (straightSegment.Straight.Equals(Straight) && IsOnSection(straightSegment.Start) &&
                IsOnSection(straightSegment.End))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new segment that, projected to all dimensions, represents this segment and the
        /// otherSegment as if they were connected. The otherSegment is assumed to share one end point
        /// with this segment. If the methods' input segment does not share one end point or another 
        /// candition is not fulfilled, this method may return null or false.
        /// </summary>
        /// <param name="otherSegment"> The new segment that combines this one and the otherSegment </param>
        /// <returns></returns>
        protected internal override LineSegment3D GetJoined(LineSegment3D otherSegment)
        {
           var straightSegment = otherSegment as StraightSegment3D;
           return straightSegment == null ? null : GetJoined(straightSegment);
        }

        /// <summary>
        /// Tests, if another line segment is always within tolerance of this straight segment.
        /// Note that the method does not take the tolerance used in the segment, but the given
        /// tolerance in the method.
        /// </summary>
        /// <param name="otherSegment"> The other segment to check </param>
        /// <param name="tol"> The tolerance to use </param>
        /// <returns> True, if that straight segment is always within tolerance of the other, false if not </returns>
        protected internal override bool IsAlwaysWithinToleranceOf(LineSegment3D otherSegment, Tolerance tol)
        {
            if (otherSegment == null)
            {
                throw new ArgumentNullException("otherSegment");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }
            switch (otherSegment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    return IsAlwaysWithinToleranceOf((StraightSegment3D)otherSegment, tol);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns if this segment can be merged together with the given other segment.
        /// In case the segments can be merged, merged shall contain the merged segment, otherwise
        /// it shall be null.
        /// </summary>
        /// <param name="otherSegment"> The segment to attempt merging this line segment with </param>
        /// <param name="merged"> The merged segment, if it is possible to merge the segments, or else null </param>
        /// <returns> True, in case the segments where merged. If so, then merged is the merged segment. If false,
        /// the segmetns can't be merged and merged is null. </returns>
        protected internal override bool TryMergeSegment(LineSegment3D otherSegment, out LineSegment3D merged)
        {
            var straightSegment = otherSegment as StraightSegment3D;
            if (straightSegment == null)
            {
                merged = null;
                return false;
            }
            // Merging needs the same straight and at least one exactly shared endpoint. Otherwise
            // merged is null and false is returned.
            if (straightSegment.Straight.Equals(this.Straight))
            {
                if (Start.Equals(straightSegment.Start) || Start.Equals(straightSegment.End) ||
                    End.Equals(straightSegment.Start) || End.Equals(straightSegment.End))
                {
                    // If one segment already covers the other, the covering one is returned
                    // unchanged.
                    if (ContainsOtherLineSegment(straightSegment))
                    {
                        merged = this;
                    }
                    else if (straightSegment.ContainsOtherLineSegment(this))
                    {
                        merged = straightSegment;
                    }
                    else
                    {
                        LineSegment3D first = this;
                        LineSegment3D second = straightSegment;

                        // The pair is oriented so that first ends where second starts; GetJoined
                        // then spans from first's start to second's end. For this 0→10 and other
                        // 0→-5 as positions along the straight, the reversed other -5→0 comes
                        // first and the merge is -5→10.
                        if (Start.Equals(straightSegment.End))
                        {
                            first = straightSegment;
                            second = this;
                        }
                        else if (Start.Equals(straightSegment.Start))
                        {
                            first = straightSegment.GetReversed();
                            second = this;
                        }
                        else if (End.Equals(straightSegment.End))
                        {
                            first = this;
                            second = straightSegment.GetReversed();
                        }
                        merged = first.GetJoined(second);
                    }
                    return true;
                }
            }
            merged = null;
            return false;
        }

        public override bool CheckValidity(Tolerance tol)
        {
            // A segment whose ends lie within tolerance of each other counts as degenerate and
            // invalid.
            return !this.Start.Equals(this.End, tol);
        }
        #endregion

        /// <summary>
        /// Linearizes a line segment, which for this type means to return an array with the start and the end point
        /// of this instance of StraightSegment.
        /// </summary>
        public override Point3D[] Linearize(Tolerance tol)
        {
            // No tolerance is needed, because the two endpoints already describe the segment
            // exactly.
            return new Point3D[] { start, end };
        }

        #region Properties

        /// <summary>
        /// Start point of this segment, which must be <seealso cref="Point3D.IsRegular"/>.
        /// </summary>
        public override Point3D Start
        {
            get { return start; }
        }

        /// <summary>
        /// End point of this segment, which must be <seealso cref="Point3D.IsRegular"/>.
        /// </summary>
        public override Point3D End
        {
            get { return end; }
        }

        public override bool IsLoop
        {
            // The comparison is exact, without tolerance, while CheckValidity uses a tolerance.
            get { return this.start.Equals(this.end); }
        }
        #endregion

        #region Comparison
        /// <summary>
        /// Equality is exact and direction-sensitive through CompareTo, consistent with
        /// GetHashCode.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var otherSeg = obj as StraightSegment3D;
            return otherSeg != null && Equals(otherSeg);
        }

        /// <summary>
        /// Checks if the segment has the same start and end points as this segment
        /// </summary>
        /// <param name="segment"> The segment to check </param>
        /// <returns> True, if that segment has the same start and end as this segment, false if not </returns>
        public override bool Equals(LineSegment3D segment)
        {
            return CompareTo(segment) == 0;
        }

        /// <summary>
        /// Checks if the segment has the same start and end points as this segment
        /// </summary>
        /// <param name="straight"> The segment to check </param>
        /// <returns> True, if that segment has the same start and end as this segment, false if not </returns>
        public bool Equals(StraightSegment3D straight)
        {
            return CompareTo(straight) == 0;
        }

        public override int GetHashCode()
        {
            // Rotating the end hash right by 8 bits makes swapped start and end hash differently.
            // This matches Equals, which treats a reversed segment as different. An end hash of
            // 0x000000FF becomes 0xFF000000. The uint cast keeps the right shift from copying the
            // sign bit.
            uint endValue = (uint)end.GetHashCode();
            return start.GetHashCode() ^ (int)(endValue >> 8) ^ (int)(endValue << 24);
        }

        public override int CompareTo(LineSegment3D other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = CompareSegmentTypes(other);
            if (result == 0)
            {
                // The cast relies on a zero type comparison meaning other is a StraightSegment3D.
                // Ordering compares start first, then end.
                var otherStraight = (StraightSegment3D)other;
                result = start.CompareTo(otherStraight.start);
                if (result == 0)
                {
                    result = end.CompareTo(otherStraight.end);
                }
            }
            return result;
        }
        #endregion
    }
}
