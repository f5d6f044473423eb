/*
 * Translates spatial query conditions into Oracle Spatial SQL text built on the sdo_filter,
 * sdo_relate, sdo_anyinteract and sdo_within_distance operators. Each public Translate method
 * chooses an operator string by checking, through IsVariable, which side depends on the database.
 * When only one side does, the query uses querytype=WINDOW with the database-dependent side first
 * where the method swaps. When both do, it uses querytype=JOIN. TranslateSpatialRelates reads a
 * mask, dispatches single-flag masks to the matching method and builds one combined sdo_relate for
 * several flags. Every path ends in TranslateSpatialCondition, which appends the "='TRUE'"
 * comparison and an optional "not " and passes the text, still holding its {0} and {1}
 * placeholders, to the base TranslateCondition.
 */
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Tools.Delegates;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Query
{
    //
    // Summary:
    //     A condition translator for an Oracle query.
    public class OracleConditionTranslator : CommonConditionTranslator
    {
        //
        // Summary:
        //     Creates a new instance of the OracleConditionTranslator class.
        public OracleConditionTranslator(GetSqlBuilderDelegate getSqlBuilder, Autodesk.Map.IM.Tools.Delegates.Lazy<CommonExpressionTranslator> getExpressionTranslator)
            : base(getSqlBuilder, getExpressionTranslator)
        {
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.SpatialFilter
        //     condition.
        public override ITranslatedCondition TranslateSpatialFilter(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // When the second side does not depend on the database it is the window and the
            // arguments keep their order. When only the first side is independent, the arguments
            // are swapped so the database-dependent geometry comes first, since Oracle's spatial
            // operators take the indexed geometry first and the query window second. When both
            // sides depend on the database, the query uses querytype=JOIN without swapping.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, "sdo_filter({0},{1},'querytype=WINDOW')", expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, "sdo_filter({0},{1},'querytype=WINDOW')", otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_filter({0},{1},'querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.AnyInteract
        //     condition.
        public override ITranslatedCondition TranslateAnyInteract(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // Both sides are translated and finalized here only to read their dimension metadata,
            // which picks the operator. The SQL text itself is built later from the untranslated
            // expressions.
            FinalizedCommonTranslatedExpression finalizedOtherExpression;
            FinalizedCommonTranslatedExpression finalizedExpression = TranslateGeometryExpressions(context, expression, otherExpression, out finalizedOtherExpression);
            // The dimension count is read from the window side, so a 3-dimensional window selects
            // sdo_anyinteract, which carries no querytype. Any other count, including the default
            // of 2 when metadata is missing, selects sdo_relate with mask=ANYINTERACT.
            if (IsVariable(otherExpression) == false)
            {
                var numberOfDimensions = GetNumberOfDimensions((CommonTranslatedExpression)finalizedOtherExpression);
                if (numberOfDimensions == 3)
                    return TranslateSpatialCondition(context, "sdo_anyinteract({0},{1})", expression, otherExpression, negate);
                else
                    return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=ANYINTERACT querytype=WINDOW')", expression, otherExpression, negate);
            }
            else if (IsVariable(expression) == false)
            {
                // Here the first side is the window, so its dimensions decide the operator, and
                // the arguments are swapped to put the database-dependent side first.
                var numberOfDimensions = GetNumberOfDimensions((CommonTranslatedExpression)finalizedExpression);
                if (numberOfDimensions == 3)
                    return TranslateSpatialCondition(context, "sdo_anyinteract({0},{1})", otherExpression, expression, negate);
                else
                    return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=ANYINTERACT querytype=WINDOW')", otherExpression, expression, negate);
            }
            else
            {
                // When both sides are database-dependent, the first expression's metadata wins and
                // the second's is used only when the first has none. For example, with no metadata
                // on the first side and 3 on the second, the result is 3.
                var numberOfDimensions = GetNumberOfDimensions((CommonTranslatedExpression)finalizedExpression, (CommonTranslatedExpression)finalizedOtherExpression);
                if (numberOfDimensions == 3)
                    return TranslateSpatialCondition(context, "sdo_anyinteract({0},{1})", expression, otherExpression, negate);
                else
                    return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=ANYINTERACT querytype=JOIN')", expression, otherExpression, negate);
            }
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.Touch condition.
        public override ITranslatedCondition TranslateTouch(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // The TOUCH mask is symmetric, so the arguments may be swapped when only the first
            // side is a constant window.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=TOUCH querytype=WINDOW')", expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=TOUCH querytype=WINDOW')", otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=TOUCH querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.Contains
        //     condition.
        public override ITranslatedCondition TranslateContains(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // CONTAINS is directional, so the arguments are never swapped. If either side is
            // independent of the database, WINDOW is used with the original order, even when the
            // first side is the constant.
            if ((IsVariable(otherExpression) == false) || (IsVariable(expression) == false))
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=CONTAINS querytype=WINDOW')", expression, otherExpression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=CONTAINS querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.Inside
        //     condition.
        public override ITranslatedCondition TranslateInside(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // INSIDE follows the same rule as CONTAINS: the argument order is kept because
            // swapping would change the meaning, and WINDOW is chosen whenever at least one side
            // is not database-dependent.
            if ((IsVariable(otherExpression) == false) || (IsVariable(expression) == false))
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=INSIDE querytype=WINDOW')", expression, otherExpression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=INSIDE querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.SpatialEqual
        //     condition.
        public override ITranslatedCondition TranslateSpatialEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // EQUAL is symmetric, so it uses the same swap logic as TOUCH and the spatial filter.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=EQUAL querytype=WINDOW')", expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=EQUAL querytype=WINDOW')", otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=EQUAL querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.Covers
        //     condition.
        public override ITranslatedCondition TranslateCovers(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // COVERS is directional, so the argument order stays fixed in both the WINDOW and JOIN
            // forms.
            if ((IsVariable(otherExpression) == false) || (IsVariable(expression) == false))
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=COVERS querytype=WINDOW')", expression, otherExpression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=COVERS querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.CoveredBy
        //     condition.
        public override ITranslatedCondition TranslateCoveredBy(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // COVEREDBY is the directional inverse of COVERS and likewise never swaps its
            // arguments.
            if ((IsVariable(otherExpression) == false) || (IsVariable(expression) == false))
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=COVEREDBY querytype=WINDOW')", expression, otherExpression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=COVEREDBY querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.On condition.
        public override ITranslatedCondition TranslateOn(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // ON is treated as directional here, matching the non-commutative flags in
            // CountConditions, so no swap happens.
            if ((IsVariable(otherExpression) == false) || (IsVariable(expression) == false))
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=ON querytype=WINDOW')", expression, otherExpression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=ON querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.OverlapByIntersect
        //     condition.
        public override ITranslatedCondition TranslateOverlapBdyIntersect(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // OVERLAPBDYINTERSECT is symmetric and swaps the window into the second position like
            // TOUCH.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYINTERSECT querytype=WINDOW')", expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYINTERSECT querytype=WINDOW')", otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYINTERSECT querytype=JOIN')", expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.OverlapByDisjoint
        //     condition.
        public override ITranslatedCondition TranslateOverlapBdyDisjoint(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // OVERLAPBDYDISJOINT is symmetric and handled the same way as OVERLAPBDYINTERSECT.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYDISJOINT querytype=WINDOW')", expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYDISJOINT querytype=WINDOW')", otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, "sdo_relate({0},{1},'mask=OVERLAPBDYDISJOINT querytype=JOIN')", expression, otherExpression, negate);
        }
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.WithinDistance
        //     condition.
        public override ITranslatedCondition TranslateWithinDistance(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, double distance, bool negate)
        {
            // Passing "{0}" and "{1}" as format arguments writes the placeholders back into the
            // result, so only the distance is filled in now. The invariant culture keeps the
            // decimal point, so a distance of 2.5 yields "distance=2.5" rather than "distance=2,5"
            // under some locales.
            var queryType = string.Format(CultureInfo.InvariantCulture, "sdo_within_distance({0},{1},'distance={2}')", "{0}", "{1}", distance);
            // The distance operator has no querytype, so the join branch builds the same text as
            // the first branch. The only effect of the variability checks is the swap when the
            // first side is the constant.
            if (IsVariable(otherExpression) == false)
                return TranslateSpatialCondition(context, queryType, expression, otherExpression, negate);
            else if (IsVariable(expression) == false)
                return TranslateSpatialCondition(context, queryType, otherExpression, expression, negate);
            else
                return TranslateSpatialCondition(context, queryType, expression, otherExpression, negate);
        }
        //
        // Summary:
        //     Translates the Autodesk.Map.IM.Data.DAL.Queries.Support.ConditionKind.SpatialRelates
        //     condition.
        public override ITranslatedCondition TranslateSpatialRelates(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, Autodesk.Map.IM.Data.Spatial_Mask.Struct mask, bool negate)
        {
            // Besides the flag count, isCommutative reports whether the set flags allow the two
            // arguments to be swapped.
            var conditionsCount = CountConditions(mask, out var isCommutative);
            // An empty mask has no relation to test, so it falls back to the index-only spatial
            // filter.
            if (conditionsCount == 0)
                return TranslateSpatialFilter(context, expression, otherExpression, negate);
            else if (conditionsCount == 1)
            {
                // With exactly one flag set, exactly one of these branches matches, so the
                // dedicated method with its own swap rules handles the case. The throw is reached
                // only if CountConditions and these checks disagree on the flags.
                if (mask.AnyInteract == true)
                    return TranslateAnyInteract(context, expression, otherExpression, negate);
                else if (mask.Contains == true)
                    return TranslateContains(context, expression, otherExpression, negate);
                else if (mask.CoveredBy == true)
                    return TranslateCoveredBy(context, expression, otherExpression, negate);
                else if (mask.Covers == true)
                    return TranslateCovers(context, expression, otherExpression, negate);
                else if (mask.Equal == true)
                    return TranslateSpatialEqual(context, expression, otherExpression, negate);
                else if (mask.Inside == true)
                    return TranslateInside(context, expression, otherExpression, negate);
                else if (mask.On == true)
                    return TranslateOn(context, expression, otherExpression, negate);
                else if (mask.OverlapByDisjoint == true)
                    return TranslateOverlapBdyDisjoint(context, expression, otherExpression, negate);
                else if (mask.OverlapByIntersect == true)
                    return TranslateOverlapBdyIntersect(context, expression, otherExpression, negate);
                else if (mask.Touch == true)
                    return TranslateTouch(context, expression, otherExpression, negate);
                else
                    throw new InvalidOperationException();
            }
            // Two or more flags are combined into a single sdo_relate mask using the string that
            // Spatial_Mask.GetString produces for the whole mask.
            if (IsVariable(otherExpression) == false)
            {
                var queryType = "sdo_relate({0},{1},'mask={2} querytype=WINDOW')";
                var combinedMaskString = string.Format(CultureInfo.InvariantCulture, queryType, "{0}", "{1}", Autodesk.Map.IM.Data.Spatial_Mask.GetString(mask));
                return TranslateSpatialCondition(context, combinedMaskString, expression, otherExpression, negate);
            }
            else if (IsVariable(expression) == false)
            {
                var queryType = "sdo_relate({0},{1},'mask={2} querytype=WINDOW')";
                var combinedMaskString = string.Format(CultureInfo.InvariantCulture, queryType, "{0}", "{1}", Autodesk.Map.IM.Data.Spatial_Mask.GetString(mask));
                // The window may be moved to the second position only when every set flag is
                // commutative. For example, TOUCH plus EQUAL swaps, while TOUCH plus INSIDE keeps
                // the original order.
                if (isCommutative == true)
                    return TranslateSpatialCondition(context, combinedMaskString, otherExpression, expression, negate);
                else
                    return TranslateSpatialCondition(context, combinedMaskString, expression, otherExpression, negate);
            }
            else
            {
                // In the JOIN case both sides are database-dependent and the order is kept
                // unchanged.
                var queryType = "sdo_relate({0},{1},'mask={2} querytype=JOIN')";
                var combinedMaskString = string.Format(CultureInfo.InvariantCulture, queryType, "{0}", "{1}", Autodesk.Map.IM.Data.Spatial_Mask.GetString(mask));
                return TranslateSpatialCondition(context, combinedMaskString, expression, otherExpression, negate);
            }
        }
        //
        // Summary:
        //     Determines whether the specified expression is variable.
        //
        // Parameters:
        //   expression:
        //     The expression to be verified.
        //
        // Returns:
        //     true if the specified expression is variable; otherwise, false.
        protected virtual bool IsVariable(AbstractExpression expression)
        {
            // Variability is a flag set, so the expression counts as variable whenever the
            // DatabaseDependent bit is present, even if other bits are also set.
            return (QueryAnalyzer.AnalyzeVariabilityOf(expression) & QueryAnalyzer.Variability.DatabaseDependent) != 0;
        }
        //
        // Summary:
        //     Translates the specified spatial condition.
        //
        // Parameters:
        //   context:
        //     The condition translation context.
        //
        //   relation:
        //     The spatial relation.
        //
        //   expression:
        //     The expression to be constrained.
        //
        //   otherExpression:
        //     The constraint expression.
        //
        //   negate:
        //     true if the condition should be negated; otherwise, false.
        //
        // Returns:
        //     The resulting condition.
        protected virtual ITranslatedCondition TranslateSpatialCondition(ITranslationContext context, string relation, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
        {
            // The relation is rendered as a comparison with 'TRUE'. For example, TOUCH with negate
            // set yields "not sdo_relate({0},{1},'mask=TOUCH querytype=WINDOW')='TRUE'".
            var stringBuilder = new StringBuilder();
            string @operator;
            int precedence;
            // A negated condition reports "not" with precedence 300 instead of "=" with precedence
            // 500, and both values are passed on to TranslateCondition.
            if (negate == true)
            {
                stringBuilder.Append("not ");
                @operator = "not";
                precedence = 300;
            }
            else
            {
                @operator = "=";
                precedence = 500;
            }
            // The relation text still contains its {0} and {1} placeholders, and
            // TranslateCondition receives both expressions together with it.
            stringBuilder.Append(relation);
            stringBuilder.Append("='TRUE'");
            // The comparison delegate throws NotSupportedException if TranslateCondition ever
            // invokes it for a spatial condition.
            return TranslateCondition(context, expression, stringBuilder.ToString(), @operator, precedence, delegate(int? cmp)
            {
                throw new NotSupportedException();
            }, otherExpression);
        }
        // Summary:
        //     Gets the maximum number of expressions allowed by an In condition.
        protected override int MaxInConditionSize => 999;

        //
        // Summary:
        //     Counts the conditions in the provided mask.
        //
        // Parameters:
        //   mask:
        //     The spatial mask.
        //
        //   isCommutative:
        //     Gets a value indicating whether the mask state is commutative.
        //
        // Returns:
        //     The number of found conditions.
        protected int CountConditions(Autodesk.Map.IM.Data.Spatial_Mask.Struct mask, out bool isCommutative)
        {
            // The mask starts out commutative and loses that status as soon as any directional
            // flag is found. The count is the number of flags set, from 0 to 10.
            isCommutative = true;
            var conditionsCount = 0;
            if (mask.AnyInteract == true)
                conditionsCount += 1;
            if (mask.Contains == true)
            {
                conditionsCount += 1;
                // CONTAINS, COVEREDBY, COVERS, INSIDE and ON each clear isCommutative.
                // ANYINTERACT, EQUAL, OVERLAPBDYDISJOINT, OVERLAPBDYINTERSECT and TOUCH leave it
                // unchanged. For example, ANYINTERACT plus COVERS gives a count of 2 and false.
                isCommutative = false;
            }
            if (mask.CoveredBy == true)
            {
                conditionsCount += 1;
                isCommutative = false;
            }
            if (mask.Covers == true)
            {
                conditionsCount += 1;
                isCommutative = false;
            }
            if (mask.Equal == true)
                conditionsCount += 1;
            if (mask.Inside == true)
            {
                conditionsCount += 1;
                isCommutative = false;
            }
            if (mask.On == true)
            {
                conditionsCount += 1;
                isCommutative = false;
            }
            if (mask.OverlapByDisjoint == true)
                conditionsCount += 1;
            if (mask.OverlapByIntersect == true)
                conditionsCount += 1;
            if (mask.Touch == true)
                conditionsCount += 1;
            return conditionsCount;
        }
        //
        // Summary:
        //     Translates the specified expressions and finalizes them.
        //
        // Parameters:
        //   context:
        //     The translation context.
        //
        //   expression:
        //     The expression to be translated.
        //
        //   otherExpression:
        //     The other expression to be translated.
        //
        //   otherFinalized:
        //     The other expression as finalized.
        //
        // Returns:
        //     The first expression as finalized.
        protected virtual FinalizedCommonTranslatedExpression TranslateGeometryExpressions(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, out FinalizedCommonTranslatedExpression otherFinalized)
        {
            var translatedExpression = (CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context);
            var translatedOtherExpression = (CommonTranslatedExpression)otherExpression.Translate(GetExpressionTranslator(), context);
            // Missing type information on the first expression is taken from the second, and the
            // parameter and .NET types then fall back to geometry. MetaData has no fallback and
            // can remain null on both sides.
            translatedExpression.ParameterType = translatedExpression.ParameterType ?? translatedOtherExpression.ParameterType ?? Autodesk.Map.IM.Data.Provider.DbDataType.Geometry;
            translatedExpression.DotNetType = translatedExpression.DotNetType ?? translatedOtherExpression.DotNetType ?? typeof(Autodesk.Map.IM.Graphic.Geometry);
            translatedExpression.MetaData = translatedExpression.MetaData ?? translatedOtherExpression.MetaData;
            // The second expression is filled from the first only after the first has been
            // completed, so when both types were missing the second also ends up with the geometry
            // defaults.
            translatedOtherExpression.ParameterType = translatedOtherExpression.ParameterType ?? translatedExpression.ParameterType;
            translatedOtherExpression.DotNetType = translatedOtherExpression.DotNetType ?? translatedExpression.DotNetType;
            translatedOtherExpression.MetaData = translatedOtherExpression.MetaData ?? translatedExpression.MetaData;
            // Both expressions are finalized only after each has borrowed the other's missing
            // values, so neither is finalized without type information that the other side could
            // supply.
            otherFinalized = translatedOtherExpression.Finalize();
            return translatedExpression.Finalize();
        }
        //
        // Summary:
        //     Gets the number of dimensions for the specified expression.
        //
        // Parameters:
        //   expression:
        //     The expression for which to count the number of dimensions.
        //
        // Returns:
        //     The number of dimensions.
        protected virtual int GetNumberOfDimensions(CommonTranslatedExpression expression)
        {
            // An expression without metadata is treated as 2-dimensional, which in
            // TranslateAnyInteract selects sdo_relate rather than sdo_anyinteract.
            return expression.MetaData?.NumberOfDimensions ?? 2;
        }
        //
        // Summary:
        //     Gets the number of dimensions for the specified expressions.
        //
        // Parameters:
        //   expression:
        //     The first expression.
        //
        //   otherExpression:
        //     The second expression.
        //
        // Returns:
        //     The number of dimensions.
        protected virtual int GetNumberOfDimensions(CommonTranslatedExpression expression, CommonTranslatedExpression otherExpression)
        {
            // The first expression's metadata takes priority, the second's is used only when the
            // first has none, and 2 is the default when neither has any.
            return expression.MetaData?.NumberOfDimensions ?? otherExpression.MetaData?.NumberOfDimensions ?? 2;
        }
    }
}
