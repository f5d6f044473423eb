/*
 * Turns query conditions into SQL predicate text with numbered {n} placeholders, and falls back to
 * client-side record filters when a finalized operand carries a CreateTransformation. The
 * comparison methods route through TranslateCondition, which translates both operands with the
 * expression translator, copies missing type information from one side to the other, and finalizes
 * them. It then either joins the SQL text with precedence-based parentheses or builds a
 * CreateClientSideFilter that registers expressions through AddExpression and returns a per-Record
 * predicate yielding true, false or null. And, Or and Not push negation down into their operands,
 * renumber the right side's placeholders and merge the placeholder lists. Spatial predicates and
 * the IN-list chunk size are left to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common
{
	/// <summary>
	/// Precedence values used throughout: 500 for constant predicates, 400 for comparisons, 300 for
	/// "not", 200 for "and", 100 for "or". Apply and Combine add parentheses around an operand
	/// whose precedence is less than or equal to the operator's.
	/// </summary>
	public abstract class CommonConditionTranslator : IConditionTranslator
	{
		#region Construction
		/// <summary>
		/// Both delegates are required. The expression translator is held as the delegate returned
		/// by GetCached, which GetExpressionTranslator invokes on every translation.
		/// </summary>
		public CommonConditionTranslator([NotNull] GetSqlBuilderDelegate getSqlBuilder, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<CommonExpressionTranslator> getExpressionTranslator)
		{
			if (getSqlBuilder == null) throw new ArgumentNullException("getSqlBuilder");
			if (getExpressionTranslator == null) throw new ArgumentNullException("getExpressionTranslator");

			this.getSqlBuilder = getSqlBuilder;
			this.getExpressionTranslator = getExpressionTranslator.GetCached();
		}
		#endregion

		#region Abstract methods
		/// <summary>
		/// Subclasses supply the dialect-specific spatial predicates. Each receives the negate flag
		/// and must return the complement itself when that flag is set.
		/// </summary>
		public abstract ITranslatedCondition TranslateSpatialFilter(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateAnyInteract(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateTouch(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateContains(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateInside(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateSpatialEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateCovers(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateCoveredBy(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateOn(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateOverlapBdyIntersect(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateOverlapBdyDisjoint(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate);
		public abstract ITranslatedCondition TranslateWithinDistance(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, double distance, bool negate);
		public abstract ITranslatedCondition TranslateSpatialRelates(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, Spatial_Mask.Struct mask, bool negate);
		#endregion

		#region Default implementations
		/// <summary>
		/// A negated TRUE is delegated to TranslateFalse with negate false, so the two methods
		/// cannot bounce back and forth. Precedence 500 is above every operator precedence used
		/// here, so "1=1" is never wrapped in parentheses.
		/// </summary>
		public virtual ITranslatedCondition TranslateTrue(ITranslationContext context, bool negate)
		{
			if (negate)
				return TranslateFalse(context, false);

			return new CommonTranslatedCondition("1=1") { Precedence = 500, Operator = "x=x" };
		}

		/// <summary>
		/// Mirror of TranslateTrue: "1=0" with precedence 500, and a negated FALSE becomes TRUE.
		/// </summary>
		public virtual ITranslatedCondition TranslateFalse(ITranslationContext context, bool negate)
		{
			if (negate)
				return TranslateTrue(context, false);

			return new CommonTranslatedCondition("1=0") { Precedence = 500, Operator = "x=y" };
		}

		/// <summary>
		/// Keeps the SQL text, placeholders, operator and precedence of the translated condition,
		/// and ANDs the new filter factory onto any filter the condition already has. Callers in
		/// this class pass Condition.True, so the SQL part is "1=1" and only the client filter
		/// decides. The placeholders are copied into a fresh array, which is null when there are
		/// none.
		/// </summary>
		public virtual ITranslatedCondition TranslateWithClientSideFilter(ITranslationContext context, Condition condition, CreateClientSideFilter createFilter)
		{
			CommonTranslatedCondition translatedCondition = (CommonTranslatedCondition)condition.Translate(this, context, false);
			return new CommonTranslatedCondition(translatedCondition.Text, CombineAnd(translatedCondition.CreateFilter, createFilter), ToArray(translatedCondition.Placeholders))
			{
				Operator = translatedCondition.Operator,
				Precedence = translatedCondition.Precedence
			};
		}

		/// <summary>
		/// Negation is handled by switching to the complementary operator instead of adding "not".
		/// The client evaluator maps an unknown (null) comparison to null and a zero comparison to
		/// true.
		/// </summary>
		public virtual ITranslatedCondition TranslateEquals(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateNotEquals(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}={1}", "x=y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value == 0;
			}, otherExpression);
		}

		/// <summary>
		/// The complement of equality is inequality. A null comparison stays null, so NULL stays
		/// unknown under either operator.
		/// </summary>
		public virtual ITranslatedCondition TranslateNotEquals(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateEquals(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}!={1}", "x!=y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value != 0;
			}, otherExpression);
		}

		/// <summary>
		/// not(x&lt;y) is written as x&gt;=y. Both forms give NULL when either side is NULL, so the
		/// switch keeps SQL's three-valued result.
		/// </summary>
		public virtual ITranslatedCondition TranslateLessThan(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateMoreThanOrEqual(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}<{1}", "x<y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value < 0;
			}, otherExpression);
		}

		/// <summary>
		/// not(x&gt;y) becomes x&lt;=y. Client-side, a positive comparison result means true.
		/// </summary>
		public virtual ITranslatedCondition TranslateMoreThan(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateLessThanOrEqual(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}>{1}", "x>y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value > 0;
			}, otherExpression);
		}

		/// <summary>
		/// not(x&lt;=y) becomes x&gt;y.
		/// </summary>
		public virtual ITranslatedCondition TranslateLessThanOrEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateMoreThan(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}<={1}", "x<=y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value <= 0;
			}, otherExpression);
		}

		/// <summary>
		/// not(x&gt;=y) becomes x&lt;y.
		/// </summary>
		public virtual ITranslatedCondition TranslateMoreThanOrEqual(ITranslationContext context, AbstractExpression expression, AbstractExpression otherExpression, bool negate)
		{
			if (negate)
				return TranslateLessThan(context, expression, otherExpression, false);

			return TranslateCondition(context, expression, "{0}>={1}", "x>=y", 400, delegate(int? cmp)
			{
				if (cmp == null)
					return null;
				return cmp.Value >= 0;
			}, otherExpression);
		}

		public ITranslatedCondition TranslateBetween(ITranslationContext context, AbstractExpression expression, AbstractExpression lowerBorder, AbstractExpression upperBorder, bool negate)
		{
			// Let the expression translators unify the data types

			CommonExpressionTranslator expressionTranslator = GetExpressionTranslator();
			CommonTranslatedExpression translatedExpression = (CommonTranslatedExpression)expression.Translate(expressionTranslator, context);
			// The lower and upper borders ask for the parameter names "low" and "high" through a
			// derived context. The main expression uses the caller's context unchanged.
			CommonTranslatedExpression translatedLower = (CommonTranslatedExpression)lowerBorder.Translate(expressionTranslator, CommonTranslationContext.CreateFrom(context, delegate(CommonTranslationContext c) { c.PreferredParameterName = "low"; }));
			CommonTranslatedExpression translatedUpper = (CommonTranslatedExpression)upperBorder.Translate(expressionTranslator, CommonTranslationContext.CreateFrom(context, delegate(CommonTranslationContext c) { c.PreferredParameterName = "high"; }));

			// Each operand takes any missing ParameterType, DotNetType or MetaData from the other
			// two, in the fixed order expression, lower, upper. For example, a column compared
			// with two untyped constants passes its type to both borders.
			translatedExpression.ParameterType = translatedExpression.ParameterType ?? translatedLower.ParameterType ?? translatedUpper.ParameterType;
			translatedExpression.DotNetType = translatedExpression.DotNetType ?? translatedLower.DotNetType ?? translatedUpper.DotNetType;
			translatedExpression.MetaData = translatedExpression.MetaData ?? translatedLower.MetaData ?? translatedUpper.MetaData;

			translatedLower.ParameterType = translatedLower.ParameterType ?? translatedExpression.ParameterType ?? translatedUpper.ParameterType;
			translatedLower.DotNetType = translatedLower.DotNetType ?? translatedExpression.DotNetType ?? translatedUpper.DotNetType;
			translatedLower.MetaData = translatedLower.MetaData ?? translatedExpression.MetaData ?? translatedUpper.MetaData;

			translatedUpper.ParameterType = translatedUpper.ParameterType ?? translatedExpression.ParameterType ?? translatedLower.ParameterType;
			translatedUpper.DotNetType = translatedUpper.DotNetType ?? translatedExpression.DotNetType ?? translatedLower.DotNetType;
			translatedUpper.MetaData = translatedUpper.MetaData ?? translatedExpression.MetaData ?? translatedLower.MetaData;

			FinalizedCommonTranslatedExpression finalizedExpression = translatedExpression.Finalize();
			FinalizedCommonTranslatedExpression finalizedLower = translatedLower.Finalize();
			FinalizedCommonTranslatedExpression finalizedUpper = translatedUpper.Finalize();

			// The server-side BETWEEN is used only when none of the three finalized operands has a
			// transformation, whether that list is null or empty.
			if (finalizedExpression.CreateTransformation == null || finalizedExpression.CreateTransformation.Count == 0)
			{
				if (finalizedLower.CreateTransformation == null || finalizedLower.CreateTransformation.Count == 0)
				{
					if (finalizedUpper.CreateTransformation == null || finalizedUpper.CreateTransformation.Count == 0)
					{
						// Do not consider client operators, translate directly to a server filter
						StringBuilder sb = new StringBuilder();
						List<Placeholder> placeholders = new List<Placeholder>();

						if (negate)
							sb.Append("not ");

						sb.Append(finalizedExpression.Text);
						placeholders.AddRange(finalizedExpression.Placeholders);
						sb.Append(" between ");
						// Each border's {n} numbers are shifted by the count of placeholders
						// already collected. If the expression uses {0} and each border has one
						// placeholder, the lower border becomes {1} and the upper border {2}.
						sb.Append(IncrementPlaceholders(finalizedLower.Text, finalizedLower.Placeholders.Count, placeholders.Count));
						placeholders.AddRange(finalizedLower.Placeholders);
						sb.Append(" and ");
						sb.Append(IncrementPlaceholders(finalizedUpper.Text, finalizedUpper.Placeholders.Count, placeholders.Count));
						placeholders.AddRange(finalizedUpper.Placeholders);

						// With negation the text starts with "not", so it takes the "not"
						// precedence of 300 and does not stay at the comparison level of 400.
						return new CommonTranslatedCondition(sb.ToString(), placeholders.ToArray())
						{
							Precedence = negate ? 300 : 400,
							Operator = negate ? "not x" : "x between y and z"
						};
					}
				}
			}

			// Find some indirect way to get two relations

			return TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
			{
				// All three operands are registered as fetched values. Their record indices are
				// captured once, when the filter is built, and reused for every record.
				int index = addExpression.Invoke(finalizedExpression);
				int lowerIndex = addExpression.Invoke(finalizedLower);
				int upperIndex = addExpression.Invoke(finalizedUpper);
				ClientSideComparer comparer = new ClientSideComparer(finalizedExpression.ParameterType, null);

				return delegate(Record record)
				{
					object x = record.GetValue(index);
					object lower = record.GetValue(lowerIndex);
					object upper = record.GetValue(upperIndex);

					// compare(lower, x) > 0 means x lies below the range. The filter then returns
					// negate: false for BETWEEN and true for NOT BETWEEN. For example, lower 5 and
					// x 3 give false without negation. An unknown comparison gives null.
					int? lowerCmp = comparer.CompareThreeState(lower, x);
					if (lowerCmp == null)
						return null;
					if (lowerCmp.Value > 0)
						return negate;

					// compare(x, upper) > 0 means x lies above the range. Reaching the end means
					// lower <= x <= upper, so the result is !negate.
					int? upperCmp = comparer.CompareThreeState(x, upper);
					if (upperCmp == null)
						return null;
					if (upperCmp.Value > 0)
						return negate;

					return !negate;
				};
			});
		}

		public ITranslatedCondition TranslateLike(ITranslationContext context, AbstractExpression expression, AbstractExpression pattern, bool negate)
		{
			// These two variables are captured by the filter. They keep the most recently compiled
			// pattern, so the regex is rebuilt only when the pattern value changes from one record
			// to the next.
			Regex lastRegex = null;
			string lastPattern = null;

			// The negated template starts with "not", so it uses precedence 300. The client-side
			// evaluator receives the record and both indices, because LIKE is matched by regex and
			// not by ClientSideComparer.
			return TranslateCondition(context, expression, (negate ? "not {0} like {1}" : "{0} like {1}"), (negate ? "not x" : "x like y"), (negate ? 300 : 400), delegate(Record record, int leftIndex, int rightIndex)
			{
				// A null value or a null pattern makes the result unknown (null), as SQL LIKE does
				// with NULL.
				string value = record.GetString(leftIndex);
				if (value == null)
					return null;
				string param = record.GetString(rightIndex);
				if (param == null)
					return null;

				// The cache key is compared with OrdinalIgnoreCase. A pattern that differs from
				// the previous one only by letter case reuses the regex already compiled.
				if (!string.Equals(param, lastPattern, StringComparison.OrdinalIgnoreCase))
				{
					lastPattern = param;
					lastRegex = CreateRegexForLikeCondition(param);
				}

				Regex regex = lastRegex;
				if (regex == null)
					return null;

				return negate ? !regex.IsMatch(value) : regex.IsMatch(value);
			}, pattern);
		}

		public virtual ITranslatedCondition TranslateIsNull(ITranslationContext context, AbstractExpression expression, bool negate)
		{
			if (negate)
				return TranslateIsNotNull(context, expression, false);

			// The expression is finalized right away. Its transformation decides between "is null"
			// SQL and a client filter.
			FinalizedCommonTranslatedExpression translatedExpression = ((CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context)).Finalize();

			// This check looks only for null. A transformation list that is present but empty
			// still takes the client-side path.
			if (translatedExpression.CreateTransformation == null)
			{
				// The operand is wrapped in parentheses when its precedence is 300 or lower, so an
				// operand such as "a or b" becomes "(a or b) is null".
				return new CommonTranslatedCondition(Apply(translatedExpression.Text, translatedExpression.Precedence, "{0} is null", 300), ToArray(translatedExpression.Placeholders))
				{
					Operator = "is null",
					Precedence = 400,
				};
			}

			return TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
			{
				int index = addExpression.Invoke(translatedExpression);

				return delegate(Record record)
				{
					object value = record.GetValue(index);
					// null, DBNull, and a DatabaseValues whose IsNullGeometry is true all count as
					// NULL. This filter never returns null (unknown), because IS NULL is always
					// determinate.
					return value == null || DBNull.Value == value || (value is DatabaseValues && ((DatabaseValues)value).IsNullGeometry);
				};
			});
		}

		public virtual ITranslatedCondition TranslateIsNotNull(ITranslationContext context, AbstractExpression expression, bool negate)
		{
			if (negate)
				return TranslateIsNull(context, expression, false);

			FinalizedCommonTranslatedExpression translatedExpression = ((CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context)).Finalize();

			if (translatedExpression.CreateTransformation == null)
			{
				// Here the operator precedence passed to Apply is 400, so an operand that is
				// itself a comparison is wrapped in parentheses.
				return new CommonTranslatedCondition(Apply(translatedExpression.Text, translatedExpression.Precedence, "{0} is not null", 400), ToArray(translatedExpression.Placeholders))
				{
					Operator = "is not null",
					Precedence = 400,
				};
			}

			return TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
			{
				int index = addExpression.Invoke(translatedExpression);

				return delegate(Record record)
				{
					object value = record.GetValue(index);
					// This is the exact complement of the IS NULL filter, so a null geometry
					// counts as absent here as well.
					return value != null && DBNull.Value != value && !(value is DatabaseValues && ((DatabaseValues)value).IsNullGeometry);
				};
			});
		}

		/// <summary>
		/// Public entry point. The operands are translated without negation.
		/// </summary>
		[DelegationMethod]
		public virtual ITranslatedCondition TranslateAnd(ITranslationContext context, Condition condition, Condition otherCondition, bool negate)
		{
			return TranslateAnd(context, condition, otherCondition, negate, false);
		}

		/// <summary>
		/// De Morgan: a negated AND becomes an OR, and the negate flag for both operands is
		/// flipped. not(A and B) becomes (not A) or (not B), and not((not A) and (not B)) becomes A
		/// or B.
		/// </summary>
		public virtual ITranslatedCondition TranslateAnd(ITranslationContext context, Condition condition, Condition otherCondition, bool negate, bool negateLeftAndRightSide)
		{
			if (negate)
				return TranslateOr(context, condition, otherCondition, false, !negateLeftAndRightSide);

			CommonTranslatedCondition translatedCondition = (CommonTranslatedCondition)condition.Translate(this, context, negateLeftAndRightSide);
			// A child that is itself "and" gets int.MaxValue, so Combine leaves it without
			// parentheses. AND is associative, so "a and b and c" stays flat.
			int leftPrecedence = (string.Equals("and", translatedCondition.Operator) ? int.MaxValue : translatedCondition.Precedence);
			CommonTranslatedCondition translatedOtherCondition = (CommonTranslatedCondition)otherCondition.Translate(this, context, negateLeftAndRightSide);
			int rightPrecedence = (string.Equals("and", translatedOtherCondition.Operator) ? int.MaxValue : translatedOtherCondition.Precedence);

			ICollection<Placeholder> left = translatedCondition.Placeholders;
			string leftText = translatedCondition.Text;
			ICollection<Placeholder> right = translatedOtherCondition.Placeholders;
			// The right text is renumbered past the left side's placeholder count, so both texts
			// can share one placeholder array.
			string rightText = IncrementPlaceholders(translatedOtherCondition.Text, right.Count, left.Count);

			// The SQL texts are joined with "and", and the client filters are combined with
			// three-valued AND. Either filter may be null.
			return new CommonTranslatedCondition(Combine(leftText, leftPrecedence, "{0} and {1}", 200, rightText, rightPrecedence), CombineAnd(translatedCondition.CreateFilter, translatedOtherCondition.CreateFilter), Combine(left, right))
			{
				Operator = "and",
				Precedence = 200,
			};
		}

		[DelegationMethod]
		public virtual ITranslatedCondition TranslateOr(ITranslationContext context, Condition condition, Condition otherCondition, bool negate)
		{
			return TranslateOr(context, condition, otherCondition, negate, false);
		}

		/// <summary>
		/// Counterpart of the five-argument TranslateAnd. A negated OR becomes an AND with each
		/// operand's negation flipped.
		/// </summary>
		protected virtual ITranslatedCondition TranslateOr(ITranslationContext context, Condition condition, Condition otherCondition, bool negate, bool negateLeftAndRightSide)
		{
			if (negate)
				return TranslateAnd(context, condition, otherCondition, false, !negateLeftAndRightSide);

			CommonTranslatedCondition translatedCondition = (CommonTranslatedCondition)condition.Translate(this, context, negateLeftAndRightSide);
			int leftPrecedence = (string.Equals("or", translatedCondition.Operator) ? int.MaxValue : translatedCondition.Precedence);
			CommonTranslatedCondition translatedOtherCondition = (CommonTranslatedCondition)otherCondition.Translate(this, context, negateLeftAndRightSide);
			int rightPrecedence = (string.Equals("or", translatedOtherCondition.Operator) ? int.MaxValue : translatedOtherCondition.Precedence);

			CreateClientSideFilter leftFilter = translatedCondition.CreateFilter;
			ICollection<Placeholder> left = translatedCondition.Placeholders;
			string leftText = translatedCondition.Text;
			CreateClientSideFilter rightFilter = translatedOtherCondition.CreateFilter;
			ICollection<Placeholder> right = translatedOtherCondition.Placeholders;
			string rightText = IncrementPlaceholders(translatedOtherCondition.Text, right.Count, left.Count);

			// When both sides are plain SQL, or both have client filters, the texts are joined
			// with "or" and the filters with CombineOr.
			if ((leftFilter == null) == (rightFilter == null))
			{
				return new CommonTranslatedCondition(Combine(leftText, leftPrecedence, "{0} or {1}", 100, rightText, rightPrecedence), CombineOr(leftFilter, rightFilter), Combine(left, right))
				{
					Operator = "or",
					Precedence = 100,
				};
			}

			// Mixed case: the side without a filter is rewritten as a CASE expression yielding 1,
			// 0 or null. It is fetched as a column, so the OR can be decided on the client
			// together with the other side's filter.
			string expression = string.Format(CultureInfo.InvariantCulture, "case when {0} then 1 when not ({0}) then 0 else null end", (leftFilter == null ? leftText : rightText));
			CreateClientSideFilter filter = leftFilter ?? rightFilter;
			Placeholder[] placeholders = Combine(left, right);

			return new CommonTranslatedCondition(Combine(leftText, leftPrecedence, "{0} or {1}", 100, rightText, rightPrecedence), delegate(AddExpression addExpression)
			{
				// The CASE expression is registered as an Int32 / int? value using the merged
				// placeholder array, whose numbering matches the renumbered texts.
				int expressionIndex = addExpression.Invoke(new FinalizedCommonTranslatedExpression(expression, placeholders, null, false, expression, DbDataType.Int32, typeof(int?), null));
				ClientSideFilter predicate = filter.Invoke(addExpression);

				return delegate(Record record)
				{
					int? value = record.GetInt32(expressionIndex);

					// A 1 from the SQL side decides true on its own. Otherwise the other side's
					// filter is tried.
					if (value == 1)
						return true;

					bool? subVal = predicate(record);
					if (subVal.HasValue && subVal.Value)
						return true;

					// Once either side is known and neither is true, the result is false. null is
					// returned only when both sides are unknown.
					if (value.HasValue || subVal.HasValue)
						return false;

					return null;
				};
			}, placeholders)
			{
				Operator = "or",
				Precedence = 100,
			};
		}

		public virtual ITranslatedCondition TranslateNot(ITranslationContext context, Condition condition, bool negate)
		{
			// Double negation cancels, so the operand is translated as it is.
			if (negate)
				return condition.Translate(this, context, false);

			CommonTranslatedCondition translatedCondition = (CommonTranslatedCondition)condition.Translate(this, context, false);
			// A child that is itself "not" is not wrapped in parentheses, which produces "not not
			// x".
			int leftPrecedence = (string.Equals("not", translatedCondition.Operator) ? int.MaxValue : translatedCondition.Precedence);
			CreateClientSideFilter createFilter = translatedCondition.CreateFilter;

			if (createFilter == null)
			{
				// Without a client filter, "not" is put in front of the text. The operand is
				// parenthesized when its precedence is 300 or lower, for example "not (a and b)".
				return new CommonTranslatedCondition(Apply(translatedCondition.Text, leftPrecedence, "not {0}", 300), ToArray(translatedCondition.Placeholders))
				{
					Operator = "not",
					Precedence = 300
				};
			}

			// "Not" filterable conditions are pregenerated
			// Thus re-negate the condition and translated "again"
			return condition.Translate(this, context, true);
		}

		/// <summary>
		/// The expression's own type information comes first. Any ParameterType, DotNetType or
		/// MetaData it lacks is taken from the first translated value that has it.
		/// </summary>
		public virtual ITranslatedCondition TranslateIn(ITranslationContext context, AbstractExpression expression, IEnumerable values, bool negate)
		{
			CommonExpressionTranslator expressionTranslator = GetExpressionTranslator();
			CommonTranslatedExpression translatedExpression = (CommonTranslatedExpression)expression.Translate(expressionTranslator, context);

			DbDataType? finalParameterType = translatedExpression.ParameterType;
			Type finalDotNetType = translatedExpression.DotNetType;
			IAttribute finalAttribute = translatedExpression.MetaData;

			List<KeyValuePair<object, CommonTranslatedExpression>> translatedValues = new List<KeyValuePair<object, CommonTranslatedExpression>>();
			foreach (object value in values)
			{
				// Each value is translated as a constant expression. The raw value is kept next to
				// its translation for the client-side paths.
				CommonTranslatedExpression translatedValue = (CommonTranslatedExpression)Autodesk.Map.IM.Data.DAL.Queries.Expression.Constant(value).Translate(expressionTranslator, context);
				finalParameterType = finalParameterType ?? translatedValue.ParameterType;
				finalDotNetType = finalDotNetType ?? translatedValue.DotNetType;
				finalAttribute = finalAttribute ?? translatedValue.MetaData;

				translatedValues.Add(new KeyValuePair<object, CommonTranslatedExpression>(value, translatedValue));
			}

			// An empty value list never matches, so it becomes 1=0, or 1=1 when negated as NOT IN.
			if (translatedValues.Count == 0)
				return TranslateFalse(context, negate);

			bool translateClientSide = false;

			translatedExpression.ParameterType = translatedExpression.ParameterType ?? finalParameterType;
			translatedExpression.DotNetType = translatedExpression.DotNetType ?? finalDotNetType;
			translatedExpression.MetaData = translatedExpression.MetaData ?? finalAttribute;

			FinalizedCommonTranslatedExpression finalized = translatedExpression.Finalize();
			// A transformation on the tested expression forces client-side evaluation. Otherwise
			// each value is finalized, and the first value that has a transformation also forces
			// it.
			translateClientSide = (finalized.CreateTransformation != null && finalized.CreateTransformation.Count != 0);

			FinalizedCommonTranslatedExpression[] otherFinalized = null;
			if (!translateClientSide)
			{
				otherFinalized = new FinalizedCommonTranslatedExpression[translatedValues.Count];
				for (int i = 0; i < translatedValues.Count; i++)
				{
					KeyValuePair<object, CommonTranslatedExpression> kv = translatedValues[i];
					CommonTranslatedExpression translatedValue = kv.Value;

					translatedValue.ParameterType = translatedValue.ParameterType ?? finalParameterType;
					translatedValue.DotNetType = translatedValue.DotNetType ?? finalDotNetType;
					translatedValue.MetaData = translatedValue.MetaData ?? finalAttribute;

					FinalizedCommonTranslatedExpression finalizedValue = translatedValue.Finalize();
					if (finalizedValue.CreateTransformation != null && finalizedValue.CreateTransformation.Count != 0)
					{
						translateClientSide = true;
						otherFinalized = null;
						break;
					}

					otherFinalized[i] = finalizedValue;
				}
			}

			if (translateClientSide)
			{
				// We have some client side operators
				// Use the client side variant

				ClientSideComparer clientSideComparer = new ClientSideComparer(finalParameterType, null);

				// The comparer is built from the merged parameter type.
				if (translatedValues.Count == 1)
				{
					// Simple comparison
					// Use client side equals

					KeyValuePair<object, CommonTranslatedExpression> kv = translatedValues[0];
					// The raw value (the key) is compared, not its SQL translation.
					object otherValue = kv.Key;

					return TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
					{
						int index = addExpression.Invoke(finalized);

						return delegate(Record record)
						{
							object x = record.GetValue(index);
							int? cmp = clientSideComparer.CompareThreeState(x, otherValue);
							// An unknown comparison gives false here, not null, for both IN and
							// NOT IN.
							return cmp != null && (negate ? cmp.Value != 0 : cmp.Value == 0);
						};
					});
				}

				// Omg it's a client side "in"
				// Let the BTree implementation do the dirty work

				BTreeSet<object> setOfValues = new BTreeSet<object>(clientSideComparer);

				foreach (KeyValuePair<object, CommonTranslatedExpression> kv in translatedValues)
					setOfValues.Put(kv.Key);

				return TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
				{
					int index = addExpression.Invoke(finalized);

					return delegate(Record record)
					{
						object x = record.GetValue(index);
						return (negate ? !setOfValues.Contains(x) : setOfValues.Contains(x));
					};
				});
			}

			// Use SQL in clauses which have a maximal size

			StringBuilder sb = new StringBuilder();
			List<Placeholder> placeholders = new List<Placeholder>();

			// The tested expression's placeholders are added only once, although its text is
			// repeated in every chunk. Each copy uses the same {n} numbers.
			if (finalized.Placeholders != null)
				placeholders.AddRange(finalized.Placeholders);

			// For a single chunk these stay as "in" (400) or "not" (300). Once a second chunk
			// starts, they change to "or" (100) or, when negated, "and" (200).
			string newOperator = (negate ? "not x" : "x in (y, z, ..)");
			int newPrecedence = (negate ? 300 : 400);
			int maxSize = MaxInConditionSize;
			int size = 0;
			int numConditions = 0;

			// At most MaxInConditionSize values go into one list. With a size of 2 and values a,
			// b, c, the text is "(x) in (a,b) or (x) in (c)". Negated, it is "(x) not in (a,b) and
			// (x) not in (c)".
			foreach (FinalizedCommonTranslatedExpression translatedValue in otherFinalized)
			{
				if (size == 0)
				{
					if (numConditions != 0)
					{
						if (negate)
						{
							sb.Append(" and ");
							newOperator = "and";
							newPrecedence = 200;
						}
						else
						{
							sb.Append(" or ");
							newOperator = "or";
							newPrecedence = 100;
						}
					}

					// The expression is wrapped in parentheses when its precedence is 400 or
					// lower, so compound expressions bind before IN.
					if (finalized.Precedence <= 400)
					{
						sb.Append('(');
						sb.Append(finalized.Text);
						sb.Append(')');
					}
					else
					{
						sb.Append(finalized.Text);
					}

					if (negate)
						sb.Append(" not in (");
					else
						sb.Append(" in (");
				}

				numConditions++;

				if (translatedValue.Placeholders != null && translatedValue.Placeholders.Count != 0)
				{
					// A value's placeholders are shifted past those already collected, so every
					// chunk indexes the same shared array.
					sb.Append(IncrementPlaceholders(translatedValue.Text, translatedValue.Placeholders.Count, placeholders.Count));
					placeholders.AddRange(translatedValue.Placeholders);
				}
				else
				{
					sb.Append(translatedValue.Text);
				}

				// A comma follows every value. When the chunk is full, the last comma becomes the
				// closing parenthesis. If MaxInConditionSize is zero or negative, ++size never
				// equals it, and all values stay in one list.
				sb.Append(',');
				if (++size == maxSize)
				{
					sb[sb.Length - 1] = ')';
					size = 0;
				}
			}

			// Closes the final chunk when it is only partly filled.
			if (size != 0)
				sb[sb.Length - 1] = ')';

			// A condition with no placeholders carries null instead of an empty array.
			return new CommonTranslatedCondition(sb.ToString(), (placeholders.Count == 0 ? null : placeholders.ToArray()))
			{
				Operator = newOperator,
				Precedence = newPrecedence
			};
		}

		/// <summary>
		/// Wraps raw SQL whose parameters are written as ":name".
		/// </summary>
		public ITranslatedCondition TranslateFromSql(ITranslationContext context, string sqlText, DataParameter[] parameters, bool negate)
		{
			// Precedence Int32.MinValue makes every enclosing operator put this unknown SQL in
			// parentheses.
			int providedPrecedence = Int32.MinValue;
			string providedOperator = String.Empty;

			if (negate)
			{
				// Apply with Int32.MinValue always adds parentheses, so the result is "not
				// (sqlText)".
				sqlText = Apply(sqlText, Int32.MinValue, "not {0}", 300);
				providedPrecedence = 300;
				providedOperator = "not";
			}

			CommonTranslatedCondition condition;

			if (parameters == null || parameters.Length == 0)
			{
				condition = new CommonTranslatedCondition(sqlText);
			}
			else
			{
				List<Placeholder> placeholders = new List<Placeholder>();
				for (int i = 0; i < parameters.Length; i++)
				{
					DataParameter dataParameter = parameters[i];
					string placeholder = "{" + i.ToString(CultureInfo.InvariantCulture) + "}";
					// Each ":name" reference is replaced with the parameter's position as {i}. The
					// text is then indexed by the placeholder array built in the same order.
					sqlText = sqlText.Replace(":" + dataParameter.ParameterName, placeholder);
					placeholders.Add(new DataParameterPlaceholder(dataParameter.ParameterName, dataParameter.DbDataType, dataParameter.Value));
				}

				condition = new CommonTranslatedCondition(sqlText, placeholders.ToArray());
			}

			condition.Precedence = providedPrecedence;
			condition.Operator = providedOperator;

			return condition;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Largest number of values in one SQL IN list. Longer lists are split into several lists
		/// joined by or/and.
		/// </summary>
		protected abstract int MaxInConditionSize { get; }
		#endregion

		#region Internal
		#region Fields
		/// <summary>
		/// Invoked by GetSqlBuilder each time it is called.
		/// </summary>
		private readonly GetSqlBuilderDelegate getSqlBuilder;
		/// <summary>
		/// Produces the expression translator used to translate every operand.
		/// </summary>
		private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<CommonExpressionTranslator> getExpressionTranslator;
		#endregion

		#region Utilities
		[DelegationMethod]
		protected ISqlBuilder GetSqlBuilder()
		{
			return getSqlBuilder();
		}

		[DelegationMethod]
		protected CommonExpressionTranslator GetExpressionTranslator()
		{
			return getExpressionTranslator();
		}

		/// <summary>
		/// Parenthesizes when the operand binds no tighter than the operator. For example, Apply("a
		/// or b", 100, "not {0}", 300) gives "not (a or b)". Equal precedence also gets
		/// parentheses.
		/// </summary>
		protected virtual string Apply(string expression, int expressionPrecedence, string operatorTemplate, int operatorPrecedence)
		{
			if (expressionPrecedence <= operatorPrecedence)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('(');
				sb.Append(expression);
				sb.Append(')');
				expression = sb.ToString();
			}

			return string.Format(CultureInfo.InvariantCulture, operatorTemplate, expression);
		}

		protected virtual string Combine(string left, int leftPrecedence, string operatorTemplate, int operatorPrecedence, string right, int rightPrecedence)
		{
			// int.MaxValue marks a child of the same associative operator, and such a child is
			// never wrapped. Otherwise, for example, a left side "a or b" (100) under "and" (200)
			// becomes "(a or b) and …".
			if (leftPrecedence <= operatorPrecedence && leftPrecedence != int.MaxValue)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('(');
				sb.Append(left);
				sb.Append(')');
				left = sb.ToString();
			}
			if (rightPrecedence <= operatorPrecedence && rightPrecedence != int.MaxValue)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('(');
				sb.Append(right);
				sb.Append(')');
				right = sb.ToString();
			}

			return string.Format(CultureInfo.InvariantCulture, operatorTemplate, left, right);
		}

		/// <summary>
		/// Shared implementation of the comparison operators. clientSideEvaluator turns a
		/// three-state comparison result into a three-state boolean.
		/// </summary>
		protected virtual CommonTranslatedCondition TranslateCondition(ITranslationContext context, AbstractExpression expression, string operatorTemplate, string oper, int operatorPrecedence, Converter<int?, bool?> clientSideEvaluator, AbstractExpression otherExpression)
		{
			CommonExpressionTranslator expressionTranslator = GetExpressionTranslator();
			CommonTranslatedExpression translatedExpression = (CommonTranslatedExpression)expression.Translate(expressionTranslator, context);
			CommonTranslatedExpression translatedOtherExpression = (CommonTranslatedExpression)otherExpression.Translate(expressionTranslator, context);

			// Type information is filled in both directions, so that for example an untyped
			// constant compared with a column takes the column's parameter type.
			translatedExpression.ParameterType = translatedExpression.ParameterType ?? translatedOtherExpression.ParameterType;
			translatedOtherExpression.ParameterType = translatedOtherExpression.ParameterType ?? translatedExpression.ParameterType;

			translatedExpression.DotNetType = translatedExpression.DotNetType ?? translatedOtherExpression.DotNetType;
			translatedOtherExpression.DotNetType = translatedOtherExpression.DotNetType ?? translatedExpression.DotNetType;

			translatedExpression.MetaData = translatedExpression.MetaData ?? translatedOtherExpression.MetaData;
			translatedOtherExpression.MetaData = translatedOtherExpression.MetaData ?? translatedExpression.MetaData;

			FinalizedCommonTranslatedExpression leftFinalized = translatedExpression.Finalize();
			FinalizedCommonTranslatedExpression rightFinalized = translatedOtherExpression.Finalize();

			// The right text is shifted by the left side's placeholder count before the two are
			// combined.
			string rightText = IncrementPlaceholders(rightFinalized.Text, rightFinalized.Placeholders.Count, leftFinalized.Placeholders.Count);

			// Only a null transformation counts as absent here. Then both operands are SQL and
			// Combine adds parentheses at the operator's precedence.
			if (leftFinalized.CreateTransformation == null && rightFinalized.CreateTransformation == null)
			{
				return new CommonTranslatedCondition(Combine(leftFinalized.Text, leftFinalized.Precedence, operatorTemplate, operatorPrecedence, rightText, rightFinalized.Precedence), Combine(leftFinalized.Placeholders, rightFinalized.Placeholders))
				{
					Precedence = operatorPrecedence,
					Operator = oper
				};
			}

			object value;
			// When the left side evaluates to a constant, it is compared in memory and not
			// fetched.
			if (QueryAnalyzer.TryEvaluateConstant(expression, leftFinalized.DotNetType, out value))
			{
				// Left relation is fixed, Right relation is client side

				object otherValue;
				// When both sides are constant, the result is worked out now as 1=1 or 1=0. An
				// unknown result becomes "1=null", which SQL evaluates as unknown.
				if (QueryAnalyzer.TryEvaluateConstant(otherExpression, rightFinalized.DotNetType, out otherValue))
				{
					ClientSideComparer comparer = new ClientSideComparer(leftFinalized.ParameterType, rightFinalized.ParameterType);
					bool? result = clientSideEvaluator(comparer.CompareThreeState(value, otherValue));
					if (result != null)
						return (CommonTranslatedCondition)(result.Value ? TranslateTrue(context, false) : TranslateFalse(context, false));

					// Calling with NULL causes a fixed NULL result
					return new CommonTranslatedCondition("1=null") { Precedence = 500, Operator = "x=x" };
				}

				// Convert down to once client side operator
				return (CommonTranslatedCondition)TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
				{
					// Only the right side is fetched. The left constant is captured and compared
					// against it for each record.
					int rightIndex = addExpression.Invoke(rightFinalized);
					ClientSideComparer comparer = new ClientSideComparer(leftFinalized.ParameterType, rightFinalized.ParameterType);

					return delegate(Record record)
					{
						return clientSideEvaluator(comparer.CompareThreeState(value, record.GetValue(rightIndex)));
					};
				});
			}

			// The left side was not constant. When the right side is, only the left side is
			// fetched.
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, rightFinalized.DotNetType, out value))
			{
				// Right relation is fixed, Left relation is client side
				// Convert down to once client side operator

				return (CommonTranslatedCondition)TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
				{
					int leftIndex = addExpression.Invoke(leftFinalized);
					ClientSideComparer comparer = new ClientSideComparer(leftFinalized.ParameterType, rightFinalized.ParameterType);

					return delegate(Record record)
					{
						return clientSideEvaluator(comparer.CompareThreeState(record.GetValue(leftIndex), value));
					};
				});
			}

			// Let's convert both sides into client side comparations

			return (CommonTranslatedCondition)TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
			{
				// Neither side is constant, so both are fetched and compared for each record.
				int leftIndex = addExpression.Invoke(leftFinalized);
				int rightIndex = addExpression.Invoke(rightFinalized);
				ClientSideComparer comparer = new ClientSideComparer(leftFinalized.ParameterType, rightFinalized.ParameterType);

				return delegate(Record record)
				{
					return clientSideEvaluator(comparer.CompareThreeState(record.GetValue(leftIndex), record.GetValue(rightIndex)));
				};
			});
		}

		/// <summary>
		/// Variant whose evaluator reads the record directly (used by LIKE). When either side has a
		/// transformation, it always goes to the client side and does not test for constants.
		/// </summary>
		protected virtual CommonTranslatedCondition TranslateCondition(ITranslationContext context, AbstractExpression expression, string operatorTemplate, string oper, int operatorPrecedence, Func<Record, int, int, bool?> clientSideEvaluator, AbstractExpression otherExpression)
		{
			CommonExpressionTranslator expressionTranslator = GetExpressionTranslator();
			CommonTranslatedExpression translatedExpression = (CommonTranslatedExpression)expression.Translate(expressionTranslator, context);
			CommonTranslatedExpression translatedOtherExpression = (CommonTranslatedExpression)otherExpression.Translate(expressionTranslator, context);

			translatedExpression.ParameterType = translatedExpression.ParameterType ?? translatedOtherExpression.ParameterType;
			translatedOtherExpression.ParameterType = translatedOtherExpression.ParameterType ?? translatedExpression.ParameterType;

			translatedExpression.DotNetType = translatedExpression.DotNetType ?? translatedOtherExpression.DotNetType;
			translatedOtherExpression.DotNetType = translatedOtherExpression.DotNetType ?? translatedExpression.DotNetType;

			translatedExpression.MetaData = translatedExpression.MetaData ?? translatedOtherExpression.MetaData;
			translatedOtherExpression.MetaData = translatedOtherExpression.MetaData ?? translatedExpression.MetaData;

			FinalizedCommonTranslatedExpression leftFinalized = translatedExpression.Finalize();
			FinalizedCommonTranslatedExpression rightFinalized = translatedOtherExpression.Finalize();

			string rightText = IncrementPlaceholders(rightFinalized.Text, rightFinalized.Placeholders.Count, leftFinalized.Placeholders.Count);

			if (leftFinalized.CreateTransformation == null && rightFinalized.CreateTransformation == null)
			{
				return new CommonTranslatedCondition(Combine(leftFinalized.Text, leftFinalized.Precedence, operatorTemplate, operatorPrecedence, rightText, rightFinalized.Precedence), Combine(leftFinalized.Placeholders, rightFinalized.Placeholders))
				{
					Precedence = operatorPrecedence,
					Operator = oper
				};
			}

			return (CommonTranslatedCondition)TranslateWithClientSideFilter(context, Condition.True, delegate(AddExpression addExpression)
			{
				int leftIndex = addExpression.Invoke(leftFinalized);
				int rightIndex = addExpression.Invoke(rightFinalized);

				return delegate(Record record)
				{
					return clientSideEvaluator(record, leftIndex, rightIndex);
				};
			});
		}

		/// <summary>
		/// Uses the text as a string.Format pattern. "{0} = {1}" with a count of 2 and an increment
		/// of 3 becomes "{3} = {4}". Literal braces in the text must therefore be doubled, and
		/// every {i} must be below placeholderCount.
		/// </summary>
		protected virtual string IncrementPlaceholders(string text, int placeholderCount, int incrementBy)
		{
			// Nothing to shift, so the text is returned without passing through string.Format.
			if (placeholderCount == 0 || incrementBy == 0)
				return text;

			string[] placeholders = new string[placeholderCount];
			for (int i = 0; i < placeholderCount; i++)
			{
				StringBuilder sb = new StringBuilder(3);
				sb.Append('{');
				sb.Append((i + incrementBy).ToString(CultureInfo.InvariantCulture));
				sb.Append('}');
				placeholders[i] = sb.ToString();
			}

			return string.Format(CultureInfo.InvariantCulture, text, placeholders);
		}

		/// <summary>
		/// Builds the text "{index}", in the same form IncrementPlaceholders produces.
		/// </summary>
		protected virtual string GetPlaceholder(int index)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('{');
			sb.Append(index.ToString(CultureInfo.InvariantCulture));
			sb.Append('}');
			return sb.ToString();
		}

		/// <summary>
		/// Returns null, not an empty array, for a null or empty collection. Callers store that
		/// null as "no placeholders".
		/// </summary>
		protected Placeholder[] ToArray(ICollection<Placeholder> collection)
		{
			if (collection == null || collection.Count == 0)
				return null;

			Placeholder[] placeholders = new Placeholder[collection.Count];
			collection.CopyTo(placeholders, 0);
			return placeholders;
		}

		/// <summary>
		/// Merges two placeholder lists. Ordinary placeholders keep their order, left then right.
		/// ReplacableDataParameterPlaceholder entries are merged by name and appended after all
		/// ordinary ones.
		/// </summary>
		protected Placeholder[] Combine(ICollection<Placeholder> collection, ICollection<Placeholder> otherCollection)
		{
			if (collection == null || collection.Count == 0)
				return ToArray(otherCollection);
			if (otherCollection == null || otherCollection.Count == 0)
				return ToArray(collection);

			List<Placeholder> placeholders = new List<Placeholder>(collection.Count + otherCollection.Count);
			AVLTree<string, ReplacableDataParameterPlaceholder> namedParameters = null;

			foreach (Placeholder placeholder in collection)
			{
				ReplacableDataParameterPlaceholder parameterPlaceholder = placeholder as ReplacableDataParameterPlaceholder;
				if (parameterPlaceholder != null)
				{
					// The name tree is created only when the first named placeholder appears.
					// Names are compared ordinally, so they are case-sensitive.
					namedParameters = namedParameters ?? new AVLTree<string, ReplacableDataParameterPlaceholder>(StringComparer.Ordinal);
					namedParameters.Add(parameterPlaceholder.Name, parameterPlaceholder);
				}
				else
				{
					placeholders.Add(placeholder);
				}
			}

			foreach (Placeholder placeholder in otherCollection)
			{
				ReplacableDataParameterPlaceholder parameterPlaceholder = placeholder as ReplacableDataParameterPlaceholder;
				if (parameterPlaceholder != null)
				{
					namedParameters = namedParameters ?? new AVLTree<string, ReplacableDataParameterPlaceholder>(StringComparer.Ordinal);
					// When Put reports that the name already exists, the stored placeholder must
					// have the same DataType. A mismatch throws InvalidOperationException.
					if (!namedParameters.Put(parameterPlaceholder.Name, parameterPlaceholder))
					{
						ReplacableDataParameterPlaceholder otherParameterPlaceholder = namedParameters[parameterPlaceholder.Name];
						if (parameterPlaceholder.DataType != otherParameterPlaceholder.DataType)
							throw new InvalidOperationException(string.Format(Autodesk.Map.IM.Data.Properties.Resources.IncompatibleParameterTypesForName, parameterPlaceholder.Name));
					}
				}
				else
				{
					placeholders.Add(placeholder);
				}
			}

			if (namedParameters == null)
				return placeholders.ToArray();

			Placeholder[] result = new Placeholder[placeholders.Count + namedParameters.Count];
			placeholders.CopyTo(result, 0);
			int index = placeholders.Count;
			// Named placeholders follow the ordinary ones, in the order the tree's Values
			// enumeration gives them.
			foreach (ReplacableDataParameterPlaceholder placeholder in namedParameters.Values)
				result[index++] = placeholder;

			return result;
		}

		/// <summary>
		/// A null factory means "no client filter", so the other factory is returned unchanged.
		/// </summary>
		protected internal static CreateClientSideFilter CombineAnd(CreateClientSideFilter createX, CreateClientSideFilter createY)
		{
			if (createX == null)
				return createY;
			if (createY == null)
				return createX;

			return Combine(new CombineFilters(delegate(ClientSideFilter x, ClientSideFilter y)
			{
				return delegate(Record record)
				{
					// The right filter runs only when the left is known. The result is null
					// whenever either side is null, even if the other side is false.
					bool? subX = x(record);
					if (subX != null)
					{
						bool? subY = y(record);
						if (subY != null)
							return subX.Value && subY.Value;
					}

					return null;
				};
			}), createX, createY);
		}

		/// <summary>
		/// Like CombineAnd, a missing factory means the other one is used alone.
		/// </summary>
		protected static CreateClientSideFilter CombineOr(CreateClientSideFilter createX, CreateClientSideFilter createY)
		{
			if (createX == null)
				return createY;
			if (createY == null)
				return createX;

			return Combine(new CombineFilters(delegate(ClientSideFilter x, ClientSideFilter y)
			{
				return delegate(Record record)
				{
					// Either true side gives true. Otherwise, if either side is known the result
					// is false, and it is null only when both are unknown.
					bool? subX = x(record);
					if (subX != null && subX.Value)
						return true;

					bool? subY = y(record);
					if (subY != null && subY.Value)
						return true;

					if (subX != null || subY != null)
						return false;

					return null;
				};
			}), createX, createY);
		}

		/// <summary>
		/// Both factories are called with the same AddExpression, so their fetched columns are
		/// registered in the one record layout that the merged filter reads.
		/// </summary>
		protected static CreateClientSideFilter Combine(CombineFilters combinator, CreateClientSideFilter leftFilter, CreateClientSideFilter rightFilter)
		{
			return delegate(AddExpression addExpression)
			{
				ClientSideFilter x = leftFilter(addExpression);
				ClientSideFilter y = rightFilter(addExpression);

				return combinator(x, y);
			};
		}

		/// <summary>
		/// Returns the attribute name in lower case, or null when there is no attribute or the name
		/// is empty.
		/// </summary>
		protected virtual string ProposeParameterName(IAttribute attribute)
		{
			if (attribute == null || string.IsNullOrEmpty(attribute.Name))
				return null;

			return attribute.Name.ToLowerInvariant();
		}

		protected virtual DbDataType? GuessParameterType(object value)
		{
			// Try to guess the data type
			if (value == null)
				return null;

			// Tested first, so a byte array counts as BLOB and not as some other type.
			if (value is ICollection<byte>)
				return DbDataType.BLOB;
			if (value is bool)
				return DbDataType.Boolean;
			if (value is DateTime || value is IServerTimeStamp)
				return DbDataType.DateTime;
			if (value is Geometry || value is DatabaseValues)
				return DbDataType.Geometry;
			// Guid values are handled as strings.
			if (value is Guid)
				return DbDataType.String;
			if (value is byte)
				return DbDataType.Byte;
			// Unsigned types move to the next wider signed type: ushort to Int32, uint to Int64,
			// and ulong (like decimal) to Double.
			if (value is short || value is sbyte)
				return DbDataType.Int16;
			if (value is int || value is ushort)
				return DbDataType.Int32;
			if (value is long || value is uint)
				return DbDataType.Int64;
			if (value is float)
				return DbDataType.Single;
			if (value is double || value is ulong || value is decimal)
				return DbDataType.Double;
			if (value is string || value is char || value is StringBuilder)
				return DbDataType.String;
			else
				return null;
		}

		/// <summary>
		/// The parameter type is chosen by fallback: the expression's own type, then a type guessed
		/// from the value, then String.
		/// </summary>
		protected ClientSideComparer GetClientSideComparer(CommonTranslatedExpression translatedExpression, object value)
		{
			DbDataType? parameterType = translatedExpression.ParameterType;
			parameterType = parameterType ?? GuessParameterType(value);
			parameterType = parameterType ?? DbDataType.String;

			return new ClientSideComparer(parameterType, null);
		}

		/// <summary>
		/// Three-valued NOT: null stays null.
		/// </summary>
		protected bool? Negate(bool? value)
		{
			if (value == null)
				return null;

			return !value.Value;
		}

		/// <summary>
		/// Converts a LIKE pattern into a regex anchored at both ends with \A and \z. % becomes the
		/// lazy ".*?" and ? becomes "."; every other character, including _, is escaped and matches
		/// literally. For example, "a%b?" becomes \Aa.*?b.\z.
		/// </summary>
		protected Regex CreateRegexForLikeCondition(string pattern)
		{
			StringBuilder regexp = new StringBuilder("\\A");
			foreach (char ch in pattern)
			{
				switch (ch)
				{
				case '%':
					regexp.Append(".*?");
					break;

				case '?':
					regexp.Append(".");
					break;

				default:
					regexp.Append(Regex.Escape(ch.ToString()));
					break;
				}
			}

			// Singleline lets "." also match newlines. No IgnoreCase option is set, so matching is
			// case-sensitive.
			return new Regex(regexp.ToString() + "\\z", RegexOptions.CultureInvariant | RegexOptions.Singleline);
		}
		#endregion

		#region Inner types
		/// <summary>
		/// Merges two ready-built record filters into one. CombineAnd and CombineOr use it to
		/// supply their three-valued logic.
		/// </summary>
		protected delegate ClientSideFilter CombineFilters(ClientSideFilter x, ClientSideFilter y);
		#endregion
		#endregion
	}
}
