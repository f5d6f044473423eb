// Stand-in for the map platform's (OSGeo.MisaLor) AGF reader/writer: encodes and decodes the
// stand-in geometries in the binary AGF (FGF) layout, little-endian, XY or XYZ.
using System;
using System.Collections.Generic;
using System.IO;

namespace OSGeo.MisaLor
{
    public partial class MgAgfReaderWriter : MgDisposable
    {
        private const int ArcSegment = 0x82;
        private const int LinearSegment = 0x83;

        private readonly MgGeometryFactory factory = new MgGeometryFactory();

        public MgGeometry Read(MgByteReader reader)
        {
            byte[] agf = reader.ToArray();
            using (BinaryReader input = new BinaryReader(new MemoryStream(agf)))
            {
                try
                {
                    return ReadGeometry(input);
                }
                catch (EndOfStreamException e)
                {
                    throw new MgException("Invalid AGF stream: " + e.Message);
                }
            }
        }

        public MgByteReader Write(MgGeometry geometry)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter output = new BinaryWriter(stream))
            {
                WriteGeometry(output, geometry);
            }
            byte[] agf = stream.ToArray();
            return new MgByteReader(agf, agf.Length, "application/agf");
        }

        #region reading

        private MgGeometry ReadGeometry(BinaryReader input)
        {
            int type = input.ReadInt32();
            switch (type)
            {
                case MgGeometryType.Point:
                {
                    bool hasZ = ReadDimensionality(input);
                    return factory.CreatePoint(ReadCoordinate(input, hasZ));
                }
                case MgGeometryType.LineString:
                {
                    bool hasZ = ReadDimensionality(input);
                    return new MgLineString(ReadCoordinates(input, hasZ, input.ReadInt32()));
                }
                case MgGeometryType.Polygon:
                {
                    bool hasZ = ReadDimensionality(input);
                    int rings = input.ReadInt32();
                    var linearRings = new List<MgLinearRing>();
                    for (int i = 0; i < rings; i++)
                        linearRings.Add(new MgLinearRing(ReadCoordinates(input, hasZ, input.ReadInt32())));
                    return new MgPolygon(linearRings[0], linearRings.GetRange(1, rings - 1));
                }
                case MgGeometryType.CurveString:
                {
                    bool hasZ = ReadDimensionality(input);
                    return new MgCurveString(ReadSegments(input, hasZ));
                }
                case MgGeometryType.CurvePolygon:
                {
                    bool hasZ = ReadDimensionality(input);
                    int rings = input.ReadInt32();
                    var curveRings = new List<MgCurveRing>();
                    for (int i = 0; i < rings; i++)
                        curveRings.Add(new MgCurveRing(ReadSegments(input, hasZ)));
                    return new MgCurvePolygon(curveRings[0], curveRings.GetRange(1, rings - 1));
                }
                case MgGeometryType.MultiPoint:
                    return new MgMultiPoint(ReadMembers<MgPoint>(input));
                case MgGeometryType.MultiLineString:
                    return new MgMultiLineString(ReadMembers<MgLineString>(input));
                case MgGeometryType.MultiPolygon:
                    return new MgMultiPolygon(ReadMembers<MgPolygon>(input));
                case MgGeometryType.MultiCurveString:
                    return new MgMultiCurveString(ReadMembers<MgCurveString>(input));
                case MgGeometryType.MultiCurvePolygon:
                    return new MgMultiCurvePolygon(ReadMembers<MgCurvePolygon>(input));
                case MgGeometryType.MultiGeometry:
                    return new MgMultiGeometry(ReadMembers<MgGeometry>(input));
                default:
                    throw new MgException("Unknown AGF geometry type " + type);
            }
        }

        private List<T> ReadMembers<T>(BinaryReader input) where T : MgGeometry
        {
            int count = input.ReadInt32();
            var members = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                if (!(ReadGeometry(input) is T member))
                    throw new MgException("Invalid AGF aggregate member");
                members.Add(member);
            }
            return members;
        }

        private static bool ReadDimensionality(BinaryReader input)
        {
            int dimensionality = input.ReadInt32();
            // This stub reads only XY (0) and XYZ (1) and throws on any other dimensionality,
            // while the FGF layout also defines measures (2 for XYM, 3 for XYZM), which the
            // platform's reader decodes.
            if (dimensionality != 0 && dimensionality != 1)
                throw new MgException("Unsupported AGF dimensionality " + dimensionality);
            return dimensionality == 1;
        }

        private static MgCoordinate ReadCoordinate(BinaryReader input, bool hasZ)
        {
            double x = input.ReadDouble();
            double y = input.ReadDouble();
            double z = hasZ ? input.ReadDouble() : double.NaN;
            return new MgCoordinate(x, y, z, hasZ);
        }

        private static List<MgCoordinate> ReadCoordinates(BinaryReader input, bool hasZ, int count)
        {
            var coordinates = new List<MgCoordinate>(count);
            for (int i = 0; i < count; i++)
                coordinates.Add(ReadCoordinate(input, hasZ));
            return coordinates;
        }

        private static List<MgCurveSegment> ReadSegments(BinaryReader input, bool hasZ)
        {
            MgCoordinate start = ReadCoordinate(input, hasZ);
            int count = input.ReadInt32();
            var segments = new List<MgCurveSegment>(count);
            for (int i = 0; i < count; i++)
            {
                int type = input.ReadInt32();
                if (type == ArcSegment)
                {
                    MgCoordinate mid = ReadCoordinate(input, hasZ);
                    MgCoordinate end = ReadCoordinate(input, hasZ);
                    segments.Add(new MgArcSegment(start, end, mid));
                    start = end;
                }
                else if (type == LinearSegment)
                {
                    var coordinates = new List<MgCoordinate> { start };
                    coordinates.AddRange(ReadCoordinates(input, hasZ, input.ReadInt32()));
                    segments.Add(new MgLinearSegment(coordinates));
                    start = coordinates[coordinates.Count - 1];
                }
                else
                {
                    throw new MgException("Unknown AGF curve segment type " + type);
                }
            }
            return segments;
        }

        #endregion

        #region writing

        private static void WriteGeometry(BinaryWriter output, MgGeometry geometry)
        {
            output.Write(geometry.GeometryType);
            switch (geometry)
            {
                case MgPoint point:
                    WriteDimensionality(output, point.GetCoordinate());
                    WriteCoordinate(output, point.GetCoordinate(), HasZ(point.GetCoordinate()));
                    break;
                case MgLineString lineString:
                    WriteCoordinateList(output, lineString.Coordinates, true);
                    break;
                case MgPolygon polygon:
                {
                    bool hasZ = WriteDimensionality(output, First(polygon.ExteriorRing.Coordinates));
                    output.Write(polygon.InteriorRingCount + 1);
                    WriteRing(output, polygon.ExteriorRing.Coordinates, hasZ);
                    for (int i = 0; i < polygon.InteriorRingCount; i++)
                        WriteRing(output, polygon.GetInteriorRing(i).Coordinates, hasZ);
                    break;
                }
                case MgCurveString curveString:
                {
                    bool hasZ = WriteDimensionality(output, StartOf(curveString.Segments));
                    WriteSegments(output, curveString.Segments, hasZ);
                    break;
                }
                case MgCurvePolygon curvePolygon:
                {
                    bool hasZ = WriteDimensionality(output, StartOf(curvePolygon.ExteriorRing.Segments));
                    output.Write(curvePolygon.InteriorRingCount + 1);
                    WriteSegments(output, curvePolygon.ExteriorRing.Segments, hasZ);
                    for (int i = 0; i < curvePolygon.InteriorRingCount; i++)
                        WriteSegments(output, curvePolygon.GetInteriorRing(i).Segments, hasZ);
                    break;
                }
                case MgMultiPoint multi: WriteMembers(output, multi.Members); break;
                case MgMultiLineString multi: WriteMembers(output, multi.Members); break;
                case MgMultiPolygon multi: WriteMembers(output, multi.Members); break;
                case MgMultiCurveString multi: WriteMembers(output, multi.Members); break;
                case MgMultiCurvePolygon multi: WriteMembers(output, multi.Members); break;
                case MgMultiGeometry multi: WriteMembers(output, multi.Members); break;
                default:
                    throw new MgException("Geometry cannot be written as AGF");
            }
        }

        private static void WriteMembers<T>(BinaryWriter output, List<T> members) where T : MgGeometry
        {
            output.Write(members.Count);
            foreach (T member in members)
                WriteGeometry(output, member);
        }

        private static MgCoordinate First(List<MgCoordinate> coordinates) => coordinates.Count > 0 ? coordinates[0] : null;

        private static MgCoordinate StartOf(List<MgCurveSegment> segments)
        {
            if (segments.Count == 0)
                return null;
            return segments[0] is MgArcSegment arc ? arc.StartCoordinate : First(((MgLinearSegment) segments[0]).Coordinates);
        }

        private static bool HasZ(MgCoordinate coordinate) => coordinate != null && !double.IsNaN(coordinate.Z);

        private static bool WriteDimensionality(BinaryWriter output, MgCoordinate first)
        {
            bool hasZ = HasZ(first);
            output.Write(hasZ ? 1 : 0);
            return hasZ;
        }

        private static void WriteCoordinateList(BinaryWriter output, List<MgCoordinate> coordinates, bool withDimensionality)
        {
            bool hasZ = withDimensionality ? WriteDimensionality(output, First(coordinates)) : HasZ(First(coordinates));
            WriteRing(output, coordinates, hasZ);
        }

        private static void WriteRing(BinaryWriter output, List<MgCoordinate> coordinates, bool hasZ)
        {
            output.Write(coordinates.Count);
            foreach (MgCoordinate coordinate in coordinates)
                WriteCoordinate(output, coordinate, hasZ);
        }

        private static void WriteCoordinate(BinaryWriter output, MgCoordinate coordinate, bool hasZ)
        {
            output.Write(coordinate.X);
            output.Write(coordinate.Y);
            if (hasZ)
                output.Write(double.IsNaN(coordinate.Z) ? 0.0 : coordinate.Z);
        }

        private static void WriteSegments(BinaryWriter output, List<MgCurveSegment> segments, bool hasZ)
        {
            WriteCoordinate(output, StartOf(segments), hasZ);
            output.Write(segments.Count);
            foreach (MgCurveSegment segment in segments)
            {
                if (segment is MgArcSegment arc)
                {
                    output.Write(ArcSegment);
                    WriteCoordinate(output, arc.ControlCoordinate, hasZ);
                    WriteCoordinate(output, arc.EndCoordinate, hasZ);
                }
                else
                {
                    List<MgCoordinate> coordinates = ((MgLinearSegment) segment).Coordinates;
                    output.Write(LinearSegment);
                    output.Write(coordinates.Count - 1);
                    for (int i = 1; i < coordinates.Count; i++)
                        WriteCoordinate(output, coordinates[i], hasZ);
                }
            }
        }

        #endregion
    }
}
