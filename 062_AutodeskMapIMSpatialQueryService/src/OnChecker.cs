/*
 * Decides whether a line string lies on a polygon's outer ring. It counts SuperPose interactions
 * between that ring and the line and compares the count with the line's Count. Inner rings play no
 * part.
 */
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    internal class OnChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks whether the two geometries are on.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Polygon polygon, Tolerance tolerance)
        {
            Line3D line3D = lineString.ToLine3D();

            Polygon3D poly3D = polygon.ToPolygon3D();

            // This Equals passes no tolerance argument, unlike the interaction search below.
            if (line3D.Equals(poly3D.OuterRing))
            {
                return true;
            }

            List<LineSegment3DInteraction> interactions = poly3D.OuterRing.FindInteractions(line3D, tolerance);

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
            // Every counted element must be superposed. For example, a line with Count 3 but only
            // 2 SuperPose interactions returns false.
            if (sharedCount != line3D.Count)
            {
                return false;
            }

            return true;

        }
    }
}
