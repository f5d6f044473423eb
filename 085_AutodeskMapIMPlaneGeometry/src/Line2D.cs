using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// A polyline.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}, End: {End.X}/{End.Y}")]
    public sealed class Line2D : ILine2D, IList<LineSegment2D>, IBoundingBoxable, IComparable<Line2D>, IEquatable<Line2D>, ISerializable
    {
        #region fields
        /// <summary>
        /// During construction see if we can speed up querys using a CRTree.
        /// </summary>
        private const double treeNodeSize = 15;

        /// <summary>
        /// Remember how much calculating with the amount of objects is more expensive
        /// if we use the tree.
        /// </summary>
        private static readonly double treeAccessFactor = treeNodeSize / Math.Log(treeNodeSize);

        /// <summary>
        /// Holds the segments in path order: each segment's Start equals the previous segment's
        /// End. This array is never written after construction, so it can be shared between
        /// instances.
        /// </summary>
        private readonly LineSegment2D[] _segments;
        /// <summary>
        /// Built lazily by GetTree and never discarded. Each box's BoundedObject is the index of
        /// its segment in _segments, so box lookups must index this array and no other.
        /// </summary>
        private CRTree<BoundingBox<int>> _tree;
        /// <summary>
        /// Zero means "not computed yet". GetHashCode never stores zero as a real value, so the
        /// cache test stays valid.
        /// </summary>
        private int _hashCode;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Line2D"/> class.
        /// </summary>
        /// <param name="lineSegments">A non-empty set of connected line segments.</param>
        /// <exception cref="ArgumentNullException"><paramref name="lineSegments"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">The entries in <paramref name="lineSegments"/> aren't connected.</exception>
        public Line2D([NotNull] ICollection<LineSegment2D> lineSegments)
        {
            // The segments are copied, so later changes to the caller's collection cannot break
            // the connectivity checked below. An empty collection passes the loop and gives an
            // empty line.
            _segments = new LineSegment2D[lineSegments.Count];
            lineSegments.CopyTo(_segments, 0);
            for (int i = 1; i < _segments.Length; ++i)
            {
                // Exact equality only. Use the constructor that takes a Tolerance to accept small
                // gaps.
                if (!_segments[i].Start.Equals(_segments[i - 1].End))
                {
                    // Reports only the first pair that is not connected. Both segments are passed
                    // so the caller can locate the gap.
                    throw new LinesNotConsecutiveException(
                      new List<LineSegment2D>(new[] { _segments[i - 1], _segments[i] }));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line2D"/> class with a tolerance value that is used
        /// when checking if the line segments are connected.
        /// </summary>
        /// <param name="lineSegments">A non-empty set of connected line segments.</param>
        /// <param name="tol">Used tolerance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="lineSegments"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">The entries in <paramref name="lineSegments"/> aren't connected.</exception>
        public Line2D([NotNull] ICollection<LineSegment2D> lineSegments, Tolerance tol)
        {
            _segments = new LineSegment2D[lineSegments.Count];
            lineSegments.CopyTo(_segments, 0);
            for (int i = 1; i < _segments.Length; ++i)
            {
                // The exact test comes first so that connected ends are left as they are and only
                // real gaps are snapped.
                if (!_segments[i].Start.Equals(_segments[i - 1].End))
                {
                    if (!_segments[i].Start.Equals(_segments[i - 1].End, tol))
                    {
                        throw new LinesNotConsecutiveException(
                          new List<LineSegment2D>(new[] { _segments[i - 1], _segments[i] }));
                    }

                    // Snaps both ends to their midpoint. Example: an end at (0,0) and a start at
                    // (0.02,0) both become (0.01,0), so a gap of up to twice the tolerance closes
                    // at half the distance on each side.
                    Point2D p = _segments[i].Start.CentralPoint(_segments[i - 1].End);
                    // The previous segment is replaced in place, so the next iteration compares
                    // against the moved end and not the original one.
                    _segments[i - 1] = _segments[i - 1].GetEndMovedTo(p);
                    _segments[i] = _segments[i].GetStartMovedTo(p);
                }
            }
        }

        /// <summary>
        /// Takes ownership of the array without copying it or checking connectivity. Callers must
        /// pass a freshly built, connected array and must not touch it afterwards.
        /// </summary>
        internal Line2D(params LineSegment2D[] segments)
        {
            _segments = segments;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line2D"/> class using serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        private Line2D(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The key names must stay identical to those written in GetObjectData, or existing
            // serialized data cannot be read back.
            _segments = (LineSegment2D[])info.GetValue("_segments", typeof(LineSegment2D[]));
            // The stored hash is taken over as it is. It stays valid only while
            // LineSegment2D.GetHashCode produces the same values.
            _hashCode = (int)info.GetValue("_hashCode", typeof(int));

            // Only the flag is stored, not the tree. _tree stays null here, and GetTree rebuilds
            // it when a query needs it.
            bool hasTree = (bool)info.GetValue("flag: has tree", typeof(bool));
        }
        #endregion

        #region other methods
        /// <summary>
        /// Calculates the total length of this <see cref="Line2D"/>.
        /// </summary>
        /// <returns>The total length of this <see cref="Line2D"/>.</returns>
        public double CalculateLength()
        {
            // An empty line has length 0.
            double length = 0;
            for (int i = 0; i < _segments.Length; ++i)
            {
                length += _segments[i].CalculateLength();
            }

            return length;
        }

        /// <summary>
        /// Returns the position defined my the <paramref name="abscissa"/>.
        /// </summary>
        /// <param name="abscissa">A value less than the total length of this polyline.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///   <para>
        ///     <paramref name="abscissa"/> is negative or greater than the total length
        ///     <see cref="CalculateLength"/> of this polyline. More exactly:
        ///   </para>
        ///   <para>
        ///     <paramref name="abscissa"/> &lt; 0.0 || <paramref name="abscissa"/> &gt;
        ///     <see cref="CalculateLength"/>();
        ///   </para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="abscissa"/> is <see cref="double.NaN"/> or infinity.</para>
        /// </exception>
        /// <exception cref="InvalidOperationException">This polyline is empty.</exception>
        /// <returns>The point on the polyline at the given position.</returns>
        public Point2D PointAt(double abscissa)
        {
            // NaN would slip through every comparison below, so it is rejected explicitly along
            // with infinities.
            if (double.IsNaN(abscissa) || double.IsInfinity(abscissa))
            {
                throw new ArgumentException(
                  PlaneGeometry.Properties.Resources.ArgumentInfiniteOrUndefined, "abscissa");
            }

            if (abscissa < 0)
            {
                throw new ArgumentOutOfRangeException("abscissa");
            }

            // Checked after the argument tests, so a bad abscissa on an empty line reports the
            // argument error first.
            if (_segments.Length == 0)
            {
                throw new InvalidOperationException();
            }

            int last = _segments.Length - 1;
            LineSegment2D segment;

            // l is the running length of the segments already passed, and a is the abscissa
            // relative to the current segment. Example: segment lengths 3, 4 and 5 with abscissa 8
            // skip 3 and 4 (l = 7) and ask the last segment for a = 1.
            double l = 0, len, a;
            // A single-segment line skips this block and goes straight to the last-segment
            // handling with l = 0.
            if (last > 0)
            {
                segment = _segments[0];
                len = segment.CalculateLength();
                a = abscissa;

                // Until the absolute last segment we don't need to check
                // that the given abscissa exceeds the total length.
                if (a < len)
                {
                    return segment.PointAt(abscissa);
                }

                l = len;
                for (int i = 1; i < last; i++)
                {
                    segment = _segments[i];
                    len = segment.CalculateLength();
                    a = abscissa - l;
                    if (a < len)
                    {
                        return segment.PointAt(a);
                    }

                    l += len;
                }
            }

            // Only the last segment checks for overrun, because an abscissa beyond the total
            // length ends up here.
            segment = _segments[last];
            len = segment.CalculateLength();
            // Allows abscissa == total length, which is the end point. Anything larger throws.
            if (l + len < abscissa)
            {
                throw new ArgumentOutOfRangeException("abscissa");
            }

            // Min clamps rounding residue. Summed segment lengths can exceed len by a few ulps at
            // the end point.
            a = Math.Min(abscissa - l, len);
            return segment.PointAt(a);
        }

        /// <summary>
        /// Calculates the vector at a certain position of the <see cref="Line2D"/>.
        /// </summary>
        /// <param name="abscissa">A value less than the total length of this polyline.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///   <para>
        ///     <paramref name="abscissa"/> is negative or greater than the total length
        ///     <see cref="CalculateLength"/> of this polyline. More exactly:
        ///   </para>
        ///   <para>
        ///   <paramref name="abscissa"/> &lt; 0 || <paramref name="abscissa"/> &gt; <see cref="CalculateLength"/>();
        ///   </para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="abscissa"/> is <see cref="double.NaN"/> or infinity.</para>
        /// </exception>
        /// <exception cref="InvalidOperationException">This polyline is empty.</exception>
        /// <returns>The direction at abscissa <paramref name="abscissa"/>.</returns>
        public Vector2D VectorAt(double abscissa)
        {
            // Same walk as PointAt. Keep both methods in step when changing the search.
            if (double.IsNaN(abscissa) || double.IsInfinity(abscissa))
            {
                throw new ArgumentException(
                  PlaneGeometry.Properties.Resources.ArgumentInfiniteOrUndefined, "abscissa");
            }

            if (abscissa < 0)
            {
                throw new ArgumentOutOfRangeException("abscissa");
            }

            if (_segments.Length == 0)
            {
                throw new InvalidOperationException();
            }

            int last = _segments.Length - 1;
            LineSegment2D segment;

            double l = 0, len, a;
            if (last > 0)
            {
                segment = _segments[0];
                len = segment.CalculateLength();
                a = abscissa;

                // Until the absolute last segment we don't need to check
                // that the given abscissa exceeds the total length.
                if (a < len)
                {
                    return segment.VectorAt(abscissa);
                }

                l = len;
                for (int i = 1; i < last; i++)
                {
                    segment = _segments[i];
                    len = segment.CalculateLength();
                    a = abscissa - l;
                    if (a < len)
                    {
                        return segment.VectorAt(a);
                    }

                    l += len;
                }
            }

            segment = _segments[last];
            len = segment.CalculateLength();
            // An abscissa equal to the total length gives the direction at the very end of the
            // last segment.
            if (l + len < abscissa)
            {
                throw new ArgumentOutOfRangeException("abscissa");
            }

            a = Math.Min(abscissa - l, len);
            return segment.VectorAt(a);
        }

        /// <summary>
        /// Calculates the closest point on this polyline to the given one.
        /// </summary>
        /// <param name="p">An arbitrary point</param>
        /// <returns>The closest point to <paramref name="p"/> on this polyline.</returns>
        public Point2D CalculateClosestPoint(Point2D p)
        {
            int segmentIndex;
            return CalculateClosestPoint(p, out segmentIndex);
        }

        /// <summary>
        /// Calculates the closest point on this polyline to the given one and returns the
        /// index of the <see cref="LineSegment2D"/> the point belongs to.
        /// </summary>
        /// <param name="p">An arbitrary point</param>
        /// <param name="segmentIndex">Returns the index of the <see cref="LineSegment2D"/> the point belongs to.</param>
        /// <returns>The closest point to <paramref name="p"/> on this polyline.</returns>
        public Point2D CalculateClosestPoint(Point2D p, out int segmentIndex)
        {
            // The tree is used only when the line has more than treeNodeSize segments and a tree
            // already exists. This method never builds one.
            if (_segments.Length > treeNodeSize)
            {
                CRTree<BoundingBox<int>> tree = _tree;
                if (tree != null)
                {
                    List<KeyValuePair<int, Point2D>> infos;

                    // A degenerate box at p. The -1 payload is not a segment index and is never
                    // dereferenced as one.
                    var pointBbox = new MutableBoundingBox<int>(p, p, -1);
                    // Asks for the single nearest box. The distance delegate returns the real
                    // squared distance to the segment, so the best result is exact and not only
                    // box-based.
                    List<KeyValuePair<double, BoundingBox<int>>> boxes = tree.KNearestNeighbors<KeyValuePair<int, Point2D>>(
                      pointBbox,
                      (BoundingBox<int> x, BoundingBox<int> y, out KeyValuePair<int, Point2D> opaque) =>
                      {
                          var index = x.BoundedObject;
                          Point2D closest = _segments[index].CalculateClosestPoint(p);
                          // The closest point found while ranking is kept as the opaque value, so
                          // it need not be computed again.
                          opaque = new KeyValuePair<int, Point2D>(index, closest);
                          return p.SquaredDistanceTo(closest);
                      },
                      1,
                      out infos);

                    // Assumes a non-empty tree, which holds here because the line has more than
                    // treeNodeSize segments.
                    segmentIndex = infos[0].Key;
                    return infos[0].Value;
                }
            }

            // Linear scan. On an empty line the result is Point2D.Undefined with segmentIndex -1.
            double distSquared = double.PositiveInfinity;
            Point2D closestPoint = Point2D.Undefined;
            segmentIndex = -1;
            for (int i = 0; i < _segments.Length; ++i)
            {
                LineSegment2D segment = _segments[i];

                switch (segment.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // Check if we can skip this segment
                        // by checking if 'p' is out of the bounding box
                        // of the segment and if the distance from the
                        // bounding box to 'p' is greater than the smallest
                        // distance found so far.
                        double rightOfStart = p.X - segment.Start.X;
                        double rightOfEnd = p.X - segment.End.X;
                        int rightSign = Math.Sign(rightOfStart);
                        if (rightSign == Math.Sign(rightOfEnd))
                        {
                            // Picks the X gap to the nearer box edge. Example: p.X = 10, Start.X =
                            // 2, End.X = 5 gives gaps 8 and 5, and 5 is used.
                            rightOfStart = (rightSign == -1)
                                             ? Math.Max(rightOfStart, rightOfEnd)
                                             : Math.Min(rightOfStart, rightOfEnd);

                            double abovOfStart = p.Y - segment.Start.Y;
                            double aboveOfEnd = p.Y - segment.End.Y;
                            int aboveSign = Math.Sign(abovOfStart);
                            if (aboveSign == Math.Sign(aboveOfEnd))
                            {
                                abovOfStart = (aboveSign == -1)
                                                ? Math.Max(abovOfStart, aboveOfEnd)
                                                : Math.Min(abovOfStart, aboveOfEnd);

                                // The squared distance to the box corner is a lower bound on the
                                // distance to the segment. Skipping at >= keeps the first segment
                                // found on a tie.
                                if (((rightOfStart * rightOfStart)
                                     + (abovOfStart * abovOfStart))
                                    >= distSquared)
                                {
                                    // The distance to the closest corner of the bounding box
                                    // in the correct quadrant is greater than the current smallest
                                    // distance so skip this segment.
                                    continue;
                                }
                            }
                        }

                        break;
                    case SegmentType.ArcSegment:
                        var arc = (ArcSegment2D)segment;

                        // Check if we can skip this segment
                        // by checking if the point is outside
                        // the hull of the segment and if the distance
                        // from the hull to the point is greater
                        // than the smallest distance found so far.
                        double distToCenter = p.DistanceTo(arc.Circle.Center);
                        // |p - centre| - radius is the distance to the full circle, a lower bound
                        // for the distance to any arc on it. It is only used when positive, that
                        // is, when p is outside the circle.
                        distToCenter -= arc.Circle.Radius;
                        if (distToCenter > 0
                            && distToCenter * distToCenter >= distSquared)
                        {
                            // The distance to the center of the circle is greater
                            // than the distance from the center to the arc plus the
                            // the smallest found distance so far.
                            // -> skip this segment.
                            continue;
                        }

                        break;
                    default:
                        throw new NotImplementedException();
                }

                Point2D pointS = _segments[i].CalculateClosestPoint(p);
                double distS = p.SquaredDistanceTo(pointS);
                // Strict less-than means the lowest index wins among equal distances.
                if (distS < distSquared)
                {
                    distSquared = distS;
                    closestPoint = pointS;
                    segmentIndex = i;
                }
            }

            return closestPoint;
        }

        /// <summary>
        /// Checks, whether the given point is inside one of the <see cref="LineSegment2D"/> of this <see cref="Line2D"/>
        /// relative to its tolerance.
        /// </summary>
        /// <param name="p">The point in question.</param>
        /// <param name="tol">Used tolerance.</param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="p"/> is within the tolerance of one of the <see cref="LineSegment2D"/>
        /// in this <see cref="Line2D"/>;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool IsPointInTolerance(Point2D p, Tolerance tol)
        {
            // Without a tree every segment is tested. No tree is built here.
            if (_tree == null)
            {
                for (int i = 0; i < _segments.Length; i++)
                {
                    Point2D closest = _segments[i].CalculateClosestPoint(p);
                    if (p.Equals(closest, tol))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Only segments whose boxes touch the square of half-width tol around p can be
                // within tol of p.
                var filter = new MutableBoundingBox<object>(
                  p.X - tol.Value, p.Y - tol.Value,
                  p.X + tol.Value, p.Y + tol.Value, null);
                IList<BoundingBox<int>> nearBoxes = _tree.OverlappingOrTouching(filter);
                foreach (BoundingBox<int> b in nearBoxes)
                {
                    var segment = _segments[b.BoundedObject];
                    Point2D closest = segment.CalculateClosestPoint(p);
                    if (p.Equals(closest, tol))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks, whether the given point is the start or end point
        /// of this <see cref="Line2D"/> relative to its tolerance,
        /// provided this <see cref="Line2D"/> is not closed.
        /// </summary>
        /// <param name="p">The point in question.</param>
        /// <param name="tol">Used tolerance.</param>
        /// <returns>
        /// <para>
        /// <see langword="false"/> if this is a closed <see cref="Line2D"/>;
        /// </para>
        /// <para>
        /// otherwise <see langword="true"/> if <paramref name="p"/>
        /// matches one of the start or end points
        /// of this <see cref="Line2D"/>;
        /// </para>
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool IsPointInToleranceOfStartEnd(Point2D p, Tolerance tol)
        {
            // A line whose ends coincide within tol counts as closed and never reports an
            // end-point match.
            if (!Start.Equals(End, tol)
                && (p.Equals(Start, tol) || p.Equals(End, tol)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks, whether this <see cref="Line2D"/> is inside the given one taking
        /// <paramref name="tol"/>.Value into account.
        /// In case 0.0 is passed as the value the test is exact but the two instances don't
        /// have to be equal - just collinear.
        /// </summary>
        /// <param name="other">The other <see cref="Line2D"/>.</param>
        /// <param name="tol">The tolerance to use.</param>
        /// <returns></returns>
        public bool IsInTolerance(Line2D other, Tolerance tol)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (Count == 0)
            {
                // There is nothing to check.
                return false;
            }

            // A tolerance too small to be represented is treated as zero.
            if (Math.Abs(tol.Value) < double.Epsilon)
            {
                // In case the tolerance is 0, we can test
                // for collinearity.
                // Since '_segments' (the ones returned by 'GetMergedSegments()')
                // and '_segments2' (the ones returned by 'other.GetMergedSegments()')
                // may have different number of elements
                // (one could be simplified and the other not),
                // we can't check for indentity so we check if each
                // segment of '_segments' contains each segment of
                // '_segments2
                // (see StraightSegment2D.ContainsOtherLineSegment()).

                ICollection<LineSegment2D> segments = GetMergedSegments();
                ICollection<LineSegment2D> segments2 = other.GetMergedSegments();
                // Every segment of other must lie inside some merged segment of this line. The
                // test is one-directional: other inside this.
                foreach (LineSegment2D seg2 in segments2)
                {
                    bool ok = false;
                    foreach (LineSegment2D seg1 in segments)
                    {
                        if (seg1.ContainsOtherLineSegment(seg2))
                        {
                            ok = true;
                            break;
                        }
                    }

                    if (!ok)
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                // With a non-zero tolerance, containment means other lies inside the buffer of
                // this line with radius tol.
                Polygon2D polygon = CalculateHull(tol.Value);
                return polygon.IsLineInPolygon(other, Tolerance.Create(0));
            }
        }

        /// <summary>
        /// Greedy merge: each unmerged segment absorbs every later segment it can merge with, not
        /// only its direct neighbour. The cost is quadratic in the segment count.
        /// </summary>
        private ICollection<LineSegment2D> GetMergedSegments()
        {
            if (Count == 0)
            {
                var len = new LineSegment2D[0];
                return len;
            }
            else
            {
                var mergedFlags = new Collections.Generic.HashSet<int>();
                var resList = new List<LineSegment2D>();
                for (int i = 0; i < _segments.Length; ++i)
                {
                    if (mergedFlags.Contains(i))
                    {
                        continue;
                    }

                    // Marks i at once so that no later outer iteration starts from a segment
                    // already consumed.
                    mergedFlags.Add(i);

                    LineSegment2D currSeg = _segments[i];

                    for (int j = i + 1; j < _segments.Length; ++j)
                    {
                        if (mergedFlags.Contains(j))
                        {
                            continue;
                        }

                        LineSegment2D otherSeg = _segments[j];

                        LineSegment2D merged;
                        if (currSeg.TryMergeSegment(otherSeg, out merged))
                        {
                            mergedFlags.Add(j);
                            // The grown segment is used for the following attempts, so a chain
                            // a+b+c merges in one pass as long as the order allows it.
                            currSeg = merged;
                        }
                    }

                    resList.Add(currSeg);
                }

                return resList;
            }
        }

        /// <summary>
        /// <para>
        /// Calculates the abscissa for a point on this polyline.
        /// </para>
        /// <para>
        /// The abscissa is the position of a point expressed in the coordinate system
        /// formed by this polyline. In partiuclar, the polyline's start point's
        /// abscissa is zero and the length of the polyline is the abscissa calculated
        /// for its end point.
        /// </para>
        /// </summary>
        /// <param name="p">The point.</param>
        /// <param name="tol">Tolerance used when calculating the result.</param>
        /// <returns>The abscissa for the given point or <see cref="double.NaN"/> if the
        /// given point is not on this polyline or not close enough to it
        /// (w.r.t. the given tolerance).</returns>
        public double AbscissaOf(Point2D p, Tolerance tol)
        {
            int segmentIndex;
            return AbscissaOf(p, tol, out segmentIndex);
        }

        /// <summary>
        /// Calculates the abscissa for a point on this polyline and returns the index
        /// of the <see cref="LineSegment2D"/> the point belongs to.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <param name="tol">Tolerance used when calculating the result.</param>
        /// <param name="segmentIndex">Returns the index of the <see cref="LineSegment2D"/> the point belongs to
        /// or -1 if the point is not on this polyline.</param>
        /// <returns>The abscissa for the given point or <see cref="double.NaN"/> if the
        /// given point is not on this polyline or not close enough to it
        /// (w.r.t. the given tolerance).</returns>
        public double AbscissaOf(Point2D p, Tolerance tol, out int segmentIndex)
        {
            // min tracks the squared distance of the best near-miss found so far.
            double min = double.PositiveInfinity;
            double a = double.NaN;
            double l = 0;
            segmentIndex = -1;
            for (int i = 0; i < _segments.Length; ++i)
            {
                // Exact vertex hits return at once. For a vertex shared by two segments the
                // earlier segment wins, and both candidates give the same abscissa.
                if (_segments[i].Start.Equals(p))
                {
                    segmentIndex = i;
                    return l;
                }

                if (_segments[i].End.Equals(p))
                {
                    segmentIndex = i;
                    return l + _segments[i].CalculateLength();
                }

                Point2D closest = _segments[i].CalculateClosestPoint(p);
                double dist = p.SquaredDistanceTo(closest);
                // An exact hit inside a segment also returns at once and overrides any earlier
                // near-miss.
                if (dist == 0)
                {
                    segmentIndex = i;
                    return l + _segments[i].AbscissaOf(closest);
                }

                // Compared in squared form against ValueSquared, so no square root is taken.
                if (dist < tol.ValueSquared)
                {
                    if (dist < min)
                    {
                        min = dist;
                        a = l + _segments[i].AbscissaOf(closest);
                        segmentIndex = i;
                    }
                }

                l += _segments[i].CalculateLength();
            }

            // NaN when no segment came within tol. segmentIndex is then still -1.
            return a;
        }

        /// <summary>
        /// Checks whether the given point is on the left hand side of this closed line.
        /// </summary>
        /// <param name="p">A point.</param>
        /// <returns>
        /// <see langword="true"/> if the point is on the left hand side of the closed line.
        /// <see langword="false"/> if the point is on the right hand side of the closed line.
        /// </returns>
        /// <exception cref="InvalidOperationException">This <see cref="Line2D"/> is not closed.</exception>
        public bool IsInLoop(Point2D p)
        {
            // That's part of the contract: this MUST be a closed polygon.
            if (!IsLoop)
            {
                // The test relies on parity, which only makes sense for a closed ring.
                throw new InvalidOperationException();
            }

            int isOnLeftSideCounter = 0;
            // Without a tree all segments are asked, and only those IsOnLeftSide counts decide the
            // result.
            if (_tree == null)
            {
                for (int i = 0; i < _segments.Length; ++i)
                {
                    if (_segments[i].IsOnLeftSide(p))
                    {
                        isOnLeftSideCounter++;
                    }
                }
            }
            else
            {
                // A horizontal ray from p towards +X. Only segments whose boxes touch it can
                // change the parity count.
                var filter = new MutableBoundingBox<object>(p.X, p.Y, double.PositiveInfinity, p.Y, null);

                List<BoundingBox<int>> rayBoxes = _tree.OverlappingOrTouching(filter);
                for (int i = 0; i < rayBoxes.Count; i++)
                {
                    if (_segments[rayBoxes[i].BoundedObject].IsOnLeftSide(p))
                    {
                        isOnLeftSideCounter++;
                    }
                }
            }

            // The point is inside this loop if the
            // left side counter is odd - that means
            // we pass a loop an odd number of times
            // -> which means we are inside the loop.
            return (isOnLeftSideCounter & 1) == 1;
        }

        /// <summary>
        /// <para>
        /// Calculates the area inside this closed <see cref="Line2D"/>.
        /// </para>
        /// <para>
        /// The result's sign identifies the order of this
        /// closed <see cref="Line2D"/>:
        /// </para>
        /// <list type="bullet">
        /// <item>&lt; 0 = The vertices are ordered clockwise.</item>
        /// <item>= 0 = The area is zero.</item>
        /// <item>&gt; 0 = The vertices are ordered counterclockwise.</item>
        /// </list>
        /// </summary>
        /// <returns>The area of this closed polyline.</returns>
        /// <exception cref="InvalidOperationException">This <see cref="Line2D"/> is not closed.</exception>
        public double CalculateLoopArea()
        {
            // That's part of the contract: this MUST be a closed polygon.
            if (!IsLoop)
            {
                // Requires a closed line with at least two segments, because _segments[1] is read
                // below.
                throw new InvalidOperationException();
            }

            // Translate the points to (0,0) in order to increase accuracy.
            Point2D pos = _segments[0].Start;
            var posDirection = new Vector2D(-pos.X, -pos.Y);
            // Starts the sum at the second vertex. The terms with the origin vertex vanish.
            pos = new Point2D(_segments[1].Start, posDirection);

            double area = 0;

            int i = 1;
            int j = _segments.Length - 2;
            // Shoelace sum over the vertex chain, alternating the roles of pos and pos2 to reuse
            // one point per step. Example: the square (0,0),(1,0),(1,1),(0,1) adds 1 + 1, and
            // times 0.5 gives +1 (counterclockwise).
            while (i <= j)
            {
                Point2D pos2 = new Point2D(_segments[i].End, posDirection);
                area += pos.X * pos2.Y;
                area -= pos2.X * pos.Y;

                if (++i > j)
                {
                    break;
                }

                pos = new Point2D(_segments[i++].End, posDirection);
                area += pos2.X * pos.Y;
                area -= pos.X * pos2.Y;
            }

            area *= 0.5;
            // The sum above uses chords only. Each arc adds its signed area between chord and arc.
            for (i = 0; i < _segments.Length; ++i)
            {
                LineSegment2D seg = _segments[i];
                switch (seg.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // No area to contribute.
                        break;
                    case SegmentType.ArcSegment:
                        area += ((ArcSegment2D)seg).CalculateAreaOverChord();
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            return area;
        }

        /// <summary>
        /// <para>
        /// Calculates the area inside this closed <see cref="Line2D"/>
        /// as well as the center of gravity for the enclosed *size*.
        /// </para>
        /// <para>
        /// The sign of the result identifies the orientation of
        /// the closed <see cref="Line2D"/>:
        /// </para>
        /// <list type="bullet">
        /// <item>&lt; 0 = The vertices are ordered clockwise.</item>
        /// <item>= 0 = The area is zero.</item>
        /// <item>&gt; 0 = The vertices are ordered counterclockwise.</item>
        /// </list>
        /// </summary>
        /// <param name="centerOfGravity">Returns the center of gravity.</param>
        /// <returns>The area of this closed polyline.</returns>
        /// <exception cref="InvalidOperationException">This <see cref="Line2D"/> is not closed.</exception>
        public double CalculateLoopAreaAndCenterOfGravity(out Point2D centerOfGravity)
        {
            // That's part of the contract: this MUST be a closed polygon.
            if (!IsLoop)
            {
                throw new InvalidOperationException();
            }

            // Translate the points to (0,0) in order to increase accuracy.
            Point2D pos = _segments[0].Start;
            var posDirection = new Vector2D(-pos.X, -pos.Y);
            // Same translated shoelace as CalculateLoopArea. Keep both methods in step.
            pos = new Point2D(_segments[1].Start, posDirection);

            double area = 0;
            double cogx = 0;
            double cogy = 0;

            int i = 1;
            int j = _segments.Length - 2;
            while (i <= j)
            {
                Point2D pos2 = new Point2D(_segments[i].End, posDirection);
                double areaPart = pos.X * pos2.Y;
                areaPart -= pos2.X * pos.Y;
                area += areaPart;

                // Polygon centroid numerator: (x_i + x_{i+1}) times the cross term. It is divided
                // by 6 and by the area below.
                cogx += (pos.X + pos2.X) * areaPart;
                cogy += (pos.Y + pos2.Y) * areaPart;

                if (++i > j)
                {
                    break;
                }

                pos = new Point2D(_segments[i++].End, posDirection);
                areaPart = pos2.X * pos.Y;
                areaPart -= pos.X * pos2.Y;
                area += areaPart;

                cogx += (pos.X + pos2.X) * areaPart;
                cogy += (pos.Y + pos2.Y) * areaPart;
            }

            area *= 0.5;
            // Combined with the division by the halved area, this gives the standard 1/(6A)
            // centroid factor.
            cogx *= 1.0 / 6.0;
            cogy *= 1.0 / 6.0;

            for (i = 0; i < _segments.Length; ++i)
            {
                LineSegment2D seg = _segments[i];
                switch (seg.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // No area to contribute.
                        break;
                    case SegmentType.ArcSegment:
                        Point2D cog;
                        double areaPart = ((ArcSegment2D)seg).CalculateAreaAndCenterOfGraivtyOfChord(out cog);
                        area += areaPart;

                        // The arc part's centroid is shifted into the translated frame before it
                        // is weighted by that part's area.
                        cog = new Point2D(cog, posDirection);
                        cogx += cog.X * areaPart;
                        cogy += cog.Y * areaPart;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            // A zero area would divide by zero, so Start is used as a fallback point.
            if (area != 0)
            {
                double tmp = 1 / area;
                cogx *= tmp;
                cogy *= tmp;
                // Subtracting posDirection undoes the translation to the origin.
                centerOfGravity = new Point2D(cogx - posDirection.X, cogy - posDirection.Y);
            }
            else
            {
                centerOfGravity = Start;
            }

            return area;
        }

        /// <summary>
        /// Calculates a point inside a closed <see cref="Line2D"/>.
        /// </summary>
        /// <returns>A point inside this closed polyline.</returns>
        /// <exception cref="InvalidOperationException">This <see cref="Line2D"/> is not closed.</exception>
        public Point2D FindPointInLoop()
        {
            // That's part of the contract: this MUST be a closed polygon.
            if (!IsLoop)
            {
                // IsInLoop and the area sign used below require a closed line.
                throw new InvalidOperationException();
            }

            // Start with the center of gravity.
            Point2D cog;
            // The centroid can lie outside a concave ring, so it is only a starting guess.
            CalculateLoopAreaAndCenterOfGravity(out cog);
            Point2D close = CalculateClosestPoint(cog);

            double height;
            double maxHeightSquared;
            Point2D rayStart;
            var directions = new List<Vector2D>();
            // If the centroid lies on the line itself it is rejected even when inside.
            if (!close.Equals(cog) && IsInLoop(cog))
            {
                // The center of gravity is inside: cast a single ray that starts
                // just beyond the closest point and goes back through the center.
                BoundingBox<Line2D> box = CalculateBoundingBox();
                // 1.1 times the box diagonal ensures that a ray from anywhere in the box passes
                // the whole line.
                height = box.BottomLeft.DistanceTo(box.TopRight) * 1.1;

                // The centroid's own clearance is the value a candidate must beat.
                maxHeightSquared = cog.SquaredDistanceTo(close);
                var line = new Vector2D(cog, close);
                // 1.01 moves the ray start just past the closest point, so the ray starts outside
                // the ring and first enters it.
                line.Multiply(1.01);
                rayStart = new Point2D(cog, line);
                // A negative length points the ray back from rayStart through the centroid.
                line.Length = -height;
                directions.Add(line);
            }
            else
            {
                // Use a brute force method that casts rays from the center of gravity
                // towards its closest point and in 8 directions. The middle between
                // two consecutive interactions of each ray is tested and the
                // most promising candidate is returned.
                MutableBoundingBox<CRTree<BoundingBox<int>>> box = GetTree().CalculateBoundingBox();
                // The tree is built here when missing, so this path leaves the line indexed.
                height = box.BottomLeft.DistanceTo(box.TopRight) * 1.1;

                if (!close.Equals(cog))
                {
                    var toClose = new Vector2D(cog, close);
                    toClose.Length = height;
                    directions.Add(toClose);
                }

                directions.Add(new Vector2D(height, 0));
                directions.Add(new Vector2D(height, height));
                directions.Add(new Vector2D(0, height));
                directions.Add(new Vector2D(-height, height));
                directions.Add(new Vector2D(-height, 0));
                directions.Add(new Vector2D(-height, -height));
                directions.Add(new Vector2D(0, -height));
                directions.Add(new Vector2D(height, -height));

                // Any inside point with clearance beats zero.
                maxHeightSquared = 0;
                rayStart = cog;
            }

            // Exact intersections, so the sorted crossings alternate between entering and leaving
            // the ring.
            Tolerance tol = Tolerance.Create(0);

            foreach (Vector2D direction in directions)
            {
                Point2D ep = new Point2D(rayStart, direction);
                var ray = new Line2D(new LineSegment2D[] { new StraightSegment2D(rayStart, ep) });
                List<LineSegmentInteraction> rayInteractions = FindInteractions(ray, tol);
                LineSegmentInteraction[] interactions = rayInteractions.ToArray();
                double[] abscissae = new double[rayInteractions.Count];
                for (int j = 0; j < interactions.Length; j++)
                {
                    abscissae[j] = rayStart.DistanceTo(interactions[j].Location);
                }

                // Sorts the crossings along the ray by their distance from rayStart.
                Array.Sort(abscissae, interactions);

                for (int j = 1; j < interactions.Length; ++j)
                {
                    // Half the gap between consecutive crossings bounds the clearance of their
                    // midpoint. Candidates that cannot beat the best are skipped before the
                    // expensive tests.
                    double height2 = Math.Abs(abscissae[j - 1] - abscissae[j]) * 0.5;
                    if (height2 * height2 > maxHeightSquared)
                    {
                        Point2D p = interactions[j].Location.CentralPoint(interactions[j - 1].Location);
                        // A midpoint between crossings can still be outside, for example between
                        // leaving and re-entering.
                        if (IsInLoop(p))
                        {
                            double height2Squared = p.SquaredDistanceTo(
                              CalculateClosestPoint(p));
                            if (height2Squared > maxHeightSquared)
                            {
                                cog = p;
                                maxHeightSquared = height2Squared;
                            }
                        }
                    }
                }
            }

            // Falls back to Start when no candidate with positive clearance was found.
            if (maxHeightSquared > 0)
            {
                return cog;
            }

            return Start;
        }

        /// <summary>
        /// Returns a <see cref="Line2D"/> like this instance but without
        /// redundant <see cref="LineSegment2D"/>s.
        /// For example if there are small jumps beteen these segements that are
        /// smaller than the tolerance, they will be removed - or if any two segments
        /// are subsequent on a common line, they will be merged to one.
        /// </summary>
        /// <param name="tol">Tolerance to use.</param>
        /// <returns>
        /// A <see cref="Line2D"/> like this instance but with redundant
        /// <see cref="LineSegment2D"/>s removed.
        /// </returns>
        public Line2D GetCleanedUp(Tolerance tol)
        {
            IList<LineSegment2D> segments = Line2DExtensionMethods.GetCleanedUp(_segments, tol, false);
            // The helper signals failure with null, and that null is passed through to the caller.
            return segments == null ? null : new Line2D(segments);
        }

        /// <summary> Makes sure a <see cref="CRTree{T}"/> is available to speed up queries. </summary>
        public void EnsureHasTree()
        {
            // Worth calling before many queries. Methods such as CalculateClosestPoint and
            // IsPointInTolerance only use a tree that already exists.
            GetTree();
        }

        /// <summary>
        /// The result is indexed by segment index in both branches, so callers can rely on boxes[i]
        /// belonging to segment i.
        /// </summary>
        internal BoundingBox<int>[] GetBoundingBoxes()
        {
            var boxes = new BoundingBox<int>[_segments.Length];
            if (_tree == null)
            {
                for (int i = 0; i < _segments.Length; ++i)
                {
                    boxes[i] = _segments[i].CalculateBoundingBox(i);
                }
            }
            else
            {
                // Tree boxes are placed by their BoundedObject, because the tree enumerates them
                // in its own order.
                foreach (BoundingBox<int> b in _tree)
                {
                    boxes[b.BoundedObject] = b;
                }
            }

            return boxes;
        }

        /// <summary>
        /// Returns only boxes that may touch filter, in segment order without a tree and in tree
        /// order with one.
        /// </summary>
        internal BoundingBox<int>[] GetBoundingBoxes(IBoundingBox filter)
        {
            List<BoundingBox<int>> boxes;
            if (_tree == null)
            {
                double minx = filter.MinX;
                double miny = filter.MinY;
                double maxx = filter.MaxX;
                double maxy = filter.MaxY;

                boxes = new List<BoundingBox<int>>(_segments.Length);
                for (int i = 0; i < _segments.Length; ++i)
                {
                    LineSegment2D seg = _segments[i];
                    switch (seg.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            // A straight segment lies outside when both ends are on the same outer
                            // side of the filter. The reverse does not follow: a diagonal can
                            // still miss the box, so this is a coarse test.
                            if ((seg.Start.X < minx && seg.End.X < minx)
                                || (seg.Start.X > maxx && seg.End.X > maxx)
                                || (seg.Start.Y < miny && seg.End.Y < miny)
                                || (seg.Start.Y > maxy && seg.End.Y > maxy))
                            {
                                // This sgement is outside the area we want.
                            }
                            else
                            {
                                BoundingBox<int> b = seg.CalculateBoundingBox(i);
                                boxes.Add(b);
                            }

                            break;
                        case SegmentType.ArcSegment:
                            Circle2D c = ((ArcSegment2D)seg).Circle;
                            // distx and disty form the gap from the circle centre to the filter
                            // rectangle, zero where the centre lies within its range.
                            double distx = c.Center.X < minx
                                            ? minx - c.Center.X
                                            : c.Center.X > maxx
                                              ? c.Center.X - maxx
                                              : 0;
                            double disty = c.Center.Y < miny
                                            ? miny - c.Center.Y
                                            : c.Center.Y > maxy
                                              ? c.Center.Y - maxy
                                              : 0;
                            // If even the full circle misses the filter the arc does too.
                            // Otherwise the arc's own box is tested.
                            if (distx * distx + disty * disty <= c.Radius * c.Radius)
                            {
                                BoundingBox<int> b = seg.CalculateBoundingBox(i);
                                if (filter.OverlapsOrTouches(b))
                                {
                                    boxes.Add(b);
                                }
                            }

                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
            else
            {
                boxes = _tree.OverlappingOrTouching(filter);
            }

            return boxes.ToArray();
        }

        /// <summary>
        /// Lazy and without locking. The field is assigned only after every segment box has been
        /// inserted.
        /// </summary>
        private CRTree<BoundingBox<int>> GetTree()
        {
            if (_tree == null)
            {
                var tree = new CRTree<BoundingBox<int>>();
                for (int i = 0; i < _segments.Length; ++i)
                {
                    tree.Insert(_segments[i].CalculateBoundingBox(i));
                }

                _tree = tree;
            }

            return _tree;
        }

        internal BoundingBox<T> CalculateBoundingBox<T>(T boundedObject)
        {
            return new LineBoundingBox<T>(this, boundedObject);
        }

        /// <summary>
        /// Determines whether the provided <see cref="Line2D"/> is equal to
        /// this <see cref="Line2D"/> w.r.t. a <see cref="Tolerance"/>.
        /// </summary>
        /// <param name="other">The <see cref="Line2D"/> to test for equality.</param>
        /// <param name="tol">The tolerance to use.</param>
        /// <returns>
        /// <see langword="true"/> if the provided <see cref="Line2D"/> is equal to this <see cref="Line2D"/>
        /// relative to the given <see cref="Tolerance"/>;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool Equals(Line2D other, Tolerance tol)
        {
            // Segment-by-segment comparison. Lines that are geometrically equal but split
            // differently are not equal here.
            if (_segments.Length != other._segments.Length)
            {
                return false;
            }

            for (int i = 0; i < _segments.Length; ++i)
            {
                if (!_segments[i].Equals(other._segments[i], tol))
                {
                    return false;
                }
            }

            return true;
        }

        public Line2D GetRounded([NotNull] Tolerance tol)
        {
            if (tol == null)
            {
                throw new ArgumentNullException(nameof(tol));
            }
            // Rounding can collapse segments to nothing. An empty result is reported as an
            // exception, not as an empty line.
            var result = _segments.GetRounded(tol).ToArray();
            if (result.Length == 0)
            {
                throw new InvalidGeometryException(
                  Properties.Resources.Exception_FailedToRoundLineSegments);
            }
            else
            {
                return new Line2D(result);
            }
        }

        public bool CheckValidity(Tolerance tol)
        {
            // An empty line is never valid.
            if (Count == 0)
            {
                return false;
            }

            foreach (LineSegment2D seg in _segments)
            {
                if (!seg.CheckValidity(tol))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <para>
        /// Calculates the simplified representation of this <see cref="Line2D"/>.
        /// </para>
        /// <para>
        /// This method uses the algorithm from Douglas-Peucker to detect insignificant
        /// vertices. The total area of the hull of this <see cref="Line2D"/> regarding
        /// the given <see cref="Tolerance"/> instance is preserved, i.e. it won't differ
        /// from the area of the hull of a polygon that only consists of the original
        /// <see cref="Line2D"/>'s vertices.
        /// </para>
        /// <para>
        /// If the <see cref="Tolerance"/>'s value is zero the best representation
        /// as a polyline can still be calculated, which changes only the representation of curves
        /// (e.g. <see cref="ArcSegment2D"/> replaced by one or more <see cref="StraightSegment2D"/>s
        /// or coincident vertices removed etc.).
        /// </para>
        /// </summary>
        /// <param name="tol">The maximum difference between the area that is roughly
        /// estimated by this simplified representation and the exact area that is
        /// covered by the original <see cref="Line2D"/>'s hull. In case the value
        /// of this tolerance is 0, the algorithm just optimizes the representation
        /// as a polyline and doesn't simplify the shape.</param>
        /// <returns>The simplified polyline of this <see cref="Line2D"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="tol"/> is <see langword="null"/>.</exception>
        public Line2D GetSimplified(Tolerance tol)
        {
            if (tol == null)
            {
                throw new ArgumentOutOfRangeException(nameof(tol));
            }
            else if (_segments.Length == 0)
            {
                // Nothing to simplify on an empty line.
                return this;
            }

            // This first pass changes only the representation. With zero tolerance it is the whole
            // result.
            Line2D result = PlanePartition<int>.SimplifyLine(this, false);

            if (tol.Value == 0)
            {
                return result;
            }
            LineSegment2D[] res = result._segments;

            var indices = new List<KeyValuePair<int, Point2D>>();

            int index = 0;
            Point2D startPoint = _segments[0].Start;

            // Collects the kept vertices in path order as pairs of segment index and point. The
            // start vertex itself is not added.
            DouglasPeucker(
              res, tol, indices, index, startPoint, res.Length - 1, res[res.Length - 1].End, true);

            // A single kept vertex on a closed line means the ring collapsed to a point, which is
            // reported as null.
            if (IsLoop && indices.Count == 1)
            {
                return null;
            }

            var points = new List<LineSegment2D>();
            var ind = new List<int?>();
            index = 0;
            int k = 0;
            for (;;)
            {
                int end = indices[k].Key;
                Point2D endPoint = indices[k].Value;

                // If the range spans only the next segment and the current start is exactly that
                // segment's start, the original segment is reused, keeping arcs as arcs.
                if (index == end - 1 && startPoint.Equals(res[end].Start))
                {
                    // Try making the segment "longer"
                    // by sorting out segments that don't affect the
                    // result - i.e. the start and end point remain
                    // the same;
                    index = end;
                    // Note: DON'T set 'startPoint = res[index].Start'
                    // but check if the segment can't be modified to be
                    // longer!
                }

                if (index == end)
                {
                    LineSegment2D add = res[end];
                    int last = ind.Count - 1;
                    // Consecutive pieces of the same source segment are merged back into one
                    // clipped piece instead of being appended separately.
                    if (last >= 0 && ind[last] == end)
                    {
                        add = add.GetClippedSegment(points[last].Start, endPoint);
                        points.RemoveAt(last);
                    }
                    else
                    {
                        add = add.GetClippedSegment(startPoint, endPoint);
                        ind.Add(end);
                    }

                    switch (add.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            // skip.
                            break;
                        // A clipped arc whose mid point lies within tol of its chord is replaced
                        // by the chord. This avoids a spike at the joint with the next segment.
                        case SegmentType.ArcSegment:
                            // Special case: the arc might be so flat that the straight
                            // part is inside the tolerance but the two segments don't
                            // match anymore - so we end up with a spike. Check this and
                            // replace the arc by a straight if necessary.
                            Point2D mid = ((ArcSegment2D)add).ArcMid;
                            Straight2D straight = new Straight2D(add.Start, add.End);
                            if (mid.Equals(straight.Projection(mid), tol))
                            {
                                add = new StraightSegment2D(add.Start, add.End);
                            }

                            break;
                        default:
                            throw new NotImplementedException();
                    }


                    points.Add(add);
                }
                else
                {
                    // The range covers several source segments, so it is replaced by a straight
                    // chord, and ind records that no source segment backs it.
                    var straight = new StraightSegment2D(startPoint, endPoint);
                    points.Add(straight);
                    ind.Add(null);
                }

                if (++k == indices.Count)
                {
                    break;
                }

                index = end;
                startPoint = endPoint;
            }

            // Returns this unchanged when the simplification kept every segment, so callers can
            // detect "no change" by reference.
            if (_segments.Length == points.Count)
            {
                for (int i = 0; i < _segments.Length; ++i)
                {
                    if (!_segments[i].Equals(points[i]))
                    {
                        return new Line2D(points.ToArray());
                    }
                }

                return this;
            }

            return new Line2D(points.ToArray());
        }

        /// <summary>
        /// Recursive Douglas-Peucker over the segment range [startIndex, endIndex], clipped to
        /// startPoint..endPoint. Kept vertices are appended to result in path order, because the
        /// left half always recurses before the right half.
        /// </summary>
        private static void DouglasPeucker(
          LineSegment2D[] segments, Tolerance tol,
          List<KeyValuePair<int, Point2D>> result,
          int startIndex, Point2D startPoint,
          int endIndex, Point2D endPoint,
          bool forcePointsAtStartEndOfArcs)
        {
            // A range that is exactly one whole segment ends the recursion. Its linearized points
            // after the first are emitted directly.
            if (startIndex == endIndex
                && startPoint.Equals(segments[endIndex].Start)
                && endPoint.Equals(segments[endIndex].End))
            {
                // If the points are the same as the ones
                // already given we can safely return.
                Point2D[] points = segments[endIndex].Linearize(tol);
                for (int i = 1; i < points.Length; ++i)
                {
                    result.Add(new KeyValuePair<int, Point2D>(endIndex, points[i]));
                }

                return;
            }

            // Create a straight by given points.
            var straight = (startPoint.Equals(endPoint))
                            ? null
                            : new StraightSegment2D(startPoint, endPoint);

            Point2D p = Point2D.Undefined;
            double maxDistSquared = double.NegativeInfinity;
            int index = int.MinValue;

            int j = startIndex;
            for (;;)
            {
                // Clip the current segment down to the region defined
                // by 'startPoint' and 'endPoint'.
                LineSegment2D current = segments[j];
                // The first and last segments are clipped to the sub-range so that points outside
                // it are not considered.
                if (j == startIndex)
                {
                    if (j == endIndex)
                    {
                        current = current.GetClippedSegment(startPoint, endPoint);
                    }
                    else
                    {
                        current = current.GetClippedSegment(startPoint, current.End);
                    }
                }
                else if (j == endIndex)
                {
                    current = current.GetClippedSegment(current.Start, endPoint);
                }

                switch (current.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // No need to check more points.
                        break;
                    case SegmentType.ArcSegment:
                        var arc = (ArcSegment2D)current;
                        Point2D closest;
                        bool closestIsInside;

                        // If there's a straight defined (the connection of both ends of
                        // the polyline), we need to make sure that the closest point
                        // of the arc is nearer to the straight than its mid point
                        // otherwise ...
                        // - we would lose an interesting point if for example the cutted
                        //   curve has only three points: its beginning, its end and a
                        //   point with maximum distance in the middle - which is not
                        //   one close to the givem startpoint since the closest point
                        //   would be very close to the closest-point-on-the-curve-to-
                        //   its-startpoint because we cutted the curve.
                        // - and we could end up in an eternal loop since the found
                        //   distance will be the same as in the previous call and
                        //   both "sides" of the current curve would be to close to
                        //   each other's start/endpoint.

                        if (straight == null)
                        {
                            closest = endPoint;
                            closestIsInside = false;
                        }
                        else
                        {
                            // The circle centre projected onto the chord tells whether the arc's
                            // farthest point from the chord lies over the chord.
                            closest = straight.Straight.Projection(arc.Circle.Center);
                            closestIsInside = straight.IsOnSection(closest);
                        }

                        if (closestIsInside)
                        {
                            /*** The closest one is the one that's nearest to the straight and
                             *   makes it actually sense for our purpose. ***/

                            Vector2D v = straight.VectorAt(0);
                            // Radius vectors perpendicular to the chord reach the two points of
                            // the circle farthest from the chord on either side. Each one counts
                            // only if it lies on the arc.
                            v.Length = arc.Circle.Radius;
                            v.TurnByQuarterClockwise();
                            var ptmp = new Point2D(arc.Circle.Center, v);
                            var helper = new ArcSegment2D.IsInsideSectorHelper(arc);
                            if (arc.IsInsideSector(helper, ptmp))
                            {
                                double distSquared = ptmp.SquaredDistanceTo(closest);
                                if (distSquared > maxDistSquared)
                                {
                                    maxDistSquared = distSquared;
                                    p = ptmp;
                                    index = j;
                                }
                            }

                            /*** Now check the other way round to calculate the correct distance. ***/

                            v.Reverse();
                            ptmp = new Point2D(arc.Circle.Center, v);
                            if (arc.IsInsideSector(helper, ptmp))
                            {
                                double distSquared = ptmp.SquaredDistanceTo(closest);
                                if (distSquared > maxDistSquared)
                                {
                                    maxDistSquared = distSquared;
                                    p = ptmp;
                                    index = j;
                                }
                            }
                        }
                        else
                        {
                            /*** Use the point of both points nearest to the arc. ***/

                            Point2D near = closest.SquaredDistanceTo(startPoint)
                                            >= closest.SquaredDistanceTo(endPoint)
                                            ? startPoint
                                            : endPoint;
                            var v = new Vector2D(near, arc.Circle.Center);
                            Point2D ptmp;
                            if (v.IsNullVector)
                            {
                                // The chord is zero and therefore is a single
                                // point - just use the mid point of the chord then.
                                ptmp = arc.CalculateMidPoint();
                            }
                            else
                            {
                                v.Length = arc.Circle.Radius;
                                ptmp = new Point2D(arc.Circle.Center, v);
                            }

                            var helper = new ArcSegment2D.IsInsideSectorHelper(arc);
                            if (arc.IsInsideSector(helper, ptmp))
                            {
                                double distSquared = ptmp.SquaredDistanceTo(closest);
                                if (distSquared > maxDistSquared)
                                {
                                    maxDistSquared = distSquared;
                                    p = ptmp;
                                    index = j;
                                }
                            }
                        }

                        break;
                    default:
                        throw new NotImplementedException();
                }

                // The end point of the last segment is endPoint itself, so it is not tested as a
                // candidate.
                if (j++ == endIndex)
                {
                    break;
                }

                // Since we iterate always through all segments
                // we just need to check the end point but but
                // not the start, since this is also checked for
                // the end of the previous iteration. This avoids
                // double checking for the end of the first segment
                // which gives us also the changce to return as
                // early as possible.

                Point2D pointS = current.End;
                double distS = (straight == null)
                                ? pointS.SquaredDistanceTo(endPoint)
                                : pointS.SquaredDistanceTo(straight.CalculateClosestPoint(pointS));
                // Ties keep the earlier candidate.
                if (distS > maxDistSquared)
                {
                    maxDistSquared = distS;
                    p = pointS;
                    index = j - 1;
                }
            }

            // Everything lies within tol of the chord, so only the range end is kept.
            if (maxDistSquared < tol.ValueSquared)
            {
                result.Add(new KeyValuePair<int, Point2D>(endIndex, endPoint));
                return;
            }

            LineSegment2D s = segments[index];
            // When the farthest point lies inside an arc, the arc's own end points are forced as
            // split points first, so the arc is not cut arbitrarily.
            if (startIndex != endIndex && forcePointsAtStartEndOfArcs && s.SegmentType != SegmentType.StraightSegment)
            {
                // In case it's an arc segment, divide its endpoints, too.
                if (!s.End.Equals(p))
                {
                    // If p already is the arc's end, the general split below is used.
                    if (index != startIndex)
                    {
                        DouglasPeucker(
                          segments, tol, result,
                          startIndex, startPoint,
                          index - 1, s.Start,
                          true);

                        // Replace or add the arc part and call recursively
                        DouglasPeucker(
                          segments, tol, result,
                          index, s.Start,
                          endIndex, endPoint,
                          true);
                    }
                    else
                    {
                        DouglasPeucker(
                          segments, tol, result,
                          index, s.Start,
                          index, s.End,
                          true);

                        // Replace or add the arc part and call recursively
                        if (index != endIndex)
                        {
                            DouglasPeucker(
                              segments, tol, result,
                              index + 1, s.End,
                              endIndex, endPoint,
                              true);
                        }
                    }

                    return;
                }
            }

            DouglasPeucker(
              segments, tol, result,
              startIndex, startPoint,
              index, p,
              forcePointsAtStartEndOfArcs);

            // A split exactly at a segment end starts the right half at the following segment,
            // which avoids an empty zero-length range.
            if (segments[index].End.Equals(p))
            {
                ++index;
            }

            DouglasPeucker(
              segments, tol, result,
              index, p,
              endIndex, endPoint,
              forcePointsAtStartEndOfArcs);
        }

        /// <summary>
        /// A quick rough test to get an answer to the question
        /// 'is this object simple or not'.
        /// The test is made with the given tolerance - which means, in the worst
        /// case two segments are defined as intersecting and the test fails although
        /// the segments don't intersect with a tolerance of zero but intersect only
        /// when using a non-zero tolerance.
        /// </summary>
        /// <param name="tol">Tolerance to use.</param>
        /// <returns><code>True</code> if this geometry intersects or touches itself,
        /// <code>false</code> otherwise.</returns>
        public bool IntersectsOrTouchesSelf(Tolerance tol)
        {
            // See FindInteractions(): too little amount of elements indicates
            // using the naive approach.
            if (_segments.Length < 43 || (_tree == null && _segments.Length < 174))
            {
                return IntesectsOrTouchesSelfNaive(tol);
            }

            return IntersectsOrTouchesSelfTree(tol);
        }

        private bool IntesectsOrTouchesSelfNaive(Tolerance tol)
        {
            BoundingBox<int>[] boxes = GetBoundingBoxes();

            var tmpBox = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            // Pairs are tested only with i < j, so each pair is checked once.
            for (int i = 0; i < boxes.Length - 1; ++i)
            {
                tmpBox.SetBoundsTo(boxes[i]);
                // Boxes are grown by tol so that near misses within tolerance are still examined.
                tmpBox.ExpandByTolerance(tol);
                for (int j = i + 1; j < boxes.Length; ++j)
                {
                    if (tmpBox.OverlapsOrTouches(boxes[j]))
                    {
                        List<LineSegmentInteraction> unwanted = FindUnwantedInteractions(i, j, tol);
                        if (unwanted != null)
                        {
                            // This line has self-intersections - we can return now.
                            return true;
                        }
                    }
                }
            }

            // This line doesn't intersect or touch itself
            // -> everything fine.
            return false;
        }

        private bool IntersectsOrTouchesSelfTree(Tolerance tol)
        {
            CRTree<BoundingBox<int>> tree = GetTree();
            var tmpBox = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            var abortList = new List<BoundingBox<int>>();
            foreach (BoundingBox<int> first in tree)
            {
                int i = first.BoundedObject;
                // The last segment has no partner with a higher index.
                if (i == _segments.Length - 1)
                {
                    continue;
                }

                tmpBox.SetBoundsTo(first);
                tmpBox.ExpandByTolerance(tol);
                abortList.Clear();
                tree.OverlappingOrTouching(tmpBox, abortList);

                for (int j = 0; j < abortList.Count; ++j)
                {
                    BoundingBox<int> second = abortList[j];
                    int k = second.BoundedObject;
                    // Each unordered pair is handled once, from its lower index.
                    if (k <= i)
                    {
                        continue;
                    }

                    List<LineSegmentInteraction> unwanted = FindUnwantedInteractions(i, k, tol);
                    if (unwanted != null)
                    {
                        // This line has self-intersections - we can return now.
                        return true;
                    }
                }
            }

            // This line doesn't intersect or touch itself
            // -> everything fine.
            return false;
        }

        /// <summary>
        /// Returns all intersections in this line that are not
        /// intersections between one of its points and the previous
        /// or next one since these intersections are wanted.
        /// </summary>
        /// <param name="tol">Tolerance to use.</param>
        /// <returns>
        /// A list with the single interactions.
        /// </returns>
        public List<LineSegmentInteraction> FindInteractionsWithSelf(Tolerance tol)
        {
            // See FindInteractions(): too little amount of segements
            // indicate using the naive approach.
            if (_segments.Length < 43 || (_tree == null && _segments.Length < 174))
            {
                return FindInteractionsWithSelfNaive(tol);
            }

            return FindInteractionsWithSelfTree(tol);
        }

        private List<LineSegmentInteraction> FindInteractionsWithSelfNaive(Tolerance tol)
        {
            var result = new List<LineSegmentInteraction>();
            BoundingBox<int>[] boxes = GetBoundingBoxes();
            var tmpBox = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            for (int i = 0; i < boxes.Length - 1; ++i)
            {
                tmpBox.SetBoundsTo(boxes[i]);
                tmpBox.ExpandByTolerance(tol);
                for (int j = i + 1; j < boxes.Length; ++j)
                {
                    if (tmpBox.OverlapsOrTouches(boxes[j]))
                    {
                        List<LineSegmentInteraction> unwanted = FindUnwantedInteractions(i, j, tol);
                        if (unwanted != null)
                        {
                            result.AddRange(unwanted);
                        }
                    }
                }
            }

            return result;
        }

        private List<LineSegmentInteraction> FindInteractionsWithSelfTree(Tolerance tol)
        {
            var result = new List<LineSegmentInteraction>();
            CRTree<BoundingBox<int>> tree = GetTree();
            var tmpBox = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            var abortCrossings = new List<BoundingBox<int>>();
            foreach (BoundingBox<int> first in tree)
            {
                int i = first.BoundedObject;
                if (i == _segments.Length - 1)
                {
                    continue;
                }

                tmpBox.SetBoundsTo(first);
                tmpBox.ExpandByTolerance(tol);
                abortCrossings.Clear();
                tree.OverlappingOrTouching(tmpBox, abortCrossings);

                for (int j = 0; j < abortCrossings.Count; ++j)
                {
                    BoundingBox<int> second = abortCrossings[j];
                    int k = second.BoundedObject;
                    if (k <= i)
                    {
                        continue;
                    }

                    List<LineSegmentInteraction> unwantedCrossings = FindUnwantedInteractions(i, k, tol);
                    if (unwantedCrossings != null)
                    {
                        result.AddRange(unwantedCrossings);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null instead of an empty list when there is nothing unwanted, so the callers can
        /// test with a null check.
        /// </summary>
        private List<LineSegmentInteraction> FindUnwantedInteractions(int firstIndex, int secondIndex, Tolerance tol)
        {
            List<LineSegmentInteraction> result = null;

            LineSegment2D firstSeg = _segments[firstIndex];
            LineSegment2D secondSeg = _segments[secondIndex];

            LineSegmentInteraction[] each = firstSeg.FindInteractions(secondSeg, tol);
            for (int i = 0; i < each.Length; ++i)
            {
                LineSegmentInteraction l = each[i];

                // The shared vertex of direct neighbours is an ordinary corner and not an
                // intersection.
                if (secondIndex == firstIndex + 1 && l.Type == Interaction.Intersect)
                {
                    // This is the common point of two succeeding
                    // segments - that is wanted since it's just like
                    // a corner point of this polyline.
                    if (l.Location.Equals(firstSeg.End))
                    {
                        continue;
                    }
                }

                // On a closed line the first and last segments also share a vertex, which is
                // excluded the same way.
                if (firstIndex == 0 && secondIndex == _segments.Length - 1 && l.Type == Interaction.Intersect)
                {
                    // Skip adjacent points, even if this is a closed line.
                    if (l.Location.Equals(firstSeg.Start))
                    {
                        if (l.Location.Equals(secondSeg.End))
                        {
                            continue;
                        }
                    }
                }

                // This is an unwanted intersection - add it to the
                // result, which we create on demand.
                if (result == null)
                {
                    // Sized for the remaining interactions, the most that can still be added.
                    result = new List<LineSegmentInteraction>(each.Length - i);
                }

                result.Add(l);
            }

            return result;
        }

        /// <summary>
        /// Cost of box tests: each line once plus every pair. Example: 20 and 100 segments give 20
        /// + 100 + 2000 = 2120.
        /// </summary>
        private static double EstimateNaiveCost(double countOne, double countTwo)
        {
            // Note that we just take into account check whether 2 bounding boxes intersect (which is cheap).
            return countOne + countTwo + countOne * countTwo;
        }

        /// <summary>
        /// treeAccessFactor is 15 / ln 15, about 5.54. Example: 20 and 100 segments give log = ln
        /// 100 * 5.54 ≈ 25.5 and cost 20 * 26.5 + 100 * 39.25 ≈ 4455, which includes building the
        /// tree.
        /// </summary>
        private static double EstimateNewTreeCost(double countOne, double countTwo)
        {
            // Note that just take into account adding, removing a node (which needs a bounding box calculation
            // first and a consideration of the amount of boxes and a query of boxes intersecting (also expensive).
            double log = Math.Log(countTwo) * treeAccessFactor;
            return countOne * (1 + log) + countTwo * (1 + log * 1.5);
        }

        /// <summary>
        /// Without the build cost: in the example with 20 and 100 segments, 20 * 26.5 = 530.
        /// </summary>
        private static double EstimateExistingTreeCost(double countOne, double countTwo)
        {
            // Note that just take into account adding, removing a node (which needs a bounding box calculation
            // first and a consideration of the amount of boxes and a query of boxes intersecting (also expensive).
            double log = Math.Log(countTwo) * treeAccessFactor;
            return countOne * (1 + log);
        }

        /// <summary>
        /// Calculates the intersection points of this <see cref="Line2D"/>
        /// with another one with the given <see cref="Tolerance"/>.
        /// </summary>
        /// <param name="other">A <see cref="Line2D"/>.</param>
        /// <param name="tol">A <see cref="Tolerance"/>.</param>
        /// <returns>
        /// A list that contains the intersection points
        /// for this line instance and <paramref name="other"/>.
        /// </returns>
        public List<LineSegmentInteraction> FindInteractions(Line2D other, Tolerance tol)
        {
            List<LineSegmentInteraction> result;
            Line2D one = this;
            Line2D two = other;
            var reverse = false;
            // one is always the line with fewer segments. reverse records that it is other, so the
            // roles can be restored at the end.
            if (one._segments.Length > two._segments.Length)
            {
                one = other;
                two = this;
                reverse = true;
            }

            int oneC = one._segments.Length;
            int twoC = two._segments.Length;

            // With both lines at or below treeNodeSize the naive test runs from this line, so no
            // reversal is needed.
            if (twoC <= treeNodeSize)
            {
                // Obviously, the algorithms for two small line2ds - just use the naive one.
                if (reverse)
                {
                    result = two.FindInteractionsNaive(one, tol);
                    reverse = false;
                }
                else
                {
                    result = one.FindInteractionsNaive(two, tol);
                }
            }
            else
            {
                double naiveCost = EstimateNaiveCost(oneC, twoC);
                double useTreeCost = two._tree == null ? EstimateNewTreeCost(oneC, twoC) : EstimateExistingTreeCost(oneC, twoC);

                // An existing tree on the smaller line is reused when querying it with the larger
                // line is cheapest.
                if (one._tree != null && oneC > treeNodeSize
                    && EstimateExistingTreeCost(twoC, oneC) < Math.Min(naiveCost, useTreeCost))
                {
                    result = two.FindInteractionsTree(one, tol);
                    // The roles flip once more because two now plays the querying part.
                    reverse = !reverse;
                }
                else if (useTreeCost <= naiveCost)
                {
                    result = one.FindInteractionsTree(two, tol);
                }
                else
                {
                    result = one.FindInteractionsNaive(two, tol);
                }
            }

            // Touch points close to a cross point are dropped here, before the roles are restored.
            result = FilterInteractions(result, tol);
            if (reverse)
            {
                // Make sure the first segment always belongs to this instance.
                foreach (LineSegmentInteraction l in result)
                {
                    // The interaction objects are changed in place, so the result always lists
                    // this line's segment first.
                    LineSegment2D tmp = l.FirstSegment;
                    l.FirstSegment = l.SecondSegment;
                    l.SecondSegment = tmp;
                }
            }

            return result;
        }

        private List<LineSegmentInteraction> FindInteractionsNaive(Line2D other, Tolerance tol)
        {
            var result = new List<LineSegmentInteraction>();

            BoundingBox<int>[] boxes1 = GetBoundingBoxes();
            var box12 = new MutableBoundingBox<object>(null);
            for (int i = 0; i < boxes1.Length; ++i)
            {
                box12.ExpandToInclude(boxes1[i]);
            }

            // Only the segments of other near this line's overall box take part in the pairwise
            // test.
            box12.ExpandByTolerance(tol);
            BoundingBox<int>[] boxes2 = other.GetBoundingBoxes(box12);
            if (boxes2.Length == 0)
            {
                return result;
            }

            // Certain points appear in a different,
            // but similar kind of meaning. Each one of these points might
            // appear twice in our result list depending on the
            // involved two segments. We append each point at most once
            // for each case.
            var touchPointsSeg1 = new Collections.Generic.HashSet<Point2D>();
            var touchPointsSeg2 = new Collections.Generic.HashSet<Point2D>();

            // Test if a segment 'box1' in boxes1 and a segment 'box2'
            // in boxes2 intersect. Note that is we just need to compare
            // those segments that are inside the given boxes.

            for (int i = 0; i < boxes1.Length; ++i)
            {
                box12.SetBoundsTo(boxes1[i]);
                box12.ExpandByTolerance(tol);
                LineSegment2D seg1 = _segments[boxes1[i].BoundedObject];
                for (int j = 0; j < boxes2.Length; ++j)
                {
                    if (box12.OverlapsOrTouches(boxes2[j]))
                    {
                        LineSegment2D seg2 = other._segments[boxes2[j].BoundedObject];
                        foreach (LineSegmentInteraction l in seg1.FindInteractions(seg2, tol))
                        {
                            if (l.Type == Interaction.Intersect)
                            {
                                Point2D p = l.Location;
                                if (p.Equals(seg1.Start) || p.Equals(seg1.End))
                                {
                                    // The point is the start or end of this segment
                                    // and therefore also an end or start of an adjacent segment.
                                    if (p.Equals(seg2.Start) || p.Equals(seg2.End))
                                    {
                                        // The point is both start or end of the segment in this instance
                                        // and start or end of the segment belonging to the other instance.
                                        // That point type could get appended twice so we need to check both
                                        // groups.
                                        if (touchPointsSeg1.Put(p) && touchPointsSeg2.Put(p))
                                        {
                                            result.Add(l);
                                        }
                                    }
                                    else
                                    {
                                        // The point is only a start or end point of
                                        // a segment in this polyline instance.
                                        if (touchPointsSeg1.Put(p))
                                        {
                                            result.Add(l);
                                        }
                                    }
                                }
                                else
                                {
                                    if (p.Equals(seg2.Start) || p.Equals(seg2.End))
                                    {
                                        // The point is a start or end point
                                        // of a segment in the other polyline instance.
                                        if (touchPointsSeg2.Put(p))
                                        {
                                            result.Add(l);
                                        }
                                    }
                                    else
                                    {
                                        // Non of start and end points.
                                        result.Add(l);
                                    }
                                }
                            }
                            else
                            {
                                // Touch interactions are kept as they are. FilterInteractions
                                // handles them later.
                                result.Add(l);
                            }
                        }
                    }
                }
            }

            return result;
        }

        private List<LineSegmentInteraction> FindInteractionsTree(Line2D other, Tolerance tol)
        {
            var result = new List<LineSegmentInteraction>();

            // Builds the tree on other if needed. That tree stays cached on other.
            CRTree<BoundingBox<int>> tree = other.GetTree();
            MutableBoundingBox<CRTree<BoundingBox<int>>> filter = tree.CalculateBoundingBox();
            filter.ExpandByTolerance(tol);
            // Only segments of this line near other's overall box are queried.
            BoundingBox<int>[] boxes1 = GetBoundingBoxes(filter);
            if (boxes1.Length == 0)
            {
                return result;
            }

            // Prepare our abort list that keeps the found intersections.
            var abortIntersections = new List<BoundingBox<int>>();

            // Certain points appear in a different,
            // but similar kind of meaning. Each one of these points might
            // appear twice in our result list depending on the
            // involved two segments. We append each point at most once
            // for each case.
            var touchPointsSeg1 = new Collections.Generic.HashSet<Point2D>();
            var touchPointsSeg2 = new Collections.Generic.HashSet<Point2D>();

            for (int i = 0; i < boxes1.Length; ++i)
            {
                filter.SetBoundsTo(boxes1[i]);
                filter.ExpandByTolerance(tol);
                LineSegment2D seg1 = _segments[boxes1[i].BoundedObject];

                // Get all candidates that are touching or overlapping 'filter'.
                abortIntersections.Clear();
                tree.OverlappingOrTouching(filter, abortIntersections);

                for (int j = 0; j < abortIntersections.Count; ++j)
                {
                    LineSegment2D seg2 = other._segments[abortIntersections[j].BoundedObject];
                    foreach (LineSegmentInteraction l in seg1.FindInteractions(seg2, tol))
                    {
                        if (l.Type == Interaction.Intersect)
                        {
                            var p = l.Location;
                            if (p.Equals(seg1.Start) || p.Equals(seg1.End))
                            {
                                // The point is the start or end of this segment
                                // and therefore also an end or start of an adjacent segment.
                                if (p.Equals(seg2.Start) || p.Equals(seg2.End))
                                {
                                    // The point is both start or end of the segment in this instance
                                    // and start or end of the segment belonging to the other instance.
                                    // That point type could get appended twice so we need to check both
                                    // groups.
                                    if (touchPointsSeg1.Put(p) && touchPointsSeg2.Put(p))
                                    {
                                        result.Add(l);
                                    }
                                }
                                else
                                {
                                    // The point is only a start or end point of
                                    // a segment in this polyline instance.
                                    if (touchPointsSeg1.Put(p))
                                    {
                                        result.Add(l);
                                    }
                                }
                            }
                            else
                            {
                                if (p.Equals(seg2.Start) || p.Equals(seg2.End))
                                {
                                    // The point is a start or end point
                                    // of a segment in the other polyline instance.
                                    if (touchPointsSeg2.Put(p))
                                    {
                                        result.Add(l);
                                    }
                                }
                                else
                                {
                                    // Non of start and end points.
                                    result.Add(l);
                                }
                            }
                        }
                        else
                        {
                            result.Add(l);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Result order: all crosses first, then the touches that have no cross within tol.
        /// </summary>
        private static List<LineSegmentInteraction> FilterInteractions(List<LineSegmentInteraction> interactions, Tolerance tol)
        {
            int numIntersections = interactions.Count;
            if (numIntersections == 0)
            {
                return interactions;
            }

            var cross = new List<LineSegmentInteraction>();
            for (int i = 0; i < numIntersections; ++i)
            {
                if (interactions[i].Type == Interaction.Intersect)
                {
                    cross.Add(interactions[i]);
                }
            }

            int numCross = cross.Count;
            int numTouch = numIntersections - numCross;
            // Without touches only crosses remain. Without crosses there is nothing to filter
            // against.
            if (numTouch == 0)
            {
                return cross;
            }
            else if (numCross == 0)
            {
                return interactions;
            }

            // We estimate about double the effort to do the whole thing as in FindInteractions,
            // since there is another tree over the touch points.
            double naiveCost = EstimateNaiveCost(numCross, numTouch);
            double useTreeCost = EstimateNewTreeCost(numCross, numTouch);

            // A temporary tree of small boxes around each cross point pays off only for many
            // points. The same cost model as FindInteractions is used.
            if (numCross > treeNodeSize && useTreeCost < naiveCost)
            {
                var crossTree = new CRTree<BoundingBox<Circle2D>>();
                foreach (LineSegmentInteraction l in cross)
                {
                    // A box of radius tol around each cross point means any cross within tol of a
                    // touch point is among the boxes found.
                    var smallCircle = new Circle2D(l.Location, tol.Value);
                    crossTree.Insert(smallCircle.CalculateBoundingBox());
                }

                var closeCrossBoxes = new List<BoundingBox<Circle2D>>();

                // Iterate over the touch points and skip those that are very close
                // to a cross point.
                for (int i = 0; i < numIntersections; ++i)
                {
                    switch (interactions[i].Type)
                    {
                        case Interaction.Intersect:
                            break;
                        case Interaction.Touch:
                            bool hasCrossClose = false;
                            Point2D touchPoint = interactions[i].Location;
                            closeCrossBoxes.Clear();
                            crossTree.Including(touchPoint, closeCrossBoxes);
                            for (int j = 0; j < closeCrossBoxes.Count; ++j)
                            {
                                // The box gives candidates only. The exact distance test decides.
                                if (touchPoint.Equals(closeCrossBoxes[j].Center, tol))
                                {
                                    hasCrossClose = true;
                                    break;
                                }
                            }

                            if (!hasCrossClose)
                            {
                                // There's no cross close - so add this touch point.
                                cross.Add(interactions[i]);
                            }

                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
            else
            {
                // Iterate over the touch points and check for each one
                // whether it has a cross point close to it.
                for (int i = 0; i < numIntersections; ++i)
                {
                    switch (interactions[i].Type)
                    {
                        case Interaction.Intersect:
                            break;
                        case Interaction.Touch:
                            bool hasCrossClose = false;
                            Point2D touchPoint = interactions[i].Location;
                            for (int j = 0; j < numCross; ++j)
                            {
                                if (cross[j].Location.Equals(touchPoint, tol))
                                {
                                    hasCrossClose = true;
                                    break;
                                }
                            }

                            if (!hasCrossClose)
                            {
                                // There's no cross close - so add this touch interaction.
                                cross.Add(interactions[i]);
                            }

                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
            }

            return cross;
        }

        /// <summary>
        /// Checks if this polyline intersects another one with the given tolerance <paramref name="tol"/>
        /// including touch points.
        /// </summary>
        /// <param name="other">The other polyline.</param>
        /// <param name="tol">The tolerance used when testing the two polylines.</param>
        /// <returns>
        /// <see langword="true"/> in case the two polylines intersect or touch each other;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public bool IntersectsOrTouches(Line2D other, Tolerance tol)
        {
            Line2D one = this;
            Line2D two = other;

            // Same role selection as FindInteractions, but without reversal, because only a yes/no
            // answer is needed.
            if (one._segments.Length > two._segments.Length)
            {
                one = other;
                two = this;
            }

            int oneC = one._segments.Length;
            int twoC = two._segments.Length;

            if (two._segments.Length <= treeNodeSize)
            {
                // Obviously, the naive one is the better choice for too small
                // polylines.
                return one.IntersectsOrTouchesNaive(two, tol);
            }
            else
            {
                double naiveCost = EstimateNaiveCost(oneC, twoC);
                double useTreeCost = two._tree == null ? EstimateNewTreeCost(oneC, twoC) : EstimateExistingTreeCost(oneC, twoC);

                // Check to see if the lines have relivtively similar sizes, and the first line has its tree already cached.  In this case
                // it will definitely be better to iterate over the second line and query the tree.
                if (one._tree != null && oneC > treeNodeSize)
                {
                    if (EstimateExistingTreeCost(twoC, oneC) < Math.Min(naiveCost, useTreeCost))
                    {
                        // Reuses the smaller line's existing tree. A query in either direction
                        // gives the same answer.
                        return two.IntersectsOrTouchesTree(one, tol);
                    }
                }

                // Otherwise iterate over the first line and query the tree for the second one.
                return one.IntersectsOrTouchesTree(two, tol);
            }
        }

        /// <summary>
        /// Checks if this polyline intersects another one with the given tolerance <paramref name="tol"/>
        /// including touch points in a naive way.
        /// </summary>
        /// <param name="other">The other polyline.</param>
        /// <param name="tol">The tolerance used when testing the two polylines.</param>
        /// <returns>
        /// <see langword="true"/> in case the two polylines intersect or touch each other;
        /// <see langword="false"/> otherwise.
        /// </returns>
        private bool IntersectsOrTouchesNaive(Line2D other, Tolerance tol)
        {
            BoundingBox<int>[] boxes1 = GetBoundingBoxes();
            BoundingBox<int>[] boxes2;

            var tmpBox = new MutableBoundingBox<object>(null);
            for (int i = 0; i < boxes1.Length; ++i)
            {
                tmpBox.ExpandToInclude(boxes1[i]);
            }

            // Segments of other outside this line's overall box, grown by tol, cannot interact.
            tmpBox.ExpandByTolerance(tol);
            boxes2 = other.GetBoundingBoxes(tmpBox);
            if (boxes2.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < boxes1.Length; ++i)
            {
                tmpBox.SetBoundsTo(boxes1[i]);
                tmpBox.ExpandByTolerance(tol);
                LineSegment2D seg1 = _segments[boxes1[i].BoundedObject];
                for (int j = 0; j < boxes2.Length; ++j)
                {
                    if (tmpBox.OverlapsOrTouches(boxes2[j]))
                    {
                        LineSegment2D seg2 = other._segments[boxes2[j].BoundedObject];
                        LineSegmentInteraction[] each = seg1.FindInteractions(seg2, tol);
                        // Any interaction, cross or touch, is enough.
                        if (each.Length != 0)
                        {
                            // There is at least one element - so return immediately.
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if this polyline intersects another one with the given tolerance <paramref name="tol"/>
        /// including touch points using a tree structure that holds the segments of <paramref name="other"/>.
        /// </summary>
        /// <param name="other">The other polyline.</param>
        /// <param name="tol">The tolerance used when testing the two polylines.</param>
        /// <returns>
        /// <see langword="true"/> in case the two polylines intersect or touch each other;
        /// <see langword="false"/> otherwise.
        /// </returns>
        private bool IntersectsOrTouchesTree(Line2D other, Tolerance tol)
        {
            CRTree<BoundingBox<int>> tree = other.GetTree();

            MutableBoundingBox<CRTree<BoundingBox<int>>> abortRegion = tree.CalculateBoundingBox();
            abortRegion.ExpandByTolerance(tol);

            // Only the segments of this instance near the other line are of interest.
            BoundingBox<int>[] otherBoxes = GetBoundingBoxes(abortRegion);
            if (otherBoxes.Length == 0)
            {
                return false;
            }

            var abortCrossings = new List<BoundingBox<int>>();
            var tmpBox = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            for (int i = 0; i < otherBoxes.Length; ++i)
            {
                tmpBox.SetBoundsTo(otherBoxes[i]);
                tmpBox.ExpandByTolerance(tol);
                LineSegment2D otherSeg = _segments[otherBoxes[i].BoundedObject];
                abortCrossings.Clear();
                tree.OverlappingOrTouching(tmpBox, abortCrossings);
                for (int j = 0; j < abortCrossings.Count; ++j)
                {
                    LineSegment2D seg2 = other._segments[abortCrossings[j].BoundedObject];
                    LineSegmentInteraction[] each = otherSeg.FindInteractions(seg2, tol);
                    if (each.Length != 0)
                    {
                        // There is at least one element - so return immediately.
                        return true;
                    }
                }
            }

            return false;
        }

        [Exception.DelegationMethod]
        public double SquaredDistanceTo(Line2D other)
        {
            Point2D p, otherP;
            return SquaredDistanceTo(other, out p, out otherP);
        }

        public double SquaredDistanceTo(Line2D other, out Point2D point, out Point2D otherPoint)
        {
            // The line with more segments takes the tree role. A tree is built and cached on it if
            // needed.
            if (_segments.Length < other._segments.Length)
            {
                return other.SquaredDistanceTo(this, out otherPoint, out point);
            }

            // NaN at the start acts as "no bound yet" for the query. An empty other line leaves
            // NaN and undefined points.
            double min = double.NaN;
            var minPair = new Tuple<Point2D, Point2D>(Point2D.Undefined, Point2D.Undefined);

            CRTree<BoundingBox<int>> tree = GetTree();

            foreach (BoundingBox<int> boxOther in other.GetBoundingBoxes())
            {
                List<Tuple<Point2D, Point2D>> infos;
                List<KeyValuePair<double, BoundingBox<int>>> closestBox =
                  tree.KNearestNeighbors<Tuple<Point2D, Point2D>>(
                    boxOther,
                    (BoundingBox<int> x, BoundingBox<int> y, out Tuple<Point2D, Point2D> pair) =>
                    {
                        LineSegment2D seg1 = _segments[x.BoundedObject];
                        LineSegment2D seg2 = other._segments[y.BoundedObject];

                        Point2D np1 = seg1.CalculateClosestPoint(seg2, out Point2D np2, out double d);
                        pair = new Tuple<Point2D, Point2D>(np1, np2);
                        return d;
                    },
                    1,
                    min,
                    out infos);

                if (closestBox.Count != 0)
                {
                    min = closestBox[0].Key;
                    minPair = infos[0];
                    // Zero cannot be beaten, so the search stops.
                    if (min == 0)
                    {
                        // Short cut - early break as soon as we found overlapping points
                        // in the trees.
                        break;
                    }
                }
            }

            point = minPair.Item1;
            otherPoint = minPair.Item2;
            return min;
        }

        public Line2D GetLoop(Tolerance tol)
        {
            // An exactly closed line is returned as it is.
            if (IsLoop)
            {
                return this;
            }

            if (!Start.Equals(End, tol))
            {
                throw new LinesNotConsecutiveException(new List<LineSegment2D> { EndSegment, StartSegment });
            }
            else
            {
                // Both ends are snapped to their midpoint. A single segment has both of its ends
                // moved.
                Point2D p = Start.CentralPoint(End);
                var segments = new LineSegment2D[_segments.Length];
                if (_segments.Length > 1)
                {
                    int last = _segments.Length - 1;
                    segments[0] = _segments[0].GetStartMovedTo(p);
                    for (int i = 1; i < last; ++i)
                    {
                        segments[i] = _segments[i];
                    }

                    segments[last] = _segments[last].GetEndMovedTo(p);
                }
                else if (_segments.Length == 1)
                {
                    segments[0] = _segments[0].GetStartMovedTo(p).GetEndMovedTo(p);
                }

                return new Line2D(segments);
            }
        }

        public Line2D GetReversed()
        {
            int i = _segments.Length;
            // Reverses both the order of the segments and each segment's direction, so the result
            // stays connected.
            var reversegments = new LineSegment2D[i--];
            for (int j = 0; j < _segments.Length; ++j)
            {
                reversegments[i--] = _segments[j].GetReversed();
            }

            return new Line2D(reversegments);
        }

        /// <summary>
        /// Appends the given <see cref="LineSegment2D"/> to this polyline.
        /// </summary>
        /// <param name="segment">A <see cref="LineSegment2D"/> to append.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="segment"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// <paramref name="segment"/>.Start is not equal to End.</exception>
        /// <returns>A new <see cref="Line2D"/> with the <see cref="LineSegment2D"/>s of this
        /// <see cref="Line2D"/> as well as the given one at the end. This <see cref="Line2D"/>
        /// is never changed.</returns>
        public Line2D GetAppended([NotNull] LineSegment2D segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException(nameof(segment));
            }

            if (_segments.Length == 0)
            {
                return new Line2D(new[] { segment });
            }

            // Exact match required. The overload that takes a Tolerance snaps small gaps.
            if (!segment.Start.Equals(End))
            {
                throw new LinesNotConsecutiveException(new List<LineSegment2D>(
                  new[] { _segments[_segments.Length - 1], segment }));
            }

            var result = new LineSegment2D[_segments.Length + 1];
            _segments.CopyTo(result, 0);
            result[_segments.Length] = segment;
            return new Line2D(result);
        }

        /// <summary>
        /// Appends the given <see cref="LineSegment2D"/> to this polyline relative to
        /// the given tolerance.
        /// </summary>
        /// <param name="segment">The <see cref="LineSegment2D"/> to append.</param>
        /// <param name="tol">The tolerance to use.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="segment"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// <paramref name="segment"/>.Start is not equal to End.</exception>
        /// <returns>A new <see cref="Line2D"/> with the <see cref="LineSegment2D"/>s of this
        /// polyline as well as the given one at the end. This <see cref="Line2D"/>
        /// is never changed.</returns>
        public Line2D GetAppended([NotNull] LineSegment2D segment, Tolerance tol)
        {
            if (segment == null)
            {
                throw new ArgumentNullException(nameof(segment));
            }

            if (_segments.Length == 0)
            {
                return new Line2D(new[] { segment });
            }

            if (!segment.Start.Equals(End, tol))
            {
                throw new LinesNotConsecutiveException(new List<LineSegment2D>(
                  new[] { _segments[_segments.Length - 1], segment }));
            }

            // Both touching ends are moved to their midpoint, as in the tolerant constructor.
            Point2D p = segment.Start.CentralPoint(End);
            var result = new LineSegment2D[_segments.Length + 1];
            int j = 0;
            for (int i = 0; i < _segments.Length; ++i)
            {
                LineSegment2D seg = _segments[i];
                if (i == _segments.Length - 1)
                {
                    result[j++] = seg.GetEndMovedTo(p);
                }
                else
                {
                    result[j++] = seg;
                }
            }

            result[j] = segment.GetStartMovedTo(p);

            return new Line2D(result);
        }

        /// <summary>
        /// Appends the given <see cref="Line2D"/> to this polyline.
        /// </summary>
        /// <param name="line">A <see cref="Line2D"/> to append.</param>
        /// <returns>A new <see cref="Line2D"/> with the <see cref="LineSegment2D"/>s of this
        /// polyline as well as the given one at the end. This <see cref="Line2D"/>
        /// is never changed.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="line"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// The end point of this <see cref="Line2D"/>'s last segment
        /// doesn't match the start point of the given <see cref="Line2D"/>'s
        /// first segment.</exception>
        public Line2D GetAppended([NotNull] Line2D line)
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            if (_segments.Length == 0)
            {
                // The other line is returned by reference, not copied.
                return line;
            }

            if (line._segments.Length == 0)
            {
                return this;
            }

            if (!line.Start.Equals(End))
            {
                throw new LinesNotConsecutiveException(new List<LineSegment2D>(
                  new[] { _segments[_segments.Length - 1], line._segments[0] }));
            }

            var result = new LineSegment2D[_segments.Length + line._segments.Length];
            _segments.CopyTo(result, 0);
            line._segments.CopyTo(result, _segments.Length);
            return new Line2D(result);
        }

        /// <summary>
        /// Appends the given <see cref="Line2D"/> to this polyline relative to
        /// the given tolerance.
        /// </summary>
        /// <param name="line">A <see cref="Line2D"/> to append.</param>
        /// <param name="tol">A <see cref="Tolerance"/> to use.</param>
        /// <returns>A new <see cref="Line2D"/> with the <see cref="LineSegment2D"/>s of this
        /// polyline as well as the given one at the end. This <see cref="Line2D"/>
        /// is never changed.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="line"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// The end point of this <see cref="Line2D"/>'s last segment
        /// doesn't match the start point of the given <see cref="Line2D"/>'s first segment.
        /// </exception>
        public Line2D GetAppended([NotNull] Line2D line, Tolerance tol)
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            if (_segments.Length == 0)
            {
                return line;
            }

            if (line._segments.Length == 0)
            {
                return this;
            }

            if (!line.Start.Equals(End, tol))
            {
                throw new LinesNotConsecutiveException(new List<LineSegment2D>(
                  new[] { _segments[_segments.Length - 1], line._segments[0] }));
            }

            Point2D p = line.Start.CentralPoint(End);
            var result = new LineSegment2D[_segments.Length + line._segments.Length];
            int j = 0;
            for (int i = 0; i < _segments.Length; ++i)
            {
                LineSegment2D seg = _segments[i];
                if (i == _segments.Length - 1)
                {
                    result[j++] = seg.GetEndMovedTo(p);
                }
                else
                {
                    result[j++] = seg;
                }
            }

            result[j++] = line._segments[0].GetStartMovedTo(p);
            for (int i = 1; i < line._segments.Length; i++)
            {
                result[j++] = line._segments[i];
            }

            return new Line2D(result);
        }

        public bool IsJoinable([NotNull] Line2D line, [NotNull] Tolerance tol, out string errorMessage)
        {
            Line2D dummy;
            return IsJoinable(line, tol, out dummy, out dummy, out errorMessage);
        }

        /// <summary>
        /// Orients the pair so that lineOne.End meets lineTwo.Start within tol, swapping and
        /// reversing as needed. The output lines may be this line and line in swapped order.
        /// </summary>
        private bool IsJoinable([NotNull] Line2D line, [NotNull] Tolerance tol, out Line2D lineOne,
          out Line2D lineTwo, out string errorMessage)
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            if (tol == null)
            {
                throw new ArgumentNullException(nameof(tol));
            }

            lineOne = this;
            lineTwo = line;
            if (!lineOne.End.Equals(lineTwo.Start, tol))
            {
                // Only the other order fits, so the two lines are swapped.
                if (lineOne.Start.Equals(lineTwo.End, tol))
                {
                    Line2D tmp = lineTwo;
                    lineTwo = lineOne;
                    lineOne = tmp;
                }
                else if (lineOne.Start.Equals(lineTwo.Start, tol) || lineOne.End.Equals(lineTwo.End, tol))
                {
                    // Try to reverse lineTwo
                    lineTwo = lineTwo.GetReversed();
                    if (!lineOne.End.Equals(lineTwo.Start, tol))
                    {
                        Line2D tmp = lineTwo;
                        lineTwo = lineOne;
                        lineOne = tmp;
                    }
                }
                else
                {
                    errorMessage = Properties.Resources.LinesNotConsecutive;
                    return false;
                }
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Joins one <see cref="Line2D"/> with another one with the given <see cref="Tolerance"/>
        /// by calculating the intersection of both <see cref="Line2D"/>s or optimizing vertices @ default settings.
        /// </summary>
        /// <param name="line">The <see cref="Line2D"/> to join.</param>
        /// <param name="tol">Used tolerance.</param>
        /// <returns>A new <see cref="Line2D"/> that includes the two giveb one.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="line"/> is <see langword="null"/> or <paramref name="tol"/> is <see langword="null"/>.</exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// The end point of this <see cref="Line2D"/> doesn't match the
        /// start point of <paramref name="line"/> w.r.t. the given tolerance.
        /// </exception>
        public Line2D GetJoined(Line2D line, Tolerance tol)
        {
            return GetJoined(line, new Settings(tol, true));
        }

        /// <summary>
        /// Joins one <see cref="Line2D"/> with another one with the given <see cref="Tolerance"/>
        /// by calculating the intersection of both <see cref="Line2D"/>s or optimizing vertices.
        /// </summary>
        /// <param name="line">The <see cref="Line2D"/> to join.</param>
        /// <param name="settings">Used settings.</param>
        /// <returns>
        /// A new <see cref="Line2D"/> that includes the two giveb one.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="line" /> is <see langword="null" /> or
        /// <paramref name="settings" /> is <see langword="null" /></exception>
        /// <exception cref="LinesNotConsecutiveException">
        /// The end point of this <see cref="Line2D" /> doesn't match the
        /// start point of <paramref name="line" /> w.r.t. the given tolerance.
        /// </exception>
        public Line2D GetJoined(Line2D line, Settings settings)
        {
            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (!IsJoinable(line, settings.Tolerance, out Line2D lineOne, out Line2D lineTwo, out string msg))
            {
                // The exception always names this line's last segment and line's first segment,
                // whatever orientation was tried.
                throw new LinesNotConsecutiveException(new List<LineSegment2D>(
                  new[] { _segments[_segments.Length - 1], line._segments[0] }));
            }

            LineSegment2D lastSegment = lineOne._segments[lineOne._segments.Length - 1];
            LineSegment2D firstSegment = lineTwo._segments[0];

            LineSegment2D[] joinedSegments = JoinSegments(lastSegment, firstSegment, settings);

            // The last segment of lineOne and the first of lineTwo are replaced by the joined
            // segments, hence minus 2.
            var result = new LineSegment2D[lineOne._segments.Length + joinedSegments.Length + lineTwo._segments.Length - 2];

            int k = 0;
            int count = lineOne._segments.Length - 1;
            for (int i = 0; i < count; ++i)
            {
                result[k++] = lineOne._segments[i];
            }

            count = joinedSegments.Length;
            for (int i = 0; i < count; ++i)
            {
                result[k++] = joinedSegments[i];
            }

            count = lineTwo._segments.Length;
            for (int i = 1; i < count; ++i)
            {
                result[k++] = lineTwo._segments[i];
            }

            return new Line2D(result);
        }

        [NotNull, ItemNotNull]
        private LineSegment2D[] JoinSegments([NotNull] LineSegment2D first, [NotNull] LineSegment2D second,
          [NotNull] Settings settings)
        {
            // The merge attempts below are made only when the two segments would not close onto
            // themselves.
            if (!first.Start.Equals(second.End, settings.Tolerance))
            {
                // The obvious case does not work, so analyze a bit more.
                switch (first.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        var firstS = (StraightSegment2D)first;

                        switch (second.SegmentType)
                        {
                            case SegmentType.StraightSegment:
                                var secondS = (StraightSegment2D)second;
                                // Construct new straight.
                                var straight = new StraightSegment2D(firstS.Start, secondS.End);

                                // Now construct a segment that only consists of the interesting points and
                                // see if it matches - using straight segments in this case since both segments
                                // are straight segments.
                                if (settings.OptimizeVertexOnJoinSegments
                                    && firstS.IsAlwaysWithinToleranceOf(straight, settings.Tolerance)
                                    && secondS.IsAlwaysWithinToleranceOf(straight, settings.Tolerance))
                                {
                                    return new LineSegment2D[] { straight };
                                }

                                break;
                            case SegmentType.ArcSegment:
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        break;
                    case SegmentType.ArcSegment:
                        var firstA = (ArcSegment2D)first;

                        switch (second.SegmentType)
                        {
                            case SegmentType.StraightSegment:
                                break;
                            case SegmentType.ArcSegment:
                                var secondA = (ArcSegment2D)second;
                                if (!firstA.Start.Equals(secondA.End, settings.Tolerance))
                                {
                                    // Construct the new arc.
                                    var arc = new ArcSegment2D(firstA.Start, firstA.End.CentralPoint(secondA.Start), secondA.End);

                                    // Now construct a segment that only consists of the interesting points and
                                    // see if it matches.
                                    if (settings.OptimizeVertexOnJoinSegments
                                        && firstA.IsAlwaysWithinToleranceOf(arc, settings.Tolerance)
                                        && secondA.IsAlwaysWithinToleranceOf(arc, settings.Tolerance))
                                    {
                                        return new LineSegment2D[] { arc };
                                    }
                                }

                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            // Fallbacks in order: exact contact keeps both segments, a gap within tol is snapped
            // to its midpoint, any larger gap is bridged by a new straight.
            if (first.End.Equals(second.Start))
            {
                // No gap - we don't need to calculate anything.
                return new LineSegment2D[] { first, second };
            }
            else if (first.End.Equals(second.Start, settings.Tolerance))
            {
                // Move both ends to their central point.
                Point2D p = first.End.CentralPoint(second.Start);
                return new LineSegment2D[] { first.GetEndMovedTo(p), second.GetStartMovedTo(p) };
            }

            return new LineSegment2D[] { first, new StraightSegment2D(first.End, second.Start), second };
        }

        /// <summary>
        /// Splits this <see cref="Line2D"/> at a given point.
        /// </summary>
        /// <param name="p">Point to split <c>this</c> <see cref="Line2D"/> at.</param>
        /// <param name="tol">Used tolerance.</param>
        /// <remarks>
        /// This instance won't be changed.</remarks>
        /// <returns>An array with two instances of <see cref="Line2D"/>.</returns>
        public Line2D[] GetSplit(Point2D p, Tolerance tol)
        {
            int segIndex;
            // Splits at the closest point on the line, but the pieces are moved to p itself, so p
            // may lie off the line.
            Point2D closest = CalculateClosestPoint(p, out segIndex);

            LineSegment2D seg = _segments[segIndex];
            // one is the piece ending at p and two is the piece starting at p. null means the
            // split falls on that vertex and no extra piece is needed.
            LineSegment2D one = null, two = null;
            switch (seg.SegmentType)
            {
                case SegmentType.StraightSegment:
                    if (p.Equals(seg.End, tol) || closest.Equals(seg.End))
                    {
                        one = seg.GetEndMovedTo(p);
                    }
                    else if (p.Equals(seg.Start, tol) || closest.Equals(seg.Start))
                    {
                        two = seg.GetStartMovedTo(p);
                    }
                    else
                    {
                        one = new StraightSegment2D(seg.Start, p);
                        two = new StraightSegment2D(p, seg.End);
                    }

                    break;
                case SegmentType.ArcSegment:
                    var arc = (ArcSegment2D)seg;
                    if (p.Equals(arc.End, tol) || closest.Equals(arc.End))
                    {
                        one = seg.GetEndMovedTo(p);
                    }
                    else if (p.Equals(arc.Start, tol) || closest.Equals(arc.Start))
                    {
                        two = seg.GetStartMovedTo(p);
                    }
                    else
                    {
                        // An arc through start, p and end defines the circle on which both halves
                        // lie.
                        arc = new ArcSegment2D(seg.Start, p, seg.End);
                        var a1 = new ArcSegment2D(arc.Start, p, arc.Circle, arc.Clockwise);
                        Point2D m = a1.CalculateMidPoint();
                        // A half whose midpoint lies within tol of an end is too short to keep.
                        // The split is then moved to the neighbouring end instead.
                        if (m.Equals(a1.Start, tol) || m.Equals(a1.End, tol))
                        {
                            two = seg.GetStartMovedTo(p);
                        }
                        else
                        {
                            one = a1;
                            a1 = new ArcSegment2D(p, arc.End, arc.Circle, arc.Clockwise);
                            m = a1.CalculateMidPoint();
                            if (m.Equals(a1.Start, tol) || m.Equals(a1.End, tol))
                            {
                                one = seg.GetEndMovedTo(p);
                            }
                            else
                            {
                                two = a1;
                            }
                        }
                    }

                    break;
                default:
                    throw new NotImplementedException();
            }

            var segs1 = new LineSegment2D[segIndex + (one != null ? 1 : 0)];
            int j = 0;
            for (int i = 0; i < segIndex; ++i)
            {
                segs1[i] = _segments[j++];
            }

            if (one != null)
            {
                segs1[j] = one;
            }
            else if (j > 0)
            {
                // No new piece before p: the previous segment is stretched to end at p.
                segs1[j - 1] = segs1[j - 1].GetEndMovedTo(p);
            }
            else if (!p.Equals(Start, tol))
            {
                // The split lies on the first segment's start. A connecting straight is added only
                // if p is not already Start within tol.
                segs1 = new LineSegment2D[] { new StraightSegment2D(Start, p) };
            }

            // The second part keeps every segment after segIndex, plus two if it exists.
            var segs2 = new LineSegment2D[_segments.Length - segIndex - (two == null ? 1 : 0)];
            if (two != null)
            {
                segs2[0] = two;
            }
            else if (j + 1 < _segments.Length)
            {
                // No new piece after p: the next segment is moved to start at p.
                segs2[0] = _segments[++j].GetStartMovedTo(p);
            }
            else if (!p.Equals(End, tol))
            {
                segs2 = new LineSegment2D[] { new StraightSegment2D(p, End) };
            }

            for (int i = 1; i < segs2.Length; ++i)
            {
                segs2[i] = _segments[++j];
            }

            return new Line2D[] { new Line2D(segs1), new Line2D(segs2) };
        }

        /// <summary>
        /// Atempt to find a closed loop created by concatenating one or more of the lines in the list with this <see cref="Line2D"/>.
        /// </summary>
        /// <param name="lines">List of <see cref="Line2D"/>s to concatenate with.</param>
        /// <param name="allowReverse">If <see langword="true"/> then will try to reverse <see cref="Line2D"/>s to make them concatenate.</param>
        /// <returns>A <see cref="Line2D"/> created by concatenating all lines to this instance or <see langword="null"/> if this was not possible.</returns>
        public Line2D GetConcatenatedWith(IEnumerable<Line2D> lines, bool allowReverse)
        {
            /* 
             * Hash the lines by their endpoints.  This allows us to quickly
             * calculate an iteratively-expanded loop that connects to these
             * lines.  We can do this without having to try every line with
             * every iteration.
             */

            var pointToLines = new HashMap<Point2D, List<Line2D>>();
            // Every line is filed under both of its end points, matched by exact point equality.
            foreach (Line2D line in lines)
            {
                if (!pointToLines.TryGetValue(line.Start, out List<Line2D> inner))
                {
                    inner = new List<Line2D>(2);
                    pointToLines.Add(line.Start, inner);
                }

                inner.Add(line);

                if (!pointToLines.TryGetValue(line.End, out inner))
                {
                    inner = new List<Line2D>(2);
                    pointToLines.Add(line.End, inner);
                }

                inner.Add(line);
            }

            Line2D result = this;
            // The loop ends only when every given line has been used. null means some line could
            // not be attached, even if the result is already closed.
            while (pointToLines.Count > 0)
            {
                // Attaching at the end is tried first, and only then at the start.
                Line2D line = GetLineFromHash(pointToLines, result.End, true, allowReverse);
                if (line != null)
                {
                    result = result.GetAppended(line);
                }
                else
                {
                    line = GetLineFromHash(pointToLines, result.Start, false, allowReverse);
                    if (line != null)
                    {
                        result = line.GetAppended(result);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A helper method used by <see cref="GetConcatenatedWith(IEnumerable{Line2D}, bool)"/>
        /// to quickly create loops from <see cref="Line2D"/>s.
        /// </summary>
        /// <param name="pointToLines">The hash of points to lines, which will be modified by this method.</param>
        /// <param name="p">The point passed by the calling method.</param>
        /// <param name="appendToEnd">If <see langword="true"/> then the line to return should be appended to the end of the current loop; otherwise prepended.</param>
        /// <param name="allowReverse">If <see langword="true"/> then will try to reverse <see cref="Line2D"/>s to make them concatenate.</param>
        /// <returns>A <see cref="Line2D"/> to append, or null is none could be found.</returns>
        /// <remarks>This method will modify <paramref name="pointToLines"/> and remove either
        /// the elements associated with the end points of the returned <see cref="Line2D"/>,
        /// or the element associated with <paramref name="p"/> if there are no longer
        /// any lines associated with it due to a line being removed with the element
        /// associated with its other endpoint.</remarks>
        private static Line2D GetLineFromHash(HashMap<Point2D, List<Line2D>> pointToLines, Point2D p, bool appendToEnd, bool allowReverse)
        {
            if (!pointToLines.TryGetValue(p, out List<Line2D> lines))
            {
                return null;
            }

            int index;
            Line2D line, lineWithoutReversal;
            if (allowReverse)
            {
                // We just will take the first line
                // and reverse it if necessary.
                index = 0;
                line = lines[0];
                lineWithoutReversal = line;

                bool start = line.Start.Equals(p);
                // start ^ appendToEnd reverses the line when it points the wrong way: when
                // appending it must start at p, when prepending it must end at p.
                if (start ^ appendToEnd)
                {
                    line = line.GetReversed();
                }
            }
            else
            {
                // We only try to get the first fit
                // and return null if none fits.
                index = -1;
                line = null;
                for (int i = 0; i < lines.Count; ++i)
                {
                    line = lines[i];
                    if (appendToEnd ? line.Start.Equals(p) : line.End.Equals(p))
                    {
                        index = i;
                        break;
                    }
                }

                if (index == -1)
                {
                    return null;
                }

                lineWithoutReversal = line;
            }

            // Remove all references of 'line' from a
            // list within 'pointToLines'.
            if (lines.Count == 1)
            {
                pointToLines.Remove(p);
            }
            else
            {
                lines.RemoveAt(index);
            }

            Point2D anotherEnd = appendToEnd ? line.End : line.Start;

            // The other end was filed on insertion, so the lookup cannot miss while both entries
            // are removed together.
            lines = pointToLines[anotherEnd];
            if (lines.Count == 1)
            {
                pointToLines.Remove(anotherEnd);
            }
            else
            {
                for (int i = 0; ; ++i)
                {
                    // Compared by reference against the line as stored, because line may be a
                    // reversed copy.
                    if (ReferenceEquals(lines[i], lineWithoutReversal))
                    {
                        lines.RemoveAt(i);
                        break;
                    }
                }
            }

            return line;
        }

        #region Offset Curve Calculation

        // Remembers how well a segemnt can be used.
        private class OffsetSegmentInfo
        {
            /// <summary>
            /// Set when the clipped offset piece runs against the direction of its full offset,
            /// which marks material to remove.
            /// </summary>
            internal bool IsBackwards;
            internal LineSegment2D OffsetSegment;
            internal LineSegment2D OriginalSegment;

            internal OffsetSegmentInfo(LineSegment2D original,
              LineSegment2D offset, bool isBackwards)
            {
                OriginalSegment = original;
                OffsetSegment = offset;
                IsBackwards = isBackwards;
            }

            internal bool IsVirtual
            {
                get { return OriginalSegment == null; }
            }
        }

        #endregion

        /// <summary>
        /// Calculates the Offset polyline of this instance
        /// with the given distance.
        /// </summary>
        /// <param name="offset">Distance between this polyline and its offset polyline.
        /// If <code>offset</code> is zero this polyline will be returned.
        /// If <code>offset</code> is positiv the returned polyline will
        /// be transferted in direction to the left hand of this polyline
        /// or in direction outside this polyline if this is a closed polyline and
        /// the area it encloses is negative.
        /// If <code>offset</code> is negative, the line will be transfered
        /// to the right hand or in direction inside this polyline if this is
        /// closed polyline and the area it encloses is negative.</param>
        /// <returns>A new offset polyline of this instance with the given distance <code>offset</code>.
        ///  If <code>offset</code> is 0 this poyline will be returned.</returns>
        public Line2D GetOffsetLine(double offset)
        {
            /*** Handle main cases first. ***/

            if (Count == 0 || offset == 0)
            {
                // An empty line or a zero offset returns this same instance.
                return this;
            }

            /*** Prepare ***/

            // The list holding the result.
            var segments = new List<LineSegment2D>(Count);

            // A hash for the determination of the backward segments and to
            // remember the association from original to offset segment.
            var infos = new HashMap<LineSegment2D, OffsetSegmentInfo>(
              Count, Collections.Generic.EqualityComparers.ReferenceEqualityComparer<LineSegment2D>.Instance);

            // Calculate offset segments and remember informations.
            LineSegment2D last = null, lastOffset = null;
            LineSegment2D current = StartSegment;
            LineSegment2D currentOffset = current.GetOffsetSegment(offset);
            for (int i = 1; i <= Count; ++i)
            {
                // A segment whose offset is null is skipped. The last valid offset stays paired
                // with the next valid one.
                if (currentOffset != null)
                {
                    last = current;
                    lastOffset = currentOffset;
                }

                if (i < Count)
                {
                    // Normal case: there is a current and a last one.
                    current = _segments[i];
                    currentOffset = current.GetOffsetSegment(offset);
                }
                else
                {
                    // We are at the end of this line - add a virtual straight
                    // segment that continues the last offset segment.

                    current = null;

                    if (lastOffset != null)
                    {
                        // A straight continuing the last offset in its end direction gives the
                        // final pairing a partner, so the last segment is also clipped.
                        var pos = new Point2D(lastOffset.End, lastOffset.VectorAt(lastOffset.CalculateLength()));
                        currentOffset = new StraightSegment2D(lastOffset.End, pos);
                    }
                    else
                    {
                        currentOffset = null;
                    }
                }

                if (lastOffset != null && currentOffset != null)
                {
                    // Ok we have valid offset segments that are neighbours.
                    AppendSegments(last, lastOffset, currentOffset, segments, infos);
                }
            }

            // Cut out backward segments.
            if (segments.Count == 0)
            {
                // No usable offset segments at all.
                return null;
            }

            bool hasBackwards = false;
            foreach (OffsetSegmentInfo i in infos.Values)
            {
                if (i.IsBackwards)
                {
                    hasBackwards = true;
                    break;
                }
            }

            if (hasBackwards)
            {
                bool changed;
                // Removing one run of backward segments can create new ones, so the pass repeats
                // until nothing changes.
                do
                {
                    segments = RemoveBackwardSegments(segments, infos, out changed);
                } while (changed);

                segments = RemoveBackwardSegmentsFromStartAndEnd(segments, infos);
                if (segments == null)
                {
                    return null;
                }
            }

            // Offsetting towards the inside of a ring: the sign of the area differs from the sign
            // of the offset.
            bool isInsideLoop = IsLoop && Math.Sign(CalculateLoopArea()) != Math.Sign(offset);
            segments = RemoveLoops(segments, isInsideLoop, infos);

            segments = ClipOffsetLine(segments, offset, isInsideLoop, infos);
            if (segments == null)
            {
                return null;
            }

            var line = new Line2D(segments);

            // Check if the orientation is wrong.
            if (isInsideLoop)
            {
                int otherSign = -Math.Sign(offset);
                // An inward offset that opens up or flips orientation has collapsed and is
                // reported as null.
                if (!line.IsLoop || otherSign != Math.Sign(line.CalculateLoopArea()))
                {
                    return null;
                }
            }

            return line;
        }

        /// <summary>
        /// Appends to segments the piece of currentOffset from the current end of segments to where
        /// it meets nextOffset, records its info, and adds a connecting arc or straight where the
        /// offsets do not meet.
        /// </summary>
        private static void AppendSegments(LineSegment2D current, LineSegment2D currentOffset, LineSegment2D nextOffset,
          List<LineSegment2D> segments, HashMap<LineSegment2D, OffsetSegmentInfo> infos)
        {
            /*** Calculate the intersection or tangent point of both offset segments (circles for arcs,
             *   lines for straights) - which ever curve type both segments have. ***/

            Point2D point;
            switch (currentOffset.SegmentType)
            {
                case SegmentType.StraightSegment:
                    var currentStraight = ((StraightSegment2D)currentOffset).Straight;
                    switch (nextOffset.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            var nextStraight = ((StraightSegment2D)nextOffset).Straight;
                            // Parallel straights have no intersection. They count as joinable only
                            // when they lie on the same straight, tested by comparing their
                            // projections of the origin.
                            point = currentStraight.CalculateIntersectionPoint(nextStraight);
                            if (point.IsUndefined)
                            {
                                // Special case: maybe the lines are on a common straight?
                                if (currentStraight.Projection(Point2D.Origin)
                                    .Equals(nextStraight.Projection(Point2D.Origin)))
                                {
                                    // Take the mid point of thier ends.
                                    point = currentOffset.End.CentralPoint(nextOffset.Start);
                                }
                            }

                            break;
                        case SegmentType.ArcSegment:
                            var nextCircle = ((ArcSegment2D)nextOffset).Circle;
                            // Of the circle-straight intersections, the one nearest the original
                            // vertex is taken.
                            point = current.End.FindClosestPoint(nextCircle.CalculateIntersectionPoints(currentStraight));
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    break;
                case SegmentType.ArcSegment:
                    var currentCircle = ((ArcSegment2D)currentOffset).Circle;
                    switch (nextOffset.SegmentType)
                    {
                        case SegmentType.StraightSegment:
                            var nextStraight = ((StraightSegment2D)nextOffset).Straight;
                            point = current.End.FindClosestPoint(currentCircle.CalculateIntersectionPoints(nextStraight));
                            break;
                        case SegmentType.ArcSegment:
                            var nextCircle = ((ArcSegment2D)nextOffset).Circle;
                            point = current.End.FindClosestPoint(currentCircle.CalculateIntersectionPoints(nextCircle));
                            if (point.IsUndefined)
                            {
                                // Special case: maybe the circles are identical?
                                if (currentCircle.Center.Equals(nextCircle.Center)
                                    && currentCircle.Radius == nextCircle.Radius)
                                {
                                    // The simply project the mid point of both ends to the circle.
                                    point = currentCircle.Projection(currentOffset.End.CentralPoint(nextOffset.Start));
                                }
                            }

                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    break;
                default:
                    throw new NotImplementedException();
            }

            /*** Determine if the resulting curve should have a gap or on overlapping one by checking
             *   the start and end points of the curve segment. Also determine if the curve is "backwards"
             *   starting or ending ways before the real end and of its segmentset and if so
             *   remember this in the info hash. ***/

            Point2D start = segments.Count == 0 ? currentOffset.Start : segments[segments.Count - 1].End;
            if (point.Equals(start) == false)
            {
                bool isBackwards;
                LineSegment2D newSeg;
                // Regular point: the two offsets meet, and currentOffset is clipped to that point.
                if (point.IsRegular)
                {
                    // Special case: the point is where we need it.
                    newSeg = currentOffset.GetClippedSegment(start, point);
                    isBackwards = IsBackwardSegment(newSeg, currentOffset);
                    segments.Add(newSeg);
                }
                else
                {
                    // Problem: the above test returned an undefined point. This can be because
                    // - whole segment is within a gap and segmenst are neighbours
                    // - or it can be the common case: we are at the "edge" of a gap
                    //   and need to connect that gap.

                    newSeg = currentOffset.GetClippedSegment(start, currentOffset.End);
                    isBackwards = IsBackwardSegment(newSeg, currentOffset);
                    segments.Add(newSeg);

                    // The offsets do not meet, typically at a convex corner, so a connector is
                    // added.
                    if (currentOffset.End != nextOffset.Start)
                    {
                        // The segmets aren't consecutive
                        // we need to connect them.
                        var v1 = new Vector2D(current.End, currentOffset.End);
                        var v2 = new Vector2D(current.End, nextOffset.Start);
                        // The bisector of the two offset ends around the original vertex. p1 and
                        // p2 are its two opposite points at the mean offset distance.
                        var v = Vector2D.CreateVectorFromDirectionLength(
                          (v1.Direction + v2.Direction) * 0.5, ((v1.Length + v2.Length) * 0.5));

                        var p1 = new Point2D(current.End, v);
                        v.Reverse();
                        var p2 = new Point2D(current.End, v);

                        v = currentOffset.VectorAt(currentOffset.CalculateLength());
                        point = new Point2D(current.End, v);
                        // The bisector point nearer to the continuation of currentOffset decides
                        // on which side the connecting arc bulges.
                        point = (point.SquaredDistanceTo(p1) <= point.SquaredDistanceTo(p2)) ? p1 : p2;

                        LineSegment2D connect;
                        try
                        {
                            var arc = new ArcSegment2D(currentOffset.End, point, nextOffset.Start);

                            // An arc sweeping more than half a turn went the wrong way round, so
                            // its direction is flipped.
                            if (Math.Abs(arc.CalculateAngle()) > Math.PI)
                            {
                                arc = new ArcSegment2D(arc.Start, arc.End, arc.Circle, !arc.Clockwise);
                            }

                            connect = arc;
                        }
                        catch (PointsCollinearException)
                        {
                            // Collinear points cannot form an arc, so a straight bridges the gap.
                            connect = new StraightSegment2D(currentOffset.End, nextOffset.Start);
                        }

                        segments.Add(connect);
                        // The connector is marked virtual with a null original and takes over the
                        // backward flag of the piece before it.
                        infos.Add(connect, new OffsetSegmentInfo(null, connect, isBackwards));
                    }
                }

                infos.Add(newSeg, new OffsetSegmentInfo(current, currentOffset, isBackwards));
            }
        }

        private static bool IsBackwardSegment(LineSegment2D newSegment, LineSegment2D originalSegment)
        {
            switch (newSegment.SegmentType)
            {
                case SegmentType.StraightSegment:
                    Vector2D v = newSegment.VectorAt(0);
                    Vector2D v2 = originalSegment.VectorAt(0);
                    // A straight piece counts as backward when it turns 90° or more against its
                    // full offset.
                    return Math.Abs(v.AngleTo(v2)) >= Math.PI / 2;
                case SegmentType.ArcSegment:
                    var arcNew = (ArcSegment2D)newSegment;
                    var arcOrig = (ArcSegment2D)originalSegment;
                    // A clipped arc that changed its turning direction runs backwards.
                    return arcNew.Clockwise != arcOrig.Clockwise;
                default:
                    throw new NotImplementedException();
            }
        }

        private List<LineSegment2D> ClipOffsetLine(List<LineSegment2D> segments, double offset,
          bool isInsideLoop, HashMap<LineSegment2D, OffsetSegmentInfo> infos)
        {
            double offsetAbs = Math.Abs(offset);
            List<LineSegment2D> newSegs;

            // Closed lines have no free ends to clip against the end circles.
            if (IsLoop)
            {
                newSegs = new List<LineSegment2D>(segments);
                if (!isInsideLoop)
                {
                    // This is the outside orentation of a closed polygon.
                    // Connect the head and the tail of this polygon.

                    int count = newSegs.Count;
                    LineSegment2D firstSegment = newSegs[0];
                    // Head and tail are rejoined like any other pair of neighbours, closing the
                    // offset ring.
                    infos.GetAndRemove(firstSegment, out OffsetSegmentInfo firstInfo);

                    LineSegment2D lastSegment = newSegs[count - 1];
                    newSegs.RemoveAt(count - 1);
                    infos.GetAndRemove(lastSegment, out OffsetSegmentInfo lastInfo);

                    AppendSegments(lastInfo.OriginalSegment ?? lastInfo.OffsetSegment,
                           lastInfo.OffsetSegment, firstInfo.OffsetSegment, newSegs, infos);

                    // Cut off the head.
                    lastSegment = newSegs[newSegs.Count - 1];

                    // The head is clipped to start where the rejoined tail now ends.
                    LineSegment2D newFirstSegment = firstSegment.GetClippedSegment(lastSegment.End, firstSegment.End);

                    newSegs[0] = newFirstSegment;
                    if (IsBackwardSegment(newFirstSegment, firstSegment))
                    {
                        firstInfo.IsBackwards = !firstInfo.IsBackwards;
                    }

                    infos.Add(newFirstSegment, firstInfo);
                }
                else
                {
                    // The inside orientation.
                    // just remove the last vertex.
                    LineSegment2D first = newSegs[0];

                    int last = newSegs.Count;
                    LineSegment2D lastSeg = newSegs[last - 1];
                    // An inner offset ring is closed by moving its last end onto its first start.
                    newSegs[last - 1] = lastSeg.GetEndMovedTo(first.Start);
                }

                return newSegs;
            }

            var touleranceZero = Tolerance.Create(0);
            var toleranceOne = Tolerance.Create(1);
            newSegs = segments;

            bool segmentsChanged;
            do
            {
                /*** Remove all segments where there is no offset segment. ***/

                segmentsChanged = false;

                int firstOffset = 0, lastOffset;
                // Leading and trailing connectors are dropped. At least one real segment must
                // remain.
                while (infos[newSegs[firstOffset]].IsVirtual)
                {
                    // Drop virtual segments at the start.
                    infos.Remove(newSegs[firstOffset]);
                    ++firstOffset;
                }

                lastOffset = newSegs.Count - 1;
                while (infos[newSegs[lastOffset]].IsVirtual)
                {
                    // Drop virtual segments at the end.
                    infos.Remove(newSegs[lastOffset]);
                    --lastOffset;
                }

                if (firstOffset > lastOffset)
                {
                    // All segments are virtual - so there's really nothing to do.
                    return null;
                }

                newSegs = newSegs.GetRange(firstOffset, lastOffset - firstOffset + 1);

                /*** Connect at the start and end. ***/

                // Re-create the first segment so that it starts at the projection
                // of this polyline's start point.
                LineSegment2D firstSeg = newSegs[0];
                infos.GetAndRemove(firstSeg, out OffsetSegmentInfo info);

                LineSegment2D seg;
                switch (firstSeg.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        // Open ends: the first offset segment is extended or trimmed to the foot
                        // of Start on its straight or circle.
                        seg = new StraightSegment2D(firstSeg.Projection(Start), firstSeg.End);
                        break;
                    case SegmentType.ArcSegment:
                        var firstArc = (ArcSegment2D)firstSeg;
                        seg = new ArcSegment2D(firstArc.Circle.Projection(Start), firstArc.End, firstArc.Circle, firstArc.Clockwise);
                        break;
                    default:
                        throw new NotImplementedException();
                }

                newSegs[0] = seg;

                if (IsBackwardSegment(seg, firstSeg))
                {
                    info.IsBackwards = !info.IsBackwards;
                }

                infos.Add(seg, info);

                // Re-create the last segment so that it ends at the projection
                // of this polyline's end point.
                LineSegment2D lastSeg = newSegs[newSegs.Count - 1];
                infos.GetAndRemove(lastSeg, out info);

                switch (lastSeg.SegmentType)
                {
                    case SegmentType.StraightSegment:
                        seg = new StraightSegment2D(lastSeg.Start, lastSeg.Projection(End));
                        break;
                    case SegmentType.ArcSegment:
                        var lastArc = (ArcSegment2D)lastSeg;
                        seg = new ArcSegment2D(lastArc.Start, lastArc.Circle.Projection(End), lastArc.Circle, lastArc.Clockwise);
                        break;
                    default:
                        throw new NotImplementedException();
                }

                newSegs[newSegs.Count - 1] = seg;
                if (IsBackwardSegment(seg, lastSeg))
                {
                    info.IsBackwards = !info.IsBackwards;
                }

                infos.Add(seg, info);

                /*** Clip the curve to the given range. ***/

                // Deterine this range by finding first and last
                // valid intersection with the cricle given by the polyline's start point and
                // offset 'offset'.
                var abscissae = new List<double>();
                var isStartPoint = new List<bool>();

                var s = new Line2D(newSegs);

                abscissae.Add(0.0);
                isStartPoint.Add(true);

                // Circles of radius |offset| around the original end points bound the usable part
                // of the offset line.
                Line2D startCircle = new Circle2D(Start, offsetAbs).ToLine2D();
                List<LineSegmentInteraction> startIntersections = startCircle.FindInteractions(s, touleranceZero);
                foreach (LineSegmentInteraction l in startIntersections)
                {
                    if (l.Type == Interaction.Intersect)
                    {
                        // Tolerance 1 absorbs the small error of the intersection point. This
                        // works well only while coordinates are in units where 1 is small.
                        double lAbs = s.AbscissaOf(l.Location, toleranceOne);
                        Vector2D direction = s.VectorAt(lAbs);

                        // Toward the interaction point - that's the way
                        // we need to check.
                        var vAB = new Vector2D(l.Location, Start);

                        // Need to compare this directions, since
                        // one could be invalid because the crossing isn't what
                        // we want here.
                        if (Math.Abs(direction.AngleTo(vAB)) > Math.PI / 2)
                        {
                            abscissae.Add(lAbs);
                            isStartPoint.Add(true);
                        }
                    }
                }

                Line2D endCircle = new Circle2D(End, offsetAbs).ToLine2D();
                List<LineSegmentInteraction> endIntersections = endCircle.FindInteractions(s, touleranceZero);
                foreach (LineSegmentInteraction l in endIntersections)
                {
                    if (l.Type == Interaction.Intersect)
                    {
                        double lAbs = s.AbscissaOf(l.Location, toleranceOne);
                        Vector2D direction = s.VectorAt(lAbs);

                        // Get the direction from the interaction point to the end.
                        var vAB = new Vector2D(l.Location, End);
                        if (Math.Abs(direction.AngleTo(vAB)) < Math.PI / 2)
                        {
                            abscissae.Add(lAbs);
                            isStartPoint.Add(false);
                        }
                    }
                }

                double sLen = s.CalculateLength();
                abscissae.Add(sLen);
                isStartPoint.Add(false);
                double[] absArray = abscissae.ToArray();
                bool[] isStartPointArray = isStartPoint.ToArray();

                // Sorting by abscissa turns the range search into finding a start mark directly
                // followed by an end mark.
                Array.Sort(absArray, isStartPointArray);

                double range0 = double.NaN, range1 = double.NaN;

                // Find range.
                for (int i = 0; i < absArray.Length - 1; ++i)
                {
                    if (isStartPointArray[i] && !isStartPointArray[i + 1])
                    {
                        Point2D pAbsd = s.PointAt(absArray[i]);
                        double dAbsd = pAbsd.SquaredDistanceTo(CalculateClosestPoint(pAbsd)) / (offsetAbs * offsetAbs);

                        // Both range ends must lie at the full offset distance from the original
                        // line. 0.999999 allows a relative squared error of 1e-6.
                        if (0.999999 < dAbsd)
                        {
                            // The exact end point is used at the full length, so PointAt does not
                            // have to handle rounding.
                            pAbsd = absArray[i + 1] == sLen ? s.End : s.PointAt(absArray[i + 1]);
                            dAbsd = pAbsd.SquaredDistanceTo(CalculateClosestPoint(pAbsd)) / (offsetAbs * offsetAbs);
                            if (0.999999 < dAbsd)
                            {
                                range0 = absArray[i];
                                range1 = absArray[i + 1];
                                break;
                            }
                        }
                    }
                }

                if (double.IsNaN(range0))
                {
                    return null;
                }

                if (range0 != 0 || range1 != sLen)
                {
                    // Clip
                    double curve = 0;
                    newSegs.Clear();
                    for (int i = 0; i < s.Count; ++i)
                    {
                        LineSegment2D seg0 = s[i];
                        double curve2 = curve + seg0.CalculateLength();
                        // Pieces entirely outside [range0, range1] are dropped. Pieces crossing a
                        // bound are clipped, and their infos move with them.
                        if (curve2 <= range0 || curve >= range1)
                        {
                            infos.Remove(seg0);
                        }
                        else
                        {
                            if (curve < range0)
                            {
                                seg = seg0.GetClippedSegment(seg0.PointAt(range0 - curve), seg0.End);
                                infos.GetAndRemove(seg0, out info);
                                infos.Add(seg, info);

                                seg0 = seg;
                            }

                            if (curve2 > range1)
                            {
                                seg = seg0.GetClippedSegment(seg0.Start, seg0.PointAt(range1 - curve));
                                infos.GetAndRemove(seg0, out info);
                                infos.Add(seg, info);

                                seg0 = seg;
                            }

                            newSegs.Add(seg0);
                        }

                        curve = curve2;
                    }

                    // Clipping can expose a connector at either end, so another round is needed to
                    // drop it.
                    segmentsChanged = infos[newSegs[0]].IsVirtual || infos[newSegs[newSegs.Count - 1]].IsVirtual;
                }
            } while (segmentsChanged);

            return newSegs;
        }

        /// <summary>
        /// Drops backward or virtual pieces at both ends and clips the first remaining backward
        /// piece to rejoin its offset. null means nothing is left.
        /// </summary>
        private static List<LineSegment2D> RemoveBackwardSegmentsFromStartAndEnd(List<LineSegment2D> segments,
          HashMap<LineSegment2D, OffsetSegmentInfo> infos)
        {
            int start = 0;
            OffsetSegmentInfo info = infos[segments[start]];
            while (start < segments.Count && (info.IsBackwards || info.IsVirtual))
            {
                infos.Remove(segments[start]);
                // Entries are nulled and not removed, so the indices stay stable. GetRange later
                // skips them.
                segments[start] = null;

                ++start;
                LineSegment2D nextSegment = segments[start];
                info = infos[nextSegment];

                if (info.IsBackwards && !info.IsVirtual)
                {
                    LineSegment2D newSegment = info.OffsetSegment.GetClippedSegment(info.OffsetSegment.Start, nextSegment.End);
                    infos.Remove(nextSegment);
                    segments[start] = newSegment;
                    if (IsBackwardSegment(newSegment, nextSegment))
                    {
                        info.IsBackwards = false;
                    }

                    infos.Add(newSegment, info);
                }
            }

            int last = segments.Count - 1;
            info = infos[segments[last]];

            while (last >= start && (info.IsBackwards || info.IsVirtual))
            {
                infos.Remove(segments[last]);
                segments[last] = null;

                --last;
                LineSegment2D prevSegment = segments[last];
                info = infos[prevSegment];

                if (info.IsBackwards && !info.IsVirtual)
                {
                    LineSegment2D newSegment = info.OffsetSegment.GetClippedSegment(prevSegment.Start, info.OffsetSegment.End);
                    infos.Remove(prevSegment);
                    segments[last] = newSegment;
                    if (IsBackwardSegment(newSegment, prevSegment))
                    {
                        info.IsBackwards = false;
                    }

                    infos.Add(newSegment, info);
                }
            }

            if (start == 0 && last == segments.Count - 1)
            {
                return segments;
            }

            if (start > last)
            {
                return null;
            }

            return segments.GetRange(start, last - start + 1);
        }

        private List<LineSegment2D> RemoveBackwardSegments(List<LineSegment2D> segments, HashMap<LineSegment2D, OffsetSegmentInfo> infos, out bool changed)
        {
            changed = false;
            var newSegments = new List<LineSegment2D>(segments.Count);
            int last = segments.Count - 1;
            for (int i = 0; i <= last; ++i)
            {
                LineSegment2D segment = segments[i];
                OffsetSegmentInfo info = infos[segment];

                // Avoid removing of first and last backward segment since the adjacent
                // segments could have different transform matrices.
                if (i == 0 || i == last || !info.IsBackwards)
                {
                    newSegments.Add(segment);
                    continue;
                }

                changed = true;
                int from = i;
                // Collects the whole run of consecutive backward pieces, from..to. segments[i] is
                // the first piece after it.
                do
                {
                    ++i;
                } while (i < last && infos[segments[i]].IsBackwards);
                int to = i - 1;

                var seg3Array = segments.GetRange(from, to - from + 1);

                LineSegment2D oneNextSegment = segments[i];

                int index = FindSegmentToRemove(newSegments, seg3Array, oneNextSegment, infos);

                int n = 0;
                OffsetSegmentInfo oneInfo;
                // index > 0: the pieces before the removed one stay, and the one just before it is
                // rejoined.
                if (index > 0)
                {
                    // Keep the backward segments before the one preceding
                    // the segment that should be removed.
                    while (index > n + 1)
                    {
                        segment = seg3Array[n++];
                        newSegments.Add(segment);
                    }

                    segment = seg3Array[n++];
                    infos.GetAndRemove(segment, out oneInfo);
                }
                else
                {
                    // Take back the last non-virtual segment already added.
                    do
                    {
                        segment = newSegments[newSegments.Count - 1];
                        newSegments.RemoveAt(newSegments.Count - 1);
                        infos.GetAndRemove(segment, out oneInfo);
                    } while (oneInfo.IsVirtual);
                }

                infos.Remove(seg3Array[index]);

                ++n;
                LineSegment2D firstSegment = n == seg3Array.Count ? oneNextSegment : seg3Array[n];
                infos.GetAndRemove(firstSegment, out OffsetSegmentInfo firstInfo);

                // Clip out the removed segment and rejoin the two others.
                if (oneInfo.IsVirtual)
                {
                    int oldCount = newSegments.Count;
                    AppendSegments(oneInfo.OffsetSegment, oneInfo.OffsetSegment,
                           firstInfo.OffsetSegment, newSegments, infos);
                    for (int j = oldCount; j < newSegments.Count; ++j)
                    {
                        infos[newSegments[j]].OriginalSegment = null;
                    }
                }
                else
                {
                    AppendSegments(oneInfo.OriginalSegment,
                      oneInfo.OffsetSegment, firstInfo.OffsetSegment, newSegments, infos);
                }

                // The piece after the removal is clipped to start where the rejoin ended. Its
                // backward flag flips if the clip reversed it.
                segment = firstSegment.GetClippedSegment(newSegments[newSegments.Count - 1].End,
                  firstSegment.End);

                newSegments.Add(segment);
                if (IsBackwardSegment(segment, firstSegment))
                {
                    firstInfo.IsBackwards = !firstInfo.IsBackwards;
                }

                infos.Add(segment, firstInfo);

                // Re-add all segments that we actually don't want to remove.
                if (n < seg3Array.Count)
                {
                    while (++n < seg3Array.Count)
                    {
                        newSegments.Add(seg3Array[n]);
                    }

                    newSegments.Add(oneNextSegment);
                }
            }

            return newSegments;
        }

        /// <summary>
        /// Takes the list of new segments and segment's info as well as an array
        /// of backward segments and determines which of the backward ones
        /// should be removed as follows:
        /// - Determine the two segments that build a curve at start of the
        ///   backward segments and the one that follows the area in non-backward mode.
        /// - For each of the three segments determine how the result of the complete
        ///   generation operation would look like if we removed only this segment.
        /// - Count the number of backward segments for each of these contexes.
        /// - The one that arises the generation of the fewest backword segments
        ///   it takes to remove.
        /// If there are two (or more) groups of backward segments that are disjoint,
        /// this function would have to be called at least twice (as done by the calling
        /// method).
        /// </summary>
        /// <param name="newSegments">New segments</param>
        /// <param name="backwardSegments">Single backward segments that don't belong
        ///   together with any other curve.</param>
        /// <param name="nextSegment">The next segment that doesn't belong to the backward
        ///   ones.</param>
        /// <param name="infos">Hash with informations.</param>
        /// <returns>The index of the segment to remove</returns>
        private int FindSegmentToRemove(List<LineSegment2D> newSegments,
          List<LineSegment2D> backwardSegments, LineSegment2D nextSegment,
          HashMap<LineSegment2D, OffsetSegmentInfo> infos)
        {
            // With a single backward piece there is no choice.
            if (backwardSegments.Count == 1)
            {
                return 0;
            }

            int minCount = int.MaxValue;
            int foundIndex = -1;
            var borders = new List<LineSegment2D>(3);
            var tmpSegments = new HashMap<LineSegment2D, OffsetSegmentInfo>(
              2, Collections.Generic.EqualityComparers.ReferenceEqualityComparer<LineSegment2D>.Instance);
            // Each candidate removal is simulated on a scratch list (borders) and a scratch map,
            // so the real segments and infos stay untouched.
            for (int i = 0; i < backwardSegments.Count; ++i)
            {
                LineSegment2D one;
                OffsetSegmentInfo oneInfo;
                if (i == 0)
                {
                    // Take the last non-virtual one of the new segments.
                    int oneIndex = newSegments.Count;
                    do
                    {
                        one = newSegments[--oneIndex];
                        oneInfo = infos[one];
                    } while (oneInfo.IsVirtual);
                    if (oneIndex > 0)
                    {
                        borders.Add(newSegments[oneIndex - 1]);
                    }
                }
                else
                {
                    one = backwardSegments[i - 1];
                    oneInfo = infos[one];
                    if (i == 1)
                    {
                        borders.Add(newSegments[newSegments.Count - 1]);
                    }
                    else
                    {
                        borders.Add(backwardSegments[i - 2]);
                    }
                }

                LineSegment2D two;
                if (i == backwardSegments.Count - 1)
                {
                    two = nextSegment;
                }
                else
                {
                    two = backwardSegments[i + 1];
                }

                // The negative sum of the length returned by
                // the AppendSegments() call
                int secondLength = -1;

                // Regard the length of the segment that is removed by
                // the AppendSegments() call.
                if (oneInfo.IsBackwards)
                {
                    --secondLength;
                }

                OffsetSegmentInfo twoInfo = infos[two];
                AppendSegments(
                  oneInfo.IsVirtual ? oneInfo.OffsetSegment : oneInfo.OriginalSegment,
                  oneInfo.OffsetSegment, twoInfo.OffsetSegment, borders, tmpSegments);

                // Regard the length of the segments that are newly constructed
                // as well as a side effect of the Append() call.
                foreach (OffsetSegmentInfo info in tmpSegments.Values)
                {
                    if (info.IsBackwards)
                    {
                        ++secondLength;
                    }
                }

                LineSegment2D third = two.GetClippedSegment(borders[borders.Count - 1].End, two.End);
                if (IsBackwardSegment(third, two))
                {
                    if (twoInfo.IsBackwards)
                    {
                        --secondLength;
                    }
                    else
                    {
                        ++secondLength;
                    }
                }

                borders.Clear();
                tmpSegments.Clear();

                // If we this repair brings no further improvement in
                // removing backward segments, we won't
                // do more checks ...
                if (secondLength == -3)
                {
                    return i;
                }

                if (secondLength < minCount)
                {
                    minCount = secondLength;
                    foundIndex = i;
                }
            }

            // Use that segment for removal that results in the fewest backward segments.
            return foundIndex;
        }

        /// <summary>
        /// Removes self-crossing loops until the line no longer crosses itself. For an inward
        /// offset the outermost crossing first trims away both tails.
        /// </summary>
        private static List<LineSegment2D> RemoveLoops(List<LineSegment2D> segments, bool isInsideLoop,
          HashMap<LineSegment2D, OffsetSegmentInfo> infos)
        {
            var newSegments = new List<LineSegment2D>(segments);
            var l2_1 = new Line2D(newSegments);

            List<LineSegmentInteraction> intersections = l2_1.FindInteractionsWithSelf(Tolerance.Create(0));
            var first = isInsideLoop;
            while (intersections.Count > 0)
            {
                // Distance between segments where we remove everything between.
                var hash = new HashMap<LineSegment2D, int>(
                  l2_1.Count, Collections.Generic.EqualityComparers.ReferenceEqualityComparer<LineSegment2D>.Instance);

                for (int i = 0; i < newSegments.Count; ++i)
                {
                    hash.Add(newSegments[i], i);
                }

                LineSegmentInteraction[] intArray = intersections.ToArray();
                var distArray = new int[intersections.Count];
                for (int i = 0; i < intArray.Length; ++i)
                {
                    LineSegmentInteraction l = intArray[i];
                    distArray[i] = Math.Abs(hash[l.FirstSegment] - hash[l.SecondSegment]);
                }

                // Sorted by index distance, so small loops are cut before the large ones that
                // contain them.
                Array.Sort(distArray, intArray, Collections.Generic.Comparers.Int32Comparer.Instance);

                if (first)
                {
                    // For inside loops keep only the part between the interaction
                    // with the largest distance: cut out everything before and after it.
                    LineSegmentInteraction l = intArray[intArray.Length - 1];
                    var tmpArray = new LineSegmentInteraction[intArray.Length - 1];
                    for (int i = 0; i < tmpArray.Length; ++i)
                    {
                        tmpArray[i] = intArray[i];
                    }

                    intArray = tmpArray;

                    int index1 = hash[l.FirstSegment];
                    int index2 = hash[l.SecondSegment];
                    if (index1 > index2)
                    {
                        int tmp = index1;
                        index1 = index2;
                        index2 = tmp;
                    }

                    // Now remove...
                    // ...all before index1
                    for (int i = 0; i < index1; ++i)
                    {
                        infos.Remove(newSegments[i]);
                        newSegments[i] = null;
                    }

                    // ...adjust index1's segment.
                    LineSegment2D one = newSegments[index1];
                    infos.GetAndRemove(one, out OffsetSegmentInfo info);

                    LineSegment2D newSeg = one.GetClippedSegment(l.Location, one.End);
                    newSegments[index1] = newSeg;
                    infos.Add(newSeg, info);

                    // ... adjust index2's segment and remove all segments to its end.
                    one = newSegments[index2];
                    infos.GetAndRemove(one, out info);

                    newSeg = one.GetClippedSegment(one.Start, l.Location);
                    newSegments[index2] = newSeg;
                    infos.Add(newSeg, info);

                    for (int i = index2 + 1; i < newSegments.Count; ++i)
                    {
                        infos.Remove(newSegments[i]);
                        newSegments[i] = null;
                    }

                    first = false;
                }

                foreach (LineSegmentInteraction l in intArray)
                {
                    if (l.Type == Interaction.Intersect)
                    {
                        int index0 = hash[l.FirstSegment];
                        int index1 = hash[l.SecondSegment];

                        if (index0 > index1)
                        {
                            int tmp = index0;
                            index0 = index1;
                            index1 = tmp;
                        }

                        // Just use entries from the line that hasn't changed, yet.
                        bool antigradientSegment = false;
                        // A crossing is skipped if any segment between its two ends was already
                        // replaced in this round, because its location may refer to a segment that
                        // is gone. The next round finds it again.
                        for (int i = index0; i <= index1; ++i)
                        {
                            if (!ReferenceEquals(l2_1[i], newSegments[i]))
                            {
                                antigradientSegment = true;
                                break;
                            }
                        }

                        if (!antigradientSegment)
                        {
                            // Clip the first segment to avoid removing parts of the whole segment,
                            // since the segment that should be cutted out might be the last one of
                            // currently found intersections - and the order of the removed segments
                            // is only determined by the order in the result - not by the order
                            // the segments appear within the line!
                            LineSegment2D seg = newSegments[index0];
                            infos.GetAndRemove(seg, out OffsetSegmentInfo info);

                            LineSegment2D newSeg = seg.GetClippedSegment(seg.Start, l.Location);
                            newSegments[index0] = newSeg;
                            infos.Add(newSeg, info);

                            for (int i = index0 + 1; i < index1; ++i)
                            {
                                infos.Remove(newSegments[i]);
                                newSegments[i] = null;
                            }

                            seg = newSegments[index1];
                            infos.GetAndRemove(seg, out info);

                            newSeg = seg.GetClippedSegment(l.Location, seg.End);
                            newSegments[index1] = newSeg;
                            infos.Add(newSeg, info);
                        }
                    }
                }

                // Now remove all cutted parts.
                var r = new List<LineSegment2D>(newSegments.Count);
                foreach (LineSegment2D segment in newSegments)
                {
                    if (segment != null)
                    {
                        r.Add(segment);
                    }
                }

                newSegments = r;
                l2_1 = new Line2D(r);
                // Recomputed from scratch. The loop ends when no self-interaction remains.
                intersections = l2_1.FindInteractionsWithSelf(Tolerance.Create(0));
            }

            return newSegments;
        }
        #endregion

        #region Calculate Hull

        /// <summary>
        /// Calculates the <see cref="Polygon2D"/> for the hull of this
        /// <see cref="Line2D"/>, which means all area that is taken by
        /// a path that starts at one end of this line and moves along it until
        /// its end and each point of which has the distance <code>distance</code>
        /// outer to the line in direction orthogonal to the line in this point.
        /// </summary>
        /// <param name="distance">The distance from the path to the line (given at each points
        /// of the line and orthogonal to the line in these points)
        /// that is then enclosed by the hull.</param>
        /// <returns>
        /// The <see cref="Polygon2D"/> of the hull of this <see cref="Line2D"/>
        /// or <see langword="null"/> if this <see cref="Line2D"/> is empty.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="distance"/> is not positive.</exception>
        public Polygon2D CalculateHull(double distance)
        {
            // The negated test also rejects NaN.
            if (!(distance > 0))
            {
                throw new ArgumentOutOfRangeException(nameof(distance));
            }

            if (_segments.Length == 0)
            {
                return null;
            }

            // Use this instance to collect all fragements, each encasulating
            // a single line segment.
            var plane = new PlanePartition<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);

            // The keys of the square polygon outer areas.
            var squareHullKeys = new Collections.Generic.HashSet<int>();

            // Start and current arc inforamtions.
            StraightSegment2D start = null, current = null;
            for (int i = 0, last = _segments.Length - 1; i <= last; ++i)
            {
                LineSegment2D segment = _segments[i];
                StraightSegment2D beginning, ending;
                Line2D capsule = segment.CalculateHullWithoutStartEnd(distance, out beginning, out ending);
                // Odd keys 2i+1 are the capsules around segment i. Even keys are joint fillers: 2i
                // at the start of segment i, 0 at the start or the closure, 2(n+1) at the end cap.
                plane.AddLoop((i << 1) + 1, capsule, false, false);
                squareHullKeys.Add((i << 1) + 1);

                if (i == 0)
                {
                    start = beginning;
                }
                else if (!current.Equals(beginning))
                {
                    /*** The end point of the outer area of the previous segment
                     *   or the start point of the outer area of the current segment
                     *   are not the same - add the area between them. ***/

                    var startingPosition = new Circle2D(segment.Start, distance);
                    // Edges pointing in opposite directions, as at a reversal, are filled with an
                    // arc all the way round.
                    if (current.ReverseEquals(beginning))
                    {
                        // Special case: the two outer areas have different directions and
                        // therefore the method we need to use to fill the gap is
                        // changed to one that connects the beginnings.

                        // Connect the start points through a circle (quarter of the circle) and
                        // through a roundtrip along the area of 'distance' around the start point.
                        var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(current.End,
                                    Point2D.Undefined, beginning.End,
                                    startingPosition, false),
                                beginning.GetStartMovedTo(startingPosition.Center).GetReversed(),
                                current.GetStartMovedTo(startingPosition.Center) });
                        plane.AddLoop(i << 1, polyline, false, false);
                        squareHullKeys.Add(i << 1);
                    }
                    else
                    {
                        // Need to connect the start points and end points in single geometry; now check the directions.
                        if (!current.Start.Equals(beginning.Start))
                        {
                            // The sign of the cross product decides on which side the joint is
                            // convex. Only the convex side needs a filler wedge.
                            double turn = new Vector2D(segment.Start, current.Start)
                              .CrossProduct(new Vector2D(segment.Start, beginning.Start));
                            if (turn < 0)
                            {
                                var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(beginning.Start,
                                            Point2D.Undefined, current.Start,
                                            startingPosition, false),
                                        current.GetEndMovedTo(startingPosition.Center),
                                        beginning.GetEndMovedTo(startingPosition.Center).GetReversed() });
                                plane.AddLoop(i << 1, polyline, false, false);
                                squareHullKeys.Add(i << 1);
                            }
                        }

                        if (!current.End.Equals(beginning.End))
                        {
                            double turn = new Vector2D(segment.Start, current.End)
                              .CrossProduct(new Vector2D(segment.Start, beginning.End));
                            if (turn > 0)
                            {
                                var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(current.End,
                                            Point2D.Undefined, beginning.End,
                                            startingPosition, false),
                                        beginning.GetStartMovedTo(startingPosition.Center).GetReversed(),
                                        current.GetStartMovedTo(startingPosition.Center) });
                                plane.AddLoop(i << 1, polyline, false, false);
                                squareHullKeys.Add(i << 1);
                            }
                        }
                    }
                }

                current = ending;
            }

            // A closed line needs a joint at the closure point instead of end caps.
            if (IsLoop && !current.Equals(start))
            {
                /*** There has to be a connection between start and end - otherwise
                 *   there would be a gap. ***/

                Circle2D endingPosition = new Circle2D(_segments[0].Start, distance);
                if (current.ReverseEquals(start))
                {
                    // Special case: the two outer areas have different directions and
                    // therefore the method we need to use to fill the gap is
                    // changed to one that connects the beginnings.

                    // Connect the start points through a circle (quarter of the circle) and
                    // through a roundtrip along the area of 'distance' around the start point.
                    var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(current.End,
                                Point2D.Undefined, start.End,
                                endingPosition, false),
                            start.GetStartMovedTo(endingPosition.Center).GetReversed(),
                            current.GetStartMovedTo(endingPosition.Center) });
                    plane.AddLoop(0, polyline, false, false);
                    squareHullKeys.Add(0);
                }
                else
                {
                    // Need to connect the start points and end points in single geometry; now check the directions.
                    if (!current.Start.Equals(start.Start))
                    {
                        double turn = new Vector2D(_segments[0].Start, current.Start)
                          .CrossProduct(new Vector2D(_segments[0].Start, start.Start));
                        if (turn < 0)
                        {
                            var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(start.Start,
                                        Point2D.Undefined, current.Start,
                                        endingPosition, false),
                                    current.GetEndMovedTo(endingPosition.Center),
                                    start.GetEndMovedTo(endingPosition.Center).GetReversed() });
                            plane.AddLoop(0, polyline, false, false);
                            squareHullKeys.Add(0);
                        }
                    }

                    if (!current.End.Equals(start.End))
                    {
                        double turn = new Vector2D(_segments[0].Start, current.End)
                          .CrossProduct(new Vector2D(_segments[0].Start, start.End));
                        if (turn > 0)
                        {
                            var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(current.End,
                                        Point2D.Undefined, start.End,
                                        endingPosition, false),
                                    start.GetStartMovedTo(endingPosition.Center).GetReversed(),
                                    current.GetStartMovedTo(endingPosition.Center) });
                            plane.AddLoop(0, polyline, false, false);
                            squareHullKeys.Add(0);
                        }
                    }
                }
            }
            else
            {
                /*** Close outer area by adding connections around start and end of this polyline. ***/

                Point2D p = _segments[0].Start;
                // Open line: round caps at both ends.
                LineSegment2D s = start.GetReversed();
                var polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(start.Start,
                            Point2D.Undefined, start.End, new Circle2D(p, distance), false),
                        s.GetEndMovedTo(p),
                        s.GetStartMovedTo(p)
                    });

                plane.AddLoop(0, polyline, false, false);
                squareHullKeys.Add(0);

                p = _segments[_segments.Length - 1].End;
                polyline = new Line2D(new LineSegment2D[] { new ArcSegment2D(current.End, Point2D.Undefined,
                            current.Start, new Circle2D(p, distance), false),
                        current.GetEndMovedTo(p),
                        current.GetStartMovedTo(p),
                    });

                plane.AddLoop((_segments.Length + 1) << 1, polyline, false, false);
                squareHullKeys.Add((_segments.Length + 1) << 1);
            }

            Polygon2D[] areas = plane.CalculateAreasForKeys(new Collections.Generic.HashSet<int>[] { squareHullKeys }, null);
            // The union must give exactly one polygon. Anything else is reported as an internal
            // error.
            if (areas.Length != 1)
            {
                throw new InternalTracingException();
            }

            return areas[0];
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="Line2D"/> instance that is the subset
        /// of this instance clipped by two abscissae.
        /// </summary>
        /// <param name="startAbscissa">One abscissa determining the
        /// start of the clipped subset.</param>
        /// <param name="endAbscissa">The other abscissa determining
        /// the end of the clipped subset.</param>
        /// <exception cref="InvalidOperationException">This instance is
        /// empty, i.e. it has no <see cref="LineSegment2D"/>s.</exception>
        /// <returns>
        /// A <see cref="Line2D"/> instance that is this instance without
        /// all <see cref="LineSegment2D"/> that are outside the range
        /// determined by the given abscissae.
        /// </returns>
        public Line2D GetClippedLine(double startAbscissa, double endAbscissa)
        {
            if (_segments.Length == 0)
            {
                throw new InvalidOperationException();
            }

            // (0, 0) returns this unchanged and does not clip to an empty line.
            if (startAbscissa == 0 && endAbscissa == 0)
            {
                // Both abscissae are zero - use this instance.
                return this;
            }

            // sum is how much to cut from the end, as a negative number. Example: length 10 and
            // endAbscissa 7 give sum = -3.
            var sum = endAbscissa - CalculateLength();

            var input = new List<LineSegment2D>(_segments.Length);

            LineSegment2D seg = _segments[0];
            int index = 0;
            double h = seg.CalculateLength();

            // It might be possible that startAbscissa is zero and the while loop
            // with the condition "(l <= startAbscissa" can't work it's job and runs through
            // all segments since zero is always smaller or equal zero.
            if (startAbscissa > 0)
            {
                while (h <= startAbscissa && index + 1 < _segments.Length)
                {
                    startAbscissa -= h;
                    seg = _segments[++index];
                    h = seg.CalculateLength();
                }
            }

            if (startAbscissa != 0)
            {
                // There is a remainder - cut off the arc that is not inside
                // the given abscissae.
                if (++index == _segments.Length)
                {
                    // A start beyond the last segment also flips the end cut.
                    if (startAbscissa > h)
                    {
                        // Clip against the end.
                        sum = -sum;
                    }
                }

                input.Add(seg.GetClippedSegment(seg.PointAt(startAbscissa), seg.End));
            }

            while (index < _segments.Length)
            {
                input.Add(_segments[index]);
                ++index;
            }

            seg = input[input.Count - 1];
            if (sum < 0)
            {
                h = seg.CalculateLength();
                // Whole segments at the end are dropped first, but at least one is always kept.
                while (h <= -sum && input.Count > 1)
                {
                    sum += h;
                    input.RemoveAt(input.Count - 1);
                    seg = input[input.Count - 1];
                    h = seg.CalculateLength();
                }
            }

            if (sum != 0)
            {
                // There is a remainder - remove it.
                Point2D p = seg.PointAt(seg.CalculateLength() + sum);
                // A cut that lands on the segment start drops the segment instead of leaving a
                // zero-length piece.
                if (seg.Start.Equals(p))
                {
                    input.RemoveAt(input.Count - 1);
                }
                else
                {
                    input[input.Count - 1] = seg.GetClippedSegment(seg.Start, p);
                }
            }

            return new Line2D(input);
        }

        /// <summary>
        /// Returns a <see cref="Line2D"/> which is like this instance
        /// but with a changed start point of the <see cref="LineSegment2D"/>
        /// the line starts with.
        /// </summary>
        /// <param name="p">The new start point of the start segment.</param>
        /// <returns>Modified copy of this instance.</returns>
        public Line2D GetStartMovedTo(Point2D p)
        {
            int len = _segments.Length;
            var result = new LineSegment2D[len];
            if (len > 0)
            {
                result[0] = _segments[0].GetStartMovedTo(p);
                for (int i = 1; i < len; ++i)
                {
                    result[i] = _segments[i];
                }
            }

            // An empty line gives an empty line, and p is ignored.
            return new Line2D(result);
        }

        /// <summary>
        /// Returns a <see cref="Line2D"/> which is like this instance
        /// but with a changed end point of the <see cref="LineSegment2D"/>
        /// the line ends with.
        /// </summary>
        /// <param name="p">The new end point of the end segment.</param>
        /// <returns>Modified copy of this instance.</returns>
        public Line2D GetEndMovedTo(Point2D p)
        {
            int len = _segments.Length;
            var result = new LineSegment2D[len];
            if (len > 0)
            {
                for (int i = 0; i < len - 1; ++i)
                {
                    result[i] = _segments[i];
                }

                result[len - 1] = _segments[len - 1].GetEndMovedTo(p);
            }

            return new Line2D(result);
        }

        #region Properties
        /// <summary>
        /// Gets the start point of this <see cref="Line2D"/>.
        /// </summary>
        public Point2D Start => _segments.Length == 0 ? Point2D.Undefined : _segments[0].Start;

        /// <summary>
        /// Gets the end point of this <see cref="Line2D"/>.
        /// </summary>
        public Point2D End => _segments.Length == 0 ? Point2D.Undefined : _segments[_segments.Length - 1].End;

        /// <summary>
        /// Gets the first <see cref="LineSegment2D"/> of this <see cref="Line2D"/>. Will be null if <see cref="Count"/> is zero.
        /// </summary>
        [CanBeNull]
        public LineSegment2D StartSegment => _segments.Length == 0 ? null : _segments[0];

        /// <summary>
        /// Gets the last <see cref="LineSegment2D"/> of this <see cref="Line2D"/>. Will be null if <see cref="Count"/> is zero.
        /// </summary>
        [CanBeNull]
        public LineSegment2D EndSegment => _segments.Length == 0 ? null : _segments[_segments.Length - 1];

        /// <summary>
        /// <para>
        /// Checks whether this is a closed <see cref="Line2D"/>,
        /// which means the start and the end <see cref="Point2D"/>s are the same.
        /// </para>
        /// <para>
        /// Returns <see langword="false"/> if this <see cref="Line2D"/>
        /// has no points at all, returns <see langword="true"/> if the start point
        /// and the end point are the same.
        /// </para>
        /// </summary>
        public bool IsLoop
        {
            get
            {
                if (_segments.Length == 0)
                {
                    return false;
                }
                else
                {
                    Point2D s = Start;
                    Point2D e = End;
                    // Exact coordinate comparison. Use GetLoop to close a line whose ends differ
                    // within tolerance.
                    return s.X == e.X && s.Y == e.Y;
                }
            }
        }
        #endregion

        #region IBoundingBoxable Members
        /// <summary>
        /// Calculates the <see cref="BoundingBox{T}">bounding box</see> around this line.
        /// </summary>
        /// <returns>The calculated <see cref="BoundingBox{T}">bounding box</see>.</returns>
        public BoundingBox<Line2D> CalculateBoundingBox()
        {
            // A snapshot taken now. It uses the cached tree's bounds when available.
            return new LineBoundingBox<Line2D>(this, this);
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }
        #endregion

        #region IList2D Members
        public int IndexOf(LineSegment2D item)
        {
            for (int i = 0; i < _segments.Length; ++i)
            {
                // Uses value equality, so the first of several equal segments is found.
                if (_segments[i].Equals(item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Unsupported operation, you can't insert a new child segment on the specified index.
        /// Use the method <see cref="GetAppended(LineSegment2D)"/> instead.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        /// <exception cref="NotSupportedException">
        /// Always.
        /// </exception>
        public void Insert(int index, LineSegment2D item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unsupported operation, similar to <see cref="Insert"/>.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Always.
        /// </exception>
        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public LineSegment2D this[int index]
        {
            get
            {
                // Read-only indexer. The setter and all mutating list members throw.
                return _segments[index];
            }

            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region ICollection2D Members
        /// <summary>
        /// Unsupported operation,
        /// use <see cref="GetAppended(LineSegment2D)"/> instead.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Always.
        /// </exception>
        public void Add(LineSegment2D item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unsupported operation, you can't remove all child segments from
        /// a <see cref="Line2D"/>.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Always.
        /// </exception>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(LineSegment2D item)
        {
            return IndexOf(item) != -1;
        }

        /// <summary>
        /// No bounds check here. A too-small array fails on the first write past its end.
        /// </summary>
        public void CopyTo(LineSegment2D[] array, int arrayIndex)
        {
            for (int i = 0; i < _segments.Length; ++i)
            {
                array[arrayIndex++] = _segments[i];
            }
        }

        public int Count => _segments.Length;

        public bool IsReadOnly => true;

        /// <summary>
        /// Unsupported operation, similar to <see cref="Insert"/>.
        /// </summary>
        /// <exception cref="NotSupportedException">
        /// Always.
        /// </exception>
        public bool Remove(LineSegment2D item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable< LineSegment2D > Members
        public IEnumerator<LineSegment2D> GetEnumerator()
        {
            return new Enumerator(this);
        }

        [Serializable]
        private class LineBoundingBox<T> : BoundingBox<T>
        {
            private readonly T boundedObject;
            /// <summary>
            /// The infinities form the empty-box state before any segment is included.
            /// </summary>
            private readonly double minX = double.PositiveInfinity;
            private readonly double minY = double.PositiveInfinity;
            private readonly double maxX = double.NegativeInfinity;
            private readonly double maxY = double.NegativeInfinity;

            public LineBoundingBox(Line2D line, T boundedObject)
            {
                this.boundedObject = boundedObject;

                MutableBoundingBox<CRTree<BoundingBox<int>>> box;
                if (line._tree != null)
                {
                    box = line._tree.CalculateBoundingBox();
                }
                else
                {
                    box = new MutableBoundingBox<CRTree<BoundingBox<int>>>(null);
                    for (int i = 0; i < line._segments.Length; ++i)
                    {
                        LineSegment2D seg = line._segments[i];
                        switch (seg.SegmentType)
                        {
                            case SegmentType.StraightSegment:
                                // A straight's box is spanned by its end points alone. Arcs need
                                // their own box because they can bulge beyond their ends.
                                box.ExpandToInclude(seg.Start);
                                box.ExpandToInclude(seg.End);
                                break;
                            case SegmentType.ArcSegment:
                                box.ExpandToInclude(seg.CalculateBoundingBox());
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                    }
                }

                minX = box.MinX;
                minY = box.MinY;
                maxX = box.MaxX;
                maxY = box.MaxY;
            }

            public override double MinX => minX;

            public override double MinY => minY;

            public override double MaxX => maxX;

            public override double MaxY => maxY;

            public override Point2D BottomLeft => new Point2D(minX, minY);

            public override Point2D Center => new Point2D((minX + maxX) / 2, (minY + maxY) / 2);

            public override Point2D TopRight => new Point2D(maxX, maxY);

            public override double Width => maxX - minX;

            public override double Height => maxY - minY;

            public override T BoundedObject => boundedObject;
        }
        private class Enumerator : IEnumerator<LineSegment2D>
        {
            private readonly Line2D line;
            private int index;
            private LineSegment2D current;

            public Enumerator(Line2D line)
            {
                this.line = line;
                Reset();
            }

            public LineSegment2D Current
            {
                get
                {
                    // current is null both before the first MoveNext and after the end, so Current
                    // throws in both cases.
                    if (current == null)
                    {
                        throw new InvalidOperationException();
                    }

                    return current;
                }
            }

            public void Dispose()
            {
            }

            object IEnumerator.Current => Current;

            public bool MoveNext()
            {
                if (++index >= line._segments.Length)
                {
                    current = null;
                    return false;
                }
                else
                {
                    current = line._segments[index];
                    return true;
                }
            }

            public void Reset()
            {
                index = -1;
                current = null;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Determines whether the given object is a <see cref="Line2D"/> equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns><see langword="true"/> if both are equal; <see langword="false"/> otherwise.</returns>
        public override bool Equals(object obj)
        {
            var line = obj as Line2D;
            return line != null && Equals(line);
        }

        public bool Equals(Line2D line)
        {
            // Equality is defined through CompareTo, which keeps Equals and ordering consistent.
            return CompareTo(line) == 0;
        }

        /// <summary>
        /// Returns hash code to be used in collections.
        /// </summary>
        /// <returns>Hash code of this instance.</returns>
        public override int GetHashCode()
        {
            // The hash is computed once. Zero marks it as not computed.
            if (_hashCode == 0)
            {
                int amount = _segments.Length;
                // XOR does not depend on order, so lines with the same segments in another order
                // share a hash. ~amount mixes in the segment count.
                int hash = ~amount;
                for (int i = 0; i < amount; ++i)
                {
                    hash ^= _segments[i].GetHashCode();
                }

                if (hash == 0)
                {
                    // Any non-zero value works as a replacement for zero, which is reserved for
                    // "not computed".
                    hash = 368173673;
                }

                _hashCode = hash;
            }

            return _hashCode;
        }

        public int CompareTo(Line2D other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            // Fewer segments sort first. Lines of equal size compare segment by segment.
            int res = _segments.Length.CompareTo(other._segments.Length);
            if (res == 0)
            {
                for (int i = 0; i < _segments.Length; ++i)
                {
                    res = _segments[i].CompareTo(other._segments[i]);
                    if (res != 0)
                    {
                        break;
                    }
                }
            }

            return res;
        }

        #region ISerializable Members
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The key names must match the serialization constructor exactly. The tree is stored
            // only as a flag.
            info.AddValue("_segments", _segments, typeof(LineSegment2D[]));
            info.AddValue("_hashCode", _hashCode, typeof(int));
            info.AddValue("flag: has tree", _tree != null, typeof(bool));
        }
        #endregion
    }
}
