/*
 * Compresses a 3D polyline of straight segments into one byte array and rebuilds it on demand. The
 * constructor walks the segments through AddToLists to collect shared vertices plus a list of
 * segment-type changes, then Encode writes both as a header of variable-length integers followed
 * by FPC-compressed coordinates. Every reader (Unpacked, the obsolete accessors, the bounding box)
 * calls Decode first and then walks the changes in order, adding a final straight-segment change
 * at the last point index so that the last range is closed. Equality, ordering and hashing compare
 * only the encoded bytes.
 */
namespace Autodesk.Map.IM.SpaceGeometry
{
    using Autodesk.Map.IM.PlaneGeometry;
    using Autodesk.Map.IM.PlaneGeometry.Tools;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Stores the whole line in one byte array, so each read below pays for a full Decode; the
    /// debugger display calls Start and End and therefore decodes twice per display.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}")]
    public sealed class PackedLine3D: ILine3D, IBoundingBoxable, IComparable<PackedLine3D>, IEquatable<PackedLine3D>
    {
        /// <summary>
        /// Null when the line had no segments; otherwise laid out as change count, then (type byte,
        /// point index) pairs, then point count and compressed coordinates. Never written after the
        /// constructor.
        /// </summary>
        private readonly byte[] data;

        public PackedLine3D(Line3D line)
        {
            // An empty line leaves data null, and every reader treats null as the empty line.
            if (line.Count == 0)
            {
                return;
            }

            SegmentType startSegmentType;
            var changes = new List<SegmentTypeChange>();
            var points = new List<Point3D>(line.Count + 1);
            // Starting from the default type means a change is recorded only when the first
            // segment differs from it, or when a later segment differs from the one before it.
            startSegmentType = SegmentTypeChange.Default.Type;
            for (var i = 0; i < line.Count; i++)
            {
                var s = line[i];
                // Only the last segment adds its end point, so consecutive segments share
                // vertices: three segments A-B, B-C, C-D give points A, B, C, D.
                AddToLists(changes, points, s, ref startSegmentType, i == line.Count - 1);
            }

            data = Encode(changes, points);
        }

        public Line3D Unpacked()
        {
            if (this.data == null)
            {
                return new Line3D(new LineSegment3D[0]);
            }

            Decode(this.data, out var changes, out var points);

            // Data is non-null only when built from at least one segment, so at least two points
            // are decoded here.
            var list = new List<LineSegment3D>(points.Length - 1);
            if (points.Length != 0)
            {
                var previousChange = SegmentTypeChange.Default;
                // The extra pass, with index equal to changes.Length, closes the last run with a
                // change at the last point, so the final segments are also emitted.
                for (var index = 0; index <= changes.Length; ++index)
                {
                    SegmentTypeChange change = index < changes.Length ? changes[index] : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);
                    CreateSegments(list, previousChange, change, points);
                    previousChange = change;
                }
            }

            return new Line3D(list.ToArray());
        }


        /// <summary>
        /// Calculate number of segments from changes.
        /// </summary>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public int CalculateNumberOfSegments()
        {
            if (this.data == null)
            {
                return 0;
            }

            Decode(this.data, out var changes, out var points);
            var segmentCount = 0;
            var previousChange = SegmentTypeChange.Default;
            // Sums, for each run of straight segments, the gap between its start point index and
            // the next change's index; with points A, B, C, D and a default change at index zero
            // this gives 3 - 0 = 3.
            for (var index = 0; index <= changes.Length; ++index)
            {
                var change = index < changes.Length ? changes[index] : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);
                var i = previousChange.PointIndex;
                var pointIndex = change.PointIndex;
                switch (previousChange.Type)
                {
                    case SegmentType.StraightSegment:
                        segmentCount += pointIndex - i;
                        break;

                    case SegmentType.ArcSegment:
                        throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                    
                    default:
                        throw new NotImplementedException();
                }

                previousChange = change;
            }

            return segmentCount;
        }

        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public Point3D Start
        {
            get
            {
                if (this.data != null)
                {
                    Decode(this.data, out var _, out var points);
                    if (points.Length != 0)
                    {
                        return points[0];
                    }
                }

                return Point3D.Undefined;
            }
        }

        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public Point3D End
        {
            get
            {
                if (this.data != null)
                {
                    Decode(this.data, out var _, out var points);
                    if (points.Length != 0)
                    {
                        return points[points.Length - 1];
                    }
                }

                return Point3D.Undefined;
            }
        }

        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public LineSegment3D StartSegment
        {
            get
            {
                if (this.data != null)
                {
                    Decode(this.data, out var changes, out var points);
                    if (points.Length != 0)
                    {
                        // A first change that does not start at point 0 does not govern the first
                        // segment, so the default type applies instead.
                        var change = changes.Length == 0 ? SegmentTypeChange.Default : changes[0];
                        if (change.PointIndex != 0)
                        {
                            change = SegmentTypeChange.Default;
                        }

                        switch (change.Type)
                        {
                            case SegmentType.StraightSegment:
                                // The first segment always spans the first two stored points,
                                // since segments share vertices.
                                return (LineSegment3D)new StraightSegment3D(points[0], points[1]);

                            case SegmentType.ArcSegment:
                                throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);

                            default:
                                throw new NotImplementedException();
                        }
                    }
                }

                return null;
            }
        }

        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public LineSegment3D EndSegment
        {
            get
            {
                if (this.data != null)
                {
                    Decode(this.data, out var changes, out var points);
                    var length = points.Length;
                    if (length != 0)
                    {
                        // The type of the last segment is that of the last recorded change, or the
                        // default type when there are none.
                        var change = changes.Length == 0 ? SegmentTypeChange.Default : changes[changes.Length - 1];
                        switch (change.Type)
                        {
                            case SegmentType.StraightSegment:
                                return (LineSegment3D)new StraightSegment3D(points[length - 2], points[length - 1]);

                            case SegmentType.ArcSegment:
                                throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);

                            default:
                                throw new NotImplementedException();
                        }
                    }
                }

                return null;
            }
        }

        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line3D instance.")]
        public bool IsLoop
        {
            get
            {
                if (this.data != null)
                {
                    Decode(this.data, out var _, out var points);
                    if (points.Length != 0)
                    {
                        // Compares the coordinates exactly, with no tolerance, so a closing point
                        // that differs by any rounding error is not treated as a loop.
                        return points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y && points[0].Z == points[points.Length - 1].Z;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Appends one segment to the growing lists: records a change at the index the segment's
        /// start point is about to take if its type differs from lastSegmentType, then adds the
        /// start point. The end point is added only when addEndPoint is set, which the constructor
        /// passes for the last segment only. Arc segments throw NotSupportedException, so only
        /// straight lines can be packed.
        /// </summary>
        internal static void AddToLists(
          IList<SegmentTypeChange> changes,
          IList<Point3D> points,
          LineSegment3D s,
          ref SegmentType lastSegmentType,
          bool addEndPoint)
        {
            var segmentType = s.SegmentType;
            if (lastSegmentType != segmentType)
            {
                changes.Add(new SegmentTypeChange(segmentType, points.Count));
                lastSegmentType = segmentType;
            }

            points.Add(s.Start);
            switch (segmentType)
            {
                case SegmentType.StraightSegment:
                    if (!addEndPoint)
                    {
                        break;
                    }

                    points.Add(s.End);
                    break;

                case SegmentType.ArcSegment:
                    throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Emits the segments of one run, from currentChange.PointIndex up to
        /// nextChange.PointIndex, each joining a point to the next one. Unpacked calls it once per
        /// consecutive pair of changes.
        /// </summary>
        internal static void CreateSegments(
          List<LineSegment3D> output,
          SegmentTypeChange currentChange,
          SegmentTypeChange nextChange,
          IList<Point3D> points)
        {
            var index = currentChange.PointIndex;
            var pointIndex = nextChange.PointIndex;
            switch (currentChange.Type)
            {
                case SegmentType.StraightSegment:
                    // Reserves room for the whole run before adding, so the list grows at most
                    // once.
                    ExpandList(output, pointIndex - index);
                    for (; index < pointIndex; ++index)
                    {
                        output.Add(new StraightSegment3D(points[index], points[index + 1]));
                    }

                    break;

                case SegmentType.ArcSegment:
                    throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                
                default:
                    throw new NotImplementedException();
            }

            // Reached with a mismatch only when the next change lies before the current one,
            // because the loop then never runs; this holds for data whose change indices are out
            // of order.
            if (index != pointIndex)
            {
                throw new Autodesk.Map.IM.Exception.AssertionException();
            }
        }

        /// <summary>
        /// Writes the change count, then for each change its type as one byte and its point index
        /// as a variable-length integer, then the point count and the compressed coordinates.
        /// Decode must read the fields back in this same order.
        /// </summary>
        internal static byte[] Encode(List<SegmentTypeChange> changes, List<Point3D> points)
        {
            var bytes = new List<byte>();
            VariableLengthEncoding.AppendToList(bytes, changes.Count);
            for (var index = 0; index < changes.Count; ++index)
            {
                // The type is cast to a single byte, so only type values that fit in a byte
                // survive the round trip.
                bytes.Add((byte)changes[index].Type);
                VariableLengthEncoding.AppendToList(bytes, changes[index].PointIndex);
            }

            var count = points.Count;
            VariableLengthEncoding.AppendToList(bytes, count);
            var source = new double[count * 3];
            for (var index = 0; index < count; ++index)
            {
                // Coordinates are grouped by axis rather than by point: for 4 points, X values
                // fill slots 0 to 3, Y values 4 to 7 and Z values 8 to 11.
                source[index] = points[index].X;
                source[index + count] = points[index].Y;
                source[index + (count << 1)] = points[index].Z;
            }

            var fpcCompressor = new FpcCompressor(64);
            // Reserves 13 bytes per point ahead of compression, so the compressor's appends cause
            // fewer reallocations.
            ExpandList(bytes, count * 13);
            fpcCompressor.Encode(source, bytes);
            return bytes.ToArray();
        }

        /// <summary>
        /// Reverses Encode, advancing startIndex through the header before handing the same
        /// position to the compressor.
        /// </summary>
        internal static void Decode(byte[] data, out SegmentTypeChange[] changes, out Point3D[] points)
        {
            var startIndex = 0;
            var count = VariableLengthEncoding.ReadFromArray(data, ref startIndex);
            // The count comes straight from the data, so the change array is sized by whatever the
            // header holds.
            changes = new SegmentTypeChange[count];
            for (var index = 0; index < count; ++index)
            {
                var segmentType = (SegmentType)data[startIndex++];
                var pointIndex = VariableLengthEncoding.ReadFromArray(data, ref startIndex);
                changes[index] = new SegmentTypeChange(segmentType, pointIndex);
            }

            count = VariableLengthEncoding.ReadFromArray(data, ref startIndex);
            var output = new double[count * 3];
            var fpcCompressor = new FpcCompressor(64);
            // Reads exactly count * 3 doubles, starting after the header.
            fpcCompressor.Decode(data, ref startIndex, count * 3, output, 0);
            points = new Point3D[count];
            for (var index = 0; index < count; ++index)
            {
                // Rebuilds each point from the three axis blocks, using the same offsets of 0,
                // count and 2 * count that Encode wrote.
                points[index] = new Point3D(output[index], output[index + count], output[index + (count << 1)]);
            }
        }

        /// <summary>
        /// Raises the capacity by doubling, starting from the current capacity (or 4 when it is
        /// zero), until the required size fits: an empty list needing 10 items gets 4, then 8, then
        /// 16. It does nothing if the capacity already suffices.
        /// </summary>
        private static void ExpandList<T>(List<T> list, int additionalItems)
        {
            var requiredCapacity = list.Count + additionalItems;
            var capacity = list.Capacity;
            if (capacity >= requiredCapacity)
            {
                return;
            }

            if (capacity == 0)
            {
                capacity = 4;
            }
            else
            {
                capacity <<= 1;
            }

            for (; capacity < requiredCapacity; capacity <<= 1)
            {
            }

            list.Capacity = capacity;
        }

        /// <summary>
        /// Builds a new box on each call, and each build decodes the data once.
        /// </summary>
        public BoundingBox3D<PackedLine3D> CalculateBoundingBox() => new BoundingBox(this);

        IBoundingBox IBoundingBoxable.CalculateBoundingBox() => this.CalculateBoundingBox();

        /// <summary>
        /// Computes the extents once in its constructor and caches them, so the getters below never
        /// decode again.
        /// </summary>
        private sealed class BoundingBox : BoundingBox3D<PackedLine3D>
        {
            private readonly PackedLine3D line;
            private readonly double minX;
            private readonly double minY;
            private readonly double minZ;
            private readonly double maxX;
            private readonly double maxY;
            private readonly double maxZ;

            public BoundingBox(PackedLine3D line)
            {
                this.line = line;
                // The mutable box starts empty; for a line with no data its extents are copied
                // unchanged, whatever an untouched box reports.
                var boundingBox3D = new MutableBoundingBox3D<object>(null);
                if (line.data != null)
                {
                    PackedLine3D.Decode(line.data, out var changes, out var points);
                    if (points.Length != 0)
                    {
                        var startChange = SegmentTypeChange.Default;
                        for (int i = 0; i <= changes.Length; i++)
                        {
                            var change = i < changes.Length ? changes[i] : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);
                            var type = startChange.Type;
                            switch (type)
                            {
                                case SegmentType.StraightSegment:
                                    // The range includes both ends, so points on a boundary
                                    // between runs are visited twice; adding a point again does
                                    // not change the box.
                                    for (var index = startChange.PointIndex; index <= change.PointIndex; ++index)
                                    {
                                        boundingBox3D.ExpandToInclude(points[index]);
                                    }

                                    break;

                                case SegmentType.ArcSegment:
                                    throw new NotSupportedException(Properties.Resources.ArcSegmentIsNotSupportedIn3D);
                                
                                default:
                                    throw new NotImplementedException();
                            }

                            startChange = change;
                        }
                    }
                }

                minX = boundingBox3D.MinX;
                minY = boundingBox3D.MinY;
                minZ = boundingBox3D.MinZ;
                maxX = boundingBox3D.MaxX;
                maxY = boundingBox3D.MaxY;
                maxZ = boundingBox3D.MaxZ;
            }

            public override double MinX => minX;

            public override double MinY => minY;

            public override double MinZ => minZ;

            public override double MaxX => maxX;

            public override double MaxY => maxY;

            public override double MaxZ => maxZ;

            /// <summary>
            /// Width, Depth and Height below map to the X, Y and Z extents respectively.
            /// </summary>
            public override Point3D MinPoint => new Point3D(this.minX, this.minY, this.minZ);

            public override Point3D Center => new Point3D((this.minX + this.maxX) * 0.5, (this.minY + this.maxY) * 0.5, (this.minZ + this.maxZ) * 0.5);

            public override Point3D MaxPoint => new Point3D(this.maxX, this.maxY, this.maxZ);

            public override double Width => this.maxX - this.minX;

            public override double Depth => this.maxY - this.minY;

            public override double Height => this.maxZ - this.minZ;

            /// <summary>
            /// Returns the packed line this box was built from, not a copy.
            /// </summary>
            public override PackedLine3D BoundedObject => this.line;
        }

        /// <summary>
        /// Orders by encoded byte length first and then byte by byte, so the order follows the
        /// encoding rather than geometry. A null argument returns -1, which sorts this line before
        /// null; a line with null data counts as length 0.
        /// </summary>
        public int CompareTo(PackedLine3D other)
        {
            if (other == null)
            {
                return -1;
            }

            // Equal lengths mean both arrays are null or both are non-null, because data is never
            // an empty array, so the loop never indexes a null array.
            var length = data?.Length ?? 0;
            var compare = length.CompareTo(other.data?.Length ?? 0);
            if (compare == 0)
            {
                for (int i = 0; i < length; i++)
                {
                    compare = data[i].CompareTo(other.data[i]);
                    if (compare != 0)
                    {
                        break;
                    }
                }
            }

            return compare;
        }

        /// <summary>
        /// Any object that is not a PackedLine3D becomes null through the cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PackedLine3D;
            return Equals(other);
        }

        public bool Equals(PackedLine3D other)
        {
            if (other == null)
            {
                return false;
            }

            // A line with null data equals only another line with null data.
            if (data == null || other.data == null)
            {
                return data == other.data;
            }

            if (data.Length != other.data.Length)
            {
                return false;
            }

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != other.data[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Hashes the last four bytes, which lie in the compressed coordinate block. Equal lines
        /// share every byte, so this stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (data == null)
            {
                return 0;
            }

            // Arrays shorter than four bytes cannot supply an Int32, so their length serves as the
            // hash instead.
            if (data.Length < 4)
            {
                return data.Length;
            }

            return BitConverter.ToInt32(data, data.Length - 4);
        }
    }
}
