using Autodesk.Map.IM.PlaneGeometry.Tools;
using Autodesk.Map.IM.Exception;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// PackedLine2D is delivered as a blob containing the geometric information of all its LineSegment2Ds.
    /// Information can be accessed directly, but calculations on the packed geometry are generally a lot
    /// slower as compared to the corresponding Line2D class.
    /// </summary>
    /// <remarks>
    /// <para>Memory efficiency is better in ALL cases as compared to Line2D. In addition, Line2D must be
    /// packed first and then compressed using a compression algorithm such as zip or gzip to reach packed
    /// data size. Compressed PackedLine2D is in most cases smaller than corresponding Line2D + compression.</para>
    /// <para>Unpacking and using a Line2D for further calculations is suggested if you need to do multiple
    /// calculations on the geometry.</para>
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}, End: {End.X}/{End.Y}")]
    public sealed class PackedLine2D : ILine2D, IBoundingBoxable, IComparable<PackedLine2D>, IEquatable<PackedLine2D>
    {
        /// <summary>
        /// Layout: varint change count, then per change one type byte and a varint point index,
        /// then a varint point count, then all X values followed by all Y values, compressed. An
        /// empty array stands for a line with no segments.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Creates a new instance of PackedLine2D from the object representation.
        /// </summary>
        /// <param name="line">Object representation to create PackedLine2D from</param>
        public PackedLine2D(Line2D line)
        {
            if (line.Count == 0)
            {
                data = new byte[0];
                return;
            }

            var currentType = SegmentTypeChange.Default.Type;
            var changes = new List<SegmentTypeChange>();
            var points = new List<Point2D>(line.Count + 1);

            for (int idx = 0; idx < line.Count; idx++)
            {
                var s = line[idx];

                AddToLists(changes, points, s, ref currentType, idx == line.Count - 1);
            }

            this.data = Encode(changes, points);
        }

        /// <summary>
        /// Constructs from an existing data array. Should normally only be called with data obtained from
        /// another PackedLine2D's Data property.
        /// </summary>
        /// <param name="data">Data block to read packed line2d from.</param>
        public PackedLine2D(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.data = data;
        }

        /// <summary>
        /// Raw access to the underlying representation of the geometry. Can be serialized and restored later via
        /// the second constructor.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>
        /// Creates an object representation from this instance.
        /// </summary>
        /// <returns></returns>
        public Line2D Unpacked()
        {
            if (data.Length == 0)
            {
                return new Line2D(new LineSegment2D[0]);
            }

            SegmentTypeChange[] changes;
            Point2D[] points;

            Decode(data, out changes, out points);

            // The capacity points.Length - 1 is an upper bound: every segment consumes at least
            // one point besides the final end point.
            var result = new List<LineSegment2D>(points.Length - 1);

            // If Length is 0, then don't create any result segments at all

            if (points.Length != 0)
            {
                var currentChange = SegmentTypeChange.Default;

                // The loop runs once more than there are changes. The synthetic final change at
                // the last point index closes the last run.
                for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
                {
                    var nextChange = (changeIndex < changes.Length)
                        ? changes[changeIndex]
                        : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                    CreateSegments(result, currentChange, nextChange, points);

                    currentChange = nextChange;
                }
            }

            return new Line2D(result.ToArray());
        }


        /// <summary>
        /// Calculates the total number of line segments contained within this line.
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public int CalculateNumberOfSegments()
        {
            if (data.Length == 0)
            {
                return 0;
            }

            SegmentTypeChange[] changes;
            Point2D[] points;

            Decode(data, out changes, out points);

            int result = 0;

            var currentChange = SegmentTypeChange.Default;

            for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
            {
                var nextChange = (changeIndex < changes.Length)
                    ? changes[changeIndex]
                    : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                var pointIndex = currentChange.PointIndex;
                var nextPointIndex = nextChange.PointIndex;

                switch (currentChange.Type)
                {
                    case SegmentType.StraightSegment:
                        result += nextPointIndex - pointIndex;
                        break;

                    case SegmentType.ArcSegment:
                        // An arc run of 2n point slots holds n segments. For example, indexes 4 to
                        // 10 give 3 arcs.
                        result += (nextPointIndex - pointIndex) >> 1;
                        break;

                    default:
                        throw new NotImplementedException();
                }

                currentChange = nextChange;
            }

            return result;
        }

        /// <summary>
        /// Access start point of the line
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public Point2D Start
        {
            get
            {
                if (data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(data, out changes, out points);

                    if (points.Length != 0)
                    {
                        return points[0];
                    }
                }

                return Point2D.Undefined;
            }
        }

        /// <summary>
        /// Access the end point of the line
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public Point2D End
        {
            get
            {
                if (data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(data, out changes, out points);

                    if (points.Length != 0)
                    {
                        return points[points.Length - 1];
                    }
                }

                return Point2D.Undefined;
            }
        }

        /// <summary>
        /// Access the first line segment of the line
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public LineSegment2D StartSegment
        {
            get
            {
                if (data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(data, out changes, out points);

                    if (points.Length != 0)
                    {
                        // A change at index 0 overrides the default type only for the first run. A
                        // change that starts later means the line begins with the default type.
                        var change = (changes.Length == 0) ? SegmentTypeChange.Default : changes[0];

                        if (change.PointIndex != 0)
                        {
                            change = SegmentTypeChange.Default;
                        }

                        switch (change.Type)
                        {
                            case SegmentType.StraightSegment:
                                return new StraightSegment2D(points[0], points[1]);

                            case SegmentType.ArcSegment:
                                return new ArcSegment2D(points[0], points[1], points[2]);

                            default:
                                throw new NotImplementedException();
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Access the last line segment of the line
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public LineSegment2D EndSegment
        {
            get
            {
                if (data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(data, out changes, out points);

                    int length = points.Length;

                    if (length != 0)
                    {
                        // The last recorded change gives the type of the final run. With no
                        // changes, the whole line has the default type.
                        var change = (changes.Length == 0) ? SegmentTypeChange.Default : changes[changes.Length - 1];

                        switch (change.Type)
                        {
                            case SegmentType.StraightSegment:
                                return new StraightSegment2D(points[length - 2],
                                    points[length - 1]);

                            case SegmentType.ArcSegment:
                                return new ArcSegment2D(points[length - 3],
                                    points[length - 2], points[length - 1]);

                            default:
                                throw new NotImplementedException();
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Is this line a loop?
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Line2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Line2D instance.")]
        public bool IsLoop
        {
            get
            {
                if (data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(data, out changes, out points);

                    if (points.Length != 0)
                    {
                        // Exact coordinate equality with no tolerance, so nearly closed rings
                        // report false.
                        return points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Each segment adds its start point, and each arc also adds its midpoint. The end point is
        /// added only for the last segment, because every other end is the next segment's start. A
        /// change entry is written only when the type differs from the previous segment, and it
        /// records the index of the first point of the new run.
        /// </summary>
        internal static void AddToLists(List<SegmentTypeChange> changes, List<Point2D> points, LineSegment2D s, ref SegmentType lastSegmentType, bool addEndPoint)
        {
            var curType = s.SegmentType;

            if (lastSegmentType != curType)
            {
                // points.Count is taken before this segment's start point is added, so the change
                // index is the index of that start point.
                changes.Add(new SegmentTypeChange(curType, points.Count));

                lastSegmentType = curType;
            }

            points.Add(s.Start);

            if (curType == SegmentType.ArcSegment)
            {
                var a = (ArcSegment2D) s;

                points.Add(a.ArcMid);
            }
            else if (curType != SegmentType.StraightSegment)
            {
                throw new NotImplementedException();
            }

            if (addEndPoint)
            {
                points.Add(s.End);
            }
        }

        /// <summary>
        /// Builds the segments of one run, from currentChange.PointIndex up to
        /// nextChange.PointIndex. A straight run uses one point per segment, and an arc run uses
        /// two (start, mid). Point 0 with no leading change is treated as straight because runs
        /// start from SegmentTypeChange.Default.
        /// </summary>
        internal static void CreateSegments(List<LineSegment2D> output, SegmentTypeChange currentChange,
            SegmentTypeChange nextChange, Point2D[] points)
        {
            var pointIndex = currentChange.PointIndex;
            var nextPointIndex = nextChange.PointIndex;

            switch (currentChange.Type)
            {
                case SegmentType.StraightSegment:
                    ExpandList(output, nextPointIndex - pointIndex);

                    for (; pointIndex < nextPointIndex; pointIndex++)
                    {
                        output.Add(new StraightSegment2D(points[pointIndex], points[pointIndex + 1]));
                    }

                    break;

                case SegmentType.ArcSegment:
                    ExpandList(output, (nextPointIndex - pointIndex) >> 1);

                    // Arc runs step by two, so an arc run must span an even number of points.
                    // Otherwise pointIndex overshoots and the check below throws.
                    for (; pointIndex < nextPointIndex; pointIndex += 2)
                    {
                        output.Add(new ArcSegment2D(points[pointIndex], points[pointIndex + 1],
                            points[pointIndex + 2]));
                    }

                    break;

                default:
                    throw new NotImplementedException();
            }

            if (pointIndex != nextPointIndex)
            {
                throw new AssertionException();
            }
        }

        internal static byte[] Encode(List<SegmentTypeChange> changes, List<Point2D> points)
        {
            var data = new List<byte>();

            VariableLengthEncoding.AppendToList(data, changes.Count);

            for (int idx = 0; idx < changes.Count; idx++)
            {
                data.Add((byte) changes[idx].Type);
                VariableLengthEncoding.AppendToList(data, changes[idx].PointIndex);
            }

            int pointCount = points.Count;

            VariableLengthEncoding.AppendToList(data, pointCount);

            // X values fill the first half and Y values the second half, so each coordinate stream
            // is compressed on its own. For 3 points the layout is x0 x1 x2 y0 y1 y2.
            double[] xyData = new double[pointCount << 1];

            for (int idx = 0; idx < pointCount; idx++)
            {
                xyData[idx] = points[idx].X;
                xyData[idx + pointCount] = points[idx].Y;
            }

            var encoder = new FpcCompressor(64);

            // Reserves about 11 bytes per point ahead of the compressor output, which is only a
            // capacity hint; the list still grows if more bytes are needed.
            ExpandList(data, pointCount*11);

            encoder.Encode(xyData, data);

            return data.ToArray();
        }

        internal static void Decode(byte[] data, out SegmentTypeChange[] changes, out Point2D[] points)
        {
            int readIndex = 0;

            // Read changes count (int, variable)
            int count = VariableLengthEncoding.ReadFromArray(data, ref readIndex);

            changes = new SegmentTypeChange[count];

            // Iterate and build changes array
            for (int idx = 0; idx < count; idx++)
            {
                // Read segment type (byte)
                var type = (SegmentType)data[readIndex++];

                // Read change index (int, variable)
                int index = VariableLengthEncoding.ReadFromArray(data, ref readIndex);

                changes[idx] = new SegmentTypeChange(type, index);
            }

            // Read point count (int, variable)
            count = VariableLengthEncoding.ReadFromArray(data, ref readIndex);

            var xyData = new double[count << 1];

            // We decode X values independently from Y values. The algorithm itself does not know
            // and doesn't need to know about dependencies.

            var decoder = new FpcCompressor(64);

            decoder.Decode(data, ref readIndex, count << 1, xyData, 0);

            // Now, we use that data to build a Point2D array

            points = new Point2D[count];

            for (int idx = 0; idx < count; idx++)
                points[idx] = new Point2D(xyData[idx], xyData[idx + count]);
        }

        /// <summary>
        /// Grows capacity by doubling, starting from 4 when the capacity is 0, until it fits, so
        /// that repeated Adds don't reallocate. For example, count 5 with capacity 8 and 10 more
        /// items sets the capacity to 16.
        /// </summary>
        private static void ExpandList<T>(List<T> list, int additionalItems)
        {
            int newListCount = list.Count + additionalItems;
            int capacity = list.Capacity;

            if (capacity < newListCount)
            {
                // Expand the list to fit all additional items in one go

                capacity = (capacity == 0) ? 4 : (capacity << 1);

                while (capacity < newListCount)
                {
                    capacity <<= 1;
                }

                list.Capacity = capacity;
            }
        }

        private sealed class BoundingBox : PlaneGeometry.BoundingBox<PackedLine2D>
        {
            private readonly PackedLine2D _line;
            private readonly double _minX;
            private readonly double _minY;
            private readonly double _maxX;
            private readonly double _maxY;

            public BoundingBox(PackedLine2D line)
            {
                _line = line;

                // The generic argument and the null object are only placeholders; this box is used
                // just to accumulate extents.
                var mutBBox = new MutableBoundingBox<object>(null);

                if (line.data.Length != 0)
                {
                    SegmentTypeChange[] changes;
                    Point2D[] points;

                    Decode(line.data, out changes, out points);

                    if (points.Length != 0)
                    {
                        var buffer = new List<LineSegment2D>();
                        var currentChange = SegmentTypeChange.Default;

                        for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
                        {
                            var nextChange = (changeIndex < changes.Length)
                                ? changes[changeIndex]
                                : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                            var segType = currentChange.Type;

                            switch (segType)
                            {
                                case SegmentType.StraightSegment:
                                    // Straight runs include every point up to and including the
                                    // next run's first point, so the shared end point is covered.
                                    // Arcs need a full segment box because an arc can bulge beyond
                                    // its three defining points.
                                    for (int pointIndex = currentChange.PointIndex; pointIndex <= nextChange.PointIndex; pointIndex++)
                                    {
                                        mutBBox.ExpandToInclude(points[pointIndex]);
                                    }

                                    break;
                                
                                case SegmentType.ArcSegment:
                                    CreateSegments(buffer, currentChange, nextChange, points);

                                    foreach (var seg in buffer)
                                    {
                                        mutBBox.ExpandToInclude(seg.CalculateBoundingBox());
                                    }

                                    buffer.Clear();

                                    break;

                                default:
                                    throw new NotImplementedException();
                            }

                            currentChange = nextChange;
                        }
                    }
                }

                _minX = mutBBox.MinX;
                _minY = mutBBox.MinY;
                _maxX = mutBBox.MaxX;
                _maxY = mutBBox.MaxY;
            }

            public override double MinX
            {
                get { return _minX; }
            }

            public override double MinY
            {
                get { return _minY; }
            }

            public override double MaxX
            {
                get { return _maxX; }
            }

            public override double MaxY
            {
                get { return _maxY; }
            }

            public override Point2D BottomLeft
            {
                get { return new Point2D(_minX, _minY); }
            }

            public override Point2D Center
            {
                get { return new Point2D((_minX + _maxX) * 0.5, (_minY + _maxY) * 0.5); }
            }

            public override Point2D TopRight
            {
                get { return new Point2D(_maxX, _maxY); }
            }

            public override double Width
            {
                get { return _maxX - _minX; }
            }

            public override double Height
            {
                get { return _maxY - _minY; }
            }

            public override PackedLine2D BoundedObject
            {
                get { return _line; }
            }
        }

        public BoundingBox<PackedLine2D> CalculateBoundingBox()
        {
            return new BoundingBox(this);
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        /// <summary>
        /// Orders by data length first, then byte by byte, so the order follows the encoding and
        /// not the geometry. A null argument sorts after this instance.
        /// </summary>
        public int CompareTo(PackedLine2D other)
        {
            if (other == null)
            {
                return -1;
            }

            var result = data.Length.CompareTo(other.data.Length);

            if (result == 0)
            {
                for (int idx = 0; idx < data.Length; idx++)
                {
                    result = data[idx].CompareTo(other.data[idx]);

                    if (result != 0)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public override bool Equals(object obj)
        {
            var o = obj as PackedLine2D;
            return Equals(o);
        }

        /// <summary>
        /// Equality is byte equality of the encoded data. Two lines with the same segments always
        /// encode to the same bytes because the encoding is deterministic.
        /// </summary>
        public bool Equals(PackedLine2D other)
        {
            if (other == null)
            {
                return false;
            }

            if (data.Length != other.data.Length)
            {
                return false;
            }

            for (int idx = 0; idx < data.Length; idx++)
            {
                if (data[idx] != other.data[idx])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            if (data.Length == 0)
            {
                return 0;
            }

            if (data.Length < 4)
            {
                return data.Length;
            }

            // Hashes the last four bytes of the data. Equal data gives equal hashes, which keeps
            // this consistent with Equals.
            return BitConverter.ToInt32(data, data.Length - 4);
        }
    }
}
