using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// True when the line crosses a ring of the polygon, meaning at least one interaction has type
    /// Intersect. Shared or touching-only contact does not qualify.
    /// </summary>
    internal class OverlapBdyDisjointChecker : SpatialRelationChecker
    {
        /// <summary>
        /// Checks whether the two geometries are overlap boundary and disjoint
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <returns></returns>
        public override bool Check(LineString lineString, Graphic.Polygon polygon, Tolerance tolerance)
        {
            return CheckLineAndPolygon(lineString, polygon, tolerance);
        }

        /// <summary>
        /// Checks whether the two geometries are overlap boundary and disjoint
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="lineString">The line string.</param>
        /// <returns></returns>
        public override bool Check(Graphic.Polygon polygon, LineString lineString, Tolerance tolerance)
        {
            return CheckLineAndPolygon(lineString, polygon, tolerance);
        }

        /// <summary>
        /// Check overlap boundary disjoint for line string and polygon.
        /// </summary>
        /// <param name="lineString">The line string.</param>
        /// <param name="polygon">The polygon.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns></returns>
        private bool CheckLineAndPolygon(LineString lineString, Graphic.Polygon polygon, Tolerance tol)
        {
            // Nulls throw here instead of returning false, unlike AnyInteractChecker's circle
            // check.
            if (lineString == null || polygon == null)
            {
                throw new ArgumentNullException("lineString or polygon is null");
            }

            Line3D line3D = lineString.ToLine3D();
            Polygon3D poly3D = polygon.ToPolygon3D();
            if (line3D == null || poly3D == null)
            {
                throw new NullReferenceException("line or poly3D is null");
            }

            BoundingBox3D<Line3D> outerRingBox = line3D.CalculateBoundingBox();
            Line3D polyLine = poly3D.OuterRing;
            BoundingBox3D<Line3D> targetBox = polyLine.CalculateBoundingBox();
            // The bounding-box test skips the costlier interaction search when the boxes neither
            // overlap nor touch. A false box test can never hide an Intersect.
            if (outerRingBox.OverlapsOrTouches(targetBox))
            {
                // Check the OverlapBoundary between the lineString and the shell line of the polygon.
                List<LineSegment3DInteraction> interactions = line3D.FindInteractions(polyLine, tol);
                for (int index = 0; index < interactions.Count; index++)
                {
                    LineSegment3DInteraction segmentInteraction = interactions[index];
                    if (segmentInteraction.Type == Interaction3D.Intersect)
                    {
                        return true;
                    }
                }
            }

            // Inner rings are scanned even when the outer ring's boxes did not meet, so a line
            // lying inside a hole is still tested against it.
            for (int i = 0; i < poly3D.InnerRingCount; i++)
            {
                Line3D innerRing = poly3D.GetInnerRing(i);
                BoundingBox3D<Line3D> innerBox = innerRing.CalculateBoundingBox();
                if (outerRingBox.OverlapsOrTouches(innerBox))
                {
                    // Check the OverlapBoundary between the lineString and the inner ring of the polygon.
                    List<LineSegment3DInteraction> interactions = line3D.FindInteractions(innerRing, tol);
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

            return false;
        }
    }
}
