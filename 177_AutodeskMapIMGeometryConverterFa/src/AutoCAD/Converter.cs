using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.AutoCAD
{
    /// <summary>
    /// Converts to and from the CAD host's entities: a point to a DBPoint, a line string to an open
    /// polyline and a polygon without holes to a closed one, arcs as vertex bulges. The polyline lies
    /// at the elevation of the first point; other geometries do not convert.
    /// </summary>
    public class Converter : ConverterBase
    {
        protected override Type DefaultType => typeof(Entity);

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality)
        {
            bool hasZ = dimensionality == Dimensionality.XYZ;
            switch (geometry)
            {
                case Polygon polygon when polygon.HolesCount == 0 && polygon.Count > 1:
                    return ToPolyline(polygon, polygon.Count - 1, true, hasZ);
                case Polygon _:
                    return null;
                case LineString line when line.Count > 0:
                    return ToPolyline(line, line.Count, false, hasZ);
                case Graphic.Point point when !(point is LinePoint):
                    return new DBPoint(new Point3d(point.X, point.Y, hasZ ? point.Z : 0));
            }
            return null;
        }

        /// <summary>
        /// An arc (begin, midpoint, end) becomes the bulge of its begin vertex: the tangent of a
        /// quarter of its included angle, negative when it turns clockwise.
        /// </summary>
        private static Polyline ToPolyline(LineString line, int count, bool closed, bool hasZ)
        {
            var polyline = new Polyline { Closed = closed, Elevation = hasZ ? line[0].Z : 0 };
            for (int i = 0; i < count; i++)
            {
                LinePoint point = line[i];
                if (point.Interpretation == Interpretations.ArcMidpoint)
                    continue;
                double bulge = 0;
                if (i + 2 < line.Count && line[i + 1].Interpretation == Interpretations.ArcMidpoint)
                    bulge = Bulge(point, line[i + 1], line[i + 2]);
                polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(point.X, point.Y), bulge, 0, 0);
            }
            return polyline;
        }

        private static double Bulge(Graphic.Point start, Graphic.Point mid, Graphic.Point end)
        {
            // The angle at the midpoint between the chords to both ends is pi minus half the arc's
            // included angle.
            double startDirection = Math.Atan2(start.Y - mid.Y, start.X - mid.X);
            double endDirection = Math.Atan2(end.Y - mid.Y, end.X - mid.X);
            double angleAtMid = Math.Abs(NormalizeAngle(endDirection - startDirection));
            double included = 2 * (Math.PI - angleAtMid);
            double cross = (mid.X - start.X) * (end.Y - start.Y) - (mid.Y - start.Y) * (end.X - start.X);
            return Math.Tan(included / 4) * (cross < 0 ? -1 : 1);
        }

        private static double NormalizeAngle(double angle)
        {
            while (angle > Math.PI) angle -= 2 * Math.PI;
            while (angle < -Math.PI) angle += 2 * Math.PI;
            return angle;
        }

        protected override Graphic.Geometry Read(object geometry)
        {
            switch (geometry)
            {
                case DBPoint point:
                    return new Graphic.Point(point.Position.X, point.Position.Y, point.Position.Z);
                case Polyline polyline when polyline.NumberOfVertices > 0:
                {
                    var points = new List<LinePoint>();
                    int count = polyline.NumberOfVertices;
                    int segments = polyline.Closed ? count : count - 1;
                    for (int i = 0; i <= segments; i++)
                    {
                        Point3d p = polyline.GetPoint3dAt(i % count);
                        if (i > 0 && points[points.Count - 1].Interpretation == Interpretations.ArcMidpoint)
                            points.Add(new LinePoint(p.X, p.Y, p.Z, Interpretations.ArcEnd));
                        else if (i < segments && polyline.GetBulgeAt(i) != 0)
                            points.Add(new LinePoint(p.X, p.Y, p.Z, Interpretations.ArcBegin));
                        else
                            points.Add(new LinePoint(p.X, p.Y, p.Z));
                        if (i < segments && polyline.GetBulgeAt(i) != 0)
                            points.Add(ArcMidpoint(p, polyline.GetPoint3dAt((i + 1) % count), polyline.GetBulgeAt(i)));
                    }
                    return polyline.Closed ? new Polygon(points) : new LineString(points);
                }
            }
            return null;
        }

        /// <summary>
        /// The arc's midpoint lies off the chord's middle, to the right for a positive (counter-clockwise)
        /// bulge, by the sagitta (bulge times half the chord).
        /// </summary>
        private static LinePoint ArcMidpoint(Point3d start, Point3d end, double bulge)
        {
            double mx = (start.X + end.X) / 2, my = (start.Y + end.Y) / 2;
            double dx = end.X - start.X, dy = end.Y - start.Y;
            double sagittaOverChord = bulge / 2;
            return new LinePoint(mx + dy * sagittaOverChord, my - dx * sagittaOverChord, start.Z, Interpretations.ArcMidpoint);
        }
    }
}
