/*
 * Finds the model face that a drawing edge stands for when that face is seen edge-on in the view.
 * The view direction is computed once from the camera, eye toward target. FindFace checks each
 * face adjacent to the edge. A plane qualifies if its normal is perpendicular to the view, and a
 * cylinder if its axis lies along it; edge-loop shape tests then follow. The first face that
 * matches is returned, or null. NativeObjectSearchScope separately flags whether to search the
 * model or the flat pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Core.Utility;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ModelFaceFinder
    {
        private readonly UnitVector _viewDirection;

        internal ModelFaceFinder(DrawingView view)
        {
            _viewDirection = GetViewDirection(view);
        }

        internal Face FindFace(Edge edge)
        {
            // Tolerance shared by both tests: a plane needs an absolute dot product below 0.0001,
            // and line or axis alignment needs at least 0.9999.
            double normalEpsilon = 0.0001;

            var faces = new List<Face>();
            foreach (Face face in edge.Faces)
            {
                var surfaceType = face.SurfaceType;
                if (surfaceType == SurfaceTypeEnum.kPlaneSurface || surfaceType == SurfaceTypeEnum.kCylinderSurface)
                {
                    bool match = false;
                    if (surfaceType == SurfaceTypeEnum.kPlaneSurface)
                    {
                        if (face.Geometry is Plane)
                        {
                            // Remember that FACE.VisibleEdges does return edges that just belong to the visible part of the face,
                            // so we first need to find the edge loop that corresponds to that edge.
                            if (EdgeRepresentsPlanarFace(face, edge, _viewDirection, normalEpsilon))
                            {
                                match = true;
                            }
                        }
                    }
                    else if (surfaceType == SurfaceTypeEnum.kCylinderSurface)
                    {
                        if (face.Geometry is Cylinder)
                        {
                            if (EdgeRepresentsCylindricalFace(face, edge, _viewDirection, normalEpsilon))
                            {
                                match = true;
                            }
                        }

                    }
                    if (match)
                    {
                        faces.Add(face);
                    }
                }
            }
            // Only the first match in edge.Faces order is returned; further matches are ignored.
            return faces.FirstOrDefault();
        }

        private static bool EdgeRepresentsPlanarFace(Face face, Edge edge, UnitVector viewDirection, double normalEpsilon)
        {
            var plane = face.Geometry as Plane;
            if (plane is null)
            {
                return false;
            }

            // For example, a normal of (1,0,0) with a view direction of (0,0,-1) gives a dot
            // product of 0, so the plane is seen edge-on and the loop test runs.
            return Math.Abs(plane.Normal.DotProduct(viewDirection)) < normalEpsilon
                && SingleOuterEdgeLoopTest(face, edge, viewDirection, normalEpsilon);
        }

        /// <summary>
        /// Requires the edge to lie on the face's single outer loop. A one-edge loop is accepted.
        /// Otherwise the loop must have exactly four edges, with exactly two of them straight and
        /// along the view direction, and the given edge not among those two. A rectangular side
        /// face seen edge-on fits this: two edges project to points, and the given edge is one of
        /// the other two.
        /// </summary>
        private static bool SingleOuterEdgeLoopTest(Face face, Edge edge, UnitVector viewDirection, double normalEpsilon)
        {
            var outerEdgeLoop = SolidBodyUtils.SingleOuterEdgeLoop(face);
            if (outerEdgeLoop != null && SolidBodyUtils.EdgesContainsEdge(outerEdgeLoop.Edges, edge))
            {
                if (outerEdgeLoop.Edges.Count == 1)
                {
                    return true;
                }

                if (outerEdgeLoop.Edges.Count != 4)
                {
                    return false;
                }

                var otherEdges = new List<Edge>();
                foreach (Edge e in outerEdgeLoop.Edges)
                {
                    if (e.Geometry is LineSegment line
                        && Math.Abs(line.Direction.DotProduct(viewDirection)) >= (1d - normalEpsilon))
                    {
                        // The given edge runs along the line of sight, so it projects to a point
                        // and cannot stand for the face.
                        if (e == edge)
                        {
                            return false;
                        }
                        otherEdges.Add(e);
                    }
                }

                if (otherEdges.Count == 2)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool EdgeRepresentsCylindricalFace(Face face, Edge edge, UnitVector viewDirection, double normalEpsilon)
        {
            var cylinder = face.Geometry as Cylinder;
            if (cylinder is null)
            {
                return false;
            }

            // Only a cylinder viewed along its axis can project to a single curve.
            if (Math.Abs(cylinder.AxisVector.DotProduct(viewDirection)) >= (1d - normalEpsilon))
            {
                foreach (EdgeLoop el in face.EdgeLoops)
                {
                    if (el.IsOuterEdgeLoop)
                    {
                        // Index 1 is the first edge, because Inventor collections are one-based.
                        // This matches a cylinder face bounded by one circular edge.
                        if (el.Edges.Count == 1 && el.Edges[1] == edge)
                        {
                            return true;
                        }
                    }
                }
                return SingleOuterEdgeLoopTest(face, edge, viewDirection, normalEpsilon);
            }
            return false;
        }

        internal static UnitVector GetViewDirection(DrawingView view)
        {
            var camera = view.Camera;
            // The vector from eye to target is normalised, so dot products with it are plain
            // cosines.
            return camera.Eye.VectorTo(camera.Target).AsUnitVector();
        }
    }

    public class NativeObjectSearchScope
    {
        public bool SearchModel { get; private set; }
        public bool SearchFP { get; private set; }

        public NativeObjectSearchScope(bool searchModel, bool searchFlatPattern)
        {
            SearchModel = searchModel;
            SearchFP = searchFlatPattern;
        }

        /// <summary>
        /// A flat pattern view searches only the flat pattern, and any other view searches only the
        /// model.
        /// </summary>
        public NativeObjectSearchScope(DrawingView view)
        {
            if (view.IsFlatPatternView)
            {
                SearchModel = false;
                SearchFP = true;
                return;
            }
            SearchModel = true;
            SearchFP = false;
        }
    }
}
