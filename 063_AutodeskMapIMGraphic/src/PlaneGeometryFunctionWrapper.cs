/*
 * Evaluates a set of plane-geometry functions against any supported Graphic geometry and folds the
 * results into one value. A geometry is routed by its runtime type to a specific overload. Simple
 * shapes and bounding cubes are converted to their 2D plane form and passed to every function in
 * array order, with results folded left by combineResult. Multi-geometries and collections
 * evaluate each member the same way and then fold the member results. Null input, null or empty
 * compounds, and an empty function array yield nullResult.
 */
using JetBrains.Annotations;
using System;
using PlaneGeometry = Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Graphic
{
    internal class PlaneGeometryFunctionWrapper<TResult>
    {
        private readonly PlaneGeometry.Functions.IGeometryFunction<TResult>[] functions;
        /// <summary>
        /// Joins two results into one and is applied left to right, first across functions and then
        /// across members. For example, with Math.Min, a point scored 4 and 9 by two functions
        /// gives 4.
        /// </summary>
        private readonly Func<TResult, TResult, TResult> combineResult;
        /// <summary>
        /// Returned for null input, an empty compound or an empty function array. Inside a
        /// compound, a null member's nullResult is still fed to combineResult along with the other
        /// members' results.
        /// </summary>
        private readonly TResult nullResult;

        public PlaneGeometryFunctionWrapper(
            [NotNull] PlaneGeometry.Functions.IGeometryFunction<TResult>[] functions,
            [NotNull] Func<TResult, TResult, TResult> combineResult,
            TResult nullResult)
        {
            if (functions == null)
            {
                throw new ArgumentNullException(nameof(functions));
            }
            if (combineResult == null)
            {
                throw new ArgumentNullException(nameof(combineResult));
            }

            this.functions = functions;
            this.combineResult = combineResult;
            this.nullResult = nullResult;
        }

        public TResult Calculate(
            Geometry geometry)
        {
            if (geometry == null)
            {
                return nullResult;
            }

            // Each pattern variable has a more specific static type, so the call binds to that
            // type's overload at compile time rather than looping back here.
            if (geometry is SimpleGeometry simpleGeometry)
            {
                return Calculate(simpleGeometry);
            }
            if (geometry is BoundingCube boundingCube)
            {
                return Calculate(boundingCube);
            }
            if (geometry is MultiPoint mp)
            {
                return Calculate(mp);
            }
            if (geometry is MultiLineString ml)
            {
                return Calculate(ml);
            }
            if (geometry is MultiPolygon mpg)
            {
                return Calculate(mpg);
            }
            if (geometry is Collection collection)
            {
                return Calculate(collection);
            }

            // Geometry types not listed above are not handled and throw.
            throw new NotImplementedException();
        }

        public TResult Calculate(SimpleGeometry simple)
        {
            if (simple is Point p)
            {
                return Calculate(p);
            }
            if (simple is Polygon polygon)
            {
                return Calculate(polygon);
            }
            if (simple is LineString lineString)
            {
                return Calculate(lineString);
            }
            // Checked last because a null argument fails every type test above; it is not an
            // error.
            if (simple == null)
            {
                return nullResult;
            }

            throw new NotImplementedException();
        }

        public TResult Calculate(
            Point point)
        {
            // With no functions there is no first result to seed the fold, so nullResult is
            // returned.
            if (functions.Length == 0 || point == null)
            {
                return nullResult;
            }

            // Only X and Y reach the functions; Z is dropped by the conversion.
            PlaneGeometry.Point2D point2D = point.ToPoint2D();
            // The first function's result seeds the accumulator, so combineResult is called Length
            // minus one times: three functions give two calls.
            TResult accuResult = functions[0].Calculate(point2D);
            for (int i = 1; i < functions.Length; ++i)
            {
                TResult result = functions[i].Calculate(point2D);
                accuResult = combineResult(accuResult, result);
            }

            return accuResult;
        }

        public TResult Calculate(
            LineString line)
        {
            if (functions.Length == 0 || line == null)
            {
                return nullResult;
            }

            PlaneGeometry.Line2D line2D = line.ToLine2D();
            TResult accuResult = functions[0].Calculate(line2D);
            for (int i = 1; i < functions.Length; ++i)
            {
                TResult result = functions[i].Calculate(line2D);
                accuResult = combineResult(accuResult, result);
            }

            return accuResult;
        }

        public TResult Calculate(
            Polygon polygon)
        {
            if (functions.Length == 0 || polygon == null)
            {
                return nullResult;
            }

            PlaneGeometry.Polygon2D polygon2D = polygon.ToPolygon2D();
            TResult accuResult = functions[0].Calculate(polygon2D);
            for (int i = 1; i < functions.Length; ++i)
            {
                TResult result = functions[i].Calculate(polygon2D);
                accuResult = combineResult(accuResult, result);
            }

            return accuResult;
        }

        public TResult Calculate(
            BoundingCube box)
        {
            if (functions.Length == 0 || box == null)
            {
                return nullResult;
            }

            // The cube is reduced to a plane bounding box before evaluation.
            PlaneGeometry.IBoundingBox pgBox = box.ToBoundingBox<object>(null);
            TResult accuResult = functions[0].Calculate(pgBox);
            for (int i = 1; i < functions.Length; ++i)
            {
                TResult result = functions[i].Calculate(pgBox);
                accuResult = combineResult(accuResult, result);
            }

            return accuResult;
        }

        public TResult Calculate(
            MultiPoint multiPoint)
        {
            // Null or empty compounds yield nullResult without any combine call.
            if (multiPoint == null || multiPoint.Count == 0)
            {
                return nullResult;
            }

            // Each member is scored through the Point overload, and member scores are folded in
            // index order. With Math.Min as combineResult and members scoring 4, 1 and 9, the
            // accumulator goes 4, 1, 1.
            TResult accuResult = Calculate(multiPoint[0]);
            for (int i = 1; i < multiPoint.Count; ++i)
            {
                TResult resultP = Calculate(multiPoint[i]);
                accuResult = combineResult(accuResult, resultP);
            }

            return accuResult;
        }

        public TResult Calculate(
            MultiLineString multiLine)
        {
            if (multiLine == null || multiLine.Count == 0)
            {
                return nullResult;
            }

            TResult accuResult = Calculate(multiLine[0]);
            for (int i = 1; i < multiLine.Count; ++i)
            {
                TResult resultP = Calculate(multiLine[i]);
                accuResult = combineResult(accuResult, resultP);
            }

            return accuResult;
        }

        public TResult Calculate(
            MultiPolygon multiPolygon)
        {
            if (multiPolygon == null || multiPolygon.Count == 0)
            {
                return nullResult;
            }

            TResult accuResult = Calculate(multiPolygon[0]);
            for (int i = 1; i < multiPolygon.Count; ++i)
            {
                TResult resultP = Calculate(multiPolygon[i]);
                accuResult = combineResult(accuResult, resultP);
            }

            return accuResult;
        }

        public TResult Calculate(
            Collection collection)
        {
            if (collection == null || collection.Count == 0)
            {
                return nullResult;
            }

            // Members are sent back through the dispatching overloads, so a collection mixing
            // points, lines and polygons is scored per member type; a member of an unlisted type
            // throws.
            TResult accuResult = Calculate(collection[0]);
            for (int i = 1; i < collection.Count; ++i)
            {
                TResult resultP = Calculate(collection[i]);
                accuResult = combineResult(accuResult, resultP);
            }

            return accuResult;
        }
    }
}
