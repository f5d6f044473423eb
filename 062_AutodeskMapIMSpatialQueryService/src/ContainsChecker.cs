using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Class ContainsChecker used to check if two geometries are contians
    /// </summary>
    internal class ContainsChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks whether the two geometries are contians.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, Graphic.Point point, Tolerance tolerance)
        {
            Polygon3D poly3D = polygon.ToPolygon3D();

            Point3D pnt3D = new Point3D(point.X, point.Y, point.Z);

            return Extensions.IsInPolygon(poly3D, pnt3D, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are contians.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Point point, Tolerance tolerance)
        {
            Line3D line3D = lineString.ToLine3D();

            Point3D pnt3D = new Point3D(point.X, point.Y, point.Z);

            return SpatialRelationDecision.Relate(line3D, pnt3D, tolerance) == SpatialRelation.Contains;
        }

        /// <summary>
        /// Checks whether the two geometries are contians.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="lineString">The line string.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, LineString lineString, Tolerance tolerance)
        {

            Polygon3D poly3D = polygon.ToPolygon3D();
            Line3D line3D = lineString.ToLine3D();

            return Extensions.IsInPolygon(poly3D, line3D, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are contians.
        /// </summary>
        /// <param name="lineStringOne">The first line string.</param>
        /// <param name="lineStringTwo">The second line string.</param>
        /// <returns></returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            Line3D line3D_1 = lineStringOne.ToLine3D();
            Line3D line3D_2 = lineStringTwo.ToLine3D();

            // Two equal lines do not count as one containing the other, so equality is rejected
            // first.
            if (line3D_1.Equals(line3D_2, tolerance))
            {
                return false;
            }

            List<LineSegment3DInteraction> interactions = line3D_1.FindInteractions(line3D_2, tolerance);

            if (interactions.Count == 0)
            {
                return false;
            }

            int sharedCount = 0;
            foreach (LineSegment3DInteraction interaction in interactions)
            {
                if (interaction.Type == Interaction3D.SuperPose)
                {
                    sharedCount++;
                }
            }
            // Containment requires every segment of the second line to be shared with the first
            // line. Each Shared interaction is assumed to stand for one segment of line3D_2.
            if (sharedCount != line3D_2.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the two geometries are contians.
        /// </summary>
        /// <param name="polygonOne">The first polygon.</param>
        /// <param name="polygonTwo">The second polygon.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            return SpatialRelationDecision.Relate(poly3DOne, poly3DTwo, tolerance) == SpatialRelation.Contains;
        }
    }
}
