/*
 * Converts geometries to and from the well-known binary byte layout. Writing checks for arcs first
 * and then walks the geometry recursively, giving each part a byte-order byte, a type code, then
 * counts and coordinates, all through one BinaryWriter into a memory stream. Reading goes through
 * WkbReader, which keeps a cursor into the byte array and the byte order of the part being read.
 * Read rejects input with bytes left after the geometry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.API.Converters.WellKnownBinary
{
    /// <summary>
    /// Converts to and from well-known binary (little-endian when written, both byte orders read;
    /// Z types numbered +1000). WKB holds no arcs: a geometry with arcs does not convert.
    /// </summary>
    public class WellKnownBinaryConverter : ConverterBase
    {
        /// <summary>
        /// These are the type codes of the standard layout; a Z geometry's code is the plain code
        /// plus ZOffset, so a point with Z is 1001.
        /// </summary>
        private const int WkbPoint = 1, WkbLineString = 2, WkbPolygon = 3, WkbMultiPoint = 4,
            WkbMultiLineString = 5, WkbMultiPolygon = 6, WkbGeometryCollection = 7, ZOffset = 1000;

        protected override Type DefaultType => typeof(byte[]);

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality)
        {
            // The arc check covers nested members too, so a collection holding one curved line
            // yields null as a whole.
            if (HasArcs(geometry))
                return null;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                if (!WriteGeometry(writer, geometry, dimensionality == Dimensionality.XYZ))
                    return null;
            }
            // ToArray is read after the using block so the writer has flushed all bytes;
            // MemoryStream.ToArray still works once the stream is closed.
            return stream.ToArray();
        }

        private static bool WriteGeometry(BinaryWriter writer, Graphic.Geometry geometry, bool hasZ)
        {
            int type;
            switch (geometry)
            {
                // A LinePoint is also a Point but is excluded here, so it falls to default and is
                // not written on its own. Polygon is tested before LineString because a polygon is
                // also a line string and would otherwise get type 2.
                case Graphic.Point _ when !(geometry is LinePoint): type = WkbPoint; break;
                case Polygon _: type = WkbPolygon; break;
                case LineString _: type = WkbLineString; break;
                case MultiPoint _: type = WkbMultiPoint; break;
                case MultiLineString _: type = WkbMultiLineString; break;
                case MultiPolygon _: type = WkbMultiPolygon; break;
                case Collection _: type = WkbGeometryCollection; break;
                default: return false;
            }
            // The byte 1 marks little-endian, the order BinaryWriter always uses for the int and
            // double values that follow.
            writer.Write((byte)1);
            writer.Write(type + (hasZ ? ZOffset : 0));
            switch (geometry)
            {
                case Polygon polygon:
                    // The ring count includes the outer ring, whose points are the polygon's own;
                    // a polygon with two holes writes 3 and then three point lists.
                    writer.Write(polygon.HolesCount + 1);
                    WritePoints(writer, polygon, hasZ);
                    for (int i = 0; i < polygon.HolesCount; i++)
                        WritePoints(writer, polygon.GetHoleAt(i), hasZ);
                    return true;
                case LineString line:
                    WritePoints(writer, line, hasZ);
                    return true;
                case Graphic.Point point:
                    WritePoint(writer, point, hasZ);
                    return true;
                case MultiPoint points: return WriteMembers(writer, points, hasZ);
                case MultiLineString lines: return WriteMembers(writer, lines, hasZ);
                case MultiPolygon polygons: return WriteMembers(writer, polygons, hasZ);
                case Collection collection: return WriteMembers(writer, collection, hasZ);
            }
            return false;
        }

        private static bool WriteMembers<T>(BinaryWriter writer, IList<T> members, bool hasZ) where T : Graphic.Geometry
        {
            // The count comes first, and a member that cannot be written fails the whole geometry,
            // so Write returns null even though bytes were already written.
            writer.Write(members.Count);
            foreach (T member in members)
                if (!WriteGeometry(writer, member, hasZ))
                    return false;
            return true;
        }

        private static void WritePoints(BinaryWriter writer, LineString line, bool hasZ)
        {
            writer.Write(line.Count);
            foreach (LinePoint point in line)
                WritePoint(writer, point, hasZ);
        }

        private static void WritePoint(BinaryWriter writer, Graphic.Point point, bool hasZ)
        {
            writer.Write(point.X);
            writer.Write(point.Y);
            if (hasZ)
                writer.Write(point.Z);
        }

        protected override Graphic.Geometry Read(object geometry)
        {
            if (!(geometry is byte[] wkb))
                return null;
            var reader = new WkbReader(wkb);
            Graphic.Geometry read = reader.ReadGeometry();
            // Trailing bytes mean the input was not a single geometry; ConvertFrom turns this
            // exception into null.
            if (!reader.AtEnd)
                throw new FormatException("Bytes follow the geometry.");
            return read;
        }

        private class WkbReader
        {
            private readonly byte[] data;
            private int position;
            private bool bigEndian;

            internal WkbReader(byte[] data)
            {
                this.data = data;
            }

            internal bool AtEnd => position == data.Length;

            private byte[] Take(int count)
            {
                if (position + count > data.Length)
                    throw new FormatException("The geometry ends early.");
                var bytes = new byte[count];
                Array.Copy(data, position, bytes, 0, count);
                position += count;
                // Bytes are reversed only when the data's order differs from the machine's: on a
                // little-endian machine a big-endian value is reversed and a little-endian one is
                // copied as is.
                if (bigEndian == BitConverter.IsLittleEndian)
                    Array.Reverse(bytes);
                return bytes;
            }

            private int ReadInt() => BitConverter.ToInt32(Take(4), 0);

            private double ReadDouble() => BitConverter.ToDouble(Take(8), 0);

            internal Graphic.Geometry ReadGeometry()
            {
                byte order = Take(1)[0];
                if (order > 1)
                    throw new FormatException("Unknown byte order " + order + ".");
                // The order is reset for each nested geometry, since every part carries its own
                // order byte.
                bigEndian = order == 0;
                int type = ReadInt();
                // A code above ZOffset marks Z values: 1003 reads as a polygon with Z, while 3
                // reads as a polygon in XY.
                bool hasZ = type > ZOffset;
                switch (hasZ ? type - ZOffset : type)
                {
                    case WkbPoint:
                        return ReadPoint(hasZ, false);
                    case WkbLineString:
                        return new LineString(ReadPoints(hasZ));
                    case WkbPolygon:
                    {
                        int rings = ReadInt();
                        // The first ring becomes the polygon itself and each further ring a hole.
                        if (rings < 1)
                            throw new FormatException("A polygon needs an outer ring.");
                        var polygon = new Polygon(ReadPoints(hasZ));
                        for (int i = 1; i < rings; i++)
                            polygon.AddHole(new Polygon(ReadPoints(hasZ)));
                        return polygon;
                    }
                    case WkbMultiPoint: return ReadMembers<MultiPoint, Graphic.Point>(new MultiPoint());
                    case WkbMultiLineString: return ReadMembers<MultiLineString, LineString>(new MultiLineString());
                    case WkbMultiPolygon: return ReadMembers<MultiPolygon, Polygon>(new MultiPolygon());
                    case WkbGeometryCollection: return ReadMembers<Collection, SimpleGeometry>(new Collection());
                }
                throw new FormatException("Unknown geometry type " + type + ".");
            }

            private TCompound ReadMembers<TCompound, TMember>(TCompound compound)
                where TCompound : CompoundGeometry<TMember> where TMember : SimpleGeometry
            {
                int count = ReadInt();
                for (int i = 0; i < count; i++)
                    compound.Add((TMember)ReadGeometry());
                return compound;
            }

            private Graphic.Point ReadPoint(bool hasZ, bool linePoint)
            {
                double x = ReadDouble(), y = ReadDouble();
                if (linePoint)
                    return hasZ ? new LinePoint(x, y, ReadDouble()) : new LinePoint(x, y);
                return hasZ ? new Graphic.Point(x, y, ReadDouble()) : new Graphic.Point(x, y);
            }

            private List<LinePoint> ReadPoints(bool hasZ)
            {
                int count = ReadInt();
                // Each point takes at least 16 bytes, so a count above the byte length cannot be
                // valid; checking it before allocating keeps a corrupt count from reserving a huge
                // list.
                if (count < 0 || count > data.Length)
                    throw new FormatException("Invalid point count.");
                var points = new List<LinePoint>(count);
                for (int i = 0; i < count; i++)
                    points.Add((LinePoint)ReadPoint(hasZ, true));
                return points;
            }
        }
    }
}
