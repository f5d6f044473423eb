/*
 * Reports whether two polygons' boundaries cross. Each ring of the first polygon, outer then
 * inner, is tested against every ring of the second, and the first Intersect-type segment
 * interaction returns true. A bounding-box test guards each ring pair, so FindInteractions runs
 * only when the boxes overlap or touch. Null inputs or null 3D conversions throw instead of
 * returning false.
 */
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    internal class OverlapBdyIntersectChecker : SpatialRelationChecker
    {
        /// <summary>
        /// False comes back only after every ring pair has been tried. For example, a first polygon
        /// with one hole against a second with two holes gives up to 2×3 = 6 ring pairs.
        /// </summary>
        public override bool Check(Graphic.Polygon polygonOne, Graphic.Polygon polygonTwo, Tolerance tolerance)
        {
            if (polygonOne == null || polygonTwo == null)
            {
                throw new ArgumentNullException("polygonOne or polygonTwo is null");
            }

            Polygon3D poly3DOne = polygonOne.ToPolygon3D();
            Polygon3D poly3DTwo = polygonTwo.ToPolygon3D();
            // A null conversion throws NullReferenceException rather than ArgumentNullException,
            // so null input and failed conversion surface as different exception types.
            if (poly3DOne == null || poly3DTwo == null)
            {
                throw new NullReferenceException("poly3DOne or poly3DTwo is null");
            }

            //Check the CheckOverlapBdyIntersect between the shell line of polygonOne and the polygonTwo.
            Line3D outerRing1 = poly3DOne.OuterRing;
            if (CheckLineIntersectPolygon(outerRing1, poly3DTwo, tolerance))
            {
                return true;
            }

            //check the CheckOverlapBdyIntersect between the inner line of polygonOne and the polygonTwo.
            for (int i = 0; i < poly3DOne.InnerRingCount; i++)
            {
                Line3D innerRing = poly3DOne.GetInnerRing(i);

                if (CheckLineIntersectPolygon(innerRing, poly3DTwo, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the overlap boundary intersect between line3D and polygon3D.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="poly3D">The poly3D.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns></returns>
        private bool CheckLineIntersectPolygon(Line3D line, Polygon3D poly3D, Tolerance tol)
        {
            if (line == null || poly3D == null)
            {
                throw new ArgumentNullException("line or poly3D is null");
            }

            // Despite its name, this box belongs to the line under test, which may be an inner
            // ring of polygonOne. It is reused for every ring of poly3D.
            BoundingBox3D<Line3D> outerRingBox = line.CalculateBoundingBox();
            Line3D polyLine = poly3D.OuterRing;
            BoundingBox3D<Line3D> targetBox = polyLine.CalculateBoundingBox();
            // Separate boxes skip FindInteractions for the outer ring only; the inner rings are
            // still checked below.
            if (outerRingBox.OverlapsOrTouches(targetBox))
            {
                // Check the OverlapBoundary between the line and the shell line of the polygon.
                List<LineSegment3DInteraction> interactions = line.FindInteractions(polyLine, tol);
                for (int index = 0; index < interactions.Count; index++)
                {
                    LineSegment3DInteraction segmentInteraction = interactions[index];
                    // Only Intersect counts; other interaction types, such as SuperPose, are
                    // ignored.
                    if (segmentInteraction.Type == Interaction3D.Intersect)
                    {
                        return true;
                    }
                }
            }

            for (int i = 0; i < poly3D.InnerRingCount; i++)
            {
                Line3D innerRing = poly3D.GetInnerRing(i);
                BoundingBox3D<Line3D> innerBox = innerRing.CalculateBoundingBox();
                if (outerRingBox.OverlapsOrTouches(innerBox))
                {
                    // Check the OverlapBoundary between the line and the inner ring of the polygon.
                    List<LineSegment3DInteraction> interactions = line.FindInteractions(innerRing, tol);
                    for (int index = 0; index < interactions.Count; index++)
                    {
                        LineSegment3DInteraction segmentInteraction = interactions[index];
                        if (segmentInteraction.Type == Interaction3D.Intersect)
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached when no ring of poly3D yields an Intersect interaction.
            return false;
        }
    }
}
