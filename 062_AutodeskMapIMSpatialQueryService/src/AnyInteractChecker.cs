using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Answers "any interact" as the negation of DisjointChecker for every geometry pair, so the
    /// two checkers always give opposite results for the same inputs and tolerance.
    /// </summary>
    internal class AnyInteractChecker : SpatialRelationChecker
    {
        /// <summary>
        /// One DisjointChecker instance is created per AnyInteractChecker and reused by every Check
        /// overload.
        /// </summary>
        private DisjointChecker disjointChecker;

        public AnyInteractChecker()
        {
            disjointChecker = new DisjointChecker();
        }

        /// <summary>
        /// Checks the any interact for line string and point.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="point">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Point point, Tolerance tolerance)
        {
            return !disjointChecker.Check(lineString, point, tolerance);
        }

        /// <summary>
        /// Checks the any interact for line string and polygon.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Polygon polygon, Tolerance tolerance)
        {
            return !disjointChecker.Check(lineString, polygon, tolerance);
        }

        /// <summary>
        /// Checks the any interact for line string and line string.
        /// </summary>
        /// <param name="lineStringOne">The first line string.</param>
        /// <param name="lineStringTwo">The second line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            return !disjointChecker.Check(lineStringOne, lineStringTwo, tolerance);
        }

        /// <summary>
        /// Checks the any interact for point and line string.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, LineString lineString, Tolerance tolerance)
        {
            return !disjointChecker.Check(point, lineString, tolerance);
        }

        /// <summary>
        /// Checks the any interact for point and polygon.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="polygon">The polygon.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, Graphic.Polygon polygon, Tolerance tolerance)
        {
            return !disjointChecker.Check(point, polygon, tolerance);
        }

        /// <summary>
        /// Checks the any interact for point and point.
        /// </summary>
        /// <param name="pointOne">The point one.</param>
        /// <param name="pointTwo">The point two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point pointOne, Graphic.Point pointTwo, Tolerance tolerance)
        {
            return !disjointChecker.Check(pointOne, pointTwo, tolerance);
        }

        /// <summary>
        /// Checks the any interact for polygon and line string.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, LineString lineString, Tolerance tolerance)
        {
            return !disjointChecker.Check(polygon, lineString, tolerance);
        }

        /// <summary>
        /// Checks the any interact for polygon and point.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="point">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, Graphic.Point point, Tolerance tolerance)
        {
            return !disjointChecker.Check(polygon, point, tolerance);
        }

        /// <summary>
        /// Checks the any interact for polygon and polygon.
        /// </summary>
        /// <param name="polygonOne">The first polygon.</param>
        /// <param name="polygonTwo">The second polygon.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            return !disjointChecker.Check(polygonOne, polygonTwo, tolerance);
        }

        /// <summary>
        /// Checks the any interact for any geometry and circle.
        /// </summary>
        /// <param name="geom">The geometry.</param>
        /// <param name="center">The center.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns></returns>
        public bool Check(Geometry geom, Graphic.Point center, double radius, Tolerance tol)
        {
            // A null geometry interacts with nothing and returns false; a null center or tolerance
            // is not guarded and would throw below.
            if (geom == null)
            {
                return false;
            }

            Point3D point = center.ToPoint3D();
            // The radius is folded into the tolerance, so "within radius r of center" becomes
            // "equal within tol + r". For example, tol 0.01 and radius 5 test equality within
            // 5.01.
            Tolerance totalTol = PlaneGeometry.Tolerance.Create(tol.Value + radius);

            if (geom is Graphic.Polygon)
            {
                Graphic.Polygon polygon = geom as Graphic.Polygon;
                Polygon3D poly = polygon.ToPolygon3D();

                // project to 2D plane
                Plane plane = Plane.LeastSquaresFit(poly.OuterRing.Points);
                // If no plane can be fitted, or the center lies farther than tol + radius from the
                // plane, control falls through to the final return false.
                if (plane != null && plane.IsInTolerance(point, totalTol))
                {
                    // Index -1 stands for the outer ring, so one loop covers the outer ring and
                    // then every inner ring. A hit on any ring boundary counts as interaction
                    // before the interior test runs.
                    for (int i = -1; i < poly.InnerRingCount; i++)
                    {
                        Line3D ring = i == -1 ? poly.OuterRing : poly.GetInnerRing(i);
                        if (ring.CalculateClosestPoint(point).Equals(point, totalTol))
                        {
                            return true;
                        }
                    }

                    // The interior test is done in 2D plane coordinates, so the center's distance
                    // from the plane is not used again after the tolerance check above.
                    Point2D pnt = plane.Transformation.Point(point);

                    Line2D line = poly.OuterRing.GetProjected2D(plane);
                    // A center outside the outer loop, and not within reach of any ring as tested
                    // above, does not interact.
                    if (!line.IsInLoop(pnt))
                    {
                        return false;
                    }
                    for (int i = 0; i < poly.InnerRingCount; i++)
                    {
                        line = poly.GetInnerRing(i).GetProjected2D(plane);
                        // A center inside a hole is outside the polygon's area. Boundary contact
                        // with the hole was already handled by the ring loop.
                        if (line.IsInLoop(pnt))
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            else if (geom is LineString)
            {
                LineString line = geom as LineString;

                Line3D line3D = line.ToLine3D();

                Point3D closestPnt3D = line3D.CalculateClosestPoint(point);

                // The line interacts when its closest point to the center is within tol + radius
                // of it.
                return point.Equals(closestPnt3D, totalTol);
            }
            else if (geom is Graphic.Point)
            {
                Graphic.Point pnt = geom as Graphic.Point;

                return point.Equals(pnt.ToPoint3D(), totalTol);
            }

            // Geometry types other than polygon, line string and point never interact.
            return false;
        }
    }
}
