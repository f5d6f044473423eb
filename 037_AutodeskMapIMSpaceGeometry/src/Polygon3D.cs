using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry.Properties;
using JetBrains.Annotations;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Represents a Simple Features Specification polygon. A polygon as well as its outer and inner
    /// rings are all counted counter clockwise.
    /// </summary>
    [Serializable]
    public sealed class Polygon3D: IBoundingBoxable, IComparable<Polygon3D>, IEquatable<Polygon3D>, System.Runtime.Serialization.ISerializable
    {
        //**// Attributes
        private readonly Line3D outerRing;
        /// <summary>
        /// Order matters: a ring's position here is the integer stored as BoundedObject in the tree
        /// boxes, and the ringIndex reported by CalculateClosestPoint.
        /// </summary>
        private readonly List<Line3D> innerRings;
        /// <summary>
        /// Bounding boxes of the inner rings, tagged with their list index. It is built on demand,
        /// and set to null whenever the indices could have shifted.
        /// </summary>
        private CRTree<BoundingBox3D<int>> tree;

        private Plane plane;

        //**// Life cycle
        /// <summary>
        /// Constructor with no inner rings.
        /// The plane is calculated to best fit the line.
        /// </summary>
        /// <param name="outerRing">The outer 3D ring of the polygon.</param>
        /// <exception cref="InvalidPolygon3DGeometryException">If this polygon is invalid.</exception>
        public Polygon3D(Line3D outerRing)
        {
            if (!outerRing.IsLoop)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);

            this.outerRing = outerRing;
            innerRings = new List<Line3D>();
        }

        /// <summary>
        /// A null innerRings is treated as no inner rings. Each ring is only checked for closure,
        /// and is added in the given order.
        /// </summary>
        public Polygon3D(Line3D outerRing, IEnumerable<Line3D> innerRings)
            : this(outerRing)
        {
            if (innerRings == null) return;

            foreach (Line3D loop in innerRings)
            {
                if (!loop.IsLoop)
                    throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);

                this.innerRings.Add(loop);
            }
        }

        /// <summary>
        /// The Plane getter is used here, so the fitted plane is cached and already oriented so
        /// that the outer ring runs counter-clockwise.
        /// </summary>
        public Polygon3D(Tolerance tol, Line3D outerRing)
        {
            if (!outerRing.IsLoop)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);
            this.outerRing = outerRing;

            Plane plane = Plane;
            if (!outerRing.IsInTolerance(plane, tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.RingNotInToleranceOfPlane);
            Line2D projected = outerRing.GetProjected2D(plane);
            if (projected.IntersectsOrTouchesSelf(tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.RingIntersectsOrTouchesSelf);

            innerRings = new List<Line3D>();
        }

        /// <summary>
        /// Constructor with inner rings.
        /// The polygon and its rings are ensured to counted counter-clockwise.
        /// The polygon should have a best fit plane, that is, all point in the outer ring are in tolerance of a published 
        /// plane , which is calculated to best fit the outer ring points.
        /// The inner rings should each be in tolerance of the plane of the outer ring,
        /// each not intersect nor touch itself, not intersect nor touch the outer ring and
        /// not overlap nor touch other inner rings
        /// </summary>
        /// <param name="tol">The tolerance used in the calculations.</param>
        /// <param name="outerRing">The outer 3D ring of the polygon (counted counter clockwise).</param>
        /// <param name="innerRings">The inner rings of the polygon (counted counter clockwise).</param>
        public Polygon3D(Tolerance tol, Line3D outerRing, IEnumerable<Line3D> innerRings)
        {
            if (!outerRing.IsLoop)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);

            // A clockwise outer ring is kept as given, and the plane is reversed instead. The ring
            // then has positive area in this polygon's plane, and the ring itself is never
            // changed.
            plane = Plane.LeastSquaresFit(outerRing.Points);
            if (!outerRing.IsInTolerance(plane, tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.RingNotInToleranceOfPlane);

            double area = outerRing.CalculateLoopArea(plane);
            if (area < 0) // if the line is clockwise, we reverse its orientation.
            {
                plane = plane.GetReversed();
            }

            // The projection is taken after any reversal, so it is counter-clockwise. It is reused
            // for every inner ring, so the outer ring is projected only once.
            Line2D projected2D = outerRing.GetProjected2D(plane);
            if (projected2D.IntersectsOrTouchesSelf(tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.RingIntersectsOrTouchesSelf);

            this.outerRing = outerRing;
            this.innerRings = new List<Line3D>();

            // The rings are validated one by one against the rings already added. The first
            // invalid ring throws, and the whole construction fails.
            if (innerRings != null)
            {
                foreach (Line3D loop in innerRings)
                {
                    AddInnerRing(tol, loop, projected2D);
                }
            }
        }

        /// <summary>
        /// No validation, and the list is stored by reference, so later changes to it by the caller
        /// show up in this polygon.
        /// </summary>
        internal Polygon3D(Line3D outerRing, List<Line3D> innerRings)
        {
            this.outerRing = outerRing;
            this.innerRings = innerRings;
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Streaming context.</param>
        /// <exception cref="System.ArgumentNullException">If <see paramref="info"/> is null.</exception>
        private Polygon3D(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            outerRing = (Line3D)info.GetValue("_outerRing", typeof(Line3D));
            // The tree itself is never serialized, only whether one existed. When it did, it is
            // rebuilt here from the restored rings.
            innerRings = (List<Line3D>)info.GetValue("_innerRings", typeof(List<Line3D>));

            bool hasInnerRingTree = (bool)info.GetValue("flag: has tree", typeof(bool));
            if (hasInnerRingTree)
                GetInnerRingTree();
        }

        //**// Properties

        /// <summary>
        /// Gets the plane this polygon is located in.
        /// </summary>
        /// The plane is the one that best fits the outer ring points
        /// <value>The plane this polygon is located in.</value>
        public Plane Plane
        {
            get
            {
                Plane value = plane;
                // Concurrent callers may each fit a plane. Any of them is kept, since all are
                // computed from the same points.
                if (value == null) // thread safe evaluation, race condition...dont care with which determined plane it ends to be.
                {
                    value = Plane.LeastSquaresFit(outerRing.Points);
                    // When no plane can be fitted, a horizontal plane through the ring start is
                    // used, and it is not reoriented.
                    if (value == null)
                    {
                        value = new Plane(outerRing.Start, new Vector3D(0, 0, 1));
                    }
                    else
                    {
                        // Reversing the plane when the area is negative gives the outer ring a
                        // positive area. For example, a ring with area -12 in the fitted plane has
                        // area 12 in the reversed one.
                        double area = outerRing.CalculateLoopArea(value);
                        if (area < 0) // if the line is clockwise, we reverse its orientation.
                        {
                            value = value.GetReversed();
                        }
                    }

                    plane = value;
                }

                return value;
            }
        }

        /// <summary>
        /// Property to get the outer ring of this polygon.
        /// </summary>
        /// <value>The outer ring of this polygon.</value>
        public Line3D OuterRing
        {
            get { return outerRing; }
        }

        /// <summary>
        /// Property to get the count of inner rings of this polygon.
        /// </summary>
        /// <value>The count of inner rings of this polygon.</value>
        public int InnerRingCount
        {
            get { return innerRings.Count; }
        }

        //**// Methods

        public Line3D GetInnerRing(int index)
        {
            return innerRings[index];
        }

        /// <summary>
        /// Adds an inner ring to this polygons list of inner rings.
        /// The ring is not changed.
        /// </summary>
        /// <param name="ring">A closed 3D line (a ring) counted counter-clockwise and in
        /// tolerance of this polygons plane.
        /// The inner ring should not intersect nor touch itself, it should not intersect nor touch
        /// the outer ring, and it should not intersect nor touch other inner rings.</param>
        public void AddInnerRing(Line3D loop)
        {
            if (!loop.IsLoop)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);

            innerRings.Add(loop);

            // The new ring is last in the list, so its box carries index Count - 1, which keeps an
            // existing tree in step without a rebuild.
            if (tree != null)
                tree.Insert(loop.CalculateBoundingBox(innerRings.Count - 1));
        }

        /// <summary>
        /// Adds an inner ring to this polygons list of inner rings.
        /// The ring is not changed.
        /// </summary>
        /// <param name="tol">The tolerance to be used for the inner ring.</param>
        /// <param name="ring">A closed 3D line (a ring) counted counter-clockwise and in
        /// tolerance of this polygons plane.
        /// The inner ring should not intersect nor touch itself, it should not intersect nor touch
        /// the outer ring, and it should not intersect nor touch other inner rings.</param>
        [DelegationMethod]
        public void AddInnerRing(Tolerance tol, Line3D loop)
        {
            AddInnerRing(tol, loop, null);
        }

        private void AddInnerRing(Tolerance tol, Line3D loop, Line2D outerRing2d)
        {
            if (!loop.IsLoop)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.LineIsNotClosed);

            // Inner rings must be clockwise in the plane, that is, with negative area; zero area
            // is rejected as well.
            Plane plane = Plane;
            if (loop.CalculateLoopArea(plane) >= 0)
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.InnerRingCounterClickwise);

            Line2D loop2d = loop.GetProjected2D(plane);
            if (loop2d.IntersectsOrTouchesSelf(tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.RingIntersectsOrTouchesSelf);

            // The constructor passes in the outer projection it has already computed. Public
            // callers pass null, and the projection is computed here.
            outerRing2d = outerRing2d ?? outerRing.GetProjected2D(plane);
            Polygon2D outer = new Polygon2D(outerRing2d);
            if (!outer.IsInOuterRing(loop2d, tol))
                throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.InnerRingNotInsideOuterRing);

            // Each new ring is tested against every existing ring, so adding n rings costs on the
            // order of n² pair checks.
            foreach (Line3D innerRing in innerRings)
            {
                Line2D innerLoop2d = innerRing.GetProjected2D(plane);

                if (!InnerRingsOkey(tol, loop2d, innerLoop2d))
                    throw new InvalidPolygon3DGeometryException(global::Autodesk.Map.IM.SpaceGeometry.Properties.Resources.InnerRingsOverlapOrTouch);
            }

            innerRings.Add(loop);

            if (tree != null)
                tree.Insert(loop.CalculateBoundingBox(innerRings.Count - 1));
        }

        /// <summary>
        /// Returns true when the two projected rings neither overlap nor cross. A single touching
        /// point at a vertex of loop is accepted, provided the neighbouring vertices stay outside
        /// innerRing.
        /// </summary>
        private static bool InnerRingsOkey(Tolerance tol, Line2D loop, Line2D innerRing)
        {
            // Two points of each ring are tested, the start and the end of its first segment. A
            // start that merely sits on the other ring then does not decide containment alone.
            if ((innerRing.IsInLoop(loop.Start) && innerRing.IsInLoop(loop[0].End)) ||
                (loop.IsInLoop(innerRing.Start) && loop.IsInLoop(innerRing[0].End)))
                return false;

            List<LineSegmentInteraction> interactions = loop.FindInteractions(innerRing, tol);
            if (interactions.Count > 0)
            {
                if (interactions.Count > 1)
                    return false;

                LineSegmentInteraction interaction = interactions[0];
                // Only a single interaction of type Null is accepted; any other type, or more than
                // one interaction, rejects the pair.
                if (interaction.Type != Interaction.Touch)
                    return false;

                int index = 0;
                LineSegment2D ls = loop[0];
                // This finds the segment of loop taking part in the interaction, by reference, so
                // index is its position within loop.
                while ((!ReferenceEquals(interaction.FirstSegment, ls)) && (!ReferenceEquals(interaction.SecondSegment, ls)))
                    ls = loop[++index];

                // The touch must lie on an end of the segment. The adjacent vertices on either
                // side of the touching vertex must then lie outside innerRing, or the rings
                // overlap there.
                if (ls.Start.Equals(interaction.Location))
                {
                    if (innerRing.IsInLoop(ls.End)) return false;

                    // The previous segment wraps round to the last one when index is 0, so the
                    // check holds at the ring seam too.
                    Point2D p = (index == 0 ? loop[loop.Count - 1].Start : loop[index - 1].Start);
                    if (!p.Equals(ls.End) && innerRing.IsInLoop(p)) return false;
                }
                else if (ls.End.Equals(interaction.Location))
                {
                    if (innerRing.IsInLoop(ls.Start)) return false;

                    Point2D p = (index == loop.Count - 1 ? loop[0].End : loop[index + 1].End);
                    if (!p.Equals(ls.Start) && innerRing.IsInLoop(p)) return false;
                }
                else
                {
                    // A touch in the interior of a segment is rejected.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the inner ring at a given position from this polygons list of inner rings.
        /// </summary>
        /// <param name="index">The position of the ring to be removed.</param>
        public void RemoveInnerRingAt(int index)
        {
            innerRings.RemoveAt(index);

            // Removal shifts the indices of the later rings, which would make the stored box
            // indices wrong. The tree is rebuilt on next use.
            tree = null; // invalidates the tree.
        }

        /// <summary>
        /// Determines if this polygon is in a given tolerance of a given plane.
        /// </summary>
        /// <param name="plane">A plane.</param>
        /// <param name="tol">A tolerance.</param>
        /// <returns>
        /// True, if this polygon is in tolerance of the plane; False, otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <see paramref="plane"/> is null.</exception>
        public bool IsInTolerance([NotNull] Plane plane, Tolerance tol)
        {
            if (plane == null)
                throw new ArgumentNullException(nameof(plane));

            if (!outerRing.IsInTolerance(plane, tol))
                return false;

            foreach (Line3D innerRing in innerRings)
            {
                if (!innerRing.IsInTolerance(plane, tol))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Projects this polygon to a 3D plane.
        /// </summary>
        /// <param name="plane">The 3D plane to which to project.</param>
        /// <returns>
        /// A new projected polygon, or <see langword="null"/> if this polygon cannot be projected
        /// or is projected to nothing on the given plane.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <see paramref="plane"/> is null.</exception>
        [CanBeNull]
        public Polygon3D GetProjected([NotNull] Plane plane)
        {
            if (plane == null)
                throw new ArgumentNullException(nameof(plane));

            Line3D projOuterRing = outerRing.GetProjected(plane);
            // Returns null when the outer ring projects to nothing. Inner rings that project to
            // nothing are dropped, and the rest are kept without validation.
            if (projOuterRing.Count == 0) return null;
            if (innerRings.Count == 0) return new Polygon3D(projOuterRing);

            List<Line3D> projInnerRings = new List<Line3D>();
            for (int i = 0; i < innerRings.Count; ++i)
            {
                Line3D projInnerRing = innerRings[i].GetProjected(plane);
                if (projInnerRing.Count != 0)
                    projInnerRings.Add(projInnerRing);
            }

            return new Polygon3D(projOuterRing, projInnerRings.ToArray());
        }

        // Only to be used when we know that the projection has been successful!
        public Polygon2D GetProjected2D([NotNull] Plane plane)
        {
            if (plane == null)
                throw new ArgumentNullException(nameof(plane));

            Line2D projOuterRing = outerRing.GetProjected2D(plane);
            // Returns null when the outer ring projects to nothing. Callers that use the result
            // directly rely on the projection not being empty.
            if (projOuterRing.Count == 0) return null;
            if (innerRings.Count == 0) return new Polygon2D(projOuterRing);

            List<Line2D> projInnerRings = new List<Line2D>();
            for (int i = 0; i < innerRings.Count; ++i)
            {
                Line2D projInnerRing = innerRings[i].GetProjected2D(plane);
                if (projInnerRing.Count != 0)
                    projInnerRings.Add(projInnerRing);
            }

            return new Polygon2D(projOuterRing, projInnerRings);
        }

        /// <summary>
        /// Calculates the area of this polygon.
        /// </summary>
        /// <returns>The area of this polygon.</returns>
        public double CalculateArea()
        {
            Plane plane = this.Plane;

            // Inner rings have negative area in the plane, so summing subtracts the holes. For
            // example, an outer area of 100 with a hole of -25 gives 75.
            double area = outerRing.CalculateLoopArea(plane);
            for (int i = 0; i < innerRings.Count; ++i)
            {
                area += innerRings[i].CalculateLoopArea(plane);
            }

            return area;
        }

        public double CalculateAreaAndCenterofGravity(out Point3D centerOfGravity)
        {
            Plane p = this.Plane;
            double area = outerRing.CalculateLoopAreaAndCenterOfGravity(p, out centerOfGravity);

            if (innerRings.Count > 0)
            {
                // The centroid is combined as an area-weighted mean. Negative hole areas remove
                // the holes' moments. For example, outer 100 at x = 0 and hole -20 at x = 5 gives
                // (0 - 100) / 80 = -1.25.
                double cogX = centerOfGravity.X * area;
                double cogY = centerOfGravity.Y * area;
                double cogZ = centerOfGravity.Z * area;

                for (int i = 0; i < innerRings.Count; ++i)
                {
                    Line3D innerRing = innerRings[i];

                    Point3D ringCoG;
                    double ringArea = innerRing.CalculateLoopAreaAndCenterOfGravity(p, out ringCoG);

                    cogX += ringCoG.X * ringArea;
                    cogY += ringCoG.Y * ringArea;
                    cogZ += ringCoG.Z * ringArea;

                    area += ringArea;
                }

                // The division is by the net area. A polygon whose holes cancel its outer area
                // gives an infinite or NaN centre.
                double iArea = 1.0 / area;
                centerOfGravity.X = cogX * iArea;
                centerOfGravity.Y = cogY * iArea;
                centerOfGravity.Z = cogZ * iArea;
            }

            return area;
        }

        /// <summary>
        /// Finds the point that minimizes the distance to a given point.
        /// </summary>
        /// <param name="p">A point.</param>
        /// <returns>
        /// The point that minimizes the distance to <see paramref="P"/>.
        /// </returns>
        public Point3D CalculateClosestPoint(Point3D p)
        {
            int dummy1, dummy2;
            return CalculateClosestPoint(p, out dummy1, out dummy2);
        }

        /// <summary>
        /// Determines whether a point lies in this polygon: in its plane (within the tolerance) and inside its outer ring
        /// and outside its inner rings, or on its boundary.
        /// </summary>
        public bool IsInPolygon(Point3D p, Tolerance tol)
        {
            Plane plane = Plane;
            if (!plane.IsInTolerance(p, tol))
                return false;
            if (IsPointInBoundaryTolerance(p, tol))
                return true;
            Polygon2D projected = GetProjected2D(plane);
            return projected != null && projected.IsInPolygon(plane.Transformation.Point(p));
        }

        /// <summary>
        /// Finds the point that minimizes the distance to a given point.
        /// </summary>
        /// <param name="p">A point.</param>
        /// <param name="ringIndex">[out] The position of the ring from which the point to
        /// to be found, with outer ring at position -1 (-1) and the rest at the order in which
        /// each inner ring appeared. I.e., 0 is the position of the its first inner ring,
        /// 1 is the poisition of the second, and so on.</param>
        /// <param name="segmentIndex">[out] the index of the line segment of the ring at 
        /// position <see paramref="ringnIndex"/> such that this index and the index after
        /// it on the line are the ones of the points on the line returned by this method as the
        /// closest point.</param>
        /// <returns>
        /// The point that minimizes the distance to <see paramref="P"/>.
        /// </returns>
        public Point3D CalculateClosestPoint(Point3D p, out int ringIndex, out int segmentIndex)
        {
            ringIndex = -1;

            // The outer ring gives the first candidate and its distance. ringIndex -1 marks the
            // outer ring.
            Point3D closestP = outerRing.CalculateClosestPoint(p, out segmentIndex);
            double sqrDist = p.SquaredDistanceTo(closestP);
            if (innerRings.Count > 0)
            {
                MutableBoundingBox3D<object> box = new MutableBoundingBox3D<object>(p, p, null);
                // Only inner rings whose boxes reach within the current best distance of p can
                // hold a closer point, so the search box is p expanded by that distance.
                box.ExpandByScalar(Math.Sqrt(sqrDist));
                List<BoundingBox3D<int>> innerRingBoxes = GetInnerRingTree().OverlappingOrTouching(box);

                foreach (BoundingBox3D<int> innerRingBox in innerRingBoxes)
                {
                    int i;
                    Point3D cp = innerRings[innerRingBox.BoundedObject].CalculateClosestPoint(p, out i);
                    double sd = p.SquaredDistanceTo(cp);
                    // A strict comparison keeps the earlier candidate on ties, so the outer ring
                    // wins an equal distance.
                    if (sd < sqrDist)
                    {
                        closestP = cp;
                        ringIndex = innerRingBox.BoundedObject;
                        segmentIndex = i;
                        sqrDist = sd;
                    }
                }
            }

            return closestP;
        }

        [DelegationMethod]
        public bool IsPointInBoundaryTolerance(Point3D p, Tolerance tol)
        {
            return IsPointInBoundaryTolerance(p, tol, false);
        }

        public bool IsPointInBoundaryTolerance(Point3D p, Tolerance tol, bool ensureRingsHaveTree)
        {
            // ensureRingsHaveTree builds each ring's own spatial index before testing. Only rings
            // whose boxes meet the tolerance box around p are touched.
            if (ensureRingsHaveTree)
                outerRing.EnsureHasTree();

            if (outerRing.IsPointInTolerance(p, tol))
                return true;

            if (innerRings.Count > 0)
            {
                MutableBoundingBox3D<object> box = new MutableBoundingBox3D<object>(p, p, null);
                box.ExpandByTolerance(tol);
                List<BoundingBox3D<int>> innerRingBoxes = GetInnerRingTree().OverlappingOrTouching(box);

                for (int i = 0; i < innerRingBoxes.Count; ++i)
                {
                    Line3D innerRing = innerRings[innerRingBoxes[i].BoundedObject];
                    if (ensureRingsHaveTree)
                        innerRing.EnsureHasTree();

                    if (innerRing.IsPointInTolerance(p, tol))
                        return true;
                }
            }

            return false;
        }
 
        /// <summary>
        /// Determines if this polygon is valid.
        /// </summary>
        /// <param name="tol">The tolerance to be used in the calculations.</param>
        /// <returns>
        /// True, if the polygon is valid within the given tolerance; False, otherwise.
        /// </returns>
        public bool CheckValidity(Tolerance tol)
        {
            Plane plane = this.Plane;
            // The polygon must first be planar within tol for its own plane. After that, the 2D
            // validity rules decide.
            if (!IsInTolerance(plane, tol))
                return false;

            Polygon2D projected = GetProjected2D(plane);
            return (projected.CheckValidity(tol));
        }

        //**// Helper methods

        public List<BoundingBox3D<int>> FindInnerRingBoxes(IBoundingBox box)
        {
            CRTree<BoundingBox3D<int>> t = GetInnerRingTree();
            return t.OverlappingOrTouching(box);
        }

        private CRTree<BoundingBox3D<int>> GetInnerRingTree()
        {
            if (tree == null)
            {
                tree = new CRTree<BoundingBox3D<int>>();

                for (int i = 0; i < innerRings.Count; ++i)
                    tree.Insert(innerRings[i].CalculateBoundingBox(i));
            }

            return tree;
        }

        /// <summary>
        /// Checks if this polygon is equal to a specified polygon
        /// within a specified tolerance.
        /// </summary>
        /// <param name="other">A polygon object.</param>
        /// <param name="tol">A tolerance object.</param>
        /// <returns>True, if this polygon is equal to the specified
        /// polygon; False, otherwise.</returns>
        public bool Equals(Polygon3D other, Tolerance tol)
        {
            if (innerRings.Count != other.innerRings.Count)
                return false;
            if (!outerRing.Equals(other.outerRing, tol))
                return false;

            for (int i = 0; i < innerRings.Count; ++i)
            {
                if (!innerRings[i].Equals(other.innerRings[i], tol))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a rounded version of this polygon.
        /// </summary>
        /// <param name="tol">The tolerance to use for the rounding.</param>
        /// <returns>A rounded version of this polygon.</returns>
        public Polygon3D GetRounded(Tolerance tol)
        {
            // The rounded rings are added directly, without validation, because rounding may make
            // rings touch that were valid before.
            Polygon3D rounded = new Polygon3D(outerRing.GetRounded(tol));
            foreach (Line3D innerRing in innerRings)
                rounded.innerRings.Add(innerRing.GetRounded(tol));

            return rounded;
        }

        /// <summary>
        /// Gets a simplified version of this polygon.
        /// </summary>
        /// <param name="tol">The tolerance that the simplified polygon must be in,
        /// within the original polygon.</param>
        /// <returns>A simplified version of this polygon or null if this polygon has
        /// been simplified to nothing.</returns>
        public Polygon3D GetSimplified(Tolerance tol)
        {
            Line3D simplifiedOuter = outerRing.GetSimplified(tol);
            // A result of two segments where one is the reverse of the other has collapsed to a
            // line out and back, with no area, so it is treated as nothing.
            if (simplifiedOuter == null || (simplifiedOuter.Count == 2 && simplifiedOuter[0].ReverseEquals(simplifiedOuter[1])))
                return null;

            List<Line3D> simplifiedInner = new List<Line3D>();
            for (int i = 0; i < innerRings.Count; ++i)
            {
                Line3D si = innerRings[i].GetSimplified(tol);
                if (si != null)
                    if (si.Count != 2 || !si[0].ReverseEquals(si[1]))
                        simplifiedInner.Add(si);
            }

            // The simplified rings are not validated again, and may not satisfy the ring rules.
            return new Polygon3D(simplifiedOuter, simplifiedInner);
        }

        //**// Bounding box related members

        public BoundingBox3D<Polygon3D> CalculateBoundingBox()
        {
            return new BoundingBox(this);
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        /// <summary>
        /// Only the outer ring is measured, since every inner ring lies within it. The extents are
        /// fixed at construction, so the box does not follow later changes.
        /// </summary>
        private sealed class BoundingBox: BoundingBox3D<Polygon3D>
        {
            private readonly Polygon3D polygon;

            private readonly double minX, minY, minZ, maxX, maxY, maxZ;

            public BoundingBox(Polygon3D polygon)
            {
                this.polygon = polygon;

                var lineBox = polygon.outerRing.CalculateBoundingBox();
                minX = lineBox.MinX;
                minY = lineBox.MinY;
                minZ = lineBox.MinZ;
                maxX = lineBox.MaxX;
                maxY = lineBox.MaxY;
                maxZ = lineBox.MaxZ;
            }

            public override double MinX
            {
                get { return minX; }
            }

            public override double MinY
            {
                get { return minY; }
            }

            public override double MinZ
            {
                get { return minZ; }
            }

            public override double MaxX
            {
                get { return maxX; }
            }

            public override double MaxY
            {
                get { return maxY; }
            }

            public override double MaxZ
            {
                get { return maxZ; }
            }

            public override Point3D MinPoint
            {
                get { return new Point3D(minX, minY, minZ); }
            }

            public override Point3D Center
            {
                get { return new Point3D(0.5 * (minX + maxX), 0.5 * (minY + maxY), 0.5 * (minZ + maxZ)); }
            }

            public override Point3D MaxPoint
            {
                get { return new Point3D(maxX, maxY, maxZ); }
            }

            public override double Width
            {
                get { return maxX - minX; }
            }

            public override double Depth
            {
                get { return maxY - minY; }
            }

            public override double Height
            {
                get { return maxZ - minZ; }
            }

            public override Polygon3D BoundedObject
            {
                get { return polygon; }
            }
        }

        //**// Overriden members

        /// <summary>
        /// Determines whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">A <see cref="T:System.Object"/>.</param>
        /// <returns>True, if <see paramref="obj"/> is a polygon and equal to 
        /// this polygon; False, otherwise.</returns>
        public override bool Equals(object obj)
        {
            Polygon3D poly = obj as Polygon3D;
            return poly != null && Equals(poly);
        }

        /// <summary>
        /// Determines whether this instance and a specified polygon are equal.
        /// </summary>
        /// <param name="poly">A polygon.</param>
        /// <returns>True, if the specified polygon is equal to this polygon;
        /// False, otherwise.</returns>
        public bool Equals(Polygon3D poly)
        {
            // The outer rings must match exactly. Inner rings are compared as a multiset: the
            // order is ignored, but duplicates must occur equally often on both sides.
            if (ReferenceEquals(poly, this)) return true;
            if (poly == null) return false;

            int ringCount = innerRings.Count;

            if (poly.innerRings.Count != ringCount)
                return false;

            if (!this.outerRing.Equals(poly.outerRing))
                return false;

            var ringCounts = new HashMap<Line3D, int>(ringCount, EqualityComparers.DefaultEqualityComparer<Line3D>.Instance);
            for (int i = 0; i < ringCount; ++i)
            {
                var li = innerRings[i];
                // Put returns false when the key is present, and the count is then raised. For
                // example, two equal rings give an entry of 2.
                if (!ringCounts.Put(li, 1))
                {
                    ringCounts[li] = ringCounts[li] + 1;
                }
            }

            int count = 0;
            for (int i = 0; i < ringCount; ++i)
            {
                var li = poly.innerRings[i];
                // Each ring of poly consumes one occurrence. A ring with no remaining occurrences
                // makes the polygons unequal.
                if (!ringCounts.GetAndRemove(li, out count))
                {
                    return false;
                }
                count--;

                if (count > 0)
                    ringCounts.Put(li, count);
            }
            
            return true;
        }

        /// <summary>
        /// Returns the hash code for this polygon, based on its outer ring and count of inner rings.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            int hashCode = outerRing.GetHashCode();

            int ringCount = innerRings.Count;
            // XOR is order independent, which matches Equals ignoring inner ring order. ~ringCount
            // makes a polygon without holes still change the hash.
            hashCode ^= ~ringCount;

            for (int i = 0; i < ringCount; ++i)
                hashCode ^= innerRings[i].GetHashCode();

            return hashCode;
        }

        //
        // IComparable members

        /// <summary>
        /// Compares this polygon with another.
        /// </summary>
        /// <param name="other">The other polygon.</param>
        /// <returns>Less than 0, if this polygon is smaller;
        /// Greater than 0, if this polygon is greater;
        /// Otherwise, 0 (i.e. the two polygons are equal).
        /// </returns>
        public int CompareTo(Polygon3D other)
        {
            if (ReferenceEquals(other, this)) return 0;
            if (other == null) return 1;

            int count = innerRings.Count;
            int comparison = count.CompareTo(other.innerRings.Count);

            if (comparison == 0)
            {
                comparison = outerRing.CompareTo(other.outerRing);

                if (comparison == 0)
                {
                    // The inner rings are sorted copies, so the order does not affect the result,
                    // which stays consistent with Equals. Ring count is compared first, then the
                    // outer ring.
                    Line3D[] rings1 = innerRings.ToArray();
                    System.Array.Sort(rings1, Comparers.ComparableComparer<Line3D>.Instance);

                    Line3D[] rings2 = other.innerRings.ToArray();
                    System.Array.Sort(rings2, Comparers.ComparableComparer<Line3D>.Instance);

                    for (int i = 0; i < count; ++i)
                    {
                        comparison = rings1[i].CompareTo(rings2[i]);
                        if (comparison != 0)
                            break;
                    }
                }
            }

            return comparison;
        }

        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            // + changes in GetObjectData() must also be reflected on Polygon3D(SerializationInfo,StreamingContext)!
            info.AddValue("_outerRing", outerRing, typeof(Line3D));
            info.AddValue("_innerRings", innerRings, typeof(List<Line3D>));
            // Only a flag is stored for the tree. The deserialization constructor rebuilds the
            // tree from the rings when the flag is set.
            info.AddValue("flag: has tree", tree != null, typeof(bool));
            // - changes in GetObjectData() must also be reflected on Polygon3D(SerializationInfo,StreamingContext)!
        }
    }
} // namespace Autodesk.Map.IM.SpaceGeometry
