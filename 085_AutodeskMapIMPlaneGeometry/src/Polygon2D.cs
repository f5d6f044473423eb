/*
 * Represents a planar polygon as one closed outer ring plus a list of closed inner rings (holes),
 * with a lazily built R-tree over the inner rings' bounding boxes. Each tree entry carries its
 * ring's index in the list, so the tree and the list must stay in step. The constructors and
 * AddInnerRing overloads that take a Tolerance validate orientation, self-touching, containment in
 * the outer ring and hole-to-hole contact; the other overloads check only that rings are closed.
 * Queries such as containment, closest point and distance test the outer ring first and then use
 * the tree to narrow which holes to test. The operations built on PlanePartition trace faces from
 * the ring linework, filter them with interior points, and return unions of the kept faces.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Exception;
using SysExcept = System.Exception;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// Instances are mutable only through the inner-ring list: holes can be added or removed, but
    /// the outer ring is fixed at construction.
    /// </summary>
    [Serializable]
    public sealed class Polygon2D : IBoundingBoxable, IComparable<Polygon2D>, IEquatable<Polygon2D>, ISerializable
    {

        #region Fields

        /// <summary>
        /// Closed loop bounding the polygon; under the Tolerance-based checks it must have a
        /// positive signed area.
        /// </summary>
        readonly Line2D _outerRing;
        /// <summary>
        /// Holes in list order; positions matter because tree entries, ringIndex outputs and
        /// GetInnerRing all refer to them by index.
        /// </summary>
        readonly List<Line2D> _innerRings;
        /// <summary>
        /// Null until GetInnerRingTree builds it; the BoundedObject of each entry is an index into
        /// _innerRings.
        /// </summary>
        CRTree<BoundingBox<Int32>> _tree;

        #endregion

        #region Constructors/Destructor

        /// <exception cref="InvalidPolygonGeometryException"></exception>
        public Polygon2D(Line2D outerRing)
        {
            // Only closure is enforced here; orientation and self-intersection are not checked,
            // unlike the Tolerance overload.
            if (!outerRing.IsLoop)
                throw new InvalidPolygonGeometryException();
            _outerRing = outerRing;
            // A fresh empty list and a null tree, so later additions need no tree insertion until
            // a query builds it.
            _innerRings = new();
        }

        public Polygon2D(Line2D outerRing, IEnumerable<Line2D>? innerRings) : this(outerRing)
        {
            // A null sequence means no holes; each supplied ring is checked only for closure, not
            // for containment or overlap with other rings.
            if (innerRings is not null)
            {
                foreach (var innerRing in innerRings)
                {
                    if (!innerRing.IsLoop)
                        throw new InvalidPolygonGeometryException();
                    _innerRings.Add(innerRing);
                }
            }
        }

        /// <exception cref="InvalidPolygonGeometryException"></exception>
        public Polygon2D(Tolerance tol, Line2D outerRing)
        {
            if (!outerRing.IsLoop)
                throw new InvalidPolygonGeometryException();
            // A positive signed area is required for the outer ring, while AddInnerRing(tol)
            // requires negative area for holes, so the sign separates the two roles.
            if (outerRing.CalculateLoopArea() <= 0.0)
                throw new InvalidPolygonGeometryException();
            if (outerRing.IntersectsOrTouchesSelf(tol))
                throw new InvalidPolygonGeometryException();

            _outerRing = outerRing;
            _innerRings = new();
        }

        /// <exception cref="InvalidPolygonGeometryException"></exception>
        public Polygon2D(Tolerance tol, Line2D outerRing, IEnumerable<Line2D>? innerRings) : this(tol, outerRing)
        {
            // Rings pass through AddInnerRing(tol) one by one, so each is checked against those
            // accepted before it and the first failure aborts construction with an exception.
            if (innerRings is not null)
            {
                foreach (Line2D innerRing in innerRings)
                    AddInnerRing(tol, innerRing);
            }
        }

        /// <summary>
        /// Stores the given list reference and performs no checks; GetSimplified uses it with a
        /// list it has just built.
        /// </summary>
        internal Polygon2D(Line2D outerRing, List<Line2D> innerRings)
        {
            _outerRing = outerRing;
            _innerRings = innerRings;
        }

        /// <summary>
        /// Deserialization counterpart of GetObjectData; the tree itself is not stored, so when the
        /// flag says one existed it is rebuilt from the restored rings.
        /// </summary>
        private Polygon2D(SerializationInfo info, StreamingContext context)
        {
            if (info is null)
                throw new ArgumentNullException(nameof(info));

            _outerRing = (Line2D) info.GetValue("_outerRing", typeof(Line2D))!;
            _innerRings = (List<Line2D>) info.GetValue("_innerRings", typeof(List<Line2D>))!;
            if ((Boolean) info.GetValue("flag: has tree", typeof(Boolean))!)
                GetInnerRingTree();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the stored Line2D instance itself.
        /// </summary>
        public Line2D OuterRing => _outerRing;

        public Int32 InnerRingCount => _innerRings.Count;

        #endregion

        #region Methods

        /// <summary>
        /// The index goes straight to the list indexer, so out-of-range values throw there.
        /// </summary>
        public Line2D GetInnerRing(Int32 index) => _innerRings[index];

        /// <summary>
        /// Unvalidated addition apart from closure; the new ring's index is Count - 1 after Add,
        /// and if the tree already exists that box is inserted so tree indexes stay aligned.
        /// </summary>
        public void AddInnerRing(Line2D loop)
        {
            if (!loop.IsLoop)
                throw new InvalidPolygonGeometryException();
            _innerRings.Add(loop);
            if (_tree is not null)
                _tree.Insert(loop.CalculateBoundingBox<Int32>(_innerRings.Count - 1));
        }

        /// <summary>
        /// Validated addition: the loop must be closed, have negative signed area, not touch
        /// itself, lie in the outer ring, and meet every nearby existing hole at no more than one
        /// permitted touch point.
        /// </summary>
        public void AddInnerRing(Tolerance tol, Line2D loop)
        {
            if (!loop.IsLoop)
                throw new InvalidPolygonGeometryException();
            if (loop.CalculateLoopArea() >= 0.0)
                throw new InvalidPolygonGeometryException();
            if (loop.IntersectsOrTouchesSelf(tol))
                throw new InvalidPolygonGeometryException();
            if (!IsInOuterRing(loop, tol))
                throw new InvalidPolygonGeometryException();

            // With no existing holes there is nothing to compare against, so the tree is not
            // built.
            if (_innerRings.Count > 0)
            {
                var tree = GetInnerRingTree();
                var loopBox = loop.CalculateBoundingBox();
                MutableBoundingBox<Object> queryBox = new(loopBox, null);
                // Expanding by the tolerance also finds holes whose boxes do not overlap but come
                // within tol of the new loop.
                queryBox.ExpandByTolerance(tol);
                foreach (var searchResult in tree.OverlappingOrTouching(queryBox))
                {
                    var innerRing = _innerRings[searchResult.BoundedObject];
                    if (!InnerRingsOkey(tol, loop, innerRing))
                        throw new InvalidPolygonGeometryException();
                }
            }
            // The ring is added only after every check passed, so a rejected ring leaves the
            // polygon unchanged.
            _innerRings.Add(loop);
            if (_tree is not null)
                _tree.Insert(loop.CalculateBoundingBox<Int32>(_innerRings.Count - 1));
        }

        /// <summary>
        /// Decides whether two holes can coexist: neither may contain the other, they may not
        /// cross, and they may touch only once at a vertex of loop where both neighbouring vertices
        /// of loop stay outside innerRing.
        /// </summary>
        private static Boolean InnerRingsOkey(Tolerance tol, Line2D loop, Line2D innerRing)
        {
            // Quick nesting test: if the first two vertices of either ring lie inside the other,
            // one ring is treated as lying within the other.
            if (innerRing.IsInLoop(loop.Start) && innerRing.IsInLoop(loop[0].End)
                || loop.IsInLoop(innerRing.Start) && loop.IsInLoop(innerRing[0].End))
            {
                return false;
            }

            // No interactions means disjoint rings; more than one, or a single one that is not a
            // touch, is rejected.
            List<LineSegmentInteraction> inters = loop.FindInteractions(innerRing, tol);
            if (inters.Count > 0)
            {
                if (inters.Count > 1)
                    return false;
                var inter = inters[0];
                if (inter.Type != Interaction.Touch)
                    return false;
                // Walks loop's segments until finding the one that is reference-equal to a segment
                // reported in the interaction, so index is its position within loop.
                Int32 index = 0;
                var nextSegment = loop[0];
                while (!ReferenceEquals(inter.FirstSegment, nextSegment)
                    && !ReferenceEquals(inter.SecondSegment, nextSegment))
                {
                    nextSegment = loop[++index];
                }
                // Touch at this segment's start: the vertices on either side are this segment's
                // end and the previous segment's start, wrapping to the last segment when index is
                // 0. If either lies inside innerRing, the rings overlap around the touch point.
                if (nextSegment.Start.Equals(inter.Location))
                {
                    if (innerRing.IsInLoop(nextSegment.End))
                        return false;
                    Point2D prevPoint = index == 0 ? loop[loop.Count - 1].Start : loop[index - 1].Start;
                    // The equality test skips the second vertex when it coincides with the first
                    // neighbour, as in a two-segment loop where both neighbours are the same
                    // point.
                    if (!prevPoint.Equals(nextSegment.End) && innerRing.IsInLoop(prevPoint))
                        return false;
                }
                else if (nextSegment.End.Equals(inter.Location))
                {
                    // Touch at this segment's end: the neighbours are its start and the end of the
                    // next segment, wrapping to segment 0 after the last one.
                    if (innerRing.IsInLoop(nextSegment.Start))
                        return false;
                    Point2D prevPoint = index == loop.Count - 1 ? loop[0].End : loop[index + 1].End;
                    if (!prevPoint.Equals(nextSegment.Start) && innerRing.IsInLoop(prevPoint))
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removing shifts the indices of all later rings, so the tree is discarded and rebuilt
        /// with the new indices on the next query.
        /// </summary>
        public void RemoveInnerRingAt(int index)
        {
            _innerRings.RemoveAt(index);
            _tree = null;
        }

        /// <summary>
        /// Sums signed ring areas; with holes oriented negatively, as the Tolerance checks require,
        /// this subtracts them. Example: outer 100 and one hole of -20 give 80.
        /// </summary>
        public Double CalculateArea()
        {
            var area = _outerRing.CalculateLoopArea();
            for (var i = 0; i < _innerRings.Count; i++)
            {
                area += _innerRings[i].CalculateLoopArea();
            }
            return area;
        }

        /// <summary>
        /// Combines ring centroids weighted by signed area, so holes pull the centre away from
        /// themselves. Example: outer area 100 at (5,5) and a hole of -4 at (1,1) give cogX = 500 -
        /// 4 = 496 and area 96, so X = 5.1667.
        /// </summary>
        public Double CalculateAreaAndCenterofGravity(out Point2D centerOfGravity)
        {
            var area = _outerRing.CalculateLoopAreaAndCenterOfGravity(out centerOfGravity);
            if (_innerRings.Count > 0)
            {
                // Each ring's centroid is scaled back into a first moment (centroid × area) so the
                // moments can be added.
                var cogX = centerOfGravity.X * area;
                var cogY = centerOfGravity.Y * area;
                Point2D cog;
                for (var i = 0; i < _innerRings.Count; i++)
                {
                    var loop = _innerRings[i];
                    var ringArea = loop.CalculateLoopAreaAndCenterOfGravity(out cog);
                    cogX += cog.X * ringArea;
                    cogY += cog.Y * ringArea;
                    area += ringArea;
                }
                var f2 = 1.0 / area;
                centerOfGravity.X = cogX * f2;
                centerOfGravity.Y = cogY * f2;
            }
            return area;
        }

        public Point2D CalculateClosestPoint(Point2D p) => CalculateClosestPoint(p, out _, out _);

        /// <summary>
        /// ringIndex stays -1 when the outer ring is nearest; otherwise it is the winning hole's
        /// index, and segmentIndex always refers to the winning ring.
        /// </summary>
        public Point2D CalculateClosestPoint(Point2D p, out Int32 ringIndex, out Int32 segmentIndex)
        {
            ringIndex = -1;
            var point = _outerRing.CalculateClosestPoint(p, out segmentIndex);
            var dd = p.SquaredDistanceTo(point);
            if (_innerRings.Count > 0)
            {
                MutableBoundingBox<Object> box = new(p.X, p.Y, p.X, p.Y, null);
                // dd is squared, so its root gives the current best distance; only holes whose
                // boxes come within that square around p can be closer.
                box.ExpandByScalar(Math.Sqrt(dd));
                List<BoundingBox<Int32>> candidates = GetInnerRingTree().OverlappingOrTouching(box);
                foreach (var searchResult in candidates)
                {
                    Int32 index;
                    Point2D p2 = _innerRings[searchResult.BoundedObject].CalculateClosestPoint(p, out index);
                    Double dd2 = p.SquaredDistanceTo(p2);
                    // A strict comparison means that on a tie the earlier result (outer ring
                    // first) is kept.
                    if (dd2 < dd)
                    {
                        point = p2;
                        ringIndex = searchResult.BoundedObject;
                        segmentIndex = index;
                        dd = dd2;
                    }
                }
            }
            return point;
        }

        /// <summary>
        /// Checks if the specified <paramref name="p">point</paramref> lies in outer boundary, but not in any of the
        /// inner rings.
        /// </summary>
        /// <param name="p">Point</param>
        /// <returns>Note that point lying exacty (to the tolerance) in an inner ring is out of the range of this method!</returns>
        [DelegationMethod]
        public Boolean IsInPolygon(Point2D p) => IsInPolygon(p, out _, false);

        [DelegationMethod]
        public Boolean IsInPolygon(Point2D p, out Int32? innerRingIndex) => IsInPolygon(p, out innerRingIndex, false);

        /// <summary>
        /// Returns false with a null index when p is outside the outer ring, false with the hole's
        /// index when p is inside a hole, and true otherwise.
        /// </summary>
        public Boolean IsInPolygon(Point2D p, out Int32? innerRingIndex, Boolean ensureRingsHaveTree)
        {
            // The flag builds a per-ring tree on each ring before it is tested, which pays off
            // when the same polygon answers many queries.
            if (ensureRingsHaveTree)
                _outerRing.EnsureHasTree();

            // check outer ring first
            if (!_outerRing.IsInLoop(p))
            {
                innerRingIndex = null;
                return false;
            }

            // check inner rings
            if (_innerRings.Count > 0)
            {
                // Only holes whose boxes contain p can contain it; the first hole that does is
                // reported.
                var innerRingCandidates = GetInnerRingTree().Including(p);
                for (Int32 j = 0; j < innerRingCandidates.Count; j++)
                {
                    Int32 index = innerRingCandidates[j].BoundedObject;
                    var innerRing = _innerRings[index];
                    if (ensureRingsHaveTree)
                        innerRing.EnsureHasTree();
                    if (innerRing.IsInLoop(p))
                    {
                        innerRingIndex = index;
                        return false;
                    }
                }
            }

            innerRingIndex = null;
            return true;
        }

        /// <summary>
        /// Checks if point lies in any of the boundaries (outer or inner) to the given tolerance
        /// </summary>
        [DelegationMethod]
        public Boolean IsPointInBoundaryTolerance(Point2D p, Tolerance tol) => IsPointInBoundaryTolerance(p, tol, false);

        /// <summary>
        /// True when p is within tol of the outer boundary or of any hole boundary. The outer ring
        /// is checked first, then holes whose boxes lie within tol of p.
        /// </summary>
        public Boolean IsPointInBoundaryTolerance(Point2D p, Tolerance tol, Boolean ensureRingsHaveTree)
        {
            if (ensureRingsHaveTree)
                _outerRing.EnsureHasTree();

            // check outer ring first
            if (_outerRing.IsPointInTolerance(p, tol))
                return true;

            // check inner rings
            if (_innerRings.Count > 0)
            {
                MutableBoundingBox<Object> box = new(p.X, p.Y, p.X, p.Y, null);
                box.ExpandByTolerance(tol);
                List<BoundingBox<Int32>> innerRingCandidates = GetInnerRingTree().OverlappingOrTouching(box);
                for (Int32 j = 0; j < innerRingCandidates.Count; j++)
                {
                    var p2L = _innerRings[innerRingCandidates[j].BoundedObject];
                    if (ensureRingsHaveTree)
                        p2L.EnsureHasTree();
                    if (p2L.IsPointInTolerance(p, tol))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Seeks an interior point well away from every boundary: mindd holds the squared clearance
        /// of the best point so far, and rays are cast across the polygon with midpoints of
        /// consecutive boundary crossings tried as candidates.
        /// </summary>
        public Point2D FindPointInPolygon()
        {
            if (_innerRings.Count == 0)
            {
                // Without holes the outer ring's own interior-point search is used.
                return _outerRing.FindPointInLoop();
            }

            // Choose the center of gravity as initial p0
            CalculateAreaAndCenterofGravity(out var p0);

            // find distance to outer ring - must not fall below this threshold
            Double mindd;
            Point2D p;
            List<Vector2D> alts = new();
            var box = _outerRing.CalculateBoundingBox();
            // A ray of 1.1 times the outer box's diagonal starting anywhere in that box is long
            // enough to leave it.
            var dist = box.BottomLeft.DistanceTo(box.TopRight) * 1.1;

            var closestOnB = _outerRing.CalculateClosestPoint(p0);
            // The centroid can lie on the outer boundary or outside the outer ring (for non-convex
            // shapes). It then has zero clearance, and the ray aims from it toward its nearest
            // outer point so that it crosses into the polygon.
            if (closestOnB.Equals(p0) || !_outerRing.IsInLoop(p0))
            {
                // covered by outer ring
                mindd = 0.0;
                p = p0;
                if (!closestOnB.Equals(p0))
                {
                    Vector2D v = new(p0, closestOnB);
                    v.Length = dist;
                    alts.Add(v);
                }
            }
            else
            {
                // distance to outer ring
                mindd = p0.SquaredDistanceTo(closestOnB);

                // distance to inner rings
                var covered = false;
                // The centroid is inside the outer ring; any hole whose box contains it is tested
                // for covering it.
                var innerRingCandidates = GetInnerRingTree().Including(p0);
                foreach (var searchResult in innerRingCandidates)
                {
                    var ringB = _innerRings[searchResult.BoundedObject];
                    var cp = ringB.CalculateClosestPoint(p0);
                    // When the centroid is in or on a hole, a ray toward that hole's nearest
                    // boundary point leads out of the hole into the polygon.
                    if (p0.Equals(cp) || ringB.IsInLoop(p0))
                    {
                        covered = true;
                        // distance to inner ring
                        if (!cp.Equals(p0))
                        {
                            Vector2D v = new(p0, cp);
                            v.Length = dist;
                            alts.Add(v);
                        }
                    }
                }

                if (covered)
                {
                    mindd = 0.0;
                    p = p0;
                }
                else
                {
                    // The centroid is strictly inside the polygon, so its clearance is the
                    // distance to the nearest ring. p is placed 1% beyond that nearest boundary
                    // point, and the ray is reversed so it runs from there back through the
                    // centroid and across the polygon.
                    var cp = CalculateClosestPoint(p0);
                    mindd = p0.SquaredDistanceTo(cp);
                    Vector2D v = new(p0, cp);
                    v.Multiply(1.01);
                    p = new Point2D(p0, v);
                    v.Length = -dist;
                    alts.Add(v);
                }
            }

            // With no usable clearance, eight more rays at 45-degree steps are added, and ring
            // trees are built because many containment tests follow.
            if (mindd == 0.0)
            {
                // try all directions
                alts.Add(new(dist, 0.0));
                alts.Add(new(dist, dist));
                alts.Add(new(0.0, dist));
                alts.Add(new(-dist, dist));
                alts.Add(new(-dist, 0.0));
                alts.Add(new(-dist, -dist));
                alts.Add(new(0.0, -dist));
                alts.Add(new(dist, -dist));
                _outerRing.EnsureHasTree();
                for (Int32 i = 0; i < _innerRings.Count; i++)
                    _innerRings[i].EnsureHasTree();
            }

            // Zero tolerance, so only exact crossings with the ray count.
            Tolerance tol = Tolerance.Create(0.0);
            foreach (var v in alts)
            {
                Point2D p2 = new(p, v);
                LineSegment2D seg = new StraightSegment2D(p, p2);
                Line2D line = new(seg);
                List<LineSegmentInteraction> intersections = _outerRing.FindInteractions(line, tol);
                var innerRingCandidates = GetInnerRingTree().OverlappingOrTouching(line.CalculateBoundingBox());
                foreach (var searchResult in innerRingCandidates)
                {
                    var ringB = _innerRings[searchResult.BoundedObject];
                    intersections.AddRange(ringB.FindInteractions(line, tol));
                }
                // Array.Sort(keys, items) orders the interactions by their distance from p; the
                // values come from DistanceTo, so they are plain distances.
                var interss = intersections.ToArray();
                var distancesSq = new Double[intersections.Count];
                for (Int32 j = 0; j < interss.Length; j++)
                {
                    distancesSq[j] = p.DistanceTo(interss[j].Location);
                }
                Array.Sort(distancesSq, interss);
                for (Int32 j = 1; j < interss.Length; j++)
                {
                    // Half the gap between consecutive crossings, squared, bounds the clearance of
                    // the midpoint between them. Example: crossings at 2 and 10 give 4 and 16, so
                    // with mindd 9 that gap is examined.
                    var dist2 = Math.Abs(distancesSq[j - 1] - distancesSq[j]) * 0.5;
                    var half2 = dist2 * dist2;
                    if (half2 <= mindd)
                        continue;

                    // p2 is between j - 1 and j, check for enclosure
                    p2 = interss[j].Location.CentralPoint(interss[j - 1].Location);
                    if (IsInPolygon(p2))
                    {
                        var dist3 = p2.SquaredDistanceTo(CalculateClosestPoint(p2));
                        if (dist3 > mindd)
                        {
                            // new maximum, copy to return value
                            p0 = p2;
                            mindd = dist3;
                        }
                    }
                }
            }

            // Positive clearance means either the interior centroid or a better candidate was
            // found; otherwise the outer ring's start vertex is returned as a boundary fallback.
            if (mindd > 0.0)
                return p0;

            return _outerRing.Start;
        }

        /// <summary>
        /// Checks if line is in polygon; that is, in outer ring, but not in any inner ring.
        /// </summary>
        /// <param name="loop"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public Boolean IsInPolygon(Line2D loop, Tolerance tol)
        {
            // Requires a closed loop: it must pass IsInOuterRing, and each hole whose tol-expanded
            // box meets it may touch it at most once, at a loop vertex whose neighbours stay
            // outside that hole.
            if (!loop.IsLoop)
                throw new ArgumentException();

            // check if inside outer ring
            if (!IsInOuterRing(loop, tol))
                return false;

            // check if line has interaction with any of the inner rings
            MutableBoundingBox<Object> box = new(loop.CalculateBoundingBox(), null);
            box.ExpandByTolerance(tol);
            var tree = GetInnerRingTree();
            var ringCandidates = tree.OverlappingOrTouching(box);
            for (Int32 i = 0; i < ringCandidates.Count; i++)
            {
                var ring = _innerRings[ringCandidates[i].BoundedObject];

                // fast check
                if (ring.IsInLoop(loop.Start) && ring.IsInLoop(loop[0].End))
                    return false;

                // The touch check that follows works the same way as in InnerRingsOkey: the
                // touching segment of loop is found by reference and its neighbouring vertices
                // must stay outside the hole.
                List<LineSegmentInteraction> inters = loop.FindInteractions(ring, tol);
                if (inters.Count > 0)
                {
                    if (inters.Count > 1)
                        return false;
                    LineSegmentInteraction inter = inters[0];
                    if (inter.Type != Interaction.Touch)
                        return false;
                    Int32 index = 0;
                    LineSegment2D nextSegment = loop[0];
                    while (!ReferenceEquals(inter.FirstSegment, nextSegment)
                        && !ReferenceEquals(inter.SecondSegment, nextSegment))
                    {
                        nextSegment = loop[++index];
                    }
                    if (nextSegment.Start.Equals(inter.Location))
                    {
                        if (ring.IsInLoop(nextSegment.End))
                            return false;
                        var prevPoint = index == 0 ? loop[loop.Count - 1].Start : loop[index - 1].Start;
                        if (!prevPoint.Equals(nextSegment.End) && ring.IsInLoop(prevPoint))
                            return false;
                    }
                    else if (nextSegment.End.Equals(inter.Location))
                    {
                        if (ring.IsInLoop(nextSegment.Start))
                            return false;
                        var prevPoint = index == loop.Count - 1 ? loop[0].End : loop[index + 1].End;
                        if (!prevPoint.Equals(nextSegment.Start) && ring.IsInLoop(prevPoint))
                            return false;
                    }
                    else
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Tests whether a closed loop lies in the outer ring. Its start vertex must be inside the
        /// ring or coincide with a start vertex of one of its segments, and the loop may touch the
        /// boundary at most once, at a vertex of the loop.
        /// </summary>
        public Boolean IsInOuterRing(Line2D loop, Tolerance tol)
        {
            if (!loop.IsLoop)
                throw new LineNotClosedException(loop.Start);

            var p = loop.Start;
            if (!_outerRing.IsInLoop(p))
            {
                // might be on the boundary anyway, must check
                var found = false;
                // The boundary allowance covers only the start of a segment of the outer ring; a
                // start point lying partway along an outer segment returns false.
                for (Int32 index = 0; index < _outerRing.Count; index++)
                {
                    var segment = _outerRing[index];
                    if (segment.Start.Equals(p))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }

            // check other direction - assume we are in outer ring
            List<LineSegmentInteraction> inters = _outerRing.FindInteractions(loop, tol);
            // With the start inside and no interactions, the whole loop lies inside.
            if (inters.Count == 0)
                return true;

            if (inters.Count > 1)
                return false;
            var inter = inters[0];
            if (inter.Type != Interaction.Touch)
                return false;
            Int32 index2 = 0;
            var nextSegment = loop[0];
            while (!ReferenceEquals(inter.FirstSegment, nextSegment) && !ReferenceEquals(inter.SecondSegment, nextSegment))
            {
                nextSegment = loop[++index2];
            }
            // For a single touch at a loop vertex, both neighbouring vertices must be inside the
            // outer ring; a neighbour equal to the other neighbour, as in a two-segment loop, is
            // not tested twice.
            if (nextSegment.Start.Equals(inter.Location))
            {
                if (!_outerRing.IsInLoop(nextSegment.End))
                    return false;
                p = (index2 == 0 ? loop[loop.Count - 1].Start : loop[index2 - 1].Start);
                return p.Equals(nextSegment.End) || _outerRing.IsInLoop(p);
            }
            if (nextSegment.End.Equals(inter.Location))
            {
                if (!_outerRing.IsInLoop(nextSegment.Start))
                    return false;
                p = (index2 == loop.Count - 1 ? loop[0].End : loop[index2 + 1].End);
                return p.Equals(nextSegment.Start) || _outerRing.IsInLoop(p);
            }
            return false;
        }

        /// <summary>
        /// For an open line: it must pass IsLineInOuterRing, and for every nearby hole no tested
        /// vertex may lie inside it and there may be no interaction at all, so even a touch rejects
        /// the line.
        /// </summary>
        public Boolean IsLineInPolygon(Line2D line, Tolerance tol)
        {
            // check if inside outer ring
            if (!IsLineInOuterRing(line, tol))
                return false;

            // check if line has interaction with any of the inner rings
            MutableBoundingBox<Object> box = new(line.CalculateBoundingBox(), null);
            box.ExpandByTolerance(tol);
            var tree = GetInnerRingTree();
            var ringCandidates = tree.OverlappingOrTouching(box);
            for (Int32 i = 0; i < ringCandidates.Count; i++)
            {
                var ring = _innerRings[ringCandidates[i].BoundedObject];
                if (ring.IsInLoop(line.Start) || ring.IsInLoop(line.End))
                    return false;
                // Starts of segments 1 onward cover the line's inner vertices; the start and end
                // were tested just above.
                for (Int32 index = 1; index < line.Count; index++)
                {
                    var segment = line[index];
                    if (ring.IsInLoop(segment.Start))
                        return false;
                }
                List<LineSegmentInteraction> inters = line.FindInteractions(ring, tol);
                if (inters.Count > 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Tests the start, the end and the ends of segments from index 1 onward against the outer
        /// ring, then rejects any interaction with its boundary, including touches.
        /// </summary>
        public Boolean IsLineInOuterRing(Line2D line, Tolerance tol)
        {
            // check if inside outer ring
            if (!_outerRing.IsInLoop(line.Start) || !_outerRing.IsInLoop(line.End))
                return false;
            for (Int32 index = 1; index < line.Count; index++)
            {
                var segment = line[index];
                if (!_outerRing.IsInLoop(segment.End))
                    return false;
            }

            // check if line has interaction with the outer ring boundary
            List<LineSegmentInteraction> inters = _outerRing.FindInteractions(line, tol);
            if (inters.Count == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Applies the same rules as the Tolerance constructors and AddInnerRing(tol) to the
        /// current state, plus each ring's own CheckValidity, returning false instead of throwing.
        /// </summary>
        public Boolean CheckValidity(Tolerance tol)
        {
            if (!_outerRing.CheckValidity(tol))
                return false;
            if (_outerRing.CalculateLoopArea() <= 0.0)
                return false;
            if (_outerRing.IntersectsOrTouchesSelf(tol))
                return false;
            if (_innerRings.Count > 0)
            {
                foreach (var loop in _innerRings)
                {
                    if (!loop.CheckValidity(tol))
                        return false;
                    if (loop.CalculateLoopArea() >= 0.0)
                        return false;
                    if (loop.IntersectsOrTouchesSelf(tol))
                        return false;
                }
                return RingInteractionsOkey(tol);
            }
            return true;
        }

        /// <summary>
        /// Checks that every hole lies in the outer ring and that every pair of holes whose
        /// tol-expanded boxes meet passes InnerRingsOkey.
        /// </summary>
        public Boolean RingInteractionsOkey(Tolerance tol)
        {
            if (_innerRings.Count > 0)
            {
                var tree = GetInnerRingTree();
                // bbox and result are reused across iterations; SetBoundsTo and Clear reset them
                // for each ring.
                MutableBoundingBox<Object> bbox = new(0.0, 0.0, 0.0, 0.0, null);
                List<BoundingBox<Int32>> result = new();
                foreach (var searchResult in tree)
                {
                    var loop = _innerRings[searchResult.BoundedObject];
                    if (!IsInOuterRing(loop, tol))
                        return false;
                    bbox.SetBoundsTo(searchResult);
                    bbox.ExpandByTolerance(tol);
                    result.Clear();
                    tree.OverlappingOrTouching(bbox, result);
                    // The pair set is recreated for each ring, so it removes repeats only within
                    // one ring's neighbours. A pair is therefore checked from both sides, with the
                    // arguments of InnerRingsOkey swapped.
                    var pairsChecked = new Collections.Generic.HashSet<UnorderedPair<Line2D>>(new UnorderedPairEqualityComparer<Line2D>(ReferenceEqualityComparer<Line2D>.Instance));
                    for (Int32 i = 0; i < result.Count; i++)
                    {
                        var loop2 = _innerRings[result[i].BoundedObject];
                        if (!ReferenceEquals(loop, loop2) && pairsChecked.Put(new UnorderedPair<Line2D>(loop, loop2)))
                        {
                            if (!InnerRingsOkey(tol, loop, loop2))
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the inner ring bounding boxes which overlap or touch the supplied box.
        /// </summary>
        /// <param name="box">Bounding box</param>
        /// <returns></returns>
        public List<BoundingBox<Int32>> FindInnerRingBoxes(IBoundingBox box)
        {
            // The BoundedObject of each returned box is an inner ring index usable with
            // GetInnerRing.
            var tree = GetInnerRingTree();
            return tree.OverlappingOrTouching(box);
        }

        /// <summary>
        /// Builds the tree on first use from the current list, tagging ring i's box with i;
        /// AddInnerRing keeps it current, and RemoveInnerRingAt discards it.
        /// </summary>
        private CRTree<BoundingBox<Int32>> GetInnerRingTree()
        {
            if (_tree == null)
            {
                _tree = new();
                for (var i = 0; i < _innerRings.Count; i++)
                {
                    _tree.Insert(_innerRings[i].CalculateBoundingBox<Int32>(i));
                }
            }
            return _tree;
        }

        /// <summary>
        /// Compares rings in stored order within tolerance, so the same holes in a different order
        /// compare unequal here, unlike Equals(Polygon2D).
        /// </summary>
        public Boolean Equals(Polygon2D other, Tolerance tol)
        {
            if (_innerRings.Count != other._innerRings.Count)
                return false;
            if (!_outerRing.Equals(other._outerRing, tol))
                return false;
            for (Int32 i = 0; i < _innerRings.Count; i++)
            {
                if (!_innerRings[i].Equals(other._innerRings[i], tol))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The rounded holes go straight into the list without validation; the new polygon starts
        /// without a tree.
        /// </summary>
        public Polygon2D GetRounded(Tolerance tol)
        {
            Polygon2D res = new(_outerRing.GetRounded(tol));
            foreach (var ring in _innerRings)
                res._innerRings.Add(ring.GetRounded(tol));
            return res;
        }


        /// <exception cref="ArgumentOutOfRangeException"></exception>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        public Polygon2D CalculateHull(Double distance)
        {
            // Only the hull of the outer ring contributes its outer ring, and only the hulls of
            // the holes contribute their inner rings; these are added through the unvalidated
            // AddInnerRing.
            var outerHull = _outerRing.CalculateHull(distance);
            Polygon2D poly = new(outerHull.OuterRing);

            foreach (var ring in _innerRings)
            {
                var ringHull = ring.CalculateHull(distance);
                foreach (var loop in ringHull._innerRings)
                {
                    poly.AddInnerRing(loop);
                }
            }

            return poly;
        }

        /// <exception cref="ArgumentOutOfRangeException"></exception>
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        public Polygon2D CalculateHull(Double distance, out Polygon2D[] hullsOfRingBorders)
        {
            // Slot 0 receives the outer ring's hull and slot i + 1 the hull of inner ring i, so
            // the length is InnerRingCount + 1.
            hullsOfRingBorders = new Polygon2D[_innerRings.Count + 1];
            var outerHull = _outerRing.CalculateHull(distance);
            Polygon2D poly = new(outerHull.OuterRing);
            hullsOfRingBorders[0] = outerHull;
            for (Int32 i = 0; i < _innerRings.Count; i++)
            {
                var ring = _innerRings[i];
                var ringHull = ring.CalculateHull(distance);
                foreach (var loop in ringHull._innerRings)
                {
                    poly.AddInnerRing(loop);
                }
                hullsOfRingBorders[i + 1] = ringHull;
            }
            return poly;
        }

        /// <summary>
        /// Calculates disjoint, eroded areas (resulting in polygons) based on eroding
        /// to the outside by <paramref name="distance"/> ouside and holes inwards
        /// at the same time.
        /// </summary>
        /// <param name="distance">Distance, &gt; 0.0</param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public Polygon2D[] CalculateErodedPolygons(Double distance)
        {
            // Written as a negation so that NaN is rejected along with zero and negative values.
            if (!(distance > 0.0))
                throw new ArgumentOutOfRangeException(nameof(distance));

            // ec gives each added loop a unique key. Example: an outer hull with one inner ring
            // and a polygon with two holes give key 0 in holes and keys 1 and 2 in
            // membersOfOverlay.
            PlanePartition<Int32> planePart = new();
            Int32 ec = 0;
            var outerHull = OuterRing.CalculateHull(distance);
            Collections.Generic.HashSet<Int32> holes = new();
            for (Int32 i = 0; i < outerHull.InnerRingCount; ++i)
            {
                // The outer hull's inner rings are reversed before being added and form the holes
                // key set.
                planePart.AddLoop(ec, outerHull.GetInnerRing(i).GetReversed(), false, false);
                holes.Add(ec);
                ++ec;
            }

            Collections.Generic.HashSet<Int32> membersOfOverlay = new();
            foreach (var ring in _innerRings)
            {
                var hull = ring.CalculateHull(distance);
                // Only the outer ring of each hole's hull is used; these keys form the overlay set
                // passed alongside holes.
                planePart.AddLoop(ec, hull.OuterRing, false, false);
                membersOfOverlay.Add(ec);
                ++ec;
            }

            var areas =
                planePart.CalculateAreasForKeys(new Collections.Generic.HashSet<Int32>[] { holes },
                    new Collections.Generic.HashSet<Int32>[] { membersOfOverlay });
            return areas;
        }

        /// <summary>
        /// Rebuilds the polygon from its own linework: every ring is added under key 0, each traced
        /// face gets a fresh key, and faces whose interior point lies in this polygon are merged
        /// into the result.
        /// </summary>
        public Polygon2D[] CalculateFixedPolygons()
        {
            PlanePartition<Int32> planePart = new();
            // add polygon
            planePart.AddLine(0, OuterRing);
            for (var i = 0; i < _innerRings.Count; i++)
                planePart.AddLine(0, _innerRings[i]);

            Int32 k = 1;
            // The closure increments the captured k, so traced faces receive keys 1, 2, 3 and so
            // on.
            Func<Int32> NextKey = () => { return k++; };
            var polys = planePart.TraceAllPolygons(NextKey);

            // Find polygons within filter
            Collections.Generic.HashSet<Int32> includeKeys = new();
            foreach (var poly in polys)
            {
                var inPoint = poly.Value.FindPointInPolygon();
                if (IsInPolygon(inPoint))
                    includeKeys.Add(poly.Key);
            }

            // Calculate union of polygons within filter
            var areas = planePart.CalculateUnionAreas(includeKeys);
            return areas;
        }

        /// <summary>
        /// Drops faces narrower than tol. Rings are simplified, gaps at near self-contacts are
        /// sealed, and faces are traced; faces that are wide enough and inside the polygon are
        /// kept. Narrow faces are sorted into interior and exterior groups and resolved through
        /// unions.
        /// </summary>
        public Polygon2D[] CalculateWithoutSlivers(Tolerance tol)
        {
            // Create a plane partition
            PlanePartition<Int32> planePart = new();

            // Loop over all loops
            for (var i = -1; i < _innerRings.Count; i++)
            {
                // Pick current line
                var line = (i == -1 ? _outerRing : _innerRings[i]);

                // Remove unneccesary vertexes
                line = PlanePartition<Int32>.SimplifyLine(line, true);

                // Loop over line self-intersections
                foreach (var inter in line.FindInteractionsWithSelf(tol))
                {
                    // Ah, got one
                    // Add line from first segment to second segment, so that
                    // we seal any gap in between
                    var v1 = inter.FirstSegment.CalculateClosestPoint(inter.Location);
                    // v1 is the contact location on the first segment and v2 its nearest point on
                    // the second; a segment joining them closes the gap between the two segments.
                    var v2 = inter.SecondSegment.CalculateClosestPoint(v1);
                    if (!v1.Equals(v2))
                        planePart.AddLine(0, new Line2D(new StraightSegment2D(v1, v2)), false); // do not split, as split can occur only in vertices, hence force it
                }

                // Add line
                planePart.AddLine(0, line, false); // do not split, as split can occur only in vertices, hence force it
            }

            // Now loop over all polygons
            Int32 k = 1;
            Func<Int32> NextKey = () => { return k++; };
            // Keys start at 1 and increase, as in CalculateFixedPolygons.
            var polys = planePart.TraceAllPolygons(NextKey);

            Collections.Generic.HashSet<Int32> keepKeys = new();
            HashMap<Int32, Point2D> interiorPointComponers = new(),
                exteriorPointComponers = new();
            foreach (var poly in polys)
            {
                var intPoint = poly.Value.FindPointInPolygon();
                // isComponer tells whether the face lies inside this polygon, judged by its
                // interior point.
                var isComponer = IsInPolygon(intPoint);
                // A face is wide enough when its interior point is farther than tol from its own
                // boundary.
                var b = !intPoint.Equals(poly.Value.CalculateClosestPoint(intPoint), tol);
                if (!b)
                {
                    // Otherwise, eroding by half the tolerance decides: a face narrower than about
                    // tol disappears and leaves an empty result.
                    var polys2 = poly.Value.CalculateErodedPolygons(tol.Value * 0.5);
                    b = polys2.Length != 0;
                }
                if (b)
                {
                    // is ok, keep it
                    if (isComponer)
                        keepKeys.Add(poly.Key);
                }
                else
                {
                    // is too narrow, is sliver
                    if (isComponer)
                        interiorPointComponers.Add(poly.Key, intPoint);
                    else
                        exteriorPointComponers.Add(poly.Key, intPoint);
                }
            }

            // If any interior components are as well too narrow, try to join
            // 2 or more of them to decide if this composition
            // is too narrow and should therefore be removed
            if (interiorPointComponers.Count > 1)
            {
                // Try to construct union areas from interior component keys and see
                // if the unions remain too narrow to keep then
                foreach (var area in planePart.CalculateUnionAreas(interiorPointComponers.Keys))
                {
                    // Interior narrow faces are merged into unions. If a union survives erosion,
                    // the exterior narrow faces lying inside it are kept, while the interior faces
                    // themselves are not added to keepKeys here.
                    var erodedAreas = area.CalculateErodedPolygons(tol.Value * 0.5);
                    if (erodedAreas.Length > 0)
                    {
                        // is ok, keep any exterior components inside
                        foreach (var pair in exteriorPointComponers)
                        {
                            if (area.IsInPolygon(pair.Value))
                                keepKeys.Add(pair.Key);
                        }
                    }
                }
            }
            // Exterior narrow faces are merged into unions. Those lying in a union that is still
            // too narrow are kept; a single exterior narrow face is kept without a union test.
            if (exteriorPointComponers.Count > 1)
            {
                // Try to construct union areas from exterior component keys and see
                // if the unions remain too narrow to keep then
                foreach (var area in planePart.CalculateUnionAreas(exteriorPointComponers.Keys))
                {
                    var erodedAreas = area.CalculateErodedPolygons(tol.Value * 0.5);
                    if (erodedAreas.Length == 0)
                    {
                        // narrow situation also for composed areas, keep any exterior components inside
                        foreach (var pair in exteriorPointComponers)
                        {
                            if (area.IsInPolygon(pair.Value))
                                keepKeys.Add(pair.Key);
                        }
                    }
                }
            }
            else if (exteriorPointComponers.Count == 1)
            {
                // keep it, as we have a unique one already and have not yet checked that, so keep!
                foreach (var pair in exteriorPointComponers)
                    keepKeys.Add(pair.Key);
            }

            // Now create unions from those keys
            var areas = planePart.CalculateUnionAreas(keepKeys);

            // The result is the union of all faces whose keys were kept.
            return areas;
        }

        /// <summary>
        /// Returns null when the outer ring simplifies away or collapses to two mutually reversed
        /// segments enclosing no area. Holes that degenerate the same way are dropped, and the
        /// result uses the unvalidated internal constructor.
        /// </summary>
        public Polygon2D? GetSimplified(Tolerance tol)
        {
            var l = _outerRing.GetSimplified(tol);
            if (l is null
                || (l.Count == 2 && l[0].ReverseEquals(l[1])))
            {
                return null;
            }
            List<Line2D> innerRings = new();
            for (var i = 0; i < _innerRings.Count; i++)
            {
                var l2 = _innerRings[i].GetSimplified(tol);
                if (l2 is not null && (l2.Count != 2 || !l2[0].ReverseEquals(l2[1])))
                    innerRings.Add(l2);
            }
            return new(l, innerRings);
        }

        #endregion

        #region Distances

        [DelegationMethod]
        public Double SquaredDistanceTo(Point2D p) => SquaredDistanceTo(p, out _);

        /// <summary>
        /// Zero when p is in the polygon. Inside a hole the nearest boundary is that hole's ring;
        /// outside the outer ring it is the outer ring. point receives the nearest point.
        /// </summary>
        public Double SquaredDistanceTo(Point2D p, out Point2D point)
        {
            if (IsInPolygon(p, out Int32? innerRingIndex))
            {
                point = p;
                return 0.0; // inside
            }

            // now find distance to boundary
            if (innerRingIndex is not null)
            {
                point = _innerRings[innerRingIndex.Value].CalculateClosestPoint(p);
                return p.SquaredDistanceTo(point);
            }

            point = _outerRing.CalculateClosestPoint(p);
            return p.SquaredDistanceTo(point);
        }

        [DelegationMethod]
        public Double SquaredDistanceTo(Line2D line) => SquaredDistanceTo(line, out _, out _);

        /// <summary>
        /// A null or empty line yields NaN and undefined points. Otherwise only the line's start
        /// decides which case applies: zero if it is inside, else the distance to the hole that
        /// holds it or to the outer ring.
        /// </summary>
        public Double SquaredDistanceTo(Line2D line, out Point2D point, out Point2D otherPoint)
        {
            if (line is null || line.Count == 0)
            {
                point = Point2D.Undefined;
                otherPoint = Point2D.Undefined;
                return Double.NaN;
            }
            // The start alone settles the inside case, so the line is not tested for crossing the
            // boundary.
            if (IsInPolygon(line.Start, out Int32? innerRingIndex))
            {
                point = line.Start;
                otherPoint = line.Start;
                return 0.0; // inside
            }

            // now find distance to boundary
            if (innerRingIndex is not null)
                return _innerRings[innerRingIndex.Value].SquaredDistanceTo(line, out point, out otherPoint);
            return _outerRing.SquaredDistanceTo(line, out point, out otherPoint);
        }

        [DelegationMethod]
        public Double SquaredDistanceTo(Polygon2D other) => SquaredDistanceTo(other, out _, out _);

        /// <summary>
        /// First tests whether other's outer start lies in this polygon, then the reverse, and
        /// finally measures outer ring to outer ring. point always lies on this polygon and
        /// otherPoint on other.
        /// </summary>
        public Double SquaredDistanceTo(Polygon2D other, out Point2D point, out Point2D otherPoint)
        {
            if (other is null)
            {
                point = Point2D.Undefined;
                otherPoint = Point2D.Undefined;
                return Double.NaN;
            }
            if (IsInPolygon(other.OuterRing.Start, out Int32? innerRingIndex))
            {
                point = other.OuterRing.Start;
                otherPoint = other.OuterRing.Start;
                return 0.0; // inside
            }

            // Now find distance to boundary, first check local innerring
            if (innerRingIndex is not null)
            {
                return _innerRings[innerRingIndex.Value].SquaredDistanceTo(other.OuterRing, out point, out otherPoint);
            }
            // Check vice versa first other innerring then check outer
            if (other.IsInPolygon(_outerRing.Start, out innerRingIndex))
            {
                point = _outerRing.Start;
                otherPoint = _outerRing.Start;
                return 0.0; // inside
            }
            if (innerRingIndex is not null)
            {
                // The out arguments are swapped because the receiver here is other's hole, so its
                // point goes to otherPoint.
                return other._innerRings[innerRingIndex.Value].SquaredDistanceTo(_outerRing, out otherPoint, out point);
            }
            return _outerRing.SquaredDistanceTo(other._outerRing, out point, out otherPoint);
        }
        #endregion

        #region IBoundingBoxable Members

        /// <summary>
        /// The box comes from the outer ring only and its coordinates are captured when the box is
        /// created.
        /// </summary>
        public BoundingBox<Polygon2D> CalculateBoundingBox() => new BoundingBox(this);
        IBoundingBox IBoundingBoxable.CalculateBoundingBox() => CalculateBoundingBox();

        #endregion

        #region Operator overloads

        public override Boolean Equals(Object? obj) => (obj is Polygon2D pol) && Equals(pol);

        /// <summary>
        /// Ignores hole order by comparing the holes as multisets. Example: holes [A, A, B] against
        /// [A, B, A] count A=2, B=1 and then consume them to empty, giving true; against [A, B, B]
        /// the second B is missing, giving false.
        /// </summary>
        public Boolean Equals(Polygon2D? poly)
        {
            if (ReferenceEquals(this, poly))
                return true;
            if (poly is null)
                return false;

            Int32 c = _innerRings.Count;
            if (poly._innerRings.Count != c)
                return false;

            // The order of the inner rings is not guaranteed to be the same,
            // so we need to do a comparison that deals with various initial
            // comparison orders.
            if (!_outerRing.Equals(poly._outerRing))
                return false;

            var counter = new HashMap<Line2D, Int32>(c, DefaultEqualityComparer<Line2D>.Instance);
            for (var i = 0; i < c; ++i)
            {
                Line2D l = _innerRings[i];
                // Put returns false when the key already exists, and the count is then incremented
                // instead.
                if (!counter.Put(l, 1))
                    counter[l]++;
            }
            for (var i = 0; i < c; ++i)
            {
                Line2D l = poly._innerRings[i];
                if (!counter.GetAndRemove(l, out var n))
                    return false;
                --n;
                // A count that reaches zero is left removed, so a later duplicate of that ring in
                // the other polygon fails the lookup.
                if (n > 0)
                    counter.Put(l, n);
            }

            return true;
        }

        public override Int32 GetHashCode()
        {
            // XOR makes the hash independent of hole order, matching Equals; identical hole hashes
            // cancel in pairs, and ~count mixes in the hole count.
            Int32 hash = _outerRing.GetHashCode();
            Int32 e = _innerRings.Count;
            hash ^= ~e;
            for (var i = 0; i < e; i++)
                hash ^= _innerRings[i].GetHashCode();
            return hash;
        }

        /// <summary>
        /// Orders by hole count, then outer ring, then holes compared pairwise after sorting both
        /// sets, so hole order does not matter; any polygon sorts after null.
        /// </summary>
        public Int32 CompareTo(Polygon2D? other)
        {
            if (ReferenceEquals(this, other))
                return 0;
            if (other is null)
                return 1;

            Int32 myCount = _innerRings.Count;
            // First compare number of rings
            Int32 sc = myCount.CompareTo(other._innerRings.Count);
            if (sc == 0)
            {
                sc = _outerRing.CompareTo(other._outerRing);
                if (sc == 0)
                {
                    // Next compare the inner rings; their order is
                    // not guaranteed to be the same, so we sort them
                    // and then compare.
                    Line2D[] mine = _innerRings.ToArray();
                    Array.Sort(mine, ComparableComparer<Line2D>.Instance);
                    Line2D[] theirs = other._innerRings.ToArray();
                    Array.Sort(theirs, ComparableComparer<Line2D>.Instance);
                    for (var i = 0; i < myCount; ++i)
                    {
                        sc = mine[i].CompareTo(theirs[i]);
                        if (sc != 0)
                            break;
                    }
                }
            }

            return sc;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The key names must match the deserializing constructor; only the existence of the tree
        /// is recorded, not its contents.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info is null)
                throw new ArgumentNullException(nameof(info));

            info.AddValue("_outerRing", _outerRing, typeof(Line2D));
            info.AddValue("_innerRings", _innerRings, typeof(List<Line2D>));
            info.AddValue("flag: has tree", _tree is not null, typeof(Boolean));
        }

        #endregion

        /// <summary>
        /// Box over the outer ring that also carries the polygon as its bounded object; coordinates
        /// are copied once when it is built.
        /// </summary>
        private sealed class BoundingBox : Autodesk.Map.IM.PlaneGeometry.BoundingBox<Polygon2D>
        {
            private readonly Polygon2D _polygon;
            private readonly Double _minX;
            private readonly Double _minY;
            private readonly Double _maxX;
            private readonly Double _maxY;

            public BoundingBox(Polygon2D polygon)
            {
                _polygon = polygon;
                var baseBox = polygon._outerRing.CalculateBoundingBox();
                _minX = baseBox.MinX;
                _minY = baseBox.MinY;
                _maxX = baseBox.MaxX;
                _maxY = baseBox.MaxY;
            }

            public override Double MinX => _minX;
            public override Double MinY => _minY;
            public override Double MaxX => _maxX;
            public override Double MaxY => _maxY;
            public override Point2D BottomLeft => new(_minX, _minY);
            public override Point2D Center => new((_minX + _maxX) * 0.5, (_minY + _maxY) * 0.5);
            public override Point2D TopRight => new(_maxX, _maxY);
            public override Double Width => _maxX - _minX;
            public override Double Height => _maxY - _minY;

            public override Polygon2D BoundedObject => _polygon;
        }
    }
}
