using System;
using System.Collections;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Functions;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using IGraphicSimpleGeometry = Autodesk.Map.IM.Graphic.SimpleGeometry;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// Represents the abstract notion of simple geometries.
    /// </summary>
    [Serializable]
    public abstract class SimpleGeometry : Geometry
    {
        /// <summary>
        /// Creates an AnyInteract predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an AnyInteract predicate to be used.</returns>
        protected internal abstract IGeometryPredicate AnyInteract2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates a touch predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of a touch predicate for this geometry.</returns>
        protected internal abstract IGeometryPredicate Touch2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates an Inside predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Inside predicate.</returns>
        protected internal abstract IGeometryPredicate Inside2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates a Contains predicate of the this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Contains predicate.</returns>
        protected internal abstract IGeometryPredicate Contains2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates an Equals predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Equals Predicate.</returns>
        protected internal abstract IGeometryPredicate Equals2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates a CoveredBy predicate of the this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the CoveredBy Predicate.</returns>
        protected internal abstract IGeometryPredicate CoveredBy2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates a Covers predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Covers Predicate.</returns>
        protected internal abstract IGeometryPredicate Covers2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates an On predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the On predicate.</returns>
        protected internal abstract IGeometryPredicate On2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates an OverlapBdyIntersect predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyIntersect predicate to be used.</returns>
        protected internal abstract IGeometryPredicate OverlapBdyIntersect2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates an OverlapBdyDisjoint predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyDisjoint predicate to be used.</returns>
        protected internal abstract IGeometryPredicate OverlapBdyDisjoint2DPredicate(Tolerance tolerance);

        /// <summary>
        /// Creates a WithinDistance predicate to be used in Plane Geometry.
        /// </summary>
        /// <param name="distance">The maximum distance in meters a <see cref="SimpleGeometry"/> may be from this geometry in order to pass the predicate.</param>
        /// <returns>An instance of the WithinDistance predicate.</returns>
        protected internal abstract IGeometryPredicate WithinDistance2DPlaneGeometryPredicate(double distance);

        /// <summary>
        /// Creates a SquaredDistance function of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <returns>An instance of the SquaredDistance function.</returns>
        protected internal abstract IGeometryFunction<double> SquaredDistance2DFunction();

        /// <summary>
        /// Creates an AnyInteract predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an AnyInteract predicate to be used.</returns>
        public override Predicate<Geometry> AnyInteract2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate anyInteract = AnyInteract2DPredicate(Tolerance.Create(tolerance));

            // Plane geometry predicate encapsulation.
            var anyInteractWrapper = new PlaneGeometryPredicateWrapper(new [] { anyInteract }, false);

            // The wrapper is built with false, so collections are not passed to the predicate
            // member by member here.
            return anyInteractWrapper.Matches;
        }

        /// <summary>
        /// Creates a touch predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclikian distance between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of a touch predicate for this geometry.</returns>
        public override Predicate<Geometry> Touch2DPredicate(double tolerance)
        {
            // The same tolerance object is shared by the AnyInteract and Touch predicates, so both
            // judge point equality the same way.
            var euclTolerance = Tolerance.Create(tolerance);
            // Euclidian distance calculation based AnyInteract predicate (this is why Touch must do a
            // call to this predicate too.
            IGeometryPredicate anyInteract = AnyInteract2DPredicate(euclTolerance);

            // Plane geometry predicate encapsulation.
            var anyInteractWrapper = new PlaneGeometryPredicateWrapper(new[] { anyInteract }, false);

            // Euclidian distance calculation based predicate.
            IGeometryPredicate touch = Touch2DPredicate(euclTolerance);

            // Plane geometry predicate encapsulation.
            var touchWrapper = new PlaneGeometryPredicateWrapper(new[] { touch }, false);

            // Replace the geometry to be tested by this Touch predicate.
            return geom =>
            {
                // A null geometry never touches.
                if (geom is null)
                {
                    return false;
                }

                if (geom is SimpleGeometry another)
                {
                    return touchWrapper.Matches(another);
                }

                if (geom is BoundingCube bbox)
                {
                    return touchWrapper.Matches(bbox);
                }

                // Each member of a collection is tested on its own. Members that do not interact
                // are ignored, any member that interacts without touching makes the result false,
                // and at least one member must touch. For example, members that are disjoint,
                // touching and disjoint give true; touching and overlapping give false. An empty
                // collection gives false.
                if (geom is MultiPoint || geom is MultiLineString || geom is MultiPolygon || geom is Collection)
                {
                    // "Touch" predicate returns TRUE when:
                    //          - at least one iMapper geometry in the collection MATCHES WITH both predicates
                    //                  ("A" AnyInteract N EXT_BDY =)
                    //                      AND
                    //          - every iMapper geometry in the collection MATCHES WITH at least
                    //                  ("A" Touch N EXT_BDY =)
                    //
                    //   NOTE: Both predicates refer to PlaneGeometry.Predicates.AnyInteract.YYY and
                    //         PlaneGeometry.Predicates.Touch.YYY respectively. 
                    var geometries = (IEnumerable) geom;
                    bool hasAtLeastOnePairOfMatches = false;
                    // The foreach casts each member to SimpleGeometry, so a collection holding any
                    // other geometry type throws here.
                    foreach (SimpleGeometry subGeom in geometries)
                    {
                        // Check "A" AnyInteract N EXT_BDY =
                        if (anyInteractWrapper.Matches(subGeom))
                        {
                            // Meets the first part.
                            // Check ("A" Touch N EXT_BDY)
                            if (touchWrapper.Matches(subGeom))
                            {
                                // For Touch to return true requires at least one pair of
                                // matches AnyInteract => ("A" AnyInteract N EXT_BDY =) - Checked above
                                // and Touch ("A" Touch N EXT_BDY) - Checked above.
                                hasAtLeastOnePairOfMatches = true;
                            }

                            // An iMapper geometry in the collection that interacts but does not touch
                            //      * a FALSE is returned
                            else
                            {
                                return false;
                            }
                        }
                    }

                    // This is false when no member interacts at all.
                    return hasAtLeastOnePairOfMatches;
                }

                // Geometry types not listed above are not supported and throw.
                throw new NotImplementedException();
            };
        }

        /// <summary>
        /// Creates an Inside predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Inside predicate.</returns>
        public override Predicate<Geometry> Inside2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate inside = Inside2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances. "a.inside(EXT_BDY)" is applied to every single
            // iMapper geometry contained in the collections.
            var insideWrapper = new PlaneGeometryPredicateWrapper(new[] { inside }, true);

            // Built with true, so a collection passes only if every member it holds passes.
            return insideWrapper.Matches;
        }

        /// <summary>
        /// Creates a Contains predicate of the this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Contains predicate.</returns>
        public override Predicate<Geometry> Contains2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate contains = Contains2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances with the second constructor's parameter.
            var containsWrapper = new PlaneGeometryPredicateWrapper(new[] { contains }, true);

            // Built with true, so each member of a collection is tested on its own.
            return containsWrapper.Matches;
        }

        /// <summary>
        /// Creates an Equals predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Equals Predicate.</returns>
        public override Predicate<Geometry> Equals2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based Equals predicate.
            IGeometryPredicate equals = Equals2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances with the second constructor's parameter.
            var equalsWrapper = new PlaneGeometryPredicateWrapper(new[] { equals }, true);

            // Replace the geometry to be tested by this Equals predicate.
            return geom =>
            {
                // A null geometry is never equal.
                if (geom is null)
                {
                    return false;
                }

                if (geom is SimpleGeometry other)
                {
                    return equalsWrapper.Matches(other);
                }

                if (geom is BoundingCube bbox)
                {
                    return equalsWrapper.Matches(bbox);
                }

                // A collection is never equal to a single geometry, even when it holds one equal
                // member.
                if (geom is MultiPoint || geom is MultiLineString ||
                    geom is MultiPolygon || geom is Collection)
                {
                    // A simple geometry never equals a collection.
                    return false;
                }

                throw new NotImplementedException();
            };
        }

        /// <summary>
        /// Creates a CoveredBy predicate of the this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the CoveredBy Predicate.</returns>
        public override Predicate<Geometry> CoveredBy2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate coveredBy = CoveredBy2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances. It is applied to every single
            // iMapper geometry contained in the collections.
            var coveredByWrapper = new PlaneGeometryPredicateWrapper(new[] { coveredBy }, true);

            // Built with true, so the predicate is applied to every member of a collection.
            return coveredByWrapper.Matches;
        }

        /// <summary>
        /// Creates a Covers predicate of this geometry.
        /// </summary>
        /// <param name="tolerance">The euclidian distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the Covers Predicate.</returns>
        public override Predicate<Geometry> Covers2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate covers = Covers2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances. It is applied to every single
            // iMapper geometry contained in the collections.
            var coversWrapper = new PlaneGeometryPredicateWrapper(new[] { covers }, true);

            return coversWrapper.Matches;
        }

        /// <summary>
        /// Creates an On predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of the On predicate.</returns>
        public override Predicate<Geometry> On2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate on = On2DPredicate(Tolerance.Create(tolerance));

            // Propagate the predicate to the next instances. It is applied to every single
            // iMapper geometry contained in the collections.
            var onWrapper = new PlaneGeometryPredicateWrapper(new[] { on }, true);

            // Built with true, so the predicate is applied to every member of a collection.
            return onWrapper.Matches;
        }

        /// <summary>
        /// Creates an OverlapBdyIntersect predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyIntersect predicate to be used.</returns>
        public override Predicate<Geometry> OverlapBdyIntersect2DPredicate(double tolerance)
        {
            // Euclidian distance calculation based predicate.
            IGeometryPredicate overlapBdyIntersect = OverlapBdyIntersect2DPredicate(Tolerance.Create(tolerance));

            // The predicate is not propagated to every single iMapper geometry contained
            // in the collections.
            var overlapBdyIntersectWrapper =
                new PlaneGeometryPredicateWrapper(new[] { overlapBdyIntersect }, false);

            // Built with false, so a collection is not split into its members here.
            return overlapBdyIntersectWrapper.Matches;
        }

        /// <summary>
        /// Creates an OverlapBdyDisjoint predicate of this geometry to be used in Plane Geometry.
        /// </summary>
        /// <param name="tolerance">The euclidean distance (in meters) between two points to be considered the same point when evaluating the predicate.</param>
        /// <returns>An instance of an OverlapBdyDisjoint predicate to be used.</returns>
        public override Predicate<Geometry> OverlapBdyDisjoint2DPredicate(double tolerance)
        {
            // Both the Intersect and Disjoint predicates share one tolerance object, so they agree
            // on when two points are the same.
            var euclTolerance = Tolerance.Create(tolerance);
            // Euclidian distance calculation based predicate for OverlapBdyIntersect and OverlapBdyDisjoint
            // which later will be wrapped in a PlaneGeometry predicate.
            IGeometryPredicate overlapBdyIntersect = OverlapBdyIntersect2DPredicate(euclTolerance);
            // The Intersect wrapper is used only when testing the members of a collection.
            var overlapBdyIntersectWrapper =
                new PlaneGeometryPredicateWrapper(new[] { overlapBdyIntersect }, false);

            IGeometryPredicate overlapBdyDisjoint = OverlapBdyDisjoint2DPredicate(euclTolerance);
            var overlapBdyDisjointWrapper =
                new PlaneGeometryPredicateWrapper(new[] { overlapBdyDisjoint }, false);

            // Replace the geometry to be tested by this OverlapBdyDisjoint predicate.
            return geom =>
            {
                if (geom is null)
                {
                    return false;
                }

                if (geom is SimpleGeometry ggeom)
                {
                    return overlapBdyDisjointWrapper.Matches(ggeom);
                }

                if (geom is BoundingCube bbox)
                { 
                    return overlapBdyDisjointWrapper.Matches(bbox);
                }

                // Collection rule: at least one member must overlap with disjoint boundaries, and
                // any member that fails that test but overlaps with intersecting boundaries makes
                // the result false. Members that match neither test are ignored. For example, a
                // disjoint member, then an unrelated member, then another disjoint member gives
                // true. An empty collection gives false.
                if (geom is MultiPoint || geom is MultiLineString || 
                    geom is MultiPolygon || geom is Collection)
                {
                    // "OverlapBdyDisjoint" predicate returns TRUE when:
                    //          - at least one iMapper geometry in the collection MATCHES WITH the predicate
                    //                  ("A" OverlapBdyDisjoint N EXT_BDY *)
                    //                      AND
                    //          - no iMapper geometry in the collection that fails it MATCHES WITH
                    //                  ("A" OverlapBdyIntersect N EXT_BDY 2)
                    //
                    //   NOTE: Both predicates refer to PlaneGeometry.Predicates.OverlapBdyDisjoint.YYY and
                    //         PlaneGeometry.Predicates.OverlapBdyIntersect.YYY respectively. 
                    var another = (IEnumerable) geom;
                    bool hasAtLeastOnePairOfMatches = false;
                    // The foreach casts each member to SimpleGeometry, so a member of any other
                    // type throws here.
                    foreach (SimpleGeometry subGeom in another)
                    {
                        // Check that ("A" OverlapBdyDisjoint N EXT_BDY *) (Disjoint)
                        if (overlapBdyDisjointWrapper.Matches(subGeom))
                        {
                            // Meets the first part.
                            hasAtLeastOnePairOfMatches = true;
                        }

                        // "!(overlapBdyDisjoint) && overlapBdyIntersect" returns FALSE.
                        else if (overlapBdyIntersectWrapper.Matches(subGeom))
                        {
                            // The loop returns as soon as one member overlaps with intersecting
                            // boundaries, whatever members follow.
                            return false;
                        }
                    }

                    return hasAtLeastOnePairOfMatches;
                }

                // Geometry types not listed above are not supported and throw.
                throw new NotImplementedException();
            };
        }

        /// <summary>
        /// Creates a WithinDistance predicate to be used in Plane Geometry.
        /// </summary>
        /// <param name="distance">The maximum distance in meters a <see cref="SimpleGeometry"/> may be from this geometry in order to pass the predicate.</param>
        /// <returns>An instance of the WithinDistance predicate.</returns>
        public override Predicate<Geometry> WithinDistance2DPredicate(double distance)
        {
            // Euclidian distance calculation based WithinDistance predicate.
            IGeometryPredicate withinDistance = WithinDistance2DPlaneGeometryPredicate(distance);

            // Plane geometry predicate encapsulation.
            var withinDistanceWrapper = new PlaneGeometryPredicateWrapper(new[] { withinDistance }, false);

            // Built with false, so a collection is not split into its members here.
            return withinDistanceWrapper.Matches;
        }

        /// <summary>
        /// Creates a SquaredDistance function of this geometry.
        /// </summary>
        /// <returns>An instance of the SquaredDistance function.</returns>
        public override Func<Geometry, double> Distance2DFunction()
        {
            IGeometryFunction<double> squaredDistance = SquaredDistance2DFunction();
            // The partial squared distances are combined by taking the minimum and skipping NaN.
            // NaN is the seed, so the result stays NaN only if every part is NaN. For example,
            // parts NaN, 16 and 9 combine to 9.
            var squaredDistanceWrapper = new PlaneGeometryFunctionWrapper<double>(
                new [] { squaredDistance },
                (x, y) => double.IsNaN(x) ? y : (double.IsNaN(y) ? x : Math.Min(x, y)),
                double.NaN);
            // The square root is taken once, after the minimum, so the distance is exact: a
            // squared distance of 9 gives 3, and NaN stays NaN.
            return geom => Math.Sqrt(squaredDistanceWrapper.Calculate(geom));
        }
    }
}
