/*
 * Decides whether two geometries touch within a tolerance, for each pairing of point, line string
 * and polygon, by converting them to Point3D, Line3D and Polygon3D and testing their boundaries. A
 * point touches a line only at one of its ends, and a polygon only on one of its rings; two lines
 * touch when an end of either lies on the other. The line and polygon cases pass each straight
 * segment to CheckSegmentTouchPolygon, which asks CheckSegmentTouchRing about every ring and
 * reports through ref flags whether the segment reaches inside or outside. Such a case counts as a
 * touch only when some segment meets the boundary, some reaches outside and none reaches inside.
 * Segments that are not StraightSegment3D are skipped throughout.
 */
namespace Autodesk.Map.IM.SpatialQueryService
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.PlaneGeometry;
    using Autodesk.Map.IM.SpaceGeometry;
    using LineString = Autodesk.Map.IM.Graphic.LineString;
    using Point = Autodesk.Map.IM.Graphic.Point;
    using Polygon = Autodesk.Map.IM.Graphic.Polygon;

    /// <summary>
    /// TouchChecker class
    /// </summary>
    internal class TouchChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Returns true when the point lies within tol of any straight segment of the outer ring or
        /// an inner ring. A point inside the area or in a hole, away from every ring, gives false.
        /// </summary>
        private bool IsPointPolygonTouch(Point3D pt3D, Polygon3D poly3D, Tolerance tol)
        {
            if (poly3D == null)
            {
                throw new ArgumentNullException("polygon is null");
            }

            BoundingBox3D<Polygon3D> box = poly3D.CalculateBoundingBox();
            // The quick reject fires only when the point is below the box on all three axes at
            // once, or above it on all three. For example, a point with X beyond MaxX but Y inside
            // the box still goes on to the segment scan.
            if ((pt3D.X < box.MinX && pt3D.Y < box.MinY && pt3D.Z < box.MinZ)
                || (pt3D.X > box.MaxX && pt3D.Y > box.MaxY && pt3D.Z > box.MaxZ))
            {
                return false;
            }

            Line3D outerRing = poly3D.OuterRing;
            for (int i = 0; i < outerRing.Count; i++)
            {
                StraightSegment3D seg = outerRing[i] as StraightSegment3D;
                if (seg != null)
                {
                    // The segment's closest point equals the point, within tol, exactly when the
                    // point lies on that segment.
                    if (seg.CalculateClosestPoint(pt3D).Equals(pt3D, tol))
                    {
                        return true;
                    }
                }
            }

            // Inner rings count too, so a point on a hole's edge touches the polygon.
            for (int i = 0; i < poly3D.InnerRingCount; i++)
            {
                Line3D innerRing = poly3D.GetInnerRing(i);
                for (int j = 0; j < innerRing.Count; j++)
                {
                    StraightSegment3D seg = innerRing[j] as StraightSegment3D;
                    if (seg != null)
                    {
                        if (seg.CalculateClosestPoint(pt3D).Equals(pt3D, tol))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// isPoitComesFromLine picks the rule: false means only the line's Start or End count, and
        /// true means any point on a straight segment counts. For the line (0,0)-(10,0) and the
        /// point (5,0), false gives no touch and true gives a touch.
        /// </summary>
        private bool IsPointLineTouch(Point3D pt3D, Line3D line, bool isPoitComesFromLine, Tolerance tol)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            if (!isPoitComesFromLine)
            {
                if (line.Start.Equals(pt3D, tol) || line.End.Equals(pt3D, tol))
                {
                    return true;
                }
                return false;
            }

            // Same all-three-axes quick reject as in IsPointPolygonTouch.
            BoundingBox3D<Line3D> box = line.CalculateBoundingBox();
            if ((pt3D.X < box.MinX && pt3D.Y < box.MinY && pt3D.Z < box.MinZ)
                || (pt3D.X > box.MaxX && pt3D.Y > box.MaxY && pt3D.Z > box.MaxZ))
            {
                return false;
            }

            for (int i = 0; i < line.Count; i++)
            {
                StraightSegment3D seg = line[i] as StraightSegment3D;
                if (seg != null)
                {
                    if (seg.CalculateClosestPoint(pt3D).Equals(pt3D, tol))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Combines the ring tests into one verdict for a segment: true only when the segment has
        /// contact with the outer ring and no ring test has flagged it as inside. The outer-ring
        /// call writes the caller's two ref flags directly.
        /// </summary>
        private bool CheckSegmentTouchPolygon(StraightSegment3D seg, Polygon3D poly, Tolerance tol, ref bool isSegPointInsidePolygon, ref bool isSegPointOutsidePolygon)
        {
            bool touched = false;
            bool touchedOuterRing = CheckSegmentTouchRing(poly.Plane, seg, poly.OuterRing, ref isSegPointInsidePolygon, ref isSegPointOutsidePolygon, tol);
            // A segment that reaches across the outer ring into the interior rules out a touch at
            // once.
            if (isSegPointInsidePolygon)
            {
                return false;
            }

            if (touchedOuterRing)
            {
                touched = true;
            }

            for (int i = 0; i < poly.InnerRingCount; i++)
            {
                bool isSegionPointOutsideRing = false;
                bool isSegmentPointInsideRing = false;
                // Each hole gets fresh local flags, passed in swapped order.
                // CheckSegmentTouchRing's inside flag lands in isSegionPointOutsideRing and its
                // outside flag in isSegmentPointInsideRing, because a point inside a hole lies
                // outside the polygon and a point outside the hole lies in the polygon's body.
                bool touchedInnerRing = CheckSegmentTouchRing(poly.Plane, seg, poly.GetInnerRing(i), ref isSegionPointOutsideRing, ref isSegmentPointInsideRing, tol);
                // Reaching past a hole's edge into the polygon body counts as inside the polygon,
                // so the touch is ruled out.
                if (isSegmentPointInsideRing)
                {
                    isSegPointInsidePolygon = true;
                    return false;
                }

                // Reaching into the hole marks the segment as going outside the polygon.
                if (isSegionPointOutsideRing)
                {
                    isSegPointOutsidePolygon = true;
                }
                else
                {
                    if (touchedInnerRing && touched)
                    {
                        touched = true;
                    }
                }
            }

            // touched comes from the outer-ring test; the result needs it and no inside flag.
            if (!isSegPointInsidePolygon && touched)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests one segment against one ring. It returns true on boundary contact, meaning an
        /// overlap whose far end is not strictly inside the ring or a touch that qualifies. A
        /// crossing, or an overlap whose far end lies strictly inside, sets isSegPointInsideRing
        /// and returns false at once. The flags are never reset on entry, so values from earlier
        /// calls carry over.
        /// </summary>
        private bool CheckSegmentTouchRing(Autodesk.Map.IM.SpaceGeometry.Plane plane, StraightSegment3D seg, Line3D ring, ref bool isSegPointInsideRing, ref bool isSegPointOutsideRing, Tolerance tol)
        {
            // An R-tree of each ring segment's bounding box, tagged with that segment's index, is
            // rebuilt on every call. It narrows which ring segments get the exact interaction
            // test.
            Autodesk.Map.IM.SpaceGeometry.CRTree<MutableBoundingBox3D<int>> rtree = new Autodesk.Map.IM.SpaceGeometry.CRTree<MutableBoundingBox3D<int>>();
            for (int i = 0; i < ring.Count; i++)
            {
                BoundingBox3D<LineSegment3D> box = ring[i].CalculateBoundingBox();
                rtree.Add(new MutableBoundingBox3D<int>(box, i));
            }

            MutableBoundingBox3D<object> tbox = new MutableBoundingBox3D<object>(0, 0, 0, 0, 0, 0, null);
            List<MutableBoundingBox3D<int>> output = new List<MutableBoundingBox3D<int>>();

            MutableBoundingBox3D<int> ab = null;
            bool isSegPointOutSide = false;

            BoundingBox3D<LineSegment3D> boxSeg = seg.CalculateBoundingBox();
            // The query box is the segment's bounds grown by the tolerance, so ring segments
            // within tol of seg are still found when their boxes do not overlap seg's own box.
            tbox.SetBoundsTo(boxSeg);
            tbox.ExpandByTolerance(tol);
            rtree.OverlappingOrTouching(tbox, output);
            for (int i = 0; i < output.Count; i++)
            {
                ab = output[i];
                // BoundedObject is the ring index stored when the tree was built; it is used to
                // fetch the actual segment.
                int ii = ab.BoundedObject;
                StraightSegment3D seg2 = ring[ii] as StraightSegment3D;
                if (seg2 != null)
                {
                    // FindInteractions runs on the ring segment with seg as its argument. Each
                    // result names its two segments and a location.
                    LineSegment3DInteraction[] interations = seg2.FindInteractions(seg, tol);

                    foreach (LineSegment3DInteraction item in interations)
                    {
                        // A crossing puts part of seg on the ring's inner side, so the segment
                        // counts as inside and no touch is reported.
                        if (item.Type == Interaction3D.Intersect)
                        {
                            isSegPointInsideRing = true;
                            return false;
                        }
                        else if (item.Type == Interaction3D.SuperPose)
                        {
                            // For an overlap, take the end of seg away from the interaction
                            // location: the End when the location is seg.Start, otherwise the
                            // Start. That end shows which side of the ring the rest of the segment
                            // lies on.
                            Point3D otherEnd = Point3D.Undefined;
                            if (item.FirstSegment == seg)
                            {
                                if (item.Location.Equals(seg.Start))
                                {
                                    otherEnd = seg.End;
                                }
                                else if (item.Location.Equals(seg.End))
                                {
                                    otherEnd = seg.Start;
                                }
                                else
                                {
                                    otherEnd = seg.Start;
                                }
                            }
                            else if (item.SecondSegment == seg)
                            {
                                if (item.Location.Equals(seg.Start))
                                {
                                    otherEnd = seg.End;
                                }
                                else if (item.Location.Equals(seg.End))
                                {
                                    otherEnd = seg.Start;
                                }
                                else
                                {
                                    otherEnd = seg.Start;
                                }
                            }

                            // A far end strictly inside the loop means seg enters the ring's
                            // interior, which rules out a touch.
                            if (Extensions.IsInLineLoop(plane, ring, otherEnd, tol))
                            {
                                isSegPointInsideRing = true;
                                return false;
                            }
                            else
                            {
                                // Otherwise the outside flag is assigned rather than combined: a
                                // far end on the ring gives false, one beyond it gives true, and a
                                // later overlap replaces what an earlier one wrote.
                                isSegPointOutsideRing = !Extensions.IsInOrOnLineLoop(plane, ring, otherEnd, tol);
                            }

                            // Every overlap that gets this far counts as contact for the return
                            // value, even when its far end lies on the ring.
                            isSegPointOutSide = true;
                        }
                        else if (item.Type == Interaction3D.Touch)
                        {
                            // A touch counts as contact, and marks seg as reaching outside, only
                            // when seg is not the interaction's SecondSegment.
                            if (item.SecondSegment != seg)
                            {
                                isSegPointOutsideRing = true;
                                isSegPointOutSide = true;
                            }
                        }
                        else if (item.Type == Interaction3D.Touch)
                        {
                            if (item.FirstSegment != seg)
                            {
                                isSegPointOutsideRing = true;
                                isSegPointOutSide = true;
                            }
                        }
                    }
                }
            }

            // True when at least one overlap or qualifying touch was found and no crossing or
            // interior far end ended the loop early.
            return isSegPointOutSide;
        }

        /// <summary>
        /// check the lineString and point touch relation
        /// </summary>
        /// <param name="lineString">first graphic lineString</param>
        /// <param name="point">second graphic point</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(LineString lineString, Point point, Tolerance tolerance)
        {
            // A point and a line string touch only at the line's Start or End, so false is passed.
            // A point in the middle of the line gives false.
            Point3D pt3d = new Point3D(point.X, point.Y, point.Z);
            Line3D line3d = lineString.ToLine3D();
            return this.IsPointLineTouch(pt3d, line3d, false, tolerance);
        }

        /// <summary>
        /// check the lineString and polygon touch relation
        /// </summary>
        /// <param name="lineString">first graphic lineString</param>
        /// <param name="polygon">second graphic polygon</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(LineString lineString, Polygon polygon, Tolerance tolerance)
        {
            if (lineString == null || polygon == null)
            {
                throw new ArgumentNullException("lineString or polygon is null");
            }

            // Both inputs are converted to 3D forms before the segment walk.
            Line3D line = lineString.ToLine3D();
            Polygon3D poly3D = polygon.ToPolygon3D();
            if (line == null || poly3D == null)
            {
                throw new NullReferenceException("line or poly3D is null");
            }

            // The flags are declared once for the whole line, not per segment, so a flag raised by
            // one segment carries into the later calls.
            bool touched = false;
            bool isSegPointOutsidePolygon = false;
            bool isSegPointInsidePolygon = false;

            for (int i = 0; i < line.Count; i++)
            {
                StraightSegment3D seg = line[i] as StraightSegment3D;
                if (seg != null)
                {
                    bool touchedSeg = this.CheckSegmentTouchPolygon(seg, poly3D, tolerance, ref isSegPointInsidePolygon, ref isSegPointOutsidePolygon);

                    // Any segment that reaches into the polygon means the line enters it, which is
                    // not a touch.
                    if (isSegPointInsidePolygon)
                    {
                        return false;
                    }

                    // A segment's contact counts only once some segment, this one or an earlier
                    // one, has reached outside.
                    if (touchedSeg)
                    {
                        if (isSegPointOutsidePolygon)
                        {
                            touched = true;
                        }
                    }
                }
            }

            if (touched && isSegPointOutsidePolygon && !isSegPointInsidePolygon)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// check the two lineStrings touch relation
        /// </summary>
        /// <param name="lineStringOne">first graphic lineString</param>
        /// <param name="lineStringTwo">second graphic lineString</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            // Two line strings touch when an end of one lies on any straight segment of the other,
            // hence true in every call below. (0,0)-(10,0) and (5,0)-(5,5) touch because (5,0)
            // lies on the first line. (0,0)-(10,10) and (0,10)-(10,0) cross in the middle with no
            // end on the other line, so they give false.
            Line3D lineOne = lineStringOne.ToLine3D();
            Line3D lineTwo = lineStringTwo.ToLine3D();
            BoundingBox3D<Line3D> boxOne = lineOne.CalculateBoundingBox();
            BoundingBox3D<Line3D> boxTwo = lineTwo.CalculateBoundingBox();
            // Disjoint bounding boxes rule out any contact before the endpoint tests.
            if (!boxOne.OverlapsOrTouches(boxTwo))
            {
                return false;
            }

            // The four endpoint tests run in order and stop at the first hit.
            if (this.IsPointLineTouch(lineOne.Start, lineTwo, true, tolerance))
            {
                return true;
            }

            if (this.IsPointLineTouch(lineOne.End, lineTwo, true, tolerance))
            {
                return true;
            }

            if (this.IsPointLineTouch(lineTwo.Start, lineOne, true, tolerance))
            {
                return true;
            }

            if (this.IsPointLineTouch(lineTwo.End, lineOne, true, tolerance))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// check the point and lineString touch relation
        /// </summary>
        /// <param name="point">first graphic point</param>
        /// <param name="lineString">second graphic lineString</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(Point point, LineString lineString, Tolerance tolerance)
        {
            // Same endpoint-only rule as the LineString-Point overload, with the arguments in the
            // other order.
            Point3D pt3d = new Point3D(point.X, point.Y, point.Z);
            Line3D line3d = lineString.ToLine3D();
            return this.IsPointLineTouch(pt3d, line3d, false, tolerance);
        }

        /// <summary>
        /// check the point and polygon touch relation
        /// </summary>
        /// <param name="point">first graphic point</param>
        /// <param name="polygon">second graphic polygon</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(Point point, Polygon polygon, Tolerance tolerance)
        {
            // A point touches a polygon only when it lies on the outer ring or on an inner ring,
            // within tolerance.
            Polygon3D poly3d = polygon.ToPolygon3D();
            Point3D pt3d = new Point3D(point.X, point.Y, point.Z);
            return this.IsPointPolygonTouch(pt3d, poly3d, tolerance);
        }

        /// <summary>
        /// check the polygon anad lineString touch relation
        /// </summary>
        /// <param name="polygon">first graphic polygon</param>
        /// <param name="lineString">second graphic lineString</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(Polygon polygon, LineString lineString, Tolerance tolerance)
        {
            // The arguments are swapped onto the LineString-Polygon overload, so both orders give
            // the same answer.
            return this.Check(lineString, polygon, tolerance);
        }

        /// <summary>
        /// check the polygon and point touch relation
        /// </summary>
        /// <param name="polygon">first graphic polygon</param>
        /// <param name="point">second graphic point</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(Polygon polygon, Point point, Tolerance tolerance)
        {
            // Same boundary test as the Point-Polygon overload.
            Polygon3D poly3d = polygon.ToPolygon3D();
            Point3D pt3d = new Point3D(point.X, point.Y, point.Z);
            return this.IsPointPolygonTouch(pt3d, poly3d, tolerance);
        }

        /// <summary>
        /// check the two Polygon touch relation
        /// </summary>
        /// <param name="polygonOne">first graphic Polygon</param>
        /// <param name="polygonTwo">second graphic Polygon</param>
        /// <param name="tolerance">the tolerance is used to check the relation</param>
        /// <returns>true if relation go through ;otherwise false</returns>
        public override bool Check(Polygon polygonOne, Polygon polygonTwo, Tolerance tolerance)
        {
            // Only polygonOne's rings are walked. polygonTwo is reached through
            // CheckSegmentTouchPolygon for each of those segments.
            Polygon3D polyLeft = polygonOne.ToPolygon3D();
            Polygon3D polyRight = polygonTwo.ToPolygon3D();
            bool touched = false;
            bool isSegPointOutsidePolygon = false;

            Line3D outerRing = polyLeft.OuterRing;
            for (int i = 0; i < outerRing.Count; i++)
            {
                StraightSegment3D seg = outerRing[i] as StraightSegment3D;
                if (seg != null)
                {
                    bool isSegInsidePolygonTwo = false;
                    bool isSegPointOutSide = false;

                    // Unlike the line-string case, each segment gets fresh flags here; their
                    // results are then gathered into touched and isSegPointOutsidePolygon.
                    bool touchedSeg = this.CheckSegmentTouchPolygon(seg, polyRight, tolerance, ref isSegInsidePolygonTwo, ref isSegPointOutSide);
                    if (isSegInsidePolygonTwo)
                    {
                        // An outer-ring edge of polygonOne reaching into polygonTwo means overlap,
                        // not a touch.
                        return false;
                    }

                    if (isSegPointOutSide)
                    {
                        isSegPointOutsidePolygon = true;
                    }

                    if (touchedSeg)
                    {
                        touched = true;
                    }
                }
            }

            // Contact plus outside reach from the outer ring alone settles a touch, so the inner
            // rings are tested only when this does not hold.
            if (touched && isSegPointOutsidePolygon)
            {
                return true;
            }

            // The edges of polygonOne's holes are tested against polygonTwo in the same way, and
            // an edge inside polygonTwo still rules out the touch.
            for (int i = 0; i < polyLeft.InnerRingCount; i++)
            {
                Line3D innerRingOne = polyLeft.GetInnerRing(i);
                for (int j = 0; j < innerRingOne.Count; j++)
                {
                    StraightSegment3D seg = innerRingOne[j] as StraightSegment3D;
                    if (seg != null)
                    {
                        bool isSegInsideInnerRingTwo = false;
                        bool isSegInsideOuterRingTwo = false;

                        // The local names differ, but these are the same inside and outside flags
                        // as in the outer-ring loop.
                        bool touchedSeg = this.CheckSegmentTouchPolygon(seg, polyRight, tolerance, ref isSegInsideInnerRingTwo, ref isSegInsideOuterRingTwo);

                        if (isSegInsideInnerRingTwo)
                        {
                            return false;
                        }

                        if (isSegInsideOuterRingTwo)
                        {
                            isSegPointOutsidePolygon = true;
                        }

                        if (touchedSeg)
                        {
                            touched = true;
                        }
                    }
                }
            }

            // Contact and outside reach may now come from different rings of polygonOne.
            if (isSegPointOutsidePolygon && touched)
            {
                return true;
            }

            return false;
        }
    }
}
