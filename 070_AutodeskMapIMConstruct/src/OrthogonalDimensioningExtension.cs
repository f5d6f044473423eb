/*
 * Builds an orthogonal dimension whose start lies on a baseline the user defines with two points,
 * and whose end lies on that same baseline at a chosen distance from the start. After the base
 * point, a distinct direction point and a start point on the baseline are picked, a circle of that
 * radius around the start is cut with the baseline, and the intersection lying in the baseline's
 * direction becomes EndPoint. The workflow then follows the inherited sequence: the offset point
 * is requested until it is not skipped, embedded features are collected, and CreateFeatures runs.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using System;

namespace Autodesk.Map.IM.Construct
{
    internal class OrthogonalDimensioningExtension : OrthogonalDimensioning
    {
        public OrthogonalDimensioningExtension(Document doc, string dimType, FeatureClass dimensionFeatureClass) : base(doc, dimType, dimensionFeatureClass)
        {
        }

        public override void PerformDimensioning()
        {
            using (MapOperations mapOps = new MapOperations(doc))
            {
                if (!mapOps.EnsureCoGoDataModel(true))
                    return;

                bool aborted;

                // pick base point of baseline
                Element.Point point0 = mapOps.SelectPoint(Resources.SelectBasePoint, out aborted);
                // An undefined point or a disposed MapOperations ends the workflow.
                if (mapOps.IsDisposed || (!point0.Point3D.IsDefined()))
                {
                    return;
                }

                // pick a point on baseline
                bool baselinePointsAreNotEqual = false;
                Element.Point point1 = null;
                // Repeats until the direction point differs from the base point, because two equal
                // points define no line; each failed try shows a message.
                while (!baselinePointsAreNotEqual)
                {
                    point1 = mapOps.SelectPoint(Resources.SelectDirection + " " + Resources.OfBaseline, out aborted);
                    if (mapOps.IsDisposed || (!point1.Point3D.IsDefined()))
                    {
                        return;
                    }
                    if (point0.Equals(point1))
                    {
                        doc.ApplicationObject.MessageBox(Resources.BaselinePointsAreEqual, Resources.Error);
                    }
                    else
                    {
                        baselinePointsAreNotEqual = true;
                    }

                }

                // pick end point of orthogonal
                bool abscissaStartOnStraight = false;
                Straight2D straight = null;
                // Repeats the start-point pick until it lies on the baseline; the straight is
                // rebuilt each time from the same two points.
                while (!abscissaStartOnStraight)
                {
                    if (!SelectStartPoint(mapOps))
                        return;

                    // start point must be on Straight2D
                    Tolerance t = Tolerance.CreateFromSDOTolerance(doc.Connection.DefaultSpatialTolerance);
                    straight = new Straight2D(new Point2D(point0.Point3D.X, point0.Point3D.Y), new Point2D(point1.Point3D.X, point1.Point3D.Y));
                    if (CheckAbscissaStartPoint(new Point2D(StartPoint.X, StartPoint.Y), straight, t))
                    {
                        abscissaStartOnStraight = true;
                    }
                    else
                    {
                        doc.ApplicationObject.MessageBox(Resources.PointNotOnLine, Resources.Error);
                    }
                }
                double radius = double.NaN;
                // point2 one point of the radius
                if (StartPoint.IsDefined())
                {
                    radius = mapOps.SelectDistance(Resources.SelectRadius, StartPoint);
                    // abort
                    if (mapOps.IsDisposed)
                        return;

                    // no distance picked
                    if (double.IsNaN(radius) || (radius == 0))
                        return;

                }

                // The centre lies on the baseline, so with a nonzero radius the circle cuts it in
                // two points, one on each side of the start.
                Circle2D circle = new Circle2D(new Point2D(StartPoint.X, StartPoint.Y), radius);

                // point3 end point of orthogonal
                var interSectionPoints = circle.CalculateIntersectionPoints(straight);

                var vector0 = new Vector2D(new Point2D(point0.Point3D.X, point0.Point3D.Y), new Point2D(point1.Point3D.X, point1.Point3D.Y));
                EndPoint = new Point3D(interSectionPoints[0].X, interSectionPoints[0].Y, 0);
                var vector1 = new Vector2D(new Point2D(StartPoint.X, StartPoint.Y), interSectionPoints[1]);
                // EndPoint defaults to the first intersection and switches to the second only if
                // the vector from the start to the second has the baseline's direction within
                // 0.000001. For example, with base (0,0), direction point (10,0), start (5,0) and
                // radius 2, the intersections are (3,0) and (7,0), and in either order EndPoint
                // becomes (7,0).
                if (System.Math.Abs(vector0.Direction - vector1.Direction) < 0.000001)
                    EndPoint = new Point3D(interSectionPoints[1].X, interSectionPoints[1].Y, 0);

                SelectionResult result;
                do
                    result = SelectOffsetPoint(mapOps);
                while (result == SelectionResult.Skipped);

                if (result == SelectionResult.Aborted)
                    return;

                var selectResult = SelectEmbeddedFeatures(mapOps);
                if (selectResult == SelectionResult.Aborted)
                    return;

                CreateFeatures(mapOps);
            }
        }


        /// <summary>
        /// True when the point's projection onto the straight equals the point within the
        /// tolerance, that is, when it lies on the infinite line through the two baseline points.
        /// </summary>
        private bool CheckAbscissaStartPoint(Point2D midPoint, Straight2D straight, Tolerance t)
        {
          var checkAbscissaStartPoint = straight.Projection(midPoint).Equals(midPoint, t);
            return checkAbscissaStartPoint;
        }
    }
}
