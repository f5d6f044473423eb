using System;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry.Tools;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// PackedPolygon2D is delivered as a blob containing the geometric information of all its LineSegment2Ds.
    /// Information can be accessed directly, but calculations on the packed geometry are generally a lot
    /// slower as compared to the corresponding Line2D class.
    /// </summary>
    /// <remarks>
    /// <para>Memory efficiency is better in ALL cases as compared to Line2D. In addition, Line2D must be
    /// packed first and then compressed using a compression algorithm such as zip or gzip to reach packed
    /// data size. Compressed PackedPolygon2D is in most cases smaller than corresponding Line2D + compression.</para>
    /// <para>Unpacking and using a Polygon2D for further calculations is suggested if you need to do multiple
    /// calculations on the geometry.</para>
    /// </remarks>
    [Serializable]
    public sealed class PackedPolygon2D : IBoundingBoxable, IComparable<PackedPolygon2D>, IEquatable<PackedPolygon2D>
    {
        private readonly byte[] data;

        /// <summary>
        /// Creates a new instance of PackedPolygon2D from the object representation.
        /// </summary>
        /// <param name="poly">Object representation to create PackedPolygon2D from</param>
        public PackedPolygon2D(Polygon2D poly)
        {
            // Rings share one point list. A Jump change marks the point where the previous ring
            // ends, and the next ring starts at the point after it.
            var changes = new List<SegmentTypeChange>();

            var points =
                new List<Point2D>(poly.OuterRing.Count + 1 + (poly.InnerRingCount << 2));

            // Start with outer ring first, then respect inner rings.

            var oring = poly.OuterRing;
            var currentType = SegmentTypeChange.Default.Type;
            int innerRingIdx = 0;

            while (true)
            {
                for (int idx = 0; idx < oring.Count; idx++)
                {
                    var s = oring[idx];

                    PackedLine2D.AddToLists(changes, points, s, ref currentType, idx == oring.Count - 1);
                }

                if (innerRingIdx == poly.InnerRingCount)
                {
                    break;
                }

                // Add jump

                changes.Add(new SegmentTypeChange(SegmentType.Jump, points.Count - 1));

                // Setting the current type to Jump forces the next ring's first segment to record
                // a change, because no segment type equals Jump.
                currentType = SegmentType.Jump;

                // Next ring

                oring = poly.GetInnerRing(innerRingIdx++);
            }

            this.data = PackedLine2D.Encode(changes, points);
        }

        /// <summary>
        /// Constructs from an existing data array. Should normally only be called with data obtained from
        /// another PackedPolygon2D's Data property.
        /// </summary>
        /// <param name="data">Data block to read packed polygon2d from.</param>
        public PackedPolygon2D(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            this.data = data;
        }

        /// <summary>
        /// Returns the number of inner rings available on the polygon.
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Polygon2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon2D instance.")]
        public int InnerRingCount
        {
            get
            {
                SegmentTypeChange[] changes;
                Point2D[] points;

                PackedLine2D.Decode(this.data, out changes, out points);

                int result = 0;

                for (int idx = 0; idx < changes.Length; idx++)
                {
                    if (changes[idx].Type == SegmentType.Jump)
                    {
                        result++;
                    }
                }

                return result;
            }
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
        public Polygon2D Unpacked()
        {
            SegmentTypeChange[] changes;
            Point2D[] points;

            PackedLine2D.Decode(this.data, out changes, out points);

            Polygon2D grown = null;
            
            // Without changes, the data is a single straight ring and the segment count is known
            // in advance.
            var buffer = (changes.Length == 0) ? new List<LineSegment2D>(points.Length-1) : new List<LineSegment2D>();
            var currentChange = SegmentTypeChange.Default;

            for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
            {
                var nextChange = (changeIndex < changes.Length)
                    ? changes[changeIndex]
                    : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                // Reaching a Jump means the previous ring is complete. The first ring committed
                // becomes the outer ring, and each later one becomes an inner ring.
                if (currentChange.Type != SegmentType.Jump)
                {
                    PackedLine2D.CreateSegments(buffer, currentChange, nextChange, points);
                }
                else
                {
                    // Commit ring

                    AddRingToPolygon(ref grown, buffer.ToArray());

                    buffer.Clear();
                }

                currentChange = nextChange;
            }

            // Commits the last ring, which has no Jump after it.
            AddRingToPolygon(ref grown, buffer.ToArray());

            return grown;
        }

        /// <summary>
        /// Extract only the polygon's outer ring.
        /// </summary>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Polygon2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon2D instance.")]
        public Line2D UnpackedOuterRing()
        {
            SegmentTypeChange[] changes;
            Point2D[] points;

            PackedLine2D.Decode(this.data, out changes, out points);
            
            var result = (changes.Length == 0) ? new List<LineSegment2D>(points.Length-1) : new List<LineSegment2D>();

            var currentChange = SegmentTypeChange.Default;

            for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
            {
                var nextChange = (changeIndex < changes.Length)
                    ? changes[changeIndex]
                    : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                // The first Jump ends the outer ring, so later rings are never decoded into
                // segments.
                if (currentChange.Type == SegmentType.Jump)
                {
                    break;
                }

                PackedLine2D.CreateSegments(result, currentChange, nextChange, points);

                currentChange = nextChange;
            }

            return new Line2D(result);
        }

        /// <summary>
        /// Extra the given inner ring.
        /// </summary>
        /// <param name="index">Index of the inner ring in [0, Polygon2D.InnerRingCount)</param>
        /// <returns>Inner ring at the given index</returns>
        /// <remarks>
        /// This method must unpack the Data property, and should not be called often. If you need line segment
        /// count frequently, please use Polygon2D instead.
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon2D instance.")]
        public Line2D UnpackedInnerRing(int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            SegmentTypeChange[] changes;
            Point2D[] points;

            PackedLine2D.Decode(this.data, out changes, out points);

            var result = (changes.Length == 0) ? new List<LineSegment2D>(points.Length-1) : new List<LineSegment2D>();

            var currentChange = SegmentTypeChange.Default;
            // Starts at -1 for the outer ring, and each Jump moves to the next ring. The requested
            // ring is done when the following Jump arrives or the changes run out.
            int ringIndex = -1;

            for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
            {
                var nextChange = (changeIndex < changes.Length)
                    ? changes[changeIndex]
                    : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                if (currentChange.Type != SegmentType.Jump)
                {
                    if (ringIndex == index)
                    {
                        PackedLine2D.CreateSegments(result, currentChange, nextChange, points);
                    }
                }
                else
                {
                    if (ringIndex == index)
                    {
                        return new Line2D(result);
                    }

                    ringIndex++;
                }

                currentChange = nextChange;
            }

            if (ringIndex == index)
            {
                return new Line2D(result);
            }

            // Reached when index is at or beyond the number of inner rings.
            throw new ArgumentOutOfRangeException("index");
        }

        private static void AddRingToPolygon(ref Polygon2D poly, LineSegment2D[] segments)
        {
            var ring = new Line2D(segments);

            if (poly == null)
            {
                poly = new Polygon2D(ring);
            }
            else
            {
                poly.AddInnerRing(ring);
            }
        }

        private sealed class BoundingBox : PlaneGeometry.BoundingBox<PackedPolygon2D>
        {
            private readonly PackedPolygon2D _poly;
            private readonly double _minX;
            private readonly double _minY;
            private readonly double _maxX;
            private readonly double _maxY;

            public BoundingBox(PackedPolygon2D poly)
            {
                _poly = poly;

                var mutBBox = new MutableBoundingBox<object>(null);

                // inline ring traversal to save additional memory

                var buffer = new List<LineSegment2D>();
                var lastChange = SegmentTypeChange.Default;

                SegmentTypeChange[] changes;
                Point2D[] points;

                PackedLine2D.Decode(poly.data, out changes, out points);

                for (int changeIndex = 0; changeIndex <= changes.Length; changeIndex++)
                {
                    var nextChange = (changeIndex < changes.Length)
                                         ? changes[changeIndex]
                                         : new SegmentTypeChange(SegmentType.StraightSegment, points.Length - 1);

                    switch (lastChange.Type)
                    {
                        case SegmentType.StraightSegment:
                            for (int pointIndex = lastChange.PointIndex; pointIndex <= nextChange.PointIndex; pointIndex++)
                            {
                                mutBBox.ExpandToInclude(points[pointIndex]);
                            }
                                    
                            break;

                        case SegmentType.ArcSegment:
                            PackedLine2D.CreateSegments(buffer, lastChange, nextChange, points);

                            foreach (var seg in buffer)
                            {
                                mutBBox.ExpandToInclude(seg.CalculateBoundingBox());
                            }

                            buffer.Clear();

                            break;

                        // Only the outer ring counts toward the box, since inner rings lie inside
                        // it. The values are assigned before returning because readonly fields
                        // must be set in the constructor.
                        case SegmentType.Jump:

                            // Outer ring only!

                            _minX = mutBBox.MinX;
                            _minY = mutBBox.MinY;
                            _maxX = mutBBox.MaxX;
                            _maxY = mutBBox.MaxY;

                            return;

                        default:
                            throw new NotImplementedException();
                    }

                    lastChange = nextChange;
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

            public override PackedPolygon2D BoundedObject
            {
                get { return _poly; }
            }
        }

        public BoundingBox<PackedPolygon2D> CalculateBoundingBox()
        {
            return new BoundingBox(this);
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        /// <summary>
        /// Same ordering as PackedLine2D: length first, then bytes, and null sorts after.
        /// </summary>
        public int CompareTo(PackedPolygon2D other)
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
            var o = obj as PackedPolygon2D;
            // Equals(object) goes through CompareTo, while the typed Equals compares bytes
            // directly. Both give the same result for equal data.
            return CompareTo(o) == 0;
        }

        public bool Equals(PackedPolygon2D other)
        {
            if (other == null)
            {
                return false;
            }

            if (data.Length != other.data.Length)
            {
                return false;
            }

            for(int idx=0; idx < data.Length; idx++)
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
            if (data == null)
            {
                return 0;
            }

            if (data.Length < 4)
            {
                return data.Length;
            }

            // The last four bytes make the hash, and data shorter than four bytes hashes to its
            // length.
            return BitConverter.ToInt32(data, data.Length - 4);
        }
    }
}
