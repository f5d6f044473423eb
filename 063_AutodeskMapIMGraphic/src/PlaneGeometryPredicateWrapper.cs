/*
 * Tests a Graphic geometry against a set of plane-geometry predicates. A simple shape or bounding
 * cube is converted to its 2D form and matches when any predicate accepts it. Multi-geometries and
 * collections test each member that way and combine the member answers as all-of or any-of,
 * according to matchAllCompoundParts. Null input and empty compounds never match, and a type
 * outside the dispatch throws.
 */
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Graphic
{
    using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;

    internal class PlaneGeometryPredicateWrapper
    {
        /// <summary>
        /// Combined with OR: one accepting predicate is enough, and an empty array matches nothing.
        /// </summary>
        private readonly PlaneGeometry.Predicates.IGeometryPredicate[] predicates;
        /// <summary>
        /// True requires every member of a compound to match; false needs just one.
        /// </summary>
        private readonly bool matchAllCompoundParts;

        public PlaneGeometryPredicateWrapper(
            [NotNull] PlaneGeometry.Predicates.IGeometryPredicate[] predicates,
            bool matchAllCompoundParts)
        {
            if (predicates == null)
            {
                throw new ArgumentNullException(nameof(predicates));
            }

            this.predicates = predicates;
            this.matchAllCompoundParts = matchAllCompoundParts;
        }

        /// <summary>
        /// Hands out the stored array itself, not a copy, so changes to its elements affect later
        /// matching.
        /// </summary>
        public PlaneGeometry.Predicates.IGeometryPredicate[] Predicates
        {
            get { return predicates; }
        }

        public bool MatchAllCompoundParts
        {
            get { return matchAllCompoundParts; }
        }

        public bool Matches(
            Geometry geom)
        {
            if (geom == null)
            {
                return false;
            }

            // Pattern variables carry narrower static types, so each call binds to a specific
            // overload instead of recursing here.
            if (geom is SimpleGeometry simpleGeom)
            {
                return Matches(simpleGeom);
            }
            if (geom is BoundingCube box2D)
            {
                return Matches(box2D);
            }
            if (geom is MultiPoint multiPoint)
            {
                return Matches(multiPoint);
            }
            if (geom is MultiLineString multiLine)
            {
                return Matches(multiLine);
            }
            if (geom is MultiPolygon multiPolygon)
            {
                return Matches(multiPolygon);
            }
            if (geom is Collection collection)
            {
                return Matches(collection);
            }

            throw new NotImplementedException();
        }

        public bool Matches(SimpleGeometry simple)
        {
            if (simple is Point point)
            {
                return Matches(point);
            }
            if (simple is Polygon polygon)
            {
                return Matches(polygon);
            }
            if (simple is LineString line)
            {
                return Matches(line);
            }
            // Reached only for null, since null fails each type test above.
            if (simple == null)
            {
                return false;
            }

            throw new NotImplementedException();
        }

        public bool Matches(
            Point point)
        {
            if (point != null)
            {
                var point2D = point.ToPoint2D();
                for (int i = 0; i < predicates.Length; ++i)
                {
                    // Returns at the first accepting predicate, so later predicates are not
                    // evaluated.
                    if (predicates[i].Matches(point2D)) return true;
                }
            }
            return false;
        }


        public bool Matches(
            LineString line)
        {
            if (line != null)
            {
                var line2D = line.ToLine2D();
                for (int i = 0; i < predicates.Length; ++i)
                {
                    if (predicates[i].Matches(line2D)) return true;
                }
            }
            return false;
        }

        public bool Matches(
            Polygon poly)
        {
            if (poly != null)
            {
                var poly2D = poly.ToPolygon2D();
                for (int i = 0; i < predicates.Length; ++i)
                {
                    if (predicates[i].Matches(poly2D)) return true;
                }
            }
            return false;
        }

        public bool Matches(
            BoundingCube box)
        {
            if (box != null)
            {
                // Only the cube's plane bounding box is tested.
                PlaneGeometry.IBoundingBox box2D = box.ToBoundingBox<object>(null);
                for (int i = 0; i < predicates.Length; ++i)
                {
                    if (predicates[i].Matches(box2D)) return true;
                }
            }
            return false;
        }

        public bool Matches(
            MultiPoint multiPoint)
        {
            // Null and empty compounds return false even when all parts must match, where an empty
            // all-of test would otherwise be vacuously true.
            if (multiPoint == null || multiPoint.Count == 0)
            {
                return false;
            }

            foreach (Point point in multiPoint)
            {
                // A null point inside the compound counts as not matching.
                bool matches = Matches(point);
                // A member answer that differs from the mode decides the result at once. In
                // all-parts mode, answers true then false stop at the second member with false. In
                // any-part mode, answers false then true stop at the second member with true.
                if (matches != matchAllCompoundParts)
                {
                    return !matchAllCompoundParts;
                }
            }

            // Reached only if every member agreed with the mode: all matched in all-parts mode, or
            // none matched in any-part mode.
            return matchAllCompoundParts;
        }

        public bool Matches(
            MultiLineString multiLine)
        {
            if (multiLine == null || multiLine.Count == 0)
            {
                return false;
            }

            foreach (LineString line in multiLine)
            {
                bool matches = Matches(line);
                if (matches != matchAllCompoundParts)
                {
                    return !matchAllCompoundParts;
                }
            }

            return matchAllCompoundParts;
        }

        public bool Matches(
            MultiPolygon multiPolygon)
        {
            if (multiPolygon == null || multiPolygon.Count == 0)
            {
                return false;
            }

            foreach (Polygon polygon in multiPolygon)
            {
                bool matches = Matches(polygon);
                if (matches != matchAllCompoundParts)
                {
                    return !matchAllCompoundParts;
                }
            }

            return matchAllCompoundParts;
        }

        public bool Matches(
            Collection collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return false;
            }

            // Each member goes through the SimpleGeometry dispatch, so a null member counts as
            // non-matching and an unlisted simple type throws.
            foreach (SimpleGeometry simple in collection)
            {
                bool matches = Matches(simple);
                if (matches != matchAllCompoundParts)
                {
                    return !matchAllCompoundParts;
                }
            }

            return matchAllCompoundParts;
        }
    }
}
