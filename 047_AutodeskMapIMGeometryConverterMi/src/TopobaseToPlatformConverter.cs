/*
 * Builds MisaLor platform geometries from the product's geometries through a MgGeometryFactory
 * owned by the instance, writing every coordinate as XY or XYZ according to the dimensionality
 * fixed at construction. Convert tests the input against each supported kind and, where a line,
 * polygon or multi-part geometry carries arcs, switches to the curve form of the platform type.
 * Arcs are recovered from point interpretations by CurveStringToPlatformSegs, which regroups the
 * points into linear and arc segments. A malformed arc sequence raises a private exception that
 * Convert turns into a null result, and unsupported kinds also return null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.GeometryConverter.MisaLorPlatform
{
    public class TopobaseToPlatformConverter
    {
        /// <summary>
        /// XY writes 2D coordinates; any other value writes X, Y and Z.
        /// </summary>
        private readonly Dimensionality dims;
        /// <summary>
        /// Created once per instance and used for every platform object this instance builds.
        /// </summary>
        private readonly MgGeometryFactory factory;

        public TopobaseToPlatformConverter(Dimensionality dims)
        {
            this.dims = dims;
            factory = new MgGeometryFactory();
        }

        public MgGeometry Convert(Graphic.Geometry geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            try
            {
                if (geometry is Point tbPoint)
                {
                    return PointToPlatform(tbPoint);
                }
                // Polygons are passed as LineString elsewhere in this class, so testing for
                // Polygon before LineString keeps them out of the line branch.
                if (geometry is Graphic.Polygon polygon)
                {
                    // Once the polygon reports arcs, the exterior and every hole become curve
                    // rings, including holes made only of straight points.
                    if (polygon.HasArcs)
                    {
                        var rings = new MgCurveRingCollection();
                        for (var i = 0; i < polygon.HolesCount; i++)
                        {
                            var hole = polygon.GetHoleAt(i);
                            var mgRing = PolygonToPlatformCurveRing(hole);
                            rings.Add(mgRing);
                        }

                        var exteriorCurveRing = PolygonToPlatformCurveRing(polygon);

                        return factory.CreateCurvePolygon(exteriorCurveRing, rings);
                    }

                    // Without arcs each ring is a plain linear ring built from all its points in
                    // order.
                    var holes = new MgLinearRingCollection();
                    for (int i = 0; i < polygon.HolesCount; ++i)
                    {
                        Graphic.Polygon hole = polygon.GetHoleAt(i);
                        MgCoordinateCollection coords = LineStringToPlatformCoords(hole);
                        holes.Add(factory.CreateLinearRing(coords));
                    }

                    MgCoordinateCollection exteriorRingCoords = LineStringToPlatformCoords(polygon);
                    MgLinearRing exteriorRing = factory.CreateLinearRing(exteriorRingCoords);
                    return factory.CreatePolygon(exteriorRing, holes);
                }
                if (geometry is LineString lineString)
                {
                    // Lines with arcs become curve strings; others keep the plain line string
                    // type.
                    return lineString.HasArcs
                        ? CurveStringToPlatform(lineString)
                        : LineStringToPlatform(lineString);
                }
                if (geometry is MultiPoint multiPoint)
                {
                    var pointCol = new MgPointCollection();
                    // Each part is written through the same coordinate rule as a single point.
                    for (var i = 0; i < multiPoint.Count; i++)
                        pointCol.Add(PointToPlatform(multiPoint[i]));
                    return factory.CreateMultiPoint(pointCol);
                }
                if (geometry is MultiLineString multiLine)
                {
                    // One arced part is enough to send every part into the curve collection; a
                    // straight part with two or more points then becomes a curve string holding
                    // one linear segment.
                    var hasCurves = false;
                    for (var i = 0; i < multiLine.Count; i++)
                    {
                        var segment = multiLine[i];
                        if (!segment.HasArcs)
                            continue;

                        hasCurves = true;
                        break;
                    }

                    if (hasCurves)
                    {
                        // Handle Curves
                        var curveStrings = new MgCurveStringCollection();
                        for (var i = 0; i < multiLine.Count; i++)
                            curveStrings.Add(CurveStringToPlatform(multiLine[i]));
                        return factory.CreateMultiCurveString(curveStrings);
                    }

                    var lineStrings = new MgLineStringCollection();
                    for (int i = 0; i < multiLine.Count; ++i)
                    {
                        lineStrings.Add(LineStringToPlatform(multiLine[i]));
                    }

                    return factory.CreateMultiLineString(lineStrings);
                }
                if (geometry is MultiPolygon multiPoly)
                {
                    // Same rule as the multi-line branch: one arced member turns every member,
                    // straight ones included, into a curve polygon.
                    var hasCurves = false;
                    for (var i = 0; i < multiPoly.Count; i++)
                    {
                        var segment = multiPoly[i];
                        if (!segment.HasArcs)
                            continue;

                        hasCurves = true;
                        break;
                    }

                    if (hasCurves)
                    {
                        // Handle Curves
                        var count = multiPoly.Count;
                        var polygons = new MgCurvePolygonCollection();
                        for (var i = 0; i < count; i++)
                        {
                            var tbPoly = multiPoly[i];
                            var rings = new MgCurveRingCollection();
                            var holesCount = tbPoly.HolesCount;
                            for (var h = 0; h < holesCount; h++)
                            {
                                Graphic.Polygon hole = tbPoly.GetHoleAt(h);
                                MgCurveRing mgRing = PolygonToPlatformCurveRing(hole);
                                rings.Add(mgRing);
                            }

                            var exteriorRing = PolygonToPlatformCurveRing(tbPoly);
                            polygons.Add(factory.CreateCurvePolygon(exteriorRing, rings));
                        }

                        return factory.CreateMultiCurvePolygon(polygons);
                    }

                    // Without arcs anywhere, each member is built the same way as a single plain
                    // polygon.
                    var polygonCol = new MgPolygonCollection();
                    for (int i = 0; i < multiPoly.Count; ++i)
                    {
                        var poly = multiPoly[i];
                        var holes = new MgLinearRingCollection();
                        for (int j = 0; j < poly.HolesCount; ++j)
                        {
                            Graphic.Polygon hole = poly.GetHoleAt(j);
                            MgCoordinateCollection coords = LineStringToPlatformCoords(hole);
                            holes.Add(factory.CreateLinearRing(coords));
                        }

                        MgCoordinateCollection exteriorRingCoords = LineStringToPlatformCoords(poly);
                        MgLinearRing exteriorRing = factory.CreateLinearRing(exteriorRingCoords);
                        polygonCol.Add(factory.CreatePolygon(exteriorRing, holes));
                    }
                    return factory.CreateMultiPolygon(polygonCol);
                }
                if (geometry is Graphic.Collection col)
                {
                    // Members are converted recursively; a member that converts to null is left
                    // out instead of failing the whole collection.
                    var geomCol = new MgGeometryCollection();
                    for (var i = 0; i < col.Count; i++)
                    {
                        MgGeometry converted = Convert(col[i]);
                        if (converted != null)
                            geomCol.Add(converted);
                    }
                    return factory.CreateMultiGeometry(geomCol);
                }

                // Kinds matched by none of the tests above give null.
                return null;
            }
            catch (InvalidTopobaseGeometryException)
            {
                return null;
            }
        }

        private MgCurveRing PolygonToPlatformCurveRing(Graphic.Polygon polygon)
        {
            // The ring reuses the curve-string segment split; no closing point is added here.
            var curveSegs = CurveStringToPlatformSegs(polygon);
            var mgRing = factory.CreateCurveRing(curveSegs);
            return mgRing;
        }

        private MgCurveString CurveStringToPlatform(LineString lineString)
        {
            var curveSegs = CurveStringToPlatformSegs(lineString);
            return factory.CreateCurveString(curveSegs);
        }

        /// <summary>
        /// Walks the points once, gathering non-midpoint coordinates into a run; each arc midpoint
        /// closes the run as a linear segment when it holds two or more coordinates, takes the
        /// run's last coordinate as the arc start and the next point as the arc end, and starts a
        /// new run at that end so the following segment connects.
        /// </summary>
        private MgCurveSegmentCollection CurveStringToPlatformSegs(LineString lineString)
        {
            var col = new MgCurveSegmentCollection();
            var mgCoords = new MgCoordinateCollection();

            for (var i = 0; i < lineString.Count; i++)
            {
                var point = lineString[i];
                if (point.Interpretation != Interpretations.ArcMidpoint)
                {
                    MgCoordinate coord = CoordinateToPlatform(point);
                    mgCoords.Add(coord);
                }
                else
                {
                    //  if offcurve... start a new arc
                    if (mgCoords.Count == 0)
                        throw new InvalidTopobaseGeometryException();

                    var start = mgCoords[mgCoords.Count - 1];
                    // A run of one coordinate is just the arc start and forms no linear segment.
                    if (mgCoords.Count > 1)
                    {
                        // add the linear segment before the curved one
                        var ls = factory.CreateLinearSegment(mgCoords);
                        col.Add(ls);
                    }

                    mgCoords = new MgCoordinateCollection();

                    var mid = CoordinateToPlatform(point);
                    // The point after the midpoint is taken as the arc end whatever its own
                    // interpretation.
                    i++;
                    // A midpoint as the last point leaves the arc without an end.
                    if (i >= lineString.Count)
                        throw new InvalidTopobaseGeometryException();
                    point = lineString[i];
                    var end = CoordinateToPlatform(point);
                    mgCoords.Add(end);
                    // Example: points (0,0), (2,0), midpoint (3,1), (4,0), (5,0) give a linear
                    // segment (0,0)-(2,0), an arc from (2,0) through (3,1) to (4,0), and after the
                    // loop a linear segment (4,0)-(5,0).
                    var arc = factory.CreateArcSegment(start, end, mid);
                    col.Add(arc);
                }
            }

            // A trailing run of two or more coordinates becomes the last linear segment; a lone
            // arc end adds nothing.
            if (mgCoords.Count > 1)
            {
                var ls = factory.CreateLinearSegment(mgCoords);
                col.Add(ls);
            }

            return col;
        }

        private MgCoordinateCollection LineStringToPlatformCoords(LineString lineString)
        {
            var coords = new MgCoordinateCollection();
            // Interpretations are ignored here, which fits its callers: only the branches for
            // geometries without arcs use it.
            for (int i = 0; i < lineString.Count; ++i)
            {
                LinePoint point = lineString[i];
                MgCoordinate coord = CoordinateToPlatform(point);
                coords.Add(coord);
            }

            return coords;
        }

        private MgLineString LineStringToPlatform(LineString lineString)
        {
            var coords = LineStringToPlatformCoords(lineString);
            return factory.CreateLineString(coords);
        }

        private MgPoint PointToPlatform(Point point)
        {
            MgCoordinate coord = CoordinateToPlatform(point);
            MgPoint mgPoint = factory.CreatePoint(coord);

            return mgPoint;
        }

        /// <summary>
        /// Compares against XY only, so every other dimensionality reads Z from the point.
        /// </summary>
        private MgCoordinate CoordinateToPlatform(Point point) => dims == Dimensionality.XY
            ? factory.CreateCoordinateXY(point.X, point.Y)
            : factory.CreateCoordinateXYZ(point.X, point.Y, point.Z);

        /// <summary>
        /// Private to this class and thrown only from methods that Convert calls inside its try, so
        /// it never reaches callers.
        /// </summary>
        private class InvalidTopobaseGeometryException : System.Exception
        {
            public InvalidTopobaseGeometryException()
            {

            }
        }
    }  
}
