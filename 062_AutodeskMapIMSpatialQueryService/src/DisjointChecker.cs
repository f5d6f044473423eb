using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// A pair is disjoint only when no part of one geometry comes within tolerance of the other.
    /// AnyInteractChecker relies on this as its exact complement.
    /// </summary>
    internal class DisjointChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks the disjoint for line string and point.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="point">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Point point, Tolerance tolerance)
        {
            Line3D line = lineString.ToLine3D();

            Point3D pnt = new Point3D(point.X, point.Y, point.Z);

            // The point is disjoint when the line's closest point to it lies farther away than the
            // tolerance.
            return !line.CalculateClosestPoint(pnt).Equals(pnt, tolerance);
        }

        /// <summary>
        /// Checks the disjoint for line string and polygon.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Polygon polygon, Tolerance tolerance)
        {
            Line3D line = lineString.ToLine3D();

            Polygon3D poly3D = polygon.ToPolygon3D();

            // Any interaction with the outer ring, of any type, means the two geometries are not
            // disjoint.
            List<LineSegment3DInteraction> interactions = line.FindInteractions(poly3D.OuterRing, tolerance);

            if (interactions.Count > 0)
            {
                return false;
            }

            // This test covers a line lying wholly inside the polygon without touching the outer
            // ring.
            if (Extensions.IsInPolygon(poly3D, line, tolerance))
            {
                return false;
            }

            // Inner rings are checked last. A line that touches only a hole's boundary still
            // counts as touching the polygon.
            for (int i = 0; i < poly3D.InnerRingCount; i++)
            {
                Line3D innerRing = poly3D.GetInnerRing(i);
                interactions = line.FindInteractions(innerRing, tolerance);
                if (interactions.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the disjoint for line string and linestring.
        /// </summary>
        /// <param name="lineStringOne">The line string one.</param>
        /// <param name="lineStringTwo">The line string two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            Line3D line1 = lineStringOne.ToLine3D();
            Line3D line2 = lineStringTwo.ToLine3D();

            List<LineSegment3DInteraction> interactions = line1.FindInteractions(line2, tolerance);

            if (interactions.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the disjoint for point and linstring.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, LineString lineString, Tolerance tolerance)
        {
            return Check(lineString, point, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are disjoint
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, Graphic.Polygon polygon, Tolerance tolerance)
        {
            Polygon3D poly3D = polygon.ToPolygon3D();

            Point3D pnt3D = new Point3D(point.X, point.Y, point.Z);

            // Interior membership is checked first, then contact with each ring boundary within
            // the tolerance.
            if (Extensions.IsInPolygon(poly3D, pnt3D, tolerance))
            {
                return false;
            }

            if (poly3D.OuterRing.CalculateClosestPoint(pnt3D).Equals(pnt3D, tolerance))
            {
                return false;
            }

            for (int i = 0; i < poly3D.InnerRingCount; i++)
            {
                Line3D innerRing = poly3D.GetInnerRing(i);

                if (innerRing.CalculateClosestPoint(pnt3D).Equals(pnt3D, tolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the disjoint for points.
        /// </summary>
        /// <param name="pointOne">The point one.</param>
        /// <param name="pointTwo">The point two.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point pointOne, Graphic.Point pointTwo, Tolerance tolerance)
        {
            double distance = pointOne.Distance3D(pointTwo);

            // Math.Abs lets a negative tolerance act as its magnitude. A distance exactly equal to
            // the tolerance is not disjoint; for example, distance 0.5 with tolerance -0.5 gives
            // false.
            if (distance <= Math.Abs(tolerance.Value))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the disjoint for polygon and linestring.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, LineString lineString, Tolerance tolerance)
        {
            return Check(lineString, polygon, tolerance);
        }

        /// <summary>
        /// Checks the disjoint for polygon and point.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="point">The point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, Graphic.Point point, Tolerance tolerance)
        {
            return Check(point, polygon, tolerance);
        }

        /// <summary>
        /// Checks the disjoint for polygon and polygon.
        /// </summary>
        /// <param name="polygonOne">The first polygon.</param>
        /// <param name="polygonTwo">The second polygon.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            return SpatialRelationDecision.Relate(poly3DOne, poly3DTwo, tolerance) == SpatialRelation.Disjoint;
        }
    }
}
