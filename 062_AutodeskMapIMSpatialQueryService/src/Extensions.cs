/*
 * Tests whether a point or a polyline lies inside a 3D polygon by working in the polygon's own
 * plane. IsInLineLoop is the base test: it rejects points within tolerance of the loop or off the
 * plane, then projects the loop and the point to 2D and checks containment. IsInOrOnLineLoop also
 * accepts points that lie on a straight edge of the loop. IsInOuterRing checks a line's start
 * point and then each contact the line makes with the outer ring, looking at neighbouring vertices
 * where the line runs along the ring. The IsInPolygon overloads combine these: inside the outer
 * ring and not inside any inner ring.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.SpatialQueryService
{

    internal static class Extensions
    {
        /// <summary>
        /// Determines whether the specified point is in the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="p">The point.</param>
        /// <param name="tol">The tol.</param>
        /// <returns>
        /// 	<c>true</c> if [is in polygon] [the specified polygon]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInPolygon(this Polygon3D polygon, Point3D p, Tolerance tol)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }

            // The outer ring's plane is read once and reused for every inner ring, so holes are
            // also projected into that plane.
            Plane plane = polygon.Plane;

            // IsInLineLoop treats a point within tolerance of the ring as not inside, so a point
            // on the outer boundary gives false here.
            if (!IsInLineLoop(plane, polygon.OuterRing, p, tol))
            {
                return false;
            }

            if (polygon.InnerRingCount > 0)
            {
                for (int i = 0; i < polygon.InnerRingCount; i++)
                {
                    Line3D lp = polygon.GetInnerRing(i);
                    // Only a point strictly inside a hole is rejected; a point on a hole's edge
                    // fails IsInLineLoop, so it still counts as inside the polygon.
                    if (IsInLineLoop(plane, lp, p, tol))
                    {
                        return false;
                    }
                }

            }
            return true;
        }


        /// <summary>
        /// Determines whether the specified line is in the polygon.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="line">The line.</param>
        /// <param name="tol">The tol.</param>
        /// <returns>
        /// 	<c>true</c> if [is in polygon] [the specified polygon]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInPolygon(this Polygon3D polygon, Line3D line, Tolerance tol)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }

            // judge if in the outer ring,out the start point maybe on the ring,then need to jude if the line 
            //significantly cross the outer ring. 
            if (!IsInOuterRing(polygon, line, true, tol))
            {
                return false;
            }

            for (int i = 0; i < polygon.InnerRingCount; i++)
            {
                Line3D innerRing = polygon.GetInnerRing(i);

                // make sure the first segment does not lie inside the inner ring
                if (IsInLineLoop(polygon.Plane, innerRing, line.Start, tol) && IsInLineLoop(polygon.Plane, innerRing, line[0].End, tol))
                {
                    return false;
                }

                // judge if significantly cross the inner ring
                List<LineSegment3DInteraction> interactions = line.FindInteractions(innerRing, tol);
                // Only a true crossing of a hole's ring rejects the line; touching the ring or
                // running along it is allowed.
                if (interactions.Count > 0)
                {
                    foreach (LineSegment3DInteraction i2 in interactions)
                    {
                        if (i2.Type == Interaction3D.Intersect)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified line is in the outer ring of the polygon.
        /// </summary>
        /// <param name="polygon">polygon.</param>
        /// <param name="line">line.</param>
        /// <param name="tol">tol.</param>
        /// <param name="checkOnEdges">edgeRing contain relate.</param>
        /// <returns>
        /// 	<c>true</c> if [is in polygon] [the specified polygon]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInOuterRing(this Polygon3D polygon, Line3D line, bool checkOnEdges, Tolerance tol)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }

            Plane plane = polygon.Plane;

            // With checkOnEdges a start point on the outer ring is accepted; without it the start
            // point must be strictly inside.
            if (checkOnEdges)
            {
                if (!IsInOrOnLineLoop(plane, polygon.OuterRing, line.Start, tol))
                {
                    return false;
                }
            }
            else
            {
                if (!IsInLineLoop(plane, polygon.OuterRing, line.Start, tol))
                {
                    return false;
                }
            }


            // No contact with the ring means the line never leaves the side its start point is on,
            // which was just found to be inside.
            List<LineSegment3DInteraction> interactions = polygon.OuterRing.FindInteractions(line, tol);
            if (interactions.Count == 0)
            {
                return true;
            }

            for (int j = 0; j < interactions.Count; j++)
            {
                LineSegment3DInteraction i = interactions[j];

                // Without checkOnEdges any touch of the ring fails the line.
                if (!checkOnEdges && i.Type == Interaction3D.Touch)
                {
                    return false;
                }
                else if (i.Type == Interaction3D.Intersect)
                {
                    // A crossing of the ring fails the line whatever checkOnEdges is.
                    return false;
                }

                // For a stretch where the line lies on the ring, the line's own vertices next to
                // the contact point decide whether it runs inside or outside.
                if (i.Type == Interaction3D.SuperPose)
                {
                    int indexOverlapSeg = 0;
                    // The out index is the line segment nearest the contact location; that segment
                    // is the one lying on the ring.
                    line.CalculateClosestPoint(i.Location, out indexOverlapSeg);
                    LineSegment3D oSeg = line[indexOverlapSeg];

                    // This is an exact comparison without tolerance; when the contact sits at the
                    // segment's start, its end and the start of the previous segment are tested.
                    if (oSeg.Start.Equals(i.Location))
                    {
                        if (checkOnEdges)
                        {
                            if (!IsInOrOnLineLoop(plane, polygon.OuterRing, oSeg.End, tol))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!IsInLineLoop(plane, polygon.OuterRing, oSeg.End, tol))
                            {
                                return false;
                            }
                        }

                        // The previous segment wraps round, so the line is treated as closed; for
                        // example, index 0 on a line of 4 segments uses line[3].Start.
                        Point3D otherSeg = (indexOverlapSeg == 0) ? line[line.Count - 1].Start : line[indexOverlapSeg - 1].Start;

                        if (checkOnEdges)
                        {
                            if (!IsInOrOnLineLoop(plane, polygon.OuterRing, otherSeg, tol))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!IsInLineLoop(plane, polygon.OuterRing, otherSeg, tol))
                            {
                                return false;
                            }
                        }
                    }

                    // Mirror case: when the contact sits at the segment's end, its start and the
                    // end of the next segment are tested.
                    if (oSeg.End.Equals(i.Location))
                    {
                        if (checkOnEdges)
                        {
                            if (!IsInOrOnLineLoop(plane, polygon.OuterRing, oSeg.Start, tol))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!IsInLineLoop(plane, polygon.OuterRing, oSeg.Start, tol))
                            {
                                return false;
                            }
                        }

                        // Wraps forward: with 4 segments, index 3 uses line[0].End.
                        Point3D otherSeg = (indexOverlapSeg == line.Count - 1) ? line[0].End : line[indexOverlapSeg + 1].End;

                        if (checkOnEdges)
                        {
                            if (!IsInOrOnLineLoop(plane, polygon.OuterRing, otherSeg, tol))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (!IsInLineLoop(plane, polygon.OuterRing, otherSeg, tol))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the point is strictly inside the loop or within tolerance of one of
        /// its straight segments.
        /// </summary>
        public static bool IsInOrOnLineLoop(Plane plane, Line3D line, Point3D point, Tolerance tol)
        {
            if (plane == null)
            {
                throw new ArgumentNullException("plane");
            }
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }

            // The edge scan runs only when the inside test fails, and that test excludes points on
            // the loop itself.
            if (!IsInLineLoop(plane, line, point, tol))
            {
                bool onEdge = false;
                for (int i = 0; i < line.Count; i++)
                {
                    // Segments that are not StraightSegment3D give null from the cast and are
                    // skipped, so points on other kinds of segment are not found by this scan.
                    StraightSegment3D ss = line[i] as StraightSegment3D;
                    if (ss != null)
                    {
                        Point3D p = ss.CalculateClosestPoint(point);
                        if (p.Equals(point, tol))
                        {
                            onEdge = true;
                            break;
                        }
                    }
                }
                return onEdge;
            }
            return true;
        }

        /// <summary>
        /// Strict inside test: false for points on the loop, off the plane, or when the loop
        /// projects to nothing.
        /// </summary>
        public static bool IsInLineLoop(Plane plane, Line3D loop, Point3D point, Tolerance tol)
        {
            if (plane == null)
            {
                throw new ArgumentNullException("plane");
            }
            if (loop == null)
            {
                throw new ArgumentNullException("loop");
            }
            if (tol == null)
            {
                throw new ArgumentNullException("tol");
            }
            // Excluding points within tolerance of the loop is what lets callers tell "inside"
            // apart from "on the edge".
            if (loop.IsPointInTolerance(point, tol))
            {
                return false;
            }

            if (!plane.IsInTolerance(point, tol))
            {
                return false;
            }

            // Both the loop and the point are carried into the plane's 2D coordinates so a 2D
            // containment test can be used.
            Line2D loop2d = loop.GetProjected2D(plane);
            Point2D point2d = plane.Transformation.Point(point);
            // A loop with no projected segments contains nothing.
            if (loop2d.Count == 0)
            {
                return false;
            }
            return loop2d.IsInLoop(point2d);
        }
    }
}
