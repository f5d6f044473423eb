/*
 * Turns a spatial relation between two geometry expressions into a condition for SQL Server. The
 * condition is either SQL text that calls geometry methods on the server, or a coarse server
 * condition plus a filter that tests each fetched record on the client. Every entry point first
 * translates both sides through TranslateGeometryExpressions, which fills missing type and
 * metadata on each side from the other. It then checks which side depends on the database and
 * whether the other side evaluates to a constant. Spatial filter, any-interact and
 * within-distance, and equality at zero tolerance, become 'x.Method(y) = 1' or 'x.STDistance(y) <
 * t' with the constant bound as a parameter; the other relations build a Geometry predicate
 * through a GetSpatialPredicate, and TranslateSpatialRelates routes a mask to one method or ORs
 * several predicates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Delegates;
using InvalidGeometryException = Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Query
{
    /// <summary>
    /// Most relation methods share one shape: translate both sides, find the side that depends on
    /// the database, then either emit SQL or wrap a client-side filter. A predicate is prepared
    /// from one geometry and applied to the other, getPredicate(a, tol)(b) reading as 'a relates to
    /// b', so whenever it is prepared from the right-hand side the reversed relation must be
    /// supplied.
    /// </summary>
    public class SqlServerConditionTranslator : CommonConditionTranslator
    {
        /// <summary>
        /// Overrides the base class's cap on values per IN condition with the largest int.
        /// </summary>
        protected override int MaxInConditionSize
        {
            get
            {
                // Unlimited number of values in IN condition
                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Keeps no state of its own; both delegates go straight to the base class.
        /// </summary>
        public SqlServerConditionTranslator(GetSqlBuilderDelegate getSqlBuilder, Autodesk.Map.IM.Tools.Delegates.Lazy<CommonExpressionTranslator> getExpressionTranslator)
            : base(getSqlBuilder, getExpressionTranslator)
        {
        }

        #region Query Translators

        /// <summary>
        /// Resolved entirely on the server, with no client-side filter. With zero tolerance it
        /// emits 'x.Filter(y) = 1'. With a tolerance and a constant filter geometry, it widens that
        /// geometry's bounds by the tolerance and filters against the resulting rectangle.
        /// Otherwise it emits 'x.STDistance(y) &lt; tolerance'.
        /// </summary>
        public override ITranslatedCondition TranslateSpatialFilter(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            // Both sides are translated together so each inherits missing type, parameter type and
            // metadata from the other; the tolerance reads below depend on that metadata being
            // present.
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            // When the left expression does not depend on the database, the right side becomes the
            // receiver of the SQL method call and supplies the tolerance; the else branch mirrors
            // this with the roles swapped.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedOtherExpression);
                // GetTolerance also returns 0 when no metadata tolerance exists, so a column
                // without one always takes this exact Filter path.
                if (tolerance.Value == 0)
                {
                    return this.TranslateServerSideFunctionTrue(context, translatedOtherExpression, translatedExpression, "Filter", negate);
                }

                // Condition can not be resolved by native geometry functions
                Geometry geometry;
                // A value that cannot be evaluated now, such as a parameter, or a null constant,
                // skips the rectangle and goes to the distance test below.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out geometry) && geometry != null)
                {
                    // Filtered geometry is constant, we can transform it to polygon (together with tolerance)
                    BoundingCube bounds = geometry.Bounds;
                    // The bounds are widened by the tolerance on every axis before only X and Y
                    // are kept for the polygon.
                    this.ExpandByTolerance(bounds, tolerance.Value);
                    // The filter geometry is replaced by the rectangle of its widened bounds, so
                    // the server tests against a box rather than the exact shape.
                    expression = Expression.Constant(this.To2DPolygon(bounds), DbDataType.Geometry);
                    CommonTranslatedExpression newTranslatedOtherExpression = (CommonTranslatedExpression)expression.Translate(this.GetExpressionTranslator(), context);
                    // A freshly translated constant may lack type information, so missing values
                    // are copied from the receiver side's translation, as
                    // TranslateGeometryExpressions did for the original pair.
                    newTranslatedOtherExpression.DotNetType = newTranslatedOtherExpression.DotNetType ?? translatedOtherExpression.DotNetType;
                    newTranslatedOtherExpression.MetaData = newTranslatedOtherExpression.MetaData ?? translatedOtherExpression.MetaData;
                    newTranslatedOtherExpression.ParameterType = newTranslatedOtherExpression.ParameterType ?? translatedOtherExpression.ParameterType;

                    // The rectangle's translation replaces only the argument side;
                    // translatedOtherExpression stays the receiver.
                    translatedExpression = newTranslatedOtherExpression.Finalize();
                    return this.TranslateServerSideFunctionTrue(context, translatedOtherExpression, translatedExpression, "Filter", negate);
                }

                // Filtered geometry is not constant, we have to use STDistance
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedOtherExpression, translatedExpression, tolerance, negate);
            }
            else
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedExpression);
                // Here the left expression depends on the database, so it is the receiver of the
                // call and the source of the tolerance.
                if (tolerance.Value == 0)
                {
                    return this.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "Filter", negate);
                }

                // Condition can not be resolved by native geometry functions
                Geometry geometry;
                // Mirror of the branch above: the right-hand constant is widened into a rectangle
                // instead of the left.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out geometry) && geometry != null)
                {
                    // Filtered geometry is constant, we can transform it to polygon (together with tolerance)
                    BoundingCube bounds = geometry.Bounds;
                    this.ExpandByTolerance(bounds, tolerance.Value);
                    otherExpression = Expression.Constant(this.To2DPolygon(bounds), DbDataType.Geometry);
                    CommonTranslatedExpression newTranslatedOtherExpression = (CommonTranslatedExpression)otherExpression.Translate(this.GetExpressionTranslator(), context);
                    newTranslatedOtherExpression.DotNetType = newTranslatedOtherExpression.DotNetType ?? translatedExpression.DotNetType;
                    newTranslatedOtherExpression.MetaData = newTranslatedOtherExpression.MetaData ?? translatedExpression.MetaData;
                    newTranslatedOtherExpression.ParameterType = newTranslatedOtherExpression.ParameterType ?? translatedExpression.ParameterType;

                    // Replaces only the argument side; translatedExpression stays the receiver.
                    translatedOtherExpression = newTranslatedOtherExpression.Finalize();
                    return this.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "Filter", negate);
                }

                // Filtered geometry is not constant, we have to use STDistance
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedExpression, translatedOtherExpression, tolerance, negate);
            }
        }

        /// <summary>
        /// Always resolved on the server: STIntersects with zero tolerance, otherwise a distance
        /// test against the tolerance, so geometries closer than the tolerance count as
        /// interacting. With tolerance 0.01, a row 0.005 away matches, while one exactly 0.01 away
        /// does not, because the comparison is strict.
        /// </summary>
        public override ITranslatedCondition TranslateAnyInteract(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            // The receiver is chosen as in TranslateSpatialFilter: the right side receives the
            // call when the left side does not depend on the database.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedOtherExpression);
                // Tolerance comes from the receiver's metadata, which after
                // TranslateGeometryExpressions may be the other side's.
                if (tolerance.Value == 0)
                {
                    return this.TranslateServerSideFunctionTrue(context, translatedOtherExpression, translatedExpression, "STIntersects", negate);
                }

                // Use STDistance
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedOtherExpression, translatedExpression, tolerance, negate);
            }
            else
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedExpression);
                if (tolerance.Value == 0)
                {
                    return this.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "STIntersects", negate);
                }

                // Use STDistance
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedExpression, translatedOtherExpression, tolerance, negate);
            }
        }

        /// <summary>
        /// Touch is never tested exactly on the server; a server condition narrows the rows and a
        /// client-side filter runs Touch2DPredicate per record. The cases are a right side not from
        /// the database, a left side not from the database, or both sides from the database. In
        /// each case an evaluable constant is folded into one predicate prepared at translation
        /// time.
        /// </summary>
        public override ITranslatedCondition TranslateTouch(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            // Touch is treated as symmetric, so the same predicate serves whichever side it is
            // prepared from.
            GetSpatialPredicate getPredicate = (Geometry geom, double tol) => geom.Touch2DPredicate(tol);
            if (negate)
            {
                // Negation wraps the predicate, so the client filter keeps the rows where the
                // relation fails.
                getPredicate = this.NegatePredicate(getPredicate);
            }

            // The right side does not depend on the database.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // A negated relation can hold for rows far from the filter geometry, so the server
                // only excludes null left geometries; the plain relation can first be narrowed by
                // the spatial filter condition.
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                // The predicate is prepared once from the constant and tested against each row's
                // left geometry.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                // For a non-constant value, false prepares the predicate from each record's right
                // geometry and applies it to the left.
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // The left side does not depend on the database, so the null test moves to the
                // right side.
                result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                // A left value that is not an evaluable constant falls through to the two-sided
                // filter at the end.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                }
            }
            else
            {
                // Both sides come from the database; a negated test asks the server for both
                // geometries to be non-null, since the client filter yields null when either is
                // null.
                result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
            }

            // Reached for a non-constant left value or two database sides; true prepares the
            // predicate from each record's left geometry.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Equality goes to the server as STEquals only when the tolerance is zero; with a
        /// tolerance it follows the client-side pattern of TranslateTouch. The tolerance is always
        /// read from the left translation, which carries the right side's metadata if it had none
        /// of its own.
        /// </summary>
        public override ITranslatedCondition TranslateSpatialEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            Condition result;
            GetSpatialPredicate getPredicate = (Geometry geom, double tol) => geom.Equals2DPredicate(tol);
            if (negate)
            {
                getPredicate = this.NegatePredicate(getPredicate);
            }

            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedExpression);
                // The right side does not depend on the database, so STEquals is called on the
                // left.
                if (tolerance.Value == 0)
                {
                    return this.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "STEquals", negate);
                }

                // As in TranslateTouch, a negated equality may hold anywhere, so only a non-null
                // left geometry is required of the server.
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else
            {
                // Can we translate whole query to SqlServer?
                Tolerance tolerance = this.GetTolerance(translatedExpression);
                // The right side comes from the database; the left side's dependency now decides
                // the receiver.
                if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
                {
                    if (tolerance.Value == 0)
                    {
                        // The database-dependent right side receives STEquals.
                        return this.TranslateServerSideFunctionTrue(context, translatedOtherExpression, translatedExpression, "STEquals", negate);
                    }

                    result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                    // Filter value is constant
                    Geometry value;
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                    {
                        return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                    }
                }
                else
                {
                    // Both sides come from the database; the left side receives STEquals.
                    if (tolerance.Value == 0)
                    {
                        return this.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "STEquals", negate);
                    }

                    result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
                }
            }

            // In the two-sided filter the tolerance is the first metadata tolerance found, left
            // side first.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Covered-by is decided on the client. When the right side does not depend on the
        /// database, the predicate is prepared from it, so the reverse relation Covers is used:
        /// 'right covers left' holds exactly when 'left is covered by right'. In the other cases
        /// the predicate is prepared from the left side and CoveredBy is used as named.
        /// </summary>
        public override ITranslatedCondition TranslateCoveredBy(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            GetSpatialPredicate getPredicate;
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                getPredicate = (Geometry geom, double tol) => geom.Covers2DPredicate(tol);
                if (negate)
                {
                    getPredicate = this.NegatePredicate(getPredicate);
                    // Negated covering can hold far from the filter geometry, so the server only
                    // needs a non-null left geometry.
                    result = Condition.IsNotNull(expression);
                }
                else
                {
                    result = Condition.SpatialFilter(expression, otherExpression);
                }

                // Filter value is constant
                Geometry value;
                // The constant right geometry is prepared once with Covers and tested against each
                // left geometry.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                // false prepares Covers from each record's right geometry and applies it to the
                // left.
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else
            {
                // From here on the predicate is prepared from the left side, so the forward
                // relation applies.
                getPredicate = (Geometry geom, double tol) => geom.CoveredBy2DPredicate(tol);
                if (negate)
                {
                    getPredicate = this.NegatePredicate(getPredicate);
                }

                if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
                {
                    // The left side does not depend on the database, so the null test moves to the
                    // right side.
                    result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                    // Filter value is constant
                    Geometry value;
                    // A constant left geometry is prepared once with CoveredBy and each right-hand
                    // row is tested against it.
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                    {
                        return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                    }
                }
                else
                {
                    // Both sides come from the database, so a negated test needs both geometries
                    // non-null.
                    result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
                }
            }

            // true prepares CoveredBy from each record's left geometry.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Mirror of TranslateCoveredBy with Covers and CoveredBy swapped: with a right side not
        /// from the database, 'left covers right' is asked as 'right is covered by left'.
        /// </summary>
        public override ITranslatedCondition TranslateCovers(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            GetSpatialPredicate getPredicate;
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // Prepared from the right-hand geometry, hence the reversed relation.
                getPredicate = (Geometry geom, double tol) => geom.CoveredBy2DPredicate(tol);
                if (negate)
                {
                    getPredicate = this.NegatePredicate(getPredicate);
                    // The negated form narrows on the server only by a non-null left geometry.
                    result = Condition.IsNotNull(expression);
                }
                else
                {
                    result = Condition.SpatialFilter(expression, otherExpression);
                }

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else
            {
                // Prepared from the left-hand geometry, so the relation is used as named.
                getPredicate = (Geometry geom, double tol) => geom.Covers2DPredicate(tol);
                if (negate)
                {
                    getPredicate = this.NegatePredicate(getPredicate);
                }

                if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
                {
                    result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                    // Filter value is constant
                    Geometry value;
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                    {
                        return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                    }
                }
                else
                {
                    result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
                }
            }

            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Decided on the client like <see cref="TranslateCovers"/>; with a constant on the right,
        /// "row contains constant" is asked as "constant is inside row".
        /// </summary>
        public override ITranslatedCondition TranslateContains(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // forward is used when the predicate is prepared from the left side, reversed when it
            // is prepared from the right.
            return this.TranslateDirectedRelation(context, expression, otherExpression, negate,
                (Geometry geom, double tol) => geom.Contains2DPredicate(tol), (Geometry geom, double tol) => geom.Inside2DPredicate(tol));
        }

        /// <summary>
        /// Decided on the client like <see cref="TranslateCoveredBy"/>; with a constant on the right,
        /// "row is inside constant" is asked as "constant contains row".
        /// </summary>
        public override ITranslatedCondition TranslateInside(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // Argument order matches TranslateContains: the first delegate serves a left-side
            // preparation, the second a right-side one.
            return this.TranslateDirectedRelation(context, expression, otherExpression, negate,
                (Geometry geom, double tol) => geom.Inside2DPredicate(tol), (Geometry geom, double tol) => geom.Contains2DPredicate(tol));
        }

        /// <summary>
        /// Shared body of TranslateContains and TranslateInside, with the case split of
        /// TranslateCoveredBy. forward must state 'a relates to b', and reversed must state the
        /// same fact as 'b relates to a', because the first branch prepares the predicate from the
        /// right geometry. Negation is applied after the direction is chosen, so 'not contains'
        /// with a constant right side becomes a negated Inside test prepared from the constant.
        /// </summary>
        private ITranslatedCondition TranslateDirectedRelation(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate,
            GetSpatialPredicate forward, GetSpatialPredicate reversed)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            GetSpatialPredicate getPredicate;
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // The right side does not depend on the database, so the predicate is prepared
                // from it with the reversed relation.
                getPredicate = negate ? this.NegatePredicate(reversed) : reversed;
                // A negated relation narrows on the server only by a non-null left geometry.
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                // false prepares the reversed predicate from each record's right geometry.
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }

            // Past the first branch the right side depends on the database, and every remaining
            // path prepares from the left side.
            getPredicate = negate ? this.NegatePredicate(forward) : forward;
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // The left side does not depend on the database, so the null test moves to the
                // right side.
                result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                // An evaluable left constant becomes the single prepared geometry.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                }
            }
            else
            {
                // Both sides come from the database, so a negated test needs both geometries
                // non-null.
                result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
            }

            // true prepares forward from each record's left geometry.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// On has no reversed form; GetPredicatesFor flags it as not reversible, so the predicate
        /// is always prepared from the left side. A constant on the right is therefore not folded
        /// into the predicate. Instead it becomes a client-side value that every record yields, and
        /// the two-sided filter tests each left geometry's On predicate against it.
        /// </summary>
        public override ITranslatedCondition TranslateOn(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            // Negation is applied before any case is chosen, since every path uses the same
            // forward relation.
            GetSpatialPredicate getPredicate = (Geometry geom, double tol) => geom.On2DPredicate(tol);
            if (negate)
            {
                getPredicate = this.NegatePredicate(getPredicate);
            }

            // The right side does not depend on the database; unlike TranslateTouch, this branch
            // never returns early.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                // The replacement has no SQL text or placeholders; its only transformation returns
                // the captured constant for any record and index. It keeps the original name,
                // types and metadata so that GetTolerance in the two-sided filter still finds a
                // tolerance.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    // Provide the constant geometry on client side
                    translatedOtherExpression = new FinalizedCommonTranslatedExpression(
                        (string)null,
                        null,
                        new[]
                        {
                            new CreateClientSideTransformation(addExpression =>
                                new ClientSideTransformation((record, index) => 
                                    value
                                )
                            )
                        },
                        false,
                        translatedOtherExpression.Name,
                        translatedOtherExpression.ParameterType,
                        translatedOtherExpression.DotNetType,
                        translatedOtherExpression.MetaData
                    );
                }
            }
            else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // The left side does not depend on the database, so the null test moves to the
                // right side.
                result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                // A constant left side can be the prepared geometry, since On is then used in its
                // own direction.
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                }
            }
            else
            {
                // Both sides come from the database, so a negated test needs both geometries
                // non-null.
                result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
            }

            // Serves a right-hand parameter, a right-hand constant wrapped above, a non-constant
            // left value and two database sides; true prepares On from the left geometry.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Same case split as TranslateTouch, using OverlapBdyIntersect2DPredicate; the relation is
        /// treated as symmetric, so an evaluable constant on either side is prepared directly.
        /// </summary>
        public override ITranslatedCondition TranslateOverlapBdyIntersect(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            // Negation wraps the predicate before the cases, so all of them share the negated
            // test.
            GetSpatialPredicate getPredicate = (Geometry geom, double tol) => geom.OverlapBdyIntersect2DPredicate(tol);
            if (negate)
            {
                getPredicate = this.NegatePredicate(getPredicate);
            }

            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                }
            }
            else
            {
                result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
            }

            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Same case split as TranslateTouch, using OverlapBdyDisjoint2DPredicate; an evaluable
        /// constant on either side is prepared directly.
        /// </summary>
        public override ITranslatedCondition TranslateOverlapBdyDisjoint(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            Condition result;
            // Negation wraps the predicate before the cases, so all of them share the negated
            // test.
            GetSpatialPredicate getPredicate = (Geometry geom, double tol) => geom.OverlapBdyDisjoint2DPredicate(tol);
            if (negate)
            {
                getPredicate = this.NegatePredicate(getPredicate);
            }

            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedExpression);
                }
                return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
            }
            else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                // Filter value is constant
                Geometry value;
                if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                {
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                }
            }
            else
            {
                result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
            }

            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, translatedOtherExpression);
        }

        /// <summary>
        /// Always resolved on the server: a distance of zero becomes STIntersects, and any other
        /// distance becomes 'x.STDistance(y) &lt; distance' with the distance bound as a parameter.
        /// Column tolerance plays no part here. With distance 10, a row 9.9 away is kept and one
        /// exactly 10 away is dropped, because the comparison is strict.
        /// </summary>
        public override ITranslatedCondition TranslateWithinDistance(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, double distance, bool negate)
        {
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            // When the left side does not depend on the database, the right side receives the
            // method call.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                // Exact zero only; a tiny positive distance still goes to STDistance.
                if (distance == 0)
                {
                    return TranslateServerSideFunctionTrue(context, translatedOtherExpression, translatedExpression, "STIntersects", negate);
                }

                // Use STDistance
                Tolerance tolerance = Tolerance.Create(distance);
                // The distance value itself becomes the bound tolerance.
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedOtherExpression, translatedExpression, tolerance, negate);
            }
            else
            {
                if (distance == 0)
                {
                    return TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, "STIntersects", negate);
                }

                // Use STDistance
                Tolerance tolerance = Tolerance.Create(distance);
                return this.TranslateServerSideDistanceLessThanTolerance(context, translatedExpression, translatedOtherExpression, tolerance, negate);
            }
        }

        /// <summary>
        /// Dispatches a relation mask. AnyInteract overrides every other flag; no flag means only
        /// the spatial filter; exactly one flag goes to its single-relation method. With two or
        /// more flags the predicates are ORed on the client, so 'Touch or Equal' keeps a row
        /// satisfying either, and the negated form keeps rows satisfying neither.
        /// </summary>
        public override ITranslatedCondition TranslateSpatialRelates(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, Spatial_Mask.Struct mask, bool negate)
        {
            // Checked first, so a mask with AnyInteract and any other flags is treated as
            // AnyInteract alone.
            if (mask.AnyInteract)
            {
                return TranslateAnyInteract(context, expression, otherExpression, negate);
            }

            // Counts the nine flags other than AnyInteract; for example, Touch and Equal set gives
            // 2.
            int activeMasks = (mask.Contains ? 1 : 0) +
                              (mask.CoveredBy ? 1 : 0) +
                              (mask.Covers ? 1 : 0) +
                              (mask.Equal ? 1 : 0) +
                              (mask.Inside ? 1 : 0) +
                              (mask.On ? 1 : 0) +
                              (mask.OverlapByDisjoint ? 1 : 0) +
                              (mask.OverlapByIntersect ? 1 : 0) +
                              (mask.Touch ? 1 : 0);

            if (activeMasks == 0)
            {
                // We have to return whole table
                return TranslateSpatialFilter(context, expression, otherExpression, negate);
            }
            // The checks below test the same nine flags that were counted, so exactly one of them
            // matches.
            if (activeMasks == 1)
            {
                // We have exactly one mask, so there is "inner" method for that case
                if (mask.Contains)
                {
                    return TranslateContains(context, expression, otherExpression, negate);
                }
                if (mask.CoveredBy)
                {
                    return TranslateCoveredBy(context, expression, otherExpression, negate);
                }
                if (mask.Covers)
                {
                    return TranslateCovers(context, expression, otherExpression, negate);
                }
                if (mask.Equal)
                {
                    return TranslateSpatialEqual(context, expression, otherExpression, negate);
                }
                if (mask.Inside)
                {
                    return TranslateInside(context, expression, otherExpression, negate);
                }
                if (mask.On)
                {
                    return TranslateOn(context, expression, otherExpression, negate);
                }
                if (mask.OverlapByDisjoint)
                {
                    return TranslateOverlapBdyDisjoint(context, expression, otherExpression, negate);
                }
                if (mask.OverlapByIntersect)
                {
                    return TranslateOverlapBdyIntersect(context, expression, otherExpression, negate);
                }
                if (mask.Touch)
                {
                    return TranslateTouch(context, expression, otherExpression, negate);
                }

                // Cannot be reached while the count and these checks cover the same flags.
                throw new InvalidOperationException();
            }

            // We have more masks, we build whole condition manually
            List<KeyValuePair<GetSpatialPredicate, bool>> datas = this.GetPredicatesFor(mask, false);

            // Translated only on the multi-flag path, since the single-relation methods translate
            // on their own.
            FinalizedCommonTranslatedExpression translatedOtherExpression;
            FinalizedCommonTranslatedExpression translatedExpression = this.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

            FinalizedCommonTranslatedExpression finalTranslatedOtherExpression;
            Condition result;
            GetSpatialPredicate getPredicate;
            // The right side does not depend on the database.
            if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression), QueryAnalyzer.Variability.DatabaseDependent))
            {
                result = negate ? Condition.IsNotNull(expression) : Condition.SpatialFilter(expression, otherExpression);
                // Holds the left-hand translation for the single-value call below, where it is the
                // per-record geometry; both paths of the else branch reassign it.
                finalTranslatedOtherExpression = translatedExpression;
                // The predicate can be prepared from the right geometry only if every selected
                // relation has a reversed form; a set On flag sends control to the else branch.
                if (datas.All(delegate(KeyValuePair<GetSpatialPredicate, bool> pair) { return pair.Value; }))
                {
                    // Rebuilds the list with Contains and Inside, and Covers and CoveredBy,
                    // swapped, so each predicate prepared from the right geometry still states the
                    // left-to-right relation.
                    datas = this.GetPredicatesFor(mask, true);
                    // Combined with OR before negation, so a negated mask keeps rows where none of
                    // the relations hold.
                    getPredicate = this.CombinePredicates(datas.Select(delegate(KeyValuePair<GetSpatialPredicate, bool> pair) { return pair.Key; }));
                    if (negate)
                    {
                        getPredicate = NegatePredicate(getPredicate);
                    }

                    // Filter value is constant
                    Geometry value;
                    // An evaluable constant is prepared once with the combined reversed predicates
                    // and tested against each left geometry.
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                    {
                        return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, finalTranslatedOtherExpression);
                    }

                    // Filter value is not constant
                    return this.TranslateClientSideSpatialCondition(context, result, getPredicate, false, translatedExpression, translatedOtherExpression);
                }
                else
                {
                    // Forward predicates, which must be prepared from the left geometry.
                    getPredicate = this.CombinePredicates(datas.Select(delegate(KeyValuePair<GetSpatialPredicate, bool> pair) { return pair.Key; }));
                    if (negate)
                    {
                        getPredicate = NegatePredicate(getPredicate);
                    }

                    // Filter value is constant
                    Geometry value;
                    // As in TranslateOn, a constant right side is wrapped as a value every record
                    // yields rather than folded into the predicate.
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(otherExpression, out value))
                    {
                        // Provide the constant geometry on client side
                        finalTranslatedOtherExpression = new FinalizedCommonTranslatedExpression(
                            (string)null,
                            null,
                            new[]
                            {
                                new CreateClientSideTransformation(addExpression =>
                                    new ClientSideTransformation((record, index) =>
                                        value
                                    )
                                )
                            },
                            false,
                            translatedOtherExpression.Name,
                            translatedOtherExpression.ParameterType,
                            translatedOtherExpression.DotNetType,
                            translatedOtherExpression.MetaData
                        );
                    }
                    else
                    {
                        // A parameter is read per record from its own column.
                        finalTranslatedOtherExpression = translatedOtherExpression;
                    }
                }
            }
            else
            {
                // The right side comes from the database, so forward predicates are prepared from
                // the left side.
                getPredicate = this.CombinePredicates(datas.Select(delegate(KeyValuePair<GetSpatialPredicate, bool> pair) { return pair.Key; }));
                if (negate)
                {
                    getPredicate = this.NegatePredicate(getPredicate);
                }

                // The left side does not depend on the database, so the null test moves to the
                // right side.
                if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression), QueryAnalyzer.Variability.DatabaseDependent))
                {
                    result = negate ? Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);

                    // Filter value is constant
                    Geometry value;
                    // An evaluable left constant becomes the single prepared geometry for the
                    // combined forward predicates.
                    if (QueryAnalyzer.TryEvaluateConstant<Geometry>(expression, out value))
                    {
                        return this.TranslateClientSideSpatialCondition(context, result, getPredicate, value, translatedOtherExpression);
                    }
                }
                else
                {
                    // Both sides come from the database, so a negated test needs both geometries
                    // non-null.
                    result = negate ? Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression) : Condition.SpatialFilter(expression, otherExpression);
                }
                // No wrapping is needed here, because a constant left side was already handled by
                // the single-value call.
                finalTranslatedOtherExpression = translatedOtherExpression;
            }

            // true prepares the combined predicate from each record's left geometry and tests the
            // right.
            return this.TranslateClientSideSpatialCondition(context, result, getPredicate, true, translatedExpression, finalTranslatedOtherExpression);
        }

        #endregion

        #region Server side support methods

        /// <summary>
        /// Translates both geometry expressions with the shared expression translator and fills
        /// gaps in each from the other. Parameter type and .NET type fall back to the other side
        /// and then to Geometry; metadata falls back to the other side's. The left side is
        /// completed first, so the right side can inherit the Geometry defaults. Both sides are
        /// finalized, the right one through the out parameter.
        /// </summary>
        protected virtual FinalizedCommonTranslatedExpression TranslateGeometryExpressions(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, out FinalizedCommonTranslatedExpression otherFinalized)
        {
            CommonTranslatedExpression translatedParNameExpression = (CommonTranslatedExpression)expression.Translate(this.GetExpressionTranslator(), context);
            CommonTranslatedExpression translatedOtherExpression = (CommonTranslatedExpression)otherExpression.Translate(this.GetExpressionTranslator(), context);
            // For example, a constant on the left with no types, against a column with geometry
            // metadata on the right, ends with the column's parameter type, .NET type and
            // metadata.
            translatedParNameExpression.ParameterType = translatedParNameExpression.ParameterType ?? translatedOtherExpression.ParameterType ?? DbDataType.Geometry;
            translatedParNameExpression.DotNetType = translatedParNameExpression.DotNetType ?? translatedOtherExpression.DotNetType ?? typeof(Geometry);
            translatedParNameExpression.MetaData = translatedParNameExpression.MetaData ?? translatedOtherExpression.MetaData;
            // The right side is filled after the left has been completed, so when neither had a
            // type both end with Geometry.
            translatedOtherExpression.ParameterType = translatedOtherExpression.ParameterType ?? translatedParNameExpression.ParameterType;
            translatedOtherExpression.DotNetType = translatedOtherExpression.DotNetType ?? translatedParNameExpression.DotNetType;
            translatedOtherExpression.MetaData = translatedOtherExpression.MetaData ?? translatedParNameExpression.MetaData;

            // Finalized after all values are copied, because the finalized forms are what the
            // callers read from then on.
            otherFinalized = translatedOtherExpression.Finalize();

            return translatedParNameExpression.Finalize();
        }

        /// <summary>
        /// Emits 'x.STDistance(y) &lt; t' or its negation. The tolerance is always bound as a
        /// double parameter, never inlined. The distance's placeholders come first and the
        /// tolerance's follow, so the text and the combined placeholder list stay aligned.
        /// </summary>
        protected virtual CommonTranslatedCondition TranslateServerSideDistanceLessThanTolerance(ITranslationContext context, FinalizedCommonTranslatedExpression expression, FinalizedCommonTranslatedExpression otherExpression, Tolerance tolerance, bool negate)
        {
            FinalizedCommonTranslatedExpression distance = this.TranslateServerSideFunction(expression, otherExpression, "STDistance");
            // Binding.Always is set on a copy of the context, so this constant becomes a parameter
            // whatever the caller's binding setting.
            CommonTranslatedExpression translatedTolerance = (CommonTranslatedExpression)this.GetExpressionTranslator().TranslateConstant(
                CommonTranslationContext.CreateFrom(context, c => { c.UseParameterBinding = CommonTranslationContext.Binding.Always; }),
                tolerance.Value,
                DbDataType.Double
            );
            FinalizedCommonTranslatedExpression finalTranslatedTolerance = translatedTolerance.Finalize();

            string leftCondition = distance.Text;
            // Shifts the tolerance text's placeholder numbers by the distance's placeholder count,
            // so they point past the distance's entries in the combined list.
            string rightCondition = this.IncrementPlaceholders(finalTranslatedTolerance.Text, finalTranslatedTolerance.Placeholders.Count, distance.Placeholders.Count);

            // In SQL, NOT of an unknown comparison stays unknown, so a row whose distance is NULL
            // is excluded by both forms.
            if (negate)
            {
                // The negated condition reports precedence 300, below the 400 of the comparison it
                // wraps.
                return new CommonTranslatedCondition(
                    this.Combine(leftCondition, distance.Precedence, "not {0}<{1}", 400, rightCondition, finalTranslatedTolerance.Precedence),
                    this.Combine(distance.Placeholders, finalTranslatedTolerance.Placeholders)
                )
                {
                    Precedence = 300,
                    Operator = "not x"
                };
            }
            else
            {
                return new CommonTranslatedCondition(
                    this.Combine(leftCondition, distance.Precedence, "{0}<{1}", 400, rightCondition, finalTranslatedTolerance.Precedence),
                    this.Combine(distance.Placeholders, finalTranslatedTolerance.Placeholders)
                )
                {
                    Precedence = 400,
                    Operator = "x<y"
                };
            }
        }

        /// <summary>
        /// Emits 'x.Function(y) = 1' or its negation, for SQL Server geometry methods that return 1
        /// when the relation holds, such as Filter, STIntersects and STEquals. The literal 1 is
        /// bound as an Int32 parameter, and placeholders are joined the same way as in
        /// TranslateServerSideDistanceLessThanTolerance.
        /// </summary>
        protected virtual CommonTranslatedCondition TranslateServerSideFunctionTrue(ITranslationContext context, FinalizedCommonTranslatedExpression expression, FinalizedCommonTranslatedExpression otherExpression, string functionName, bool negate)
        {
            FinalizedCommonTranslatedExpression function = this.TranslateServerSideFunction(expression, otherExpression, functionName);
            // Binding.Always makes the 1 a parameter, never an inline literal.
            CommonTranslatedExpression translatedOne = (CommonTranslatedExpression)this.GetExpressionTranslator().TranslateConstant(
                CommonTranslationContext.CreateFrom(context, c => { c.UseParameterBinding = CommonTranslationContext.Binding.Always; }),
                1,
                DbDataType.Int32
            );
            FinalizedCommonTranslatedExpression finalTranslatedOne = translatedOne.Finalize();

            string leftCondition = function.Text;
            // The literal's placeholders are renumbered to follow the function's, matching the
            // Combine order below.
            string rightCondition = this.IncrementPlaceholders(finalTranslatedOne.Text, finalTranslatedOne.Placeholders.Count, function.Placeholders.Count);

            if (negate)
            {
                return new CommonTranslatedCondition(
                    this.Combine(leftCondition, function.Precedence, "not {0}={1}", 400, rightCondition, finalTranslatedOne.Precedence),
                    this.Combine(function.Placeholders, finalTranslatedOne.Placeholders)
                )
                {
                    Precedence = 300,
                    Operator = "not x"
                };
            }
            else
            {
                // The plain form reports precedence 400 with operator 'x=y'; the negated one
                // reports 300 with 'not x'.
                return new CommonTranslatedCondition(
                    this.Combine(leftCondition, function.Precedence, "{0}={1}", 400, rightCondition, finalTranslatedOne.Precedence),
                    this.Combine(function.Placeholders, finalTranslatedOne.Placeholders)
                )
                {
                    Precedence = 400,
                    Operator = "x=y"
                };
            }
        }

        /// <summary>
        /// A Condition that carries a SQL Server method name and two expressions, and translates to
        /// 'x.Function(y) = 1'. Its arguments are stored in the order functionName, expression,
        /// otherExpression, and Translate reads them back by position.
        /// </summary>
        protected class ServerSideFunctionTrueCondition : Condition
        {
            public ServerSideFunctionTrueCondition(string functionName, AbstractExpression expression, AbstractExpression otherExpression)
                : base(Translate, functionName, expression, otherExpression)
            {
            }

            /// <summary>
            /// Static translation callback handed to the base Condition; negate comes from the
            /// caller and passes straight through.
            /// </summary>
            private static ITranslatedCondition Translate(IConditionTranslator translator, ITranslationContext context, bool negate, params object[] arguments)
            {
                // The cast throws InvalidCastException for any other translator, so this condition
                // works only with SqlServerConditionTranslator or a subclass.
                SqlServerConditionTranslator sqlServerConditionTranslator = ((SqlServerConditionTranslator)translator);
                string functionName = (string)arguments[0];
                AbstractExpression expression = (AbstractExpression)arguments[1];
                AbstractExpression otherExpression = (AbstractExpression)arguments[2];

                FinalizedCommonTranslatedExpression translatedOtherExpression;
                FinalizedCommonTranslatedExpression translatedExpression = sqlServerConditionTranslator.TranslateGeometryExpressions(context, expression, otherExpression, out translatedOtherExpression);

                return sqlServerConditionTranslator.TranslateServerSideFunctionTrue(context, translatedExpression, translatedOtherExpression, functionName, negate);
            }
        }

        /// <summary>
        /// Builds the expression 'x.Function(y)' from two finalized translations: left text 'a',
        /// right text 'b' and STDistance give 'a.STDistance(b)', and the display name is built the
        /// same way from the Names. The result is typed Double for every function. Its precedence
        /// of Int32.MaxValue marks it as binding tighter than any operator.
        /// </summary>
        protected virtual FinalizedCommonTranslatedExpression TranslateServerSideFunction(FinalizedCommonTranslatedExpression expression, FinalizedCommonTranslatedExpression otherExpression, string functionName)
        {
            // An expression with a client-side transformation, such as the constant wrapped in
            // TranslateOn, has no SQL text, so it cannot be placed inside a server-side call.
            if ((expression.CreateTransformation != null && expression.CreateTransformation.Count > 0) || (otherExpression.CreateTransformation != null && otherExpression.CreateTransformation.Count > 0))
            {
                throw new NotSupportedException("Expressions used in spatial query must not have client-side transformation.");
            }

            string parNameText = expression.Text;
            // The right side's placeholders are renumbered to follow the left side's, matching the
            // Combine order below.
            string otherText = IncrementPlaceholders(otherExpression.Text, otherExpression.Placeholders.Count, expression.Placeholders.Count);

            // Built with no client-side transformation, so the result can itself feed another
            // server-side call.
            return new FinalizedCommonTranslatedExpression(
                String.Format(CultureInfo.InvariantCulture, "{0}.{1}({2})", parNameText, functionName, otherText),
                Combine(expression.Placeholders, otherExpression.Placeholders),
                null,
                (CommonTranslatedExpression)null,
                String.Format(CultureInfo.InvariantCulture, "{0}.{1}({2})", expression.Name, functionName, otherExpression.Name),
                DbDataType.Double,
                typeof(double),
                null
            )
            {
                Precedence = Int32.MaxValue,
                Operator = String.Format(CultureInfo.InvariantCulture, "x.{0}(y)", functionName)
            };
        }

        #endregion

        #region Spatial filtering support

        /// <summary>
        /// True only when metadata exists and its data type is 'geometry' in any letter case;
        /// missing metadata gives false.
        /// </summary>
        protected virtual bool IsGeometry(CommonTranslatedExpression expression)
        {
            return expression.MetaData != null && String.Equals("geometry", expression.MetaData.DataType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the tolerance from one side's metadata. No metadata, or no tolerance in it, yields
        /// 0, which callers take as the signal to use exact server functions.
        /// </summary>
        protected virtual Tolerance GetTolerance(CommonTranslatedExpression expression)
        {
            // Use expression metadata
            if (expression.MetaData != null)
            {
                decimal? tolerance = expression.MetaData.Tolerance;
                if (tolerance.HasValue)
                {
                    // The decimal tolerance is converted to the nearest double, so 0.05 in
                    // metadata becomes the double closest to 0.05.
                    return Tolerance.Create(Decimal.ToDouble(tolerance.Value));
                }
            }
            return Tolerance.Create(0);
        }

        /// <summary>
        /// The left side wins when both carry a tolerance: a left 0.5 and a right 0.1 give 0.5.
        /// </summary>
        protected virtual Tolerance GetTolerance(CommonTranslatedExpression expression, CommonTranslatedExpression otherExpression)
        {
            // Use first tolerance found in expression metadata
            if (expression.MetaData != null)
            {
                // A left tolerance of exactly 0 is still a value and is returned; the right side
                // is not consulted.
                decimal? tolerance = expression.MetaData.Tolerance;
                if (tolerance.HasValue)
                {
                    return Tolerance.Create(Decimal.ToDouble(tolerance.Value));
                }
            }
            if (otherExpression.MetaData != null)
            {
                decimal? tolerance = otherExpression.MetaData.Tolerance;
                if (tolerance.HasValue)
                {
                    return Tolerance.Create(Decimal.ToDouble(tolerance.Value));
                }
            }

            return Tolerance.Create(0);
        }

        /// <summary>
        /// Widens the box by the tolerance on all three axes by passing UpdateBounds a point beyond
        /// each corner. For X from 0 to 10 with tolerance 0.5, the points carry -0.5 and 10.5.
        /// </summary>
        protected virtual void ExpandByTolerance(BoundingCube bounds, double tolerance)
        {
            // Runs before the Max call; the second call reads Max values, so the two calls can be
            // made in this order without one corner undoing the other.
            bounds.UpdateBounds(bounds.MinX - tolerance, bounds.MinY - tolerance, bounds.MinZ - tolerance);
            bounds.UpdateBounds(bounds.MaxX + tolerance, bounds.MaxY + tolerance, bounds.MaxZ + tolerance);
        }

        /// <summary>
        /// Drops Z and returns the rectangle as a closed ring of five points, the first repeated at
        /// the end. Bounds from 4.5 to 5.5 on both axes give (4.5,4.5), (5.5,4.5), (5.5,5.5),
        /// (4.5,5.5), (4.5,4.5).
        /// </summary>
        protected virtual Polygon To2DPolygon(BoundingCube bounds)
        {
            return new Polygon(new LinePoint[] {
                new LinePoint(bounds.MinX, bounds.MinY),
                new LinePoint(bounds.MaxX, bounds.MinY),
                new LinePoint(bounds.MaxX, bounds.MaxY),
                new LinePoint(bounds.MinX, bounds.MaxY),
                new LinePoint(bounds.MinX, bounds.MinY)
            });
        }

        /// <summary>
        /// Client-side test against one constant geometry. The predicate is prepared once, at
        /// translation time, from the constant and the tolerance in the row expression's metadata.
        /// The filter registered with TranslateWithClientSideFilter then applies it to each
        /// record's geometry, while baseCondition is still evaluated on the server to narrow the
        /// rows.
        /// </summary>
        protected virtual ITranslatedCondition TranslateClientSideSpatialCondition(ITranslationContext context, Condition baseCondition, GetSpatialPredicate getPredicate, Geometry value, FinalizedCommonTranslatedExpression expression)
        {
            Tolerance tolerance = GetTolerance(expression);

            // Make predicate
            Predicate<Geometry> predicate = getPredicate(value, tolerance.Value);

            // Create filter
            return this.TranslateWithClientSideFilter(context, baseCondition, addExpression =>
            {
                // Expression
                int index = addExpression(expression);

                // The index returned by addExpression is where each record holds the row geometry.
                return new ClientSideFilter(record =>
                {
                    Geometry geom = record.GetGeometry(index);
                    if (geom == null)
                    {
                        // A null geometry gives null rather than false, so the filter has three
                        // outcomes.
                        return null;
                    }

                    try
                    {
                        return predicate(geom);
                    }
                    catch (InvalidGeometryException)
                    {
                        // A geometry the predicate rejects with InvalidGeometryException also
                        // yields null instead of failing the whole result.
                        return null;
                    }
                });
            });
        }

        /// <summary>
        /// Client-side test between two geometries read from each record. useLeftSideForPredicate
        /// picks the geometry the predicate is prepared from: true prepares it from the left and
        /// tests the right, false does the reverse, which is why callers pass reversed relations
        /// with false. Prepared predicates are cached per filter, keyed by the preparing geometry,
        /// so a left geometry repeated over many rows is prepared once.
        /// </summary>
        protected virtual ITranslatedCondition TranslateClientSideSpatialCondition(ITranslationContext context, Condition baseCondition, GetSpatialPredicate getPredicate, bool useLeftSideForPredicate, FinalizedCommonTranslatedExpression expression, FinalizedCommonTranslatedExpression otherExpression)
        {
            // Left metadata tolerance first, then right, then 0.
            Tolerance tolerance = GetTolerance(expression, otherExpression);

            // Note that predicate can be call twice for single geometry
            if (useLeftSideForPredicate)
            {
                // Create filter
                return this.TranslateWithClientSideFilter(context, baseCondition, addExpression =>
                {
                    // Expressions
                    int index = addExpression(expression);
                    // Both columns are registered in order, and each index is where a record holds
                    // that side.
                    int otherIndex = addExpression(otherExpression);

                    // Create cache
                    WeakReferenceHashMap<Geometry, Predicate<Geometry>> cache = new WeakReferenceHashMap<Geometry, Predicate<Geometry>>();

                    return new ClientSideFilter(record =>
                    {
                        Geometry geom = record.GetGeometry(index);
                        if (geom == null)
                        {
                            return null;
                        }
                        Geometry otherGeom = record.GetGeometry(otherIndex);
                        if (otherGeom == null)
                        {
                            return null;
                        }

                        try
                        {
                            // Use cache
                            Predicate<Geometry> predicate;
                            // Only a miss prepares a new predicate; if preparation throws
                            // InvalidGeometryException, nothing is cached and the record gets
                            // null.
                            if (!cache.TryGetValue(geom, out predicate))
                            {
                                predicate = getPredicate(geom, tolerance.Value);
                                // The entry is added only after preparation has succeeded.
                                cache.Add(geom, predicate);
                            }

                            // Use predicate
                            return predicate(otherGeom);
                        }
                        catch (InvalidGeometryException)
                        {
                            // An invalid geometry on either side yields null for this record only.
                            return null;
                        }
                    });
                });
            }
            else
            {
                // Create filter
                return this.TranslateWithClientSideFilter(context, baseCondition, addExpression =>
                {
                    // Expressions
                    int index = addExpression(expression);
                    int otherIndex = addExpression(otherExpression);

                    // Create cache
                    WeakReferenceHashMap<Geometry, Predicate<Geometry>> cache = new WeakReferenceHashMap<Geometry, Predicate<Geometry>>();

                    return new ClientSideFilter(record =>
                    {
                        Geometry geom = record.GetGeometry(index);
                        if (geom == null)
                        {
                            return null;
                        }
                        Geometry otherGeom = record.GetGeometry(otherIndex);
                        if (otherGeom == null)
                        {
                            return null;
                        }

                        try
                        {
                            // Use cache
                            Predicate<Geometry> predicate;
                            // Here the cache is keyed by the right geometry, because the predicate
                            // is prepared from it and applied to the left.
                            if (!cache.TryGetValue(otherGeom, out predicate))
                            {
                                predicate = getPredicate(otherGeom, tolerance.Value);
                                cache.Add(otherGeom, predicate);
                            }

                            // Use predicate
                            return predicate(geom);
                        }
                        catch (InvalidGeometryException)
                        {
                            // An invalid geometry on either side yields null for this record only.
                            return null;
                        }
                    });
                });
            }
        }
        #endregion

        #region Spatial predicates workaround

        /// <summary>
        /// Two-stage test: the first call prepares from one geometry and a tolerance, and the
        /// returned Predicate answers for any other geometry. getPredicate(a, tol)(b) reads as 'a
        /// relates to b'.
        /// </summary>
        protected delegate Predicate<Geometry> GetSpatialPredicate(Geometry geometry, double tolerance);

        /// <summary>
        /// Keeps the preparation step and inverts only the final answer; an exception from the
        /// wrapped predicate still propagates.
        /// </summary>
        protected GetSpatialPredicate NegatePredicate(GetSpatialPredicate value)
        {
            return (geom, tolerance) =>
            {
                // The wrapped predicate is prepared once per preparation call, not once per test.
                Predicate<Geometry> predicate = value(geom, tolerance);
                return otherGeom =>
                {
                    return !predicate(otherGeom);
                };
            };
        }

        /// <summary>
        /// Lists one predicate for each set flag, in a fixed order, paired with whether the
        /// relation may be prepared from the right-hand geometry. With revertIfPossible, Contains
        /// and Inside, and Covers and CoveredBy, are swapped, so each predicate still states the
        /// left-to-right relation after the sides swap. Symmetric relations stay as they are, and a
        /// mask with no flags set gives an empty list.
        /// </summary>
        protected List<KeyValuePair<GetSpatialPredicate, bool>> GetPredicatesFor(Spatial_Mask.Struct mask, bool revertIfPossible)
        {
            List<KeyValuePair<GetSpatialPredicate, bool>> result = new List<KeyValuePair<GetSpatialPredicate, bool>>();

            if (mask.AnyInteract)
            {
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((g, tol) => g.AnyInteract2DPredicate(tol), true)); // not used
            }
            if (mask.Contains)
            {
                // With the sides swapped, 'left contains right' is asked as 'right is inside
                // left'.
                if (revertIfPossible)
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Inside2DPredicate(tol), true));
                }
                else
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Contains2DPredicate(tol), true));
                }
            }
            if (mask.CoveredBy)
            {
                if (revertIfPossible)
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Covers2DPredicate(tol), true));
                }
                else
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.CoveredBy2DPredicate(tol), true));
                }
            }
            if (mask.Covers)
            {
                if (revertIfPossible)
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.CoveredBy2DPredicate(tol), true));
                }
                else
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Covers2DPredicate(tol), true));
                }
            }
            // Equality reads the same both ways, so it is never swapped.
            if (mask.Equal)
            {
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Equals2DPredicate(tol), true));
            }
            if (mask.Inside)
            {
                if (revertIfPossible)
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Contains2DPredicate(tol), true));
                }
                else
                {
                    result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Inside2DPredicate(tol), true));
                }
            }
            if (mask.On)
            {
                // On is the only relation flagged false, and it is never swapped; any mask that
                // includes it stays on the forward path in TranslateSpatialRelates.
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.On2DPredicate(tol), false));
            }
            if (mask.OverlapByDisjoint)
            {
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.OverlapBdyDisjoint2DPredicate(tol), true));
            }
            if (mask.OverlapByIntersect)
            {
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.OverlapBdyIntersect2DPredicate(tol), true));
            }
            if (mask.Touch)
            {
                result.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Touch2DPredicate(tol), true));
            }

            // The order of this list is the order in which CombinePredicates tries the tests.
            return result;
        }

        /// <summary>
        /// ORs the predicates. The combined preparation prepares every inner predicate once from
        /// the same geometry and tolerance, and the combined test returns true at the first inner
        /// predicate that holds, in list order.
        /// </summary>
        protected GetSpatialPredicate CombinePredicates(IEnumerable<GetSpatialPredicate> items)
        {
            // Copied to an array once, so the source sequence is not enumerated again on every
            // preparation.
            GetSpatialPredicate[] predicates = items.ToArray();
            return (geom, tol) =>
            {
                // A fresh array on each preparation, so every prepared combination holds its own
                // inner predicates.
                Predicate<Geometry>[] geomPredicates = new Predicate<Geometry>[predicates.Length];
                for (int i = 0; i < geomPredicates.Length; i++)
                {
                    geomPredicates[i] = predicates[i](geom, tol);
                }

                return otherGeom =>
                {
                    for (int i = 0; i < geomPredicates.Length; i++)
                    {
                        // Short-circuits: later predicates are not evaluated once one holds.
                        if (geomPredicates[i](otherGeom))
                        {
                            return true;
                        }
                    }

                    // Also the immediate answer for an empty list, so a combination of no
                    // predicates never matches.
                    return false;
                };
            };
        }

        #endregion
    }
}
