using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// "Inside" means the first geometry lies within the second one.
    /// </summary>
    internal class InsideChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks whether the two geometries are inside.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Polygon polygon, Tolerance tolerance)
        {

            Line3D line3D = lineString.ToLine3D();
            Polygon3D poly3D = polygon.ToPolygon3D();

            return Extensions.IsInPolygon(poly3D, line3D, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are inside.
        /// </summary>
        /// <param name="lineStringOne">The first line string.</param>
        /// <param name="lineStringTwo">The second line string.</param>
        /// <returns></returns>
        public override bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            Line3D line3D_1 = lineStringOne.ToLine3D();
            Line3D line3D_2 = lineStringTwo.ToLine3D();

            // Equal lines are not inside each other, which mirrors ContainsChecker.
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
            // This counts against line3D_1, the inner candidate, whereas ContainsChecker counts
            // against the second line. The two rules are the same relation with the roles swapped.
            if (sharedCount != line3D_1.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the two geometries are inside.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineString">The line string.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, LineString lineString, Tolerance tolerance)
        {
            Line3D line3D = lineString.ToLine3D();

            Point3D pnt3D = new Point3D(point.X, point.Y, point.Z);

            return SpatialRelationDecision.Relate(pnt3D, line3D, tolerance) == SpatialRelation.Inside;
        }

        /// <summary>
        /// Checks whether the two geometries are inside.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Point point, Graphic.Polygon polygon, Tolerance tolerance)
        {
            Point3D pnt3D = new Point3D(point.X, point.Y, point.Z);
            Polygon3D poly3D = polygon.ToPolygon3D();

            // Uses the same test as ContainsChecker's polygon/point overload, with the argument
            // roles reversed.
            return Extensions.IsInPolygon(poly3D, pnt3D, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are inside.
        /// </summary>
        /// <param name="polygonOne">The first polygon.</param>
        /// <param name="polygonTwo">The second polygon.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();

            return SpatialRelationDecision.Relate(poly3DOne, poly3DTwo, tolerance) == SpatialRelation.Inside;
        }
    }
}
