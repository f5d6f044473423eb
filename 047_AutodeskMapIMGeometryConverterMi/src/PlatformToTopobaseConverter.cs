/*
 * Rebuilds MisaLor platform geometries as the product's geometry objects, dispatching on the
 * platform geometry type to one converter per kind. Multi-part kinds loop over their parts and
 * reuse the single-part converters, and polygons reuse the ring conversion for the exterior and
 * each hole. Plain coordinate runs go through EnumerateLinePoints, which fixes 2D or 3D from the
 * first coordinate. Curve strings and curve rings are flattened segment by segment into one point
 * list in which arcs are marked by point interpretations, keeping X and Y only.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using OSGeo.MisaLor;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.GeometryConverter.MisaLorPlatform
{
    /// <summary>
    /// Maps MisaLor platform geometries onto the product's own model, keeping Z only where the
    /// source carries a finite value.
    /// </summary>
    public class PlatformToTopobaseConverter
    {
        /// <summary>
        /// Fewest points a converted curve-ring hole must have to be kept; holes of plain polygons
        /// are not checked against it.
        /// </summary>
        private const int PolygonMinPoints = 3;

        public Graphic.Geometry Convert(MgGeometry geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            Graphic.Geometry convertedGeometry = null;
            // A geometry type without a case here leaves the result null, so callers see an
            // unsupported kind as a failed conversion.
            switch (geometry.GeometryType)
            {
                case MgGeometryType.Point:
                    convertedGeometry = PointEntityConvert((MgPoint) geometry);
                    break;

                case MgGeometryType.LineString:
                    convertedGeometry = PolylineEntityConvert((MgLineString) geometry);
                    break;

                case MgGeometryType.Polygon:
                    convertedGeometry = PolygonEntityConvert((MgPolygon) geometry);
                    break;

                case MgGeometryType.MultiPoint:
                    convertedGeometry = MPointEntityConvert((MgMultiPoint) geometry);
                    break;

                case MgGeometryType.MultiPolygon:
                    convertedGeometry = MPolygonEntityConvert((MgMultiPolygon) geometry);
                    break;

                case MgGeometryType.MultiCurvePolygon:
                    convertedGeometry = MCurvePolygonEntityConvert((MgMultiCurvePolygon) geometry);
                    break;

                case MgGeometryType.MultiLineString:
                    convertedGeometry = MLineStringEntityConvert((MgMultiLineString) geometry);
                    break;

                case MgGeometryType.MultiCurveString:
                    convertedGeometry = MCurveStringEntityConvert((MgMultiCurveString) geometry);
                    break;

                case MgGeometryType.CurveString:
                    convertedGeometry = CurveStringConvert((MgCurveString) geometry);
                    break;

                case MgGeometryType.CurvePolygon:
                    convertedGeometry = CurvePolygonConvert((MgCurvePolygon) geometry);
                    break;
            }

            return convertedGeometry;
        }

        private Point PointEntityConvert(MgPoint geometry)
        {
            MgCoordinate mgCoord = geometry.GetCoordinate();
            // A NaN or infinite Z marks a coordinate without height, so the point is built 2D; a
            // finite Z, even 0, keeps a 3D point.
            double z = mgCoord.Z;
            if (double.IsNaN(z) || double.IsInfinity(z))
            {
                return new Point(mgCoord.X, mgCoord.Y);
            }
            return new Point(mgCoord.X, mgCoord.Y, z);
        }

        private LineString PolylineEntityConvert(MgLineString lineString)
        {
            var topobaseLineString = new LineString();
            // AddRange drains the lazy point sequence here, while the platform line string is
            // still alive.
            topobaseLineString.AddRange(this.EnumerateLinePoints(lineString.GetCoordinates()));
            return topobaseLineString;
        }

        private Graphic.Polygon PolygonEntityConvert(MgPolygon geometry)
        {
            MgLinearRing externalRing = geometry.ExteriorRing;
            // The exterior ring itself becomes the polygon, and each interior ring is then added
            // to it as a hole in platform order.
            Graphic.Polygon polygon = LinearRingConvert(externalRing);

            int holesCount = geometry.InteriorRingCount;
            for (int holeIdx = 0; holeIdx < holesCount; ++holeIdx)
            {
                // add the hole
                Graphic.Polygon hole = LinearRingConvert(geometry.GetInteriorRing(holeIdx));
                // Holes are added whatever their point count, unlike curve polygon holes.
                polygon.AddHole(hole);
            }

            return polygon;
        }

        private Graphic.Polygon LinearRingConvert(MgLinearRing ring)
        {
            var polygon = new Graphic.Polygon();
            // Z handling follows EnumerateLinePoints per ring, so one ring can come out 3D while
            // another ring of the same polygon is 2D.
            polygon.AddRange(this.EnumerateLinePoints(ring.GetCoordinates()));

            return polygon;
        }

        private Graphic.Polygon CurvePolygonConvert(MgCurvePolygon polygon)
        {
            var exteriorRing = polygon.ExteriorRing;
            Graphic.Polygon topobasePolygon = CurveRingConvert(exteriorRing);
            for (var i = 0; i < polygon.InteriorRingCount; i++)
            {
                var interior = polygon.GetInteriorRing(i);
                Graphic.Polygon hole = CurveRingConvert(interior);
                // A hole that flattens to fewer than three points, for instance one made only of
                // segment types this converter does not handle, is dropped instead of added.
                if (hole.Count >= PolygonMinPoints)
                    topobasePolygon.AddHole(hole);
            }

            return topobasePolygon;
        }

        private Graphic.Polygon CurveRingConvert(MgCurveRing geometry)
        {
            var p = new Graphic.Polygon();

            for (var i = 0; i < geometry.Count; i++)
            {
                var mgSegment = geometry.GetSegment(i);
                // i == 0 tells the segment converter it is writing the first segment, the only one
                // whose start point is not already in the list.
                CurveSegmentConvert(p, i == 0, mgSegment);
            }

            return p;
        }

        private void CurveSegmentConvert(LineString lineString, bool isFirst, MgCurveSegment segment)
        {
            // Segment types other than linear and arc match no case and add nothing.
            switch (segment)
            {
                case MgLinearSegment linearSegment:
                {
                    var coordinates = linearSegment.GetCoordinates();
                    var first = true;
                    while (coordinates.MoveNext())
                    {
                        var mgCoordinate = coordinates.GetCurrent();
                        if (first)
                        {
                            first = false;
                            // Each later segment begins at the previous segment's end, which is
                            // already the list's last point, so its first coordinate is skipped.
                            // Example: segments (0,0)-(1,0) and (1,0)-(2,0) give (0,0), (1,0),
                            // (2,0) without repeating (1,0).
                            if (!isFirst)
                                continue;
                        }

                        // Only X and Y are copied; Z from curve segments is not kept.
                        lineString.Add(new LinePoint(mgCoordinate.X, mgCoordinate.Y));
                    }

                    return;
                }
                case MgArcSegment arcSegment:
                {
                    var start = arcSegment.StartCoordinate;
                    var mid = arcSegment.ControlCoordinate;
                    var end = arcSegment.EndCoordinate;
                    if (isFirst)
                    {
                        // The arc start is marked arc begin, the control point arc midpoint and the
                        // end as arc end. The other converter relies on exactly this
                        // pattern to rebuild arcs.
                        lineString.Add(new LinePoint(start.X, start.Y, Interpretations.ArcBegin));
                    }
                    else
                    {
                        // On a continuation the shared start is already present, so only its
                        // interpretation is changed to arc begin.
                        lineString[lineString.Count - 1].Interpretation = Interpretations.ArcBegin;
                    }

                    // Example: a linear segment (0,0)-(2,0) followed by an arc from (2,0) through
                    // (3,1) to (4,0) yields (0,0), (2,0) as arc begin, (3,1) as arc midpoint and
                    // (4,0) as arc end.
                    lineString.Add(new LinePoint(mid.X, mid.Y, Interpretations.ArcMidpoint));
                    lineString.Add(new LinePoint(end.X, end.Y, Interpretations.ArcEnd));
                    break;
                }
            }
        }

        private Graphic.LineString CurveStringConvert(MgCurveString geometry)
        {
            // Same walk as CurveRingConvert but into a line string; a curve string with no
            // segments yields an empty line string.
            var p = new LineString();

            for (var i = 0; i < geometry.Count; i++)
            {
                var mgSegment = geometry.GetSegment(i);
                CurveSegmentConvert(p, i == 0, mgSegment);
            }

            return p;
        }
        private MultiPolygon MPolygonEntityConvert(MgMultiPolygon geometry)
        {
            // Parts are converted in platform order; an empty multi-polygon gives an empty
            // MultiPolygon.
            MultiPolygon newMultiGeometry = new MultiPolygon();
            int subCount = geometry.Count;
            for (int i = 0; i < subCount; ++i)
            {
                MgPolygon subGeom = geometry.GetPolygon(i);
                newMultiGeometry.Add(PolygonEntityConvert(subGeom));
            }
            return newMultiGeometry;
        }

        private MultiPolygon MCurvePolygonEntityConvert(MgMultiCurvePolygon geometry)
        {
            MultiPolygon newMultiGeometry = new MultiPolygon();
            var numGeometries = geometry.Count;
            for (var i = 0; i < numGeometries; ++i)
            {
                var mgPolygon = geometry.GetCurvePolygon(i);
                // Each part goes through CurvePolygonConvert, so holes shorter than three points
                // are dropped within each part.
                newMultiGeometry.Add(CurvePolygonConvert(mgPolygon));
            }

            return newMultiGeometry;
        }

        private MultiLineString MLineStringEntityConvert(MgMultiLineString geometry)
        {
            MultiLineString newMultiGeometry = new MultiLineString();
            int subCount = geometry.Count;
            for (int i = 0; i < subCount; ++i)
            {
                MgLineString subGeom = geometry.GetLineString(i);
                // Each part is converted as a single line string, so each settles its own 2D or 3D
                // form from its first coordinate.
                newMultiGeometry.Add(PolylineEntityConvert(subGeom));
            }
            return newMultiGeometry;
        }

        private MultiLineString MCurveStringEntityConvert(MgMultiCurveString geometry)
        {
            MultiLineString newMultiGeometry = new MultiLineString();
            int subCount = geometry.Count;
            for (int i = 0; i < subCount; ++i)
            {
                MgCurveString subGeom = geometry.GetCurveString(i);
                // Each part is flattened with the same arc marking as a single curve string.
                newMultiGeometry.Add(CurveStringConvert(subGeom));
            }
            return newMultiGeometry;
        }

        private MultiPoint MPointEntityConvert(MgMultiPoint geometry)
        {

            MultiPoint newMultiGeometry = new MultiPoint();
            int subCount = geometry.Count;
            for (int i = 0; i < subCount; ++i)
            {
                MgPoint subGeom = geometry.GetPoint(i);
                // Each point decides its own dimensionality from its Z.
                newMultiGeometry.Add(PointEntityConvert(subGeom));
            }
            return newMultiGeometry;
        }

        [NotNull]
        private IEnumerable<LinePoint> EnumerateLinePoints([NotNull] MgCoordinateIterator coordinateIterator)
        {
            // An empty iterator yields nothing, leaving the caller's line string or ring empty.
            if (!coordinateIterator.MoveNext())
            {
                yield break;
            }

            MgCoordinate firstCoordinate = coordinateIterator.GetCurrent();
            double z = firstCoordinate.Z;
            // Dimensionality is decided once from the first coordinate and applied to all; in a 2D
            // run a later finite Z is dropped, and in a 3D run a later NaN Z is copied as NaN.
            bool is2D = double.IsNaN(z) || double.IsInfinity(z);

            // A do-while is used because the first MoveNext above already positioned the iterator
            // on the first coordinate, which must be emitted before advancing.
            do
            {
                MgCoordinate coordinate = coordinateIterator.GetCurrent();
                if (is2D)
                {
                    yield return new LinePoint(coordinate.X, coordinate.Y);
                }
                else
                {
                    yield return new LinePoint(coordinate.X, coordinate.Y, coordinate.Z);
                }
            } while (coordinateIterator.MoveNext());
        }
    }
}
