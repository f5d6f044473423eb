/*
 * Turns query objects, conditions and expressions into query text by double dispatch: each
 * Serialize entry point asks a condition, expression or query to translate itself, and that object
 * calls back into the matching Translate method here, which translates its operands the same way.
 * Every result is a SerializedQueryPart holding the text, the operator shape it was built from and
 * a precedence, where a higher number binds tighter: OR 100, AND 200, NOT 300, LIKE/BETWEEN/IN/IS
 * NULL 400, comparisons and spatial tests 500, + - || 600, * / 700, unary minus 800, and atoms,
 * functions and CASE Int32.MaxValue. TranslateAndAddBrackets compares an operand's precedence and
 * operator with its parent's to decide on parentheses. The class has no fields, so it keeps
 * nothing between calls. SQL-text conditions, client-side filters and client-side transformations
 * throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Spatial_Mask = Autodesk.Map.IM.Data.Spatial_Mask;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
	/// <summary>
	/// Implements the query, condition and expression translator interfaces. Every Translate method
	/// in this class returns a SerializedQueryPart, which is why callers here can cast the
	/// interface result back to that type.
	/// </summary>
	internal sealed class QuerySerializer :
		IQueryTranslator, IConditionTranslator, IExpressionTranslator
	{
		#region IQueryTranslator

		/// <summary>
		/// Starts translation at the top with a null context and no negation, then keeps only the
		/// text. The precedence and operator of the outermost part are not needed once nothing
		/// encloses it.
		/// </summary>
		public string Serialize([NotNull] Condition condition)
		{
			if (condition == null)
			{
				throw new ArgumentNullException("condition");
			}

			SerializedQueryPart result =
				(SerializedQueryPart) condition.Translate(this, null, false);

			return result.Text;
		}

		/// <summary>
		/// Same as the condition overload, but it goes through the expression Translate, which
		/// takes no negate flag.
		/// </summary>
		public string Serialize([NotNull] AbstractExpression expression)
		{
			if (expression == null)
			{
				throw new ArgumentNullException("expression");
			}

			SerializedQueryPart result =
				(SerializedQueryPart) expression.Translate(this, null);

			return result.Text;
		}

		/// <summary>
		/// Serializes the query's DetailedQuery rather than the query itself. TranslateThisInstance
		/// calls back into this translator, and the four Translate overloads below turn each query
		/// shape into a call to TranslateQuery.
		/// </summary>
		public string Serialize([NotNull] AbstractQuery query)
		{
			if (query == null)
			{
				throw new ArgumentOutOfRangeException("query");
			}

			AbstractQuery detailedQuery = query.DetailedQuery;
			SerializedQueryPart result =
				(SerializedQueryPart)
				detailedQuery.TranslateThisInstance(this);

			return result.Text;
		}

		/// <summary>
		/// Each overload passes null for the clauses its query shape lacks. TranslateQuery skips a
		/// null WHERE, ORDER BY or LIMIT.
		/// </summary>
		public ITranslatedQuery Translate(SelectFromQuery query)
		{
			return TranslateQuery(query.SelectItems, query.IsDistinct,
				query.FromTables, query.Joins, null, null, null);
		}

		public ITranslatedQuery Translate(SelectFromWhereQuery query)
		{
			return TranslateQuery(query.SelectItems, query.IsDistinct,
				query.FromTables, query.Joins, query.WhereCondition,
				null, null);
		}

		public ITranslatedQuery Translate(SelectFromWhereOrderQuery query)
		{
			return TranslateQuery(query.SelectItems, query.IsDistinct,
				query.FromTables, query.Joins, query.WhereCondition,
				query.OrderBy, null);
		}

		public ITranslatedQuery Translate(SelectFromWhereOrderLimitQuery query)
		{
			return TranslateQuery(query.SelectItems, query.IsDistinct,
				query.FromTables, query.Joins, query.WhereCondition,
				query.OrderBy, query.Limit);
		}

		#endregion

		#region IConditionTranslator

		/// <summary>
		/// Reports the largest int as the split size. TranslateIn itself writes every value into a
		/// single IN list.
		/// </summary>
		public int InConditionSplitSize
		{
			get { return Int32.MaxValue; }
		}

		/// <summary>
		/// Negation is handled by swapping to the opposite constant with negate false, so TRUE and
		/// FALSE never recurse more than once. Constants get Int32.MaxValue and are never
		/// bracketed.
		/// </summary>
		public ITranslatedCondition TranslateTrue(ITranslationContext context,
			bool negate)
		{
			if (negate)
			{
				return TranslateFalse(context, false);
			}

			return new SerializedQueryPart("TRUE", String.Empty, Int32.MaxValue);
		}

		public ITranslatedCondition TranslateFalse(ITranslationContext context,
			bool negate)
		{
			if (negate)
			{
				return TranslateTrue(context, false);
			}

			return new SerializedQueryPart("FALSE", String.Empty, Int32.MaxValue);
		}

		public ITranslatedCondition TranslateWithClientSideFilter(
			ITranslationContext context, Condition condition,
			CreateClientSideFilter createFilter)
		{
			throw new NotSupportedException(
				"Client-side filters cannot be serialized.");
		}

		/// <summary>
		/// The six comparison methods all use the same pattern. A negated comparison is rewritten
		/// as its complement with negate cleared, so no NOT is written. For example, NOT (a &lt; b)
		/// becomes a &gt;= b, and NOT (a = b) becomes a &lt;&gt; b. Each pair only calls the other
		/// with false, so the recursion stops after one step.
		/// </summary>
		public ITranslatedCondition TranslateEquals(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			if (negate)
			{
				return TranslateNotEquals(context, expression,
					otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} = {1}", "x=y", 500, false);
		}

		public ITranslatedCondition TranslateNotEquals(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (negate)
			{
				return TranslateEquals(context, expression,
					otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} <> {1}", "x<>y", 500, false);
		}

		public ITranslatedCondition TranslateLessThan(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (negate)
			{
				return TranslateMoreThanOrEqual(context,
					expression, otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} < {1}", "x<y", 500, false);
		}

		public ITranslatedCondition TranslateMoreThan(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (negate)
			{
				return TranslateLessThanOrEqual(context,
					expression, otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} > {1}", "x>y", 500, false);
		}

		public ITranslatedCondition TranslateLessThanOrEqual(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (negate)
			{
				return TranslateMoreThan(context,
					expression, otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} <= {1}", "x<=y", 500, false);
		}

		public ITranslatedCondition TranslateMoreThanOrEqual(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (negate)
			{
				return TranslateLessThan(context,
					expression, otherExpression, false);
			}

			return TranslateBinary(context, expression, otherExpression,
				"{0} >= {1}", "x>=y", 500, false);
		}

		/// <summary>
		/// BETWEEN has no complement operator, so negation is written as a NOT prefix. Each of the
		/// three operands is still bracketed against level 400, not against the NOT level.
		/// </summary>
		public ITranslatedCondition TranslateBetween(ITranslationContext context,
			AbstractExpression expression, AbstractExpression lowerBorder,
			AbstractExpression upperBorder, bool negate)
		{
			string template = negate
				? "NOT {0} BETWEEN {1} AND {2}"
				: "{0} BETWEEN {1} AND {2}";

			// The operands are non-associative at 400. An operand of level 400 or lower, such as
			// another BETWEEN or an AND, gets parentheses, while a + b (600) or a = b (500) does
			// not.
			string expressionText = TranslateAndAddBrackets(context, expression,
				"x BETWEEN y AND z", 400, false);

			string lowerText = TranslateAndAddBrackets(context, lowerBorder,
				"x BETWEEN y AND z", 400, false);

			string upperText = TranslateAndAddBrackets(context, upperBorder,
				"x BETWEEN y AND z", 400, false);

			// When negated, the whole part is reported as "NOT x" at 300. A parent AND (200) then
			// leaves it unbracketed, while a parent unary NOT (300, non-associative) brackets it.
			return new SerializedQueryPart(
				String.Format(CultureInfo.InvariantCulture, template,
				expressionText, lowerText, upperText), negate ? "NOT x" : "x BETWEEN y AND z",
				negate ? 300 : 400);
		}

		/// <summary>
		/// LIKE, and all the spatial tests below, follow the same scheme. Negation becomes a
		/// leading NOT and the part is reported as "NOT x" at 300. Without negation the part keeps
		/// its own operator at 400 (LIKE) or 500 (spatial).
		/// </summary>
		public ITranslatedCondition TranslateLike(ITranslationContext context,
			AbstractExpression expression, AbstractExpression pattern,
			bool negate)
		{
			return TranslateBinary(context, expression, pattern,
				negate ? "NOT {0} LIKE {1}" : "{0} LIKE {1}",
				negate ? "NOT x" : "x LIKE y", negate ? 300 : 400, false);
		}

		public ITranslatedCondition TranslateIsNull(ITranslationContext context,
			AbstractExpression expression, bool negate)
		{
			if (negate)
			{
				return TranslateIsNotNull(context, expression, false);
			}

			return TranslateUnary(context, expression, "{0} IS NULL",
				"x NULL", 400);
		}

		public ITranslatedCondition TranslateIsNotNull(
			ITranslationContext context, AbstractExpression expression,
			bool negate)
		{
			if (negate)
			{
				return TranslateIsNull(context, expression, false);
			}

			return TranslateUnary(context, expression, "{0} IS NOT NULL",
				"x NOT NULL", 400);
		}

		/// <summary>
		/// The public AND and OR start with negateSubexpressions false. That flag only becomes true
		/// inside the private overloads when a negation is pushed down.
		/// </summary>
		public ITranslatedCondition TranslateAnd(ITranslationContext context,
			Condition condition, Condition otherCondition, bool negate)
		{
			return TranslateAnd(context, condition, otherCondition,
				negate, false);
		}

		/// <summary>
		/// Applies De Morgan's law instead of writing NOT around the whole part. Negated AND goes
		/// to OR with the subexpression flag flipped. For example, NOT (a AND b) called with negate
		/// true and flag false becomes TranslateOr(false, true), which renders NOT a OR NOT b. Each
		/// operand receives that flag as its own negate argument.
		/// </summary>
		private SerializedQueryPart TranslateAnd(ITranslationContext context,
			Condition condition, Condition otherCondition,
			bool negate, bool negateSubexpressions)
		{
			if (negate)
			{
				return TranslateOr(context, condition, otherCondition,
					false, !negateSubexpressions);
			}

			// AND is associative at 200, so a AND b AND c stays flat. A nested OR (100) gets
			// brackets: (a OR b) AND c.
			return TranslateBinary(context, condition, otherCondition, negateSubexpressions,
				"{0} AND {1}", "x AND y", 200, true);
		}

		public ITranslatedCondition TranslateOr(ITranslationContext context,
			Condition condition, Condition otherCondition, bool negate)
		{
			return TranslateOr(context, condition, otherCondition,
				negate, false);
		}

		private SerializedQueryPart TranslateOr(ITranslationContext context,
			Condition condition, Condition otherCondition,
			bool negate, bool negateSubexpressions)
		{
			if (negate)
			{
				return TranslateAnd(context, condition, otherCondition,
					false, !negateSubexpressions);
			}

			return TranslateBinary(context, condition, otherCondition,
				negateSubexpressions, "{0} OR {1}", "x OR y", 100, true);
		}

		/// <summary>
		/// A negated NOT cancels out, so the inner condition is translated directly with no prefix.
		/// </summary>
		public ITranslatedCondition TranslateNot(ITranslationContext context,
			Condition condition, bool negate)
		{
			if (negate)
			{
				return condition.Translate(this, context, false);
			}

			// The inner condition is bracketed against level 300. An AND or OR child becomes NOT
			// (a AND b), while a comparison child (500) stays unbracketed, as in NOT a = b.
			return TranslateUnary(context, condition, "NOT {0}",
				"NOT x", 300);
		}

		public ITranslatedCondition TranslateSpatialFilter(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} ENVELOPEINTERSECT {1}" : "{0} ENVELOPEINTERSECT {1}",
				negate ? "NOT x" : "x ENVELOPERINTERSECT y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateAnyInteract(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} INTERSECTS {1}" : "{0} INTERSECTS {1}",
				negate ? "NOT x" : "x INTERSECTS y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateTouch(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} TOUCHES {1}" : "{0} TOUCHES {1}",
				negate ? "NOT x" : "x TOUCHES y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateContains(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} CONTAINS {1}" : "{0} CONTAINS {1}",
				negate ? "NOT x" : "x CONTAINS y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateInside(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} INSIDE {1}" : "{0} INSIDE {1}",
				negate ? "NOT x" : "x INSIDE y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateSpatialEqual(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} EQUALS {1}" : "{0} EQUALS {1}",
				negate ? "NOT x" : "x EQUALS y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateCovers(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} COVERS {1}" : "{0} COVERS {1}",
				negate ? "NOT x" : "x COVERS y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateCoveredBy(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} COVEREDBY {1}" : "{0} COVEREDBY {1}",
				negate ? "NOT x" : "x COVEREDBY y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateOn(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} ON {1}" : "{0} ON {1}",
				negate ? "NOT x" : "x ON y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateOverlapBdyIntersect(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} OVERLAPBDYINTERSECT {1}" : "{0} OVERLAPBDYINTERSECT {1}",
				negate ? "NOT x" : "x OVERLAPBDYINTERSECT y", negate ? 300 : 500, false);
		}

		public ITranslatedCondition TranslateOverlapBdyDisjoint(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} OVERLAPBDYDISJOINT {1}" : "{0} OVERLAPBDYDISJOINT {1}",
				negate ? "NOT x" : "x OVERLAPBDYDISJOINT y", negate ? 300 : 500, false);
		}

		/// <summary>
		/// The distance is serialized as a RealLiteral and appended after the second operand as a
		/// third token. It is joined into the format template before String.Format fills in {0} and
		/// {1}.
		/// </summary>
		public ITranslatedCondition TranslateWithinDistance(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, double distance, bool negate)
		{
			RealLiteral value = new RealLiteral(distance);

			return TranslateBinary(context, expression, otherExpression,
				negate ? "NOT {0} WITHINDISTANCE {1} " + value.Serialize() :
				"{0} WITHINDISTANCE {1} " + value.Serialize(),
				negate ? "NOT x" : "x WITHINDISTANCE y z", negate ? 300 : 500, false);
		}

		/// <summary>
		/// Turns a relation mask into ordinary spatial conditions and translates those through this
		/// translator, so no separate syntax exists for masks.
		/// </summary>
		public ITranslatedCondition TranslateSpatialRelates(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, Spatial_Mask.Struct mask,
			bool negate)
		{
			Condition result;

			// If AnyInteract is set it stands alone, and every other flag in the mask is ignored.
			if (mask.AnyInteract)
			{
				result = Condition.AnyInteract(expression, otherExpression);
			}
			else
			{
				List<Condition> conditions = new List<Condition>();
				if (mask.Contains)
				{
					conditions.Add(
						Condition.Contains(expression, otherExpression));
				}
				if (mask.CoveredBy)
				{
					conditions.Add(
						Condition.CoveredBy(expression, otherExpression));
				}
				if (mask.Covers)
				{
					conditions.Add(
						Condition.Covers(expression, otherExpression));
				}
				if (mask.Equal)
				{
					conditions.Add(
						Condition.SpatialEqual(expression, otherExpression));
				}
				if (mask.Inside)
				{
					conditions.Add(
						Condition.Inside(expression, otherExpression));
				}
				if (mask.On)
				{
					conditions.Add(
						Condition.On(expression, otherExpression));
				}
				if (mask.OverlapByDisjoint)
				{
					conditions.Add(
						Condition.OverlapBdyDisjoint(expression, otherExpression));
				}
				if (mask.OverlapByIntersect)
				{
					conditions.Add(
						Condition.OverlapBdyIntersect(expression, otherExpression));
				}
				if (mask.Touch)
				{
					conditions.Add(
						Condition.Touch(expression, otherExpression));
				}

				// A mask with no flag set falls back to the envelope intersection filter.
				if (conditions.Count == 0)
				{
					result = Condition.SpatialFilter(expression, otherExpression);
				}
				else
				{
					// The chosen relations are joined with the Condition | operator in the order
					// the flags are checked. For example, Inside and Touch give Inside(a, b) |
					// Touch(a, b).
					result = conditions[0];
					for (int i = 1; i < conditions.Count; i++)
					{
						result |= conditions[i];
					}
				}
			}

			// Negation wraps the combined condition in Condition.Not. Translating that condition
			// then goes through TranslateNot.
			if (negate)
			{
				result = Condition.Not(result);
			}

			return result.Translate(this, context, false);
		}

		/// <summary>
		/// Negation is a NOT prefix on the whole IN, reported as "NOT x" at 300. The tested
		/// expression is bracketed against 400.
		/// </summary>
		public ITranslatedCondition TranslateIn(ITranslationContext context,
			AbstractExpression expression, IEnumerable values, bool negate)
		{
			StringBuilder result = new StringBuilder();

			if (negate)
			{
				result.Append("NOT ");
			}

			result.Append(TranslateAndAddBrackets(context,
				expression, "x IN (y, z, ..)", 400, false));

			result.Append(" IN (");
			bool any = false;
			foreach (object item in values)
			{
				// Each value is translated with no declared type, so TranslateConstant picks the
				// literal from the value's runtime type. A null item becomes NULL.
				SerializedQueryPart part = (SerializedQueryPart)
					TranslateConstant(context, item, (DbDataType?) null);
				result.Append(part.Text);
				result.Append(", ");
				any = true;
			}
			// The trailing ", " is removed only if at least one value was written. With no values
			// the text ends in " IN ()".
			if (any)
			{
				result.Length -= 2; // string.LengthOf(", ");
			}
			result.Append(')');

			return new SerializedQueryPart(result.ToString(),
				negate ? "NOT x" : "x IN (y, z, ..)", negate ? 300 : 400);
		}

		public ITranslatedCondition TranslateFromSql(ITranslationContext context,
			string sqlText, DataParameter[] parameters, bool negate)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IExpressionTranslator

		/// <summary>
		/// The Number type is mapped to null instead of being converted, so the literal kind is
		/// inferred from the value itself. Every other type is converted to DbDataType and the work
		/// is handed to the newer overload.
		/// </summary>
		[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public ITranslatedExpression TranslateConstant(ITranslationContext context,
			object value, ParameterType? parameterType)
		{
			if (value != null && parameterType.HasValue &&
				parameterType.Value == ParameterType.Number)
			{
				return TranslateConstant(context, value, (DbDataType?) null);
			}

			return TranslateConstant(context, value, parameterType.HasValue
				? new DbDataType?(parameterType.Value.ToDbDataType())
				: null);
		}

		/// <summary>
		/// Builds a literal for a constant. A null value becomes NULL. A declared type picks a
		/// converter and a matching literal class. A type not listed in the switch, or no type at
		/// all, falls through to Literal.TryCreateLiteral based on the runtime value.
		/// </summary>
		public ITranslatedExpression TranslateConstant(ITranslationContext context,
			object value, DbDataType? parameterType)
		{
			if (value == null)
			{
				return new SerializedQueryPart("NULL", String.Empty, Int32.MaxValue);
			}

			Literal literal = null;

			// Whenever a converter yields null, the method calls itself with a null value, so the
			// constant is written as NULL instead of failing.
			if (parameterType.HasValue)
			{
				switch (parameterType.Value)
				{
					// A BLOB is cast straight to byte[] with no converter, so any other value type
					// throws InvalidCastException here.
					case DbDataType.BLOB:
						literal = new BlobLiteral((byte[]) value);
						break;

					case DbDataType.Boolean:
						bool? booleanValue = (bool?)
							ConverterFactory.GetConverter(typeof(bool))(value);

						if (!booleanValue.HasValue)
						{
							return TranslateConstant(context, null, parameterType);
						}

						// A boolean is written as an integer literal, 1 for true and 0 for false.
						literal = new IntegerLiteral(booleanValue.Value ? 1 : 0);
						break;

					case DbDataType.Byte:
					case DbDataType.Int16:
					case DbDataType.Int32:
					case DbDataType.Int64:
						long? longValue = (long?)
							ConverterFactory.GetConverter(typeof(long))(value);

						if (!longValue.HasValue)
						{
							return TranslateConstant(context, null, parameterType);
						}

						literal = new IntegerLiteral(longValue.Value);
						break;

					case DbDataType.CLOB:
					case DbDataType.String:
						string stringValue = (string)
							ConverterFactory.GetConverter(typeof(string))(value);

						if (stringValue == null)
						{
							return TranslateConstant(context, null, parameterType);
						}

						literal = new StringLiteral(stringValue);
						break;

					case DbDataType.DateTime:
						DateTime? dateTimeValue = (DateTime?)
							ConverterFactory.GetConverter(typeof(DateTime))(value);

						if (!dateTimeValue.HasValue)
						{
							return TranslateConstant(context, null, parameterType);
						}

						literal = new DateTimeLiteral(dateTimeValue.Value);
						break;

					case DbDataType.Double:
					case DbDataType.Single:
						double? doubleValue = (double?)
							ConverterFactory.GetConverter(typeof(double))(value);

						if (!doubleValue.HasValue)
						{
							return TranslateConstant(context, null, parameterType);
						}

						literal = new RealLiteral(doubleValue.Value);
						break;

					case DbDataType.Geometry:
						Geometry geometryValue = (Geometry)
							ConverterFactory.GetConverter(typeof(Geometry))(value);

						if (geometryValue == null)
						{
							return TranslateConstant(context, null, parameterType);
						}

						literal = new GeometryLiteral(geometryValue);
						break;
				}
			}

			// This also covers a declared type that has no case in the switch. If no literal can
			// be made from the runtime value, the value cannot be serialized.
			if (literal == null && !Literal.TryCreateLiteral(value, out literal))
			{
				throw new NotSupportedException("Unable to serialize value.");
			}

			// A literal is atomic at Int32.MaxValue, so no parent ever brackets it.
			return new SerializedQueryPart(literal.Serialize(),
				String.Empty, Int32.MaxValue);
		}

		/// <summary>
		/// Writes the optional table alias and the field name, each as a quoted identifier, joined
		/// by a dot. An empty or null alias leaves only the quoted name.
		/// </summary>
		public ITranslatedExpression TranslateField(ITranslationContext context,
			AbstractField field)
		{
			StringBuilder result = new StringBuilder();

			if (!String.IsNullOrEmpty(field.TableAlias))
			{
				AppendIdentifier(field.TableAlias, result);
				result.Append('.');
			}

			AppendIdentifier(field.Name, result);

			return new SerializedQueryPart(result.ToString(),
				String.Empty, Int32.MaxValue);
		}

		/// <summary>
		/// Writes ":" followed by the name. AppendParameter decides whether the name needs quoting.
		/// </summary>
		public ITranslatedExpression TranslateParameter(
			ITranslationContext context, Parameter parameter)
		{
			StringBuilder result = new StringBuilder();
			AppendParameter(parameter.Name, result);
			return new SerializedQueryPart(result.ToString(),
				String.Empty, Int32.MaxValue);
		}

		public ITranslatedExpression TranslateWithClientSideTransformation(
			ITranslationContext context, AbstractExpression expression,
			CreateClientSideTransformation createTransformation)
		{
			throw new NotSupportedException(
				"Client-side transformations cannot be serialized.");
		}

		/// <summary>
		/// Function-style parts report Int32.MaxValue as their own precedence and also pass it as
		/// the bracketing level. TranslateAndAddBrackets never wraps their argument, because the
		/// function's own parentheses already delimit it.
		/// </summary>
		public ITranslatedExpression TranslateUpper(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context, expression, "UPPER({0})",
				"UPPER(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateLower(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context, expression, "LOWER({0})",
				"LOWER(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateTrim(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context, expression, "TRIM({0})",
				"TRIM(x)", Int32.MaxValue);
		}

		/// <summary>
		/// Concatenation, addition and multiplication are associative, so a chain of the same
		/// operator stays flat. For example, a + b + c is written without brackets.
		/// </summary>
		public ITranslatedExpression TranslateConcatenate(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression)
		{
			return TranslateBinary(context, expression, otherExpression,
				"{0} || {1}", "x || y", 600, true);
		}

		public ITranslatedExpression TranslateCount(ITranslationContext context)
		{
			return new SerializedQueryPart("COUNT(*)", String.Empty, Int32.MaxValue);
		}

		public ITranslatedExpression TranslateSumOf(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context,
				expression, "SUM({0})", "SUM(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateMinOf(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context,
				expression, "MIN({0})", "MIN(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateMaxOf(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context,
				expression, "MAX({0})", "MAX(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateAbs(ITranslationContext context,
			AbstractExpression expression)
		{
			return TranslateUnary(context,
				expression, "ABS({0})", "ABS(x)", Int32.MaxValue);
		}

		public ITranslatedExpression TranslateAdd(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression)
		{
			return TranslateBinary(context, expression, otherExpression,
				"{0} + {1}", "x + y", 600, true);
		}

		public ITranslatedExpression TranslateSubtract(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression)
		{
			// Subtraction and division are not associative, so an operand with the same precedence
			// is always bracketed. For example, a - (b - c) keeps its brackets, and (a + b) - c is
			// written with them too.
			return TranslateBinary(context, expression, otherExpression,
				"{0} - {1}", "x - y", 600, false);
		}

		public ITranslatedExpression TranslateNegate(ITranslationContext context,
			AbstractExpression expression)
		{
			// Unary minus at 800 brackets any operand with a lower precedence, as in -(a + b). It
			// also brackets another unary minus, because the levels are equal and the operator is
			// not associative: -(-x).
			return TranslateUnary(context, expression, "-{0}", "-x", 800);
		}

		public ITranslatedExpression TranslateMultiply(
			ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression)
		{
			return TranslateBinary(context, expression, otherExpression,
				"{0} * {1}", "x * y", 700, true);
		}

		public ITranslatedExpression TranslateDivide(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression)
		{
			return TranslateBinary(context, expression, otherExpression,
				"{0} / {1}", "x / y", 700, false);
		}

		/// <summary>
		/// CASE keywords already delimit each part, so WHEN conditions, THEN values and ELSE are
		/// written without brackets. The ELSE part is left out when elseClause is null.
		/// </summary>
		public ITranslatedExpression TranslateCase(ITranslationContext context,
			KeyValuePair<Condition, AbstractExpression>[] caseWhenClauses,
			AbstractExpression elseClause)
		{
			StringBuilder result = new StringBuilder();

			result.Append("CASE");
			foreach (KeyValuePair<Condition, AbstractExpression> whenClause in caseWhenClauses)
			{
				result.Append(" WHEN ");
				SerializedQueryPart condition = (SerializedQueryPart)
					whenClause.Key.Translate(this, context, false);
				result.Append(condition.Text);
				result.Append(" THEN ");
				SerializedQueryPart expression = (SerializedQueryPart)
					whenClause.Value.Translate(this, context);
				result.Append(expression.Text);
			}
			if (elseClause != null)
			{
				result.Append(" ELSE ");
				SerializedQueryPart expression = (SerializedQueryPart)
					elseClause.Translate(this, context);
				result.Append(expression.Text);
			}
			result.Append(" END");

			// The whole CASE is reported at Int32.MaxValue, so an enclosing operator never
			// brackets it.
			return new SerializedQueryPart(result.ToString(),
				"CASE", Int32.MaxValue);
		}

		#endregion

		/// <summary>
		/// Writes the clauses in this fixed order: SELECT [DISTINCT] items, FROM tables, INNER
		/// JOINs, WHERE, ORDER BY, LIMIT. Each part is translated with a null context.
		/// </summary>
		private SerializedQueryPart TranslateQuery(AbstractExpression[] select,
			bool distinct, AbstractQueryTable[] from, Join[] joins,
			Condition where, OrderByExpression[] orderBy, long? limit)
		{
			StringBuilder query = new StringBuilder();

			query.Append("SELECT ");

			if (distinct)
			{
				query.Append("DISTINCT ");
			}

			foreach (AbstractExpression expression in select)
			{
				SerializedQueryPart translation = (SerializedQueryPart)
					expression.Translate(this, null);
				query.Append(translation.Text);
				query.Append(", ");
			}
			// Removes the separator left after the last item. This relies on there being at least
			// one select item and at least one table.
			query.Length -= 2; // string.LengthOf(", ");

			query.Append(" FROM ");

			foreach (AbstractQueryTable table in from)
			{
				AppendIdentifier(table.Name, query);
				if (!String.IsNullOrEmpty(table.Alias))
				{
					query.Append(' ');
					AppendIdentifier(table.Alias, query);
				}
				query.Append(", ");
			}
			query.Length -= 2; // string.LengthOf(", ");

			if (joins != null)
			{
				foreach (Join join in joins)
				{
					// Every join is written as an INNER JOIN with its ON condition translated
					// without negation.
					query.Append(" INNER JOIN ");
					AppendIdentifier(join.Table.Name, query);
					if (!String.IsNullOrEmpty(join.Table.Alias))
					{
						query.Append(' ');
						AppendIdentifier(join.Table.Alias, query);
					}
					query.Append(" ON ");
					SerializedQueryPart joinCondition = (SerializedQueryPart)
						join.JoinCondition.Translate(this, null, false);
					query.Append(joinCondition.Text);
				}
			}

			if (where != null)
			{
				query.Append(" WHERE ");
				SerializedQueryPart translation = (SerializedQueryPart)
					where.Translate(this, null, false);
				query.Append(translation.Text);
			}

			if (orderBy != null && orderBy.Length != 0)
			{
				query.Append(" ORDER BY ");

				foreach (OrderByExpression expression in orderBy)
				{
					SerializedQueryPart column = (SerializedQueryPart)
						expression.Expression.Translate(this, null);
					query.Append(column.Text);

					// Ascending writes nothing, since it is the default order. Descending appends
					// DESC. Any other value throws.
					switch (expression.Order)
					{
						case SortOrder.Ascending:
							break;

						case SortOrder.Descending:
							query.Append(" DESC");
							break;

						default:
							throw new NotSupportedException();
					}

					query.Append(", ");
				}
				query.Length -= 2; // string.LengthOf(", ");
			}

			if (limit.HasValue)
			{
				query.Append(" LIMIT ");
				query.Append(
					limit.Value.ToString(CultureInfo.InvariantCulture));
			}

			// A query is reported at precedence 0, below every operator level used here. Any
			// enclosing operator other than a function-style one therefore brackets it.
			return new SerializedQueryPart(query.ToString(), String.Empty, 0);
		}

		/// <summary>
		/// The expression form of the unary helper. The operand is bracketed against the part's own
		/// operator and precedence, never as associative.
		/// </summary>
		private SerializedQueryPart TranslateUnary(ITranslationContext context,
			AbstractExpression expression, string template, string oper, int precedence)
		{
			string expressionText = TranslateAndAddBrackets(context, expression,
				oper, precedence, false);

			return new SerializedQueryPart(
				String.Format(CultureInfo.InvariantCulture, template,
				expressionText), oper, precedence);
		}

		private SerializedQueryPart TranslateUnary(ITranslationContext context,
			Condition condition, string template, string oper, int precedence)
		{
			string conditionText = TranslateAndAddBrackets(context, condition, false,
				oper, precedence, false);

			return new SerializedQueryPart(
				String.Format(CultureInfo.InvariantCulture, template, conditionText),
				oper, precedence);
		}

		/// <summary>
		/// Both operands are bracketed against this operator. The same associative flag and
		/// operator apply to each side.
		/// </summary>
		private SerializedQueryPart TranslateBinary(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			string template, string oper, int precedence, bool associative)

		{
			string expressionText = TranslateAndAddBrackets(context, expression,
				oper, precedence, associative);
			string otherText = TranslateAndAddBrackets(context, otherExpression,
				oper, precedence, associative);

			return new SerializedQueryPart(
				String.Format(CultureInfo.InvariantCulture, template,
				expressionText, otherText), oper, precedence);
		}

		/// <summary>
		/// The condition form forwards the negate flag into each operand's translation. This is how
		/// the pushed-down De Morgan negation reaches the leaves.
		/// </summary>
		private SerializedQueryPart TranslateBinary(ITranslationContext context,
			Condition condition, Condition otherCondition, bool negate,
			string template, string oper, int precedence, bool associative)
		{
			string conditionText = TranslateAndAddBrackets(context, condition,
				negate, oper, precedence, associative);
			string otherText = TranslateAndAddBrackets(context, otherCondition,
				negate, oper, precedence, associative);

			return new SerializedQueryPart(
				String.Format(CultureInfo.InvariantCulture, template, conditionText, otherText),
				oper, precedence);
		}

		/// <summary>
		/// Translates an operand and decides whether it needs parentheses.
		/// </summary>
		private string TranslateAndAddBrackets(ITranslationContext context, AbstractExpression expression,
			string oper, int precedence, bool associative)
		{
			SerializedQueryPart translation = (SerializedQueryPart)
				expression.Translate(this, context);

			string text;
			// No brackets are added when the parent is a function or other Int32.MaxValue part,
			// when the operand binds tighter, or when it is the same associative operator at the
			// same level. For example, under * (700), a + b (600) becomes (a + b), while x * y
			// stays as it is.
			if (precedence == Int32.MaxValue ||
				translation.Precedence > precedence ||
				(translation.Precedence == precedence &&
				associative &&
				String.Equals(translation.Operator, oper, StringComparison.Ordinal)))
			{
				text = translation.Text;
			}
			else
			{
				text = "(" + translation.Text + ")";
			}
			return text;
		}

		/// <summary>
		/// The condition variant translates the operand with the given negate flag before it
		/// decides on parentheses.
		/// </summary>
		private string TranslateAndAddBrackets(ITranslationContext context, Condition condition,
			bool negate, string oper, int precedence, bool associative)
		{
			SerializedQueryPart translation = (SerializedQueryPart)
				condition.Translate(this, context, negate);

			string text;
			// Unlike the expression variant, an Int32.MaxValue parent skips brackets only when the
			// operand is also at Int32.MaxValue. This applies to constants such as TRUE.
			if (translation.Precedence > precedence ||
				(translation.Precedence == precedence &&
				(precedence == Int32.MaxValue ||
				(associative &&
				String.Equals(translation.Operator, oper, StringComparison.Ordinal)))))
			{
				text = translation.Text;
			}
			else
			{
				text = "(" + translation.Text + ")";
			}
			return text;
		}

		/// <summary>
		/// Wraps the identifier in double quotes. Any character that QueryLexer.IsDoubleQuote
		/// reports is written twice so it survives inside the quotes.
		/// </summary>
		private static void AppendIdentifier(string identifier, StringBuilder result)
		{
			result.Append('\"');
			foreach (char @char in identifier)
			{
				if (QueryLexer.IsDoubleQuote(@char))
				{
					result.Append(@char);
				}
				result.Append(@char);
			}
			result.Append('\"');
		}

		/// <summary>
		/// Writes a parameter as a colon followed by the name. The name is left bare only if it
		/// starts with an ASCII letter and continues with ASCII letters, digits or underscores. For
		/// example, Id_1 gives :Id_1, while 1st gives :'1st'.
		/// </summary>
		private static void AppendParameter(string name, StringBuilder result)
		{
			// name[0] is read before any length check, so the name must not be empty.
			bool quote = !IsLetter(name[0]);

			if (!quote)
			{
				for (int i = 1; i < name.Length; i++)
				{
					char @char = name[i];
					if (!IsLetter(@char) && !IsDigit(@char) && @char != '_')
					{
						quote = true;
						break;
					}
				}
			}

			result.Append(':');

			// When quoting is needed, the name goes in single quotes. Any character that
			// QueryLexer.IsSingleQuote reports is doubled.
			if (quote)
			{
				result.Append('\'');
				foreach (char @char in name)
				{
					if (QueryLexer.IsSingleQuote(@char))
					{
						result.Append(@char);
					}
					result.Append(@char);
				}
				result.Append('\'');
			}
			else
			{
				result.Append(name);
			}
		}

		/// <summary>
		/// Only ASCII letters count here, so a name containing a letter such as é is quoted.
		/// </summary>
		private static bool IsLetter(char c)
		{
			return 'A' <= c && c <= 'Z' || 'a' <= c && c <= 'z';
		}

		private static bool IsDigit(char c)
		{
			return '0' <= c && c <= '9';
		}
	}
}
