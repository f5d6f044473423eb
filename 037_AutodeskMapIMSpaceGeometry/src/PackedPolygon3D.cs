/*
 * Stores a 3D polygon, an outer ring plus any inner rings, as one byte array built by
 * PackedLine3D.Encode. All rings share one vertex list and are separated by Jump entries in the
 * list of segment type changes. The constructor flattens the rings in order, outer ring first.
 * Every read decodes the whole array again and walks the type changes as (current, next) pairs. A
 * sentinel straight change at the last vertex closes the final span. Ordering, equality and
 * hashing work on the raw bytes, so instances match only when their encodings are byte-identical.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Represents a packed Polygon3D so that it takes less memory than its plain representation with objects.
    /// </summary>
    [Serializable]
    public sealed class PackedPolygon3D : IBoundingBoxable, IComparable<PackedPolygon3D>, IEquatable<PackedPolygon3D>
    {
        /// <summary>
        /// The only state of the instance: the encoded type changes and vertices. Each read decodes
        /// it again, and comparison and hashing use it directly.
        /// </summary>
        private readonly byte[] data;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackedPolygon3D"/> class.
        /// </summary>
        /// <param name="poly">The poly to preprocess for compact memory representation.</param>
        public PackedPolygon3D(Polygon3D poly)
        {
            var typeChanges = new List<SegmentTypeChange>();
            // Capacity is only an estimate: the outer ring count plus one, plus four per inner
            // ring. An outer ring of 5 segments with 2 holes reserves 5 + 1 + 8 = 14, and the list
            // grows past that if needed.
            var vertices = new List<Point3D>(poly.OuterRing.Count + 1 + (poly.InnerRingCount << 2));

            Line3D lineToProcess = poly.OuterRing;
            // The type starts at the same default that the decoders assume before the first
            // recorded change, so encoding and decoding agree on the first span.
            SegmentType currentType = SegmentTypeChange.Default.Type;
            // The exit test sits after the ring is processed. A polygon with no holes writes its
            // outer ring and then breaks, because holeIndex 0 equals InnerRingCount 0.
            for (var holeIndex = 0;;)
            {
                for (var i = 0; i < lineToProcess.Count; i++)
                {
                    LineSegment3D segment = lineToProcess[i];
                    // The last flag is true only for the final segment of the current ring.
                    PackedLine3D.AddToLists(typeChanges, vertices, segment, ref currentType, i == lineToProcess.Count - 1);
                }

                if (holeIndex == poly.InnerRingCount)
                {
                    break;
                }

                // A Jump is recorded at the index of the last vertex just written. Decoders close
                // the current ring there and start the next one.
                typeChanges.Add(new SegmentTypeChange(SegmentType.Jump, vertices.Count - 1));
                // Setting the type to Jump means AddToLists sees Jump as the current type when the
                // next ring's first segment arrives.
                currentType = SegmentType.Jump;
                lineToProcess = poly.GetInnerRing(holeIndex++);
            }

            this.data = PackedLine3D.Encode(typeChanges, vertices);
        }
        
        /// <summary>
        /// Gets the number of inner rings.
        /// </summary>
        /// <value>The number of inner rings.</value>
        /// <remarks>
        /// <para>This method requires to unpack the data. Please use <see cref="Unpacked"/>
        /// then directly the properties of the resulting <see cref="Polygon3D"/> instance.</para>
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon3D instance.")]
        public int InnerRingCount
        {
            get
            {
                PackedLine3D.Decode(this.data, out SegmentTypeChange[] typeChanges, out Point3D[] allVertices);
                // The constructor writes one Jump per inner ring, so the number of Jump entries
                // equals the hole count.
                int holeCount = 0;
                for (int i = 0; i < typeChanges.Length; i++)
                {
                    if (typeChanges[i].Type == SegmentType.Jump)
                        holeCount++;
                }
                return holeCount;
            }
        }

        /// <summary>
        /// Unpacks a Polygon3D from this instance.
        /// </summary>
        public Polygon3D Unpacked()
        {
            PackedLine3D.Decode(this.data, out SegmentTypeChange[] typeChanges, out Point3D[] allVertices);

            Polygon3D ret = null;
            // With no type changes, all vertices form one run of the default type, which yields
            // vertex count minus one segments.
            var segments = typeChanges.Length == 0 ? new List<LineSegment3D>(allVertices.Length - 1) : new List<LineSegment3D>();
            var current = SegmentTypeChange.Default;
            // The inclusive bound adds one extra pass, where the sentinel at the last vertex
            // closes the final span.
            for (var i = 0; i <= typeChanges.Length; i++)
            {
                SegmentTypeChange next = i < typeChanges.Length ? typeChanges[i] : new SegmentTypeChange(SegmentType.StraightSegment, allVertices.Length - 1);
                if (current.Type != SegmentType.Jump)
                {
                    PackedLine3D.CreateSegments(segments, current, next, allVertices);
                }
                else
                {
                    // A span that starts at a Jump produces no segments. Instead, the segments
                    // collected so far become a ring, and the list is cleared for the next ring.
                    AddRingToPolygon(ref ret, segments.ToArray());
                    segments.Clear();
                }
                current = next;
            }

            // The last ring ends at the sentinel rather than at a Jump, so it is flushed here. For
            // a polygon without holes, this is the only call and it creates the outer ring.
            AddRingToPolygon(ref ret, segments.ToArray());
            return ret;
        }

        /// <summary>
        /// Unpacks the outer ring of a Polygon3D from this instance.
        /// </summary>
        /// <remarks>
        /// <para>This method requires to unpack the data. Please use <see cref="Unpacked"/>
        /// then directly the properties of the resulting <see cref="Polygon3D"/> instance.</para>
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon3D instance.")]
        public Line3D UnpackedOuterRing()
        {
            PackedLine3D.Decode(this.data, out SegmentTypeChange[] typeChanges, out Point3D[] allVertices);

            var segments = typeChanges.Length == 0 ? new List<LineSegment3D>(allVertices.Length - 1) : new List<LineSegment3D>();
            var current = SegmentTypeChange.Default;
            for (var i = 0; i <= typeChanges.Length; i++)
            {
                SegmentTypeChange next = i < typeChanges.Length ? typeChanges[i] : new SegmentTypeChange(SegmentType.StraightSegment, allVertices.Length - 1);
                // The outer ring is everything before the first Jump, so decoding stops there.
                if (current.Type == SegmentType.Jump)
                    break;

                PackedLine3D.CreateSegments(segments, current, next, allVertices);
                current = next;
            }

            return new Line3D(segments);
        }

        /// <summary>
        /// Unpacks an inner ring of a Polygon3D from this instance.
        /// </summary>
        /// <param name="index">The inner ring index.</param>
        /// <returns>The <see cref="Autodesk.Map.IM.SpaceGeometry.Line3D"/></returns>
        /// <remarks>
        /// <para>This method requires to unpack the data. Please use <see cref="Unpacked"/>
        /// then directly the properties of the resulting <see cref="Polygon3D"/> instance.</para>
        /// </remarks>
        [Obsolete("This method requires to unpack the data. Please use Unpacked() then directly the properties of the resulting Polygon3D instance.")]
        public Line3D UnpackedInnerRing(int index)
        {
            if (index < 0)
                throw new System.ArgumentOutOfRangeException("index");

            PackedLine3D.Decode(this.data, out SegmentTypeChange[] typeChanges, out Point3D[] allVertices);

            var segments = typeChanges.Length == 0 ? new List<LineSegment3D>(allVertices.Length - 1) : new List<LineSegment3D>();
            var current = SegmentTypeChange.Default;
            // A value of -1 stands for the outer ring. Each Jump moves to the next inner ring,
            // whose index is 0 after the first Jump.
            int ringIndex = -1;
            for (var i = 0; i <= typeChanges.Length; i++)
            {
                SegmentTypeChange next = i < typeChanges.Length ? typeChanges[i] : new SegmentTypeChange(SegmentType.StraightSegment, allVertices.Length - 1);
                if (current.Type != SegmentType.Jump)
                {
                    // Spans of the other rings are skipped without building segments.
                    if (ringIndex == index)
                        PackedLine3D.CreateSegments(segments, current, next, allVertices);
                }
                else
                {
                    // Once the requested ring reaches its closing Jump, the later rings are not
                    // read.
                    if (ringIndex == index)
                        return new Line3D(segments);

                    ringIndex++;
                }
                current = next;
            }
            // The last inner ring has no closing Jump, so it is matched after the loop.
            if (ringIndex == index)
                return new Line3D(segments);

            // Reached when index is at least the inner ring count. With 2 holes and index 2,
            // ringIndex ends at 1 and this throws.
            throw new System.ArgumentOutOfRangeException("index");
        }

        /// <summary>
        /// The first call creates the polygon with the ring as its outer ring, and later calls add
        /// inner rings. This relies on the outer ring being flushed first.
        /// </summary>
        private static void AddRingToPolygon(ref Polygon3D poly, LineSegment3D[] segments)
        {
            var line = new Line3D(segments);
            if (poly == null)
                poly = new Polygon3D(line);
            else
                poly.AddInnerRing(line);
        }

        /// <inheritdoc/>
        public BoundingBox3D<PackedPolygon3D> CalculateBoundingBox()
            => new BoundingBox(this);
        /// <summary>
        /// The explicit interface implementation forwards to the typed method.
        /// </summary>
        IBoundingBox IBoundingBoxable.CalculateBoundingBox() => this.CalculateBoundingBox();

        /// <summary>
        /// All six extents are computed once in the constructor and cached. The box keeps the
        /// polygon only to return it as BoundedObject.
        /// </summary>
        private sealed class BoundingBox : BoundingBox3D<PackedPolygon3D>
        {
            private readonly PackedPolygon3D poly;
            private readonly double minX, minY, minZ, maxX, maxY, maxZ;

            public BoundingBox(PackedPolygon3D poly)
            {
                this.poly = poly;
                // Used only as an accumulator, so it has no bounded object.
                var bbox = new MutableBoundingBox3D<object>(null);
                var buffer = new List<LineSegment3D>();
                var current = SegmentTypeChange.Default;
                PackedLine3D.Decode(poly.data, out SegmentTypeChange[] typeChanges, out Point3D[] allVertices);
                for (var i = 0; i <= typeChanges.Length; i++)
                {
                    SegmentTypeChange next = i < typeChanges.Length ? typeChanges[i] : new SegmentTypeChange(SegmentType.StraightSegment, allVertices.Length - 1);
                    switch (current.Type)
                    {
                        case SegmentType.StraightSegment:
                            // Both ends are inclusive. The endpoint shared with the next span is
                            // added twice, which leaves the bounds unchanged.
                            for (var j = current.PointIndex; j <= next.PointIndex; j++)
                            {
                                Point3D pt = allVertices[j];
                                bbox.ExpandToInclude(pt);
                            }
                            break;
                        case SegmentType.ArcSegment:
                            // Arcs can bulge past their vertices, so each arc span is expanded
                            // into segments, and their bounding boxes are merged instead of the
                            // raw points.
                            PackedLine3D.CreateSegments(buffer, current, next, allVertices);
                            foreach (LineSegment3D seg in buffer)
                            {
                                IBoundingBox segBBox = seg.CalculateBoundingBox();
                                bbox.ExpandToInclude(segBBox);
                            }
                            buffer.Clear();
                            break;
                        // The first Jump ends the outer ring, so the cached bounds cover the outer
                        // ring only and inner rings are never read.
                        case SegmentType.Jump:
                            this.minX = bbox.MinX;
                            this.minY = bbox.MinY;
                            this.minZ = bbox.MinZ;
                            this.maxX = bbox.MaxX;
                            this.maxY = bbox.MaxY;
                            this.maxZ = bbox.MaxZ;
                            return;
                        // A span type other than straight, arc or Jump is rejected.
                        default: throw new NotImplementedException();
                    }
                    current = next;
                }
                // Reached when there are no holes, and the whole vertex list was read.
                this.minX = bbox.MinX;
                this.minY = bbox.MinY;
                this.minZ = bbox.MinZ;
                this.maxX = bbox.MaxX;
                this.maxY = bbox.MaxY;
                this.maxZ = bbox.MaxZ;
            }

            /// <inheritdoc/>
            public override double MinX => this.minX;
            /// <inheritdoc/>
            public override double MinY => this.minY;
            /// <inheritdoc/>
            public override double MinZ => this.minZ;
            /// <inheritdoc/>
            public override double MaxX => this.maxX;
            /// <inheritdoc/>
            public override double MaxY => this.maxY;
            /// <inheritdoc/>
            public override double MaxZ => this.maxZ;
            /// <inheritdoc/>
            public override Point3D MinPoint => new Point3D(this.minX, this.minY, this.minZ);
            /// <inheritdoc/>
            public override Point3D Center => new Point3D((this.minX + this.maxX) * 0.5, (this.minY + this.maxY) * 0.5, (this.minZ + this.maxZ) * 0.5);
            /// <inheritdoc/>
            public override Point3D MaxPoint => new Point3D(this.maxX, this.maxY, this.maxZ);
            /// <inheritdoc/>
            public override double Width => this.maxX - this.minX;
            /// <inheritdoc/>
            public override double Depth => this.maxY - this.minY;
            /// <inheritdoc/>
            public override double Height => this.maxZ - this.minZ;
            /// <inheritdoc/>
            public override PackedPolygon3D BoundedObject => this.poly;
        }

        /// <inheritdoc/>
        public int CompareTo(PackedPolygon3D other)
        {
            // A non-null instance sorts before null.
            if (other == null)
                return -1;

            // Shorter encodings sort first, and equal lengths are ordered byte by byte. A 40-byte
            // encoding precedes a 48-byte one whatever its content.
            var dataCmp = this.data.Length.CompareTo(other.data.Length);
            if (dataCmp == 0)
            {
                for (var i = 0; i < this.data.Length; i++)
                {
                    dataCmp = this.data[i].CompareTo(other.data[i]);
                    if (dataCmp != 0)
                        break;
                }
            }
            return dataCmp;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj) => this.CompareTo(obj as PackedPolygon3D) == 0;
        /// <inheritdoc/>
        public bool Equals(PackedPolygon3D other)
        {
            if (other == null)
                return false;
            // Arrays of different lengths can never be byte-identical, so this is checked before
            // any byte is compared.
            if (this.data.Length != other.data.Length)
                return false;

            for (var i = 0; i < this.data.Length; i++)
            {
                if (this.data[i] != other.data[i])
                    return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            if (this.data == null)
            {
                return 0;
            }

            // Arrays too short to hold an Int32 use their length as the hash.
            if (this.data.Length < 4)
            {
                return this.data.Length;
            }

            // The last four bytes are read as an Int32 in the machine's byte order. Byte-identical
            // arrays give equal hashes, which keeps hashing consistent with both Equals methods.
            return BitConverter.ToInt32(this.data, this.data.Length - 4);
        }
    }
}
