/*
 * Tests a spatial relation between two geometries by handing it to a checker for that relation,
 * then to an overload typed for the geometry pair. CheckRelation looks up the shared checker that
 * the static constructor registered. The private Check puts the left geometry's type code in the
 * upper 16 bits and the right one's in the lower bits, then switches on the combined code to cast
 * both geometries and call the matching overload. Subclasses override only the pairs they support.
 * The base overloads throw NotSupportedException naming the subclass.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.SpatialQueryService
{
    abstract class SpatialRelationChecker
    {
        /// <summary>
        /// Filled once in the static constructor and shared by every call, so one checker instance
        /// serves all lookups for its relation.
        /// </summary>
        private static Dictionary<SpatialRelation, SpatialRelationChecker> checkers;

        public const int LineCountThreshold = 400;

        private const int PointPoint = 0x010001;

        private const int PointLineString = 0x010002;

        private const int PointPolygon = 0x010004;

        private const int LineStringLineString = 0x020002;

        private const int LineStringPoint = 0x020001;

        private const int LineStringPolygon = 0x020004;

        private const int PolygonPolygon = 0x040004;

        private const int PolygonPoint = 0x040001;

        private const int PolygonLineString = 0x040002;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each relation can be registered only once
        /// here.
        /// </summary>
        static SpatialRelationChecker()
        {
            checkers = new Dictionary<SpatialRelation, SpatialRelationChecker>();
            checkers.Add(SpatialRelation.AnyInteract, new AnyInteractChecker());
            checkers.Add(SpatialRelation.Contains, new ContainsChecker());
            checkers.Add(SpatialRelation.Coveredby, new CoveredByChecker());
            checkers.Add(SpatialRelation.Covers, new CoverChecker());
            checkers.Add(SpatialRelation.Disjoint, new DisjointChecker());
            checkers.Add(SpatialRelation.Equal, new EqualChecker());
            checkers.Add(SpatialRelation.Inside, new InsideChecker());
            checkers.Add(SpatialRelation.On, new OnChecker());
            checkers.Add(SpatialRelation.OverlapBdyDisjoint, new OverlapBdyDisjointChecker());
            checkers.Add(SpatialRelation.OverlapBdyIntersect, new OverlapBdyIntersectChecker());
            checkers.Add(SpatialRelation.Touch, new TouchChecker());
        }

        /// <summary>
        /// Argument order matters: the left code goes to the upper bits, which is what separates
        /// Check(Point, Polygon) from Check(Polygon, Point).
        /// </summary>
        public static bool CheckRelation(Geometry leftGeom, Geometry rightGeom, SpatialRelation relation, Tolerance tolerance)
        {
            if (checkers[relation] == null)
            {
                throw new NotSupportedException("Cannot check the unsupported spatial relation!");
            }

            return checkers[relation].Check(leftGeom, rightGeom, tolerance);
        }

        private bool Check(Geometry leftGeom, Geometry rightGeom, Tolerance tolerance)
        {
            int leftGeoCode = this.GetGeometryCode(leftGeom, true);
            int rightGeoCode = this.GetGeometryCode(rightGeom, false);
            // Example: a left Point gives 0x01 << 16 = 0x010000 and a right Polygon gives 0x04. OR
            // gives 0x010004, the Point-to-Polygon case. The halves never share bits.
            switch (leftGeoCode | rightGeoCode)
            {
                case 0x010001:
                    // The casts pick the typed overload at compile time. Because those overloads
                    // are virtual, the override of this relation's subclass runs.
                    return this.Check((Point)leftGeom, (Point)rightGeom, tolerance);
                case 0x010002:
                    return this.Check((Point)leftGeom, (LineString)rightGeom, tolerance);
                case 0x010004:
                    return this.Check((Point)leftGeom, (Polygon)rightGeom, tolerance);
                case 0x020002:
                    return this.Check((LineString)leftGeom, (LineString)rightGeom, tolerance);
                case 0x020001:
                    return this.Check((LineString)leftGeom, (Point)rightGeom, tolerance);
                case 0x020004:
                    return this.Check((LineString)leftGeom, (Polygon)rightGeom, tolerance);
                case 0x040004:
                    return this.Check((Polygon)leftGeom, (Polygon)rightGeom, tolerance);
                case 0x040001:
                    return this.Check((Polygon)leftGeom, (Point)rightGeom, tolerance);
                case 0x040002:
                    return this.Check((Polygon)leftGeom, (LineString)rightGeom, tolerance);
                // A geometry of any other type gives 0 in its half, which matches no case, since
                // every case has both halves nonzero.
                default:
                    throw new NotSupportedException("Cannot check the unsupported geometry type!");
            }
        }

        private int GetGeometryCode(Geometry geom, bool isLeft)
        {
            int code = 0;
            // The type tests run in order and the first match wins. A geometry that is both a
            // Polygon and a LineString therefore gets the polygon code.
            if (geom is Point)
            {
                code = 0x01;
            }
            else if (geom is Polygon)
            {
                code = 0x04;
            }
            else if (geom is LineString)
            {
                code = 0x02;
            }

            if (isLeft)
            {
                // For example, a left 0x04 becomes 0x040000, leaving the low bits free for the
                // right code.
                code <<= 16;
            }

            return code;
        }

        /// <summary>
        /// The default for every pair is to throw, naming the concrete checker through
        /// GetType().Name. Each subclass overrides only the pairs that its relation supports.
        /// </summary>
        public virtual bool Check(Point point, Polygon polygon, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Point to Polygon check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(Polygon polygon, Point point, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Polygon to Point check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(Point pointOne, Point pointTwo, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Point to Point check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(Point point, LineString lineString, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Point to LineString check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(LineString lineString, Point point, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the LineString to Point check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(LineString lineString, Polygon polygon, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the LineString to Polygon check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(Polygon polygon, LineString lineString, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Polygon to LineString check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        public virtual bool Check(LineString lineStringOne, LineString lineStringTwo, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the LineString to LineString check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }

        /// <summary>
        /// This uses the same throwing default, so a checker without a polygon-to-polygon override
        /// rejects that pair when it is called.
        /// </summary>
        public virtual bool Check(Polygon polygonOne, Polygon polygonTwo, Tolerance tolerance)
        {
            string msg = string.Format("It is invalid to do the Polygon to Polygon check with {0}!", this.GetType().Name);
            throw new NotSupportedException(msg);
        }
    }
}
