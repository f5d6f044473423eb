/*
 * Declares the three translator contracts a database dialect implements to turn the data model's
 * query objects into something it can run. IQueryTranslator turns each whole query shape into an
 * ITranslatedQuery bound to one connection. IConditionTranslator and IExpressionTranslator turn
 * the parts of that query into opaque ITranslatedCondition and ITranslatedExpression values that
 * only the same dialect reads back. Every part method takes an ITranslationContext, which carries
 * state down as nested parts are translated. TranslateConditionDelegate and
 * TranslateExpressionDelegate forward an argument array to one of these methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Translates the query forms of one dialect.
    /// </summary>
    public interface IQueryTranslator
    {
        /// <summary>
        /// The largest number of values one IN list may hold.
        /// </summary>
        int InConditionSplitSize { get; }

        /// <summary>
        /// Each query shape has its own overload, so a dialect can emit a different statement for
        /// each added clause (where, order, limit) instead of testing for empty clauses.
        /// </summary>
        ITranslatedQuery Translate(SelectFromQuery query);

        /// <summary>
        /// The call binds to the overload of the query's static type, so a query held as its base
        /// type reaches a different overload.
        /// </summary>
        ITranslatedQuery Translate(SelectFromWhereQuery query);

        ITranslatedQuery Translate(SelectFromWhereOrderQuery query);

        /// <summary>
        /// The limit shape carries every clause of the other three shapes plus the limit.
        /// </summary>
        ITranslatedQuery Translate(SelectFromWhereOrderLimitQuery query);
    }

    /// <summary>
    /// Translates the conditions of one dialect.
    /// </summary>
    public interface IConditionTranslator
    {
        /// <summary>
        /// Every condition method takes a negate flag, which asks for the opposite of the named
        /// condition; with negate set, this method stands for a false condition.
        /// </summary>
        ITranslatedCondition TranslateTrue(ITranslationContext context, bool negate);
        ITranslatedCondition TranslateFalse(ITranslationContext context, bool negate);
        /// <summary>
        /// Receives the whole condition and a CreateClientSideFilter callback instead of operands,
        /// for conditions evaluated on the client.
        /// </summary>
        ITranslatedCondition TranslateWithClientSideFilter(ITranslationContext context, Condition condition, CreateClientSideFilter createFilter);
        /// <summary>
        /// Equality and the ordered comparisons take two expressions, which are translated through
        /// the expression translator's methods.
        /// </summary>
        ITranslatedCondition TranslateEquals(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateNotEquals(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateLessThan(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateMoreThan(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateLessThanOrEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateMoreThanOrEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        /// <summary>
        /// Both borders are expressions, so a range can be bounded by fields or parameters as well
        /// as by constants.
        /// </summary>
        ITranslatedCondition TranslateBetween(ITranslationContext context, AbstractExpression expression, AbstractExpression lowerBorder, AbstractExpression upperBorder, bool negate);
        ITranslatedCondition TranslateLike(ITranslationContext context, AbstractExpression expression, AbstractExpression pattern, bool negate);
        ITranslatedCondition TranslateIsNull(ITranslationContext context, AbstractExpression expression, bool negate);
        ITranslatedCondition TranslateIsNotNull(ITranslationContext context, AbstractExpression expression, bool negate);
        /// <summary>
        /// And, Or and Not take whole conditions, so translation recurses through this interface
        /// for each operand.
        /// </summary>
        ITranslatedCondition TranslateAnd(ITranslationContext context, Condition condition, Condition otherCondition, bool negate);
        ITranslatedCondition TranslateOr(ITranslationContext context, Condition condition, Condition otherCondition, bool negate);
        ITranslatedCondition TranslateNot(ITranslationContext context, Condition condition, bool negate);
        /// <summary>
        /// The spatial relations, from here to TranslateOverlapBdyDisjoint, take the same
        /// two-expression form as the comparisons.
        /// </summary>
        ITranslatedCondition TranslateSpatialFilter(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateAnyInteract(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateTouch(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateContains(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateInside(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateSpatialEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateCovers(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateCoveredBy(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateOn(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateOverlapBdyIntersect(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        ITranslatedCondition TranslateOverlapBdyDisjoint(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
        /// <summary>
        /// The distance is a plain double, not an expression, so it cannot come from a field or
        /// parameter.
        /// </summary>
        ITranslatedCondition TranslateWithinDistance(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, double distance, bool negate);
        /// <summary>
        /// The relation is named by a Spatial_Mask.Struct, not by a separate method per relation.
        /// </summary>
        ITranslatedCondition TranslateSpatialRelates(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, Spatial_Mask.Struct mask, bool negate);
        /// <summary>
        /// The values arrive as a non-generic IEnumerable; a list longer than InConditionSplitSize
        /// does not fit into one IN list, so with a split size of 1000, 2500 values need three
        /// lists.
        /// </summary>
        ITranslatedCondition TranslateIn(ITranslationContext context, AbstractExpression expression, IEnumerable values, bool negate);
        /// <summary>
        /// Takes ready SQL text with its own DataParameter array; the negate flag still applies
        /// around it.
        /// </summary>
        ITranslatedCondition TranslateFromSql(ITranslationContext context, string sqlText, DataParameter[] parameters, bool negate);
    }

    /// <summary>
    /// Translates the expressions of one dialect.
    /// </summary>
    public interface IExpressionTranslator
    {
        /// <summary>
        /// Both TranslateConstant overloads take a nullable type, so a call passing a bare null for
        /// the type is ambiguous to the compiler and needs a typed null.
        /// </summary>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        ITranslatedExpression TranslateConstant(ITranslationContext context, object value, ParameterType? parameterType);
        /// <summary>
        /// The DbDataType overload is the one to implement and call; the other is marked obsolete.
        /// </summary>
        ITranslatedExpression TranslateConstant(ITranslationContext context, object value, DbDataType? parameterType);
        ITranslatedExpression TranslateField(ITranslationContext context, AbstractField field);
        ITranslatedExpression TranslateParameter(ITranslationContext context, Parameter parameter);
        /// <summary>
        /// Receives the expression and a CreateClientSideTransformation callback, for expressions
        /// transformed on the client.
        /// </summary>
        ITranslatedExpression TranslateWithClientSideTransformation(ITranslationContext context, AbstractExpression expression, CreateClientSideTransformation createTransformation);
        ITranslatedExpression TranslateUpper(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateLower(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateTrim(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateConcatenate(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression);
        /// <summary>
        /// Count takes no operand expression.
        /// </summary>
        ITranslatedExpression TranslateCount(ITranslationContext context);
        ITranslatedExpression TranslateSumOf(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateMinOf(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateMaxOf(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateAbs(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateAdd(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression);
        ITranslatedExpression TranslateSubtract(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression);
        ITranslatedExpression TranslateNegate(ITranslationContext context, AbstractExpression expression);
        ITranslatedExpression TranslateMultiply(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression);
        ITranslatedExpression TranslateDivide(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression);
        /// <summary>
        /// The when clauses come as an array of condition/result pairs, not a dictionary, so their
        /// order is kept and the same condition may appear twice; elseClause gives the result when
        /// no condition matches.
        /// </summary>
        ITranslatedExpression TranslateCase(ITranslationContext context, KeyValuePair<Condition, AbstractExpression>[] caseWhenClauses, AbstractExpression elseClause);
    }
}
