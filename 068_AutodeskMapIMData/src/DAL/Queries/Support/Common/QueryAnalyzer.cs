/*
 * Inspects query condition and expression trees by passing one of two private translators into
 * their Translate visitors, then casting what comes back to Result<T>. VariabilityAnalyzer reduces
 * every node to a Variability flag set by OR-ing the flags of its operands, so a tree stays
 * Constant unless some node adds a flag, such as a field, a parameter, an aggregate or SQL text.
 * ConstantExpressionEvaluator computes an expression's value in memory and returns null from any
 * node it cannot compute; that null travels up to TryEvaluateConstant and means "not constant".
 * Each public call creates a fresh translator, so no state is shared between calls.
 */
namespace Autodesk.Map.IM.Data.DAL.Queries.Support.Common {
	using System;
	using System.Collections;
	using System.Diagnostics.CodeAnalysis;
	using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
	using Autodesk.Map.IM.Data.Provider;
	using Autodesk.Map.IM.Data.MetaData;

	using JetBrains.Annotations;
	using Autodesk.Map.IM.Exception;
	using System.Collections.Generic;

	public static class QueryAnalyzer {
		/// <summary>
		/// Returns true only when every bit of test is also set in variability. Example:
		/// Parametrized (1) tested against All (3) gives 1 &amp; 3 = 1, not 3, so false. Testing
		/// against Constant (0) is always true because it has no bits.
		/// </summary>
		public static bool IsFlagSet(
			this QueryAnalyzer.Variability variability, 
			QueryAnalyzer.Variability test) {

			return (variability & test) == test;
		}

		public static QueryAnalyzer.Variability AnalyzeVariabilityOf(
			[NotNull] Condition condition) {

			if (condition == null) {
				throw new ArgumentNullException("condition");
			}

			// Uses a null translation context and negate false. The cast holds because every
			// VariabilityAnalyzer method returns a Result<Variability>, either directly or by
			// recursing into this same analyzer.
			var result = (Result<Variability>) condition.Translate(
				new VariabilityAnalyzer(), 
				null, 
				false);

			// The value is the OR of the flags of every node the analyzer reached, so a condition
			// with no field, parameter, aggregate or SQL text yields Constant.
			return result.Value;
		}

		public static QueryAnalyzer.Variability AnalyzeVariabilityOf(
			[NotNull] AbstractExpression expression) {

			if (expression == null) {
				throw new ArgumentNullException("expression");
			}

			// The expression overload of Translate takes no negate flag. Otherwise the walk is the
			// same as for conditions.
			var result = (Result<Variability>) expression.Translate(
				new VariabilityAnalyzer(),
				null);

			return result.Value;
		}

		/// <summary>
		/// Evaluates the given AbstractExpression and returns the constant value
		/// it was evaluated to.
		/// If the result is NULL or there is a non constant value involved,
		/// the method returns <c>false</c>.
		/// </summary>
		/// <returns>
		/// <c>true</c>, if the expression returned a result, <c>false</c> otherwise.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// Thrown when <paramref name="expression"/> is <c>null</c>.</exception>
		[DelegationMethod]
		public static bool TryEvaluateConstant(
			[NotNull] AbstractExpression expression, 
			out object value) {

			// With T as object, the generic overload skips conversion and returns the evaluated
			// value unchanged, including a constant null.
			return TryEvaluateConstant<object>(expression, out value);
		}

		/// <summary>
		/// Evaluates the given AbstractExpression and returns the constant value
		/// it was evaluated to converted to the given return type.
		/// If the result is NULL or there is a non constant value involved,
		/// the method returns <c>false</c>.
		/// </summary>
		/// <typeparam name="T">
		/// The type as which the result value should be returned.
		/// </typeparam>
		/// <returns>
		/// <c>true</c>, if the expression returned a result, <c>false</c> otherwise.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// Thrown when <paramref name="expression"/> is <c>null</c>.</exception>
		public static bool TryEvaluateConstant<T>(
			[NotNull] AbstractExpression expression, out T value) {

			if (expression == null) {
				throw new ArgumentNullException("expression");
			}

			// The evaluator returns null for any subtree it cannot compute, such as a field,
			// parameter, aggregate or CASE. A non-null Result may still hold a null Value, which
			// means the expression is the constant NULL.
			var result = (Result<Object>) expression.Translate(
				new ConstantExpressionEvaluator(),
				null);

			if (result == null) {
				value = default(T);
				return false;
			}

			// Shortcut for object: no converter is used, and a constant null still returns true
			// with a null value.
			if (typeof(Object).Equals(typeof(T))) {
				value = (T) result.Value;
				return true;
			}

			var converter = ConverterFactory.GetConverter(typeof(T));

			object converted;

			// A NotImplementedException from the converter is treated as "cannot convert" and
			// yields false. Any other exception reaches the caller.
			try {
				converted = converter(result.Value);
			} catch (NotImplementedException) {
				value = default(T);
				return false;
			}

			// A null result is accepted only when T can hold null. Example: a constant NULL with T
			// as int gives false, while int? or string gives true with a null value.
			if (converted == null) {
				if (typeof(T).IsValueType && (
						!typeof(T).IsGenericType || 
						!typeof(T).GetGenericTypeDefinition().
							Equals(typeof(Nullable<>)))) {

					value = default(T);
					return false;
				}
			} else if (!(converted is T)) {
				value = default(T);
				return false;
			}

			value = (T) converted;
			return true;
		}

		/// <summary>
		/// Evaluates the given AbstractExpression and returns the constant value
		/// it was evaluated to converted to the given return type.
		/// If the result is NULL or there is a non constant value involved,
		/// the method returns <c>false</c>.
		/// </summary>
		/// <returns>
		/// <c>true</c>, if the expression returned a result, <c>false</c> otherwise.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// Thrown when <paramref name="expression"/> is <c>null</c>.</exception>
		public static bool TryEvaluateConstant(
			[NotNull] AbstractExpression expression, 
			Type targetType, out object value) {

			if (expression == null) {
				throw new ArgumentNullException("expression");
			}

			var result = (Result<object>) expression.Translate(
				new ConstantExpressionEvaluator(),
				null);

			if (result == null) {
				value = null;
				return false;
			}

			// A null target type is treated like object, so the raw evaluated value is returned.
			if (targetType == null || 
				typeof(Object).Equals(targetType)) {

				value = result.Value;
				return true;
			}

			var converter = ConverterFactory.GetConverter(targetType);

			// Unlike the generic overload, this call catches no converter exception, so anything
			// the converter throws reaches the caller.
			var converted = converter(result.Value);

			// Same null rule as the generic overload: only reference types and Nullable<> accept a
			// null result.
			if (converted == null) {
				if (targetType.IsValueType && (
						!targetType.IsGenericType || 
						!targetType.GetGenericTypeDefinition().
							Equals(typeof(Nullable<>)))) {

					value = null;
					return false;
				}
			} else if (!targetType.IsAssignableFrom(converted.GetType())) {
				value = null;
				return false;
			}

			value = converted;
			return true;
		}

		/// <summary>
		/// Flag set built up with bitwise OR. Constant is zero and means no flag, so OR-ing it into
		/// a value never changes that value. All is 3, both flags set.
		/// </summary>
		[Flags]
		public enum Variability {
			Constant = 0,
			Parametrized = 1,
			DatabaseDependent = 2,
			All = Parametrized | DatabaseDependent
		}

		/// <summary>
		/// Wraps a translator's output. It implements both translated interfaces, so one type can
		/// be returned from condition and expression visits alike. Value is a mutable field: the
		/// client-side transformation handling updates it in place.
		/// </summary>
		private class Result<T> :
			ITranslatedCondition,
			ITranslatedExpression {
			
			internal T Value;

			internal Result(T value) {
				this.Value = value;
			}
		}

		/// <summary>
		/// Every method returns the OR of the flags of the operands it visits. The negate flags and
		/// the context are passed along but never change the result, since negating a predicate
		/// does not change what its operands depend on.
		/// </summary>
		private class VariabilityAnalyzer :
			IConditionTranslator,
			IExpressionTranslator {

			#region IConditionTranslator Members

			/// <summary>
			/// Literal TRUE has no operands and depends on nothing.
			/// </summary>
			public ITranslatedCondition TranslateTrue(
				ITranslationContext context, bool negate) {

				return new Result<Variability>(Variability.Constant);
			}

			/// <summary>
			/// Literal FALSE has no operands and depends on nothing.
			/// </summary>
			public ITranslatedCondition TranslateFalse(
				ITranslationContext context, bool negate) {

				return new Result<Variability>(Variability.Constant);
			}

			public ITranslatedCondition TranslateWithClientSideFilter(
				ITranslationContext context, Condition condition, CreateClientSideFilter createFilter) {

				// Only the condition is visited. The filter factory is never invoked, so the
				// client-side filter itself adds no flags.
				return condition.Translate(this, context, false);
			}

			public ITranslatedCondition TranslateEquals(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				// Both sides of the comparison are visited and merged. Example: a field compared
				// with a parameter gives DatabaseDependent (2) | Parametrized (1) = All (3).
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateNotEquals(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateLessThan(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateMoreThan(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateLessThanOrEqual(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateMoreThanOrEqual(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateBetween(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression lowerBorder, AbstractExpression upperBorder,
				bool negate) {

				// Merges the tested expression with both borders, so a parameter in either border
				// alone makes the whole predicate Parametrized.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) lowerBorder.Translate(this, context),
					(Result<Variability>) upperBorder.Translate(this, context));
			}

			public ITranslatedCondition TranslateLike(
				ITranslationContext context, AbstractExpression expression,
				AbstractExpression pattern, bool negate) {

				// The LIKE pattern counts as an operand, so a parameterised pattern makes the
				// predicate Parametrized.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) pattern.Translate(this, context));
			}

			public ITranslatedCondition TranslateIsNull(
				ITranslationContext context, AbstractExpression expression, 
				bool negate) {
				
				// A null test has one operand, whose flags are returned unchanged.
				return (Result<Variability>) expression.Translate(this, context);
			}

			public ITranslatedCondition TranslateIsNotNull(
				ITranslationContext context, AbstractExpression expression,
				bool negate) {

				// A not-null test has one operand, whose flags are returned unchanged.
				return (Result<Variability>) expression.Translate(this, context);
			}

			public ITranslatedCondition TranslateAnd(
				ITranslationContext context, Condition condition,
				Condition otherCondition, bool negate) {

				// Both branches receive the incoming negate value unchanged. This has no effect
				// here, because flags do not depend on negation.
				return Merge(
					(Result<Variability>) condition.Translate(this, context, negate),
					(Result<Variability>) otherCondition.Translate(this, context, negate));
			}

			public ITranslatedCondition TranslateOr(
				ITranslationContext context, Condition condition,
				Condition otherCondition, bool negate) {

				return Merge(
					(Result<Variability>) condition.Translate(this, context, negate),
					(Result<Variability>) otherCondition.Translate(this, context, negate));
			}

			public ITranslatedCondition TranslateNot(
				ITranslationContext context, Condition condition,
				bool negate) {

				// NOT adds nothing of its own, so the inner condition's flags are returned.
				return condition.Translate(this, context, negate);
			}

			public ITranslatedCondition TranslateSpatialFilter(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				// Spatial predicates follow the same two-operand merge as comparisons.
				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateAnyInteract(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateTouch(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateContains(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateInside(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateSpatialEqual(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateCovers(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateCoveredBy(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateOn(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateOverlapBdyIntersect(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateOverlapBdyDisjoint(
				ITranslationContext context, AbstractExpression expression, 
				AbstractExpression otherExpression, bool negate) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context), 
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateWithinDistance(
				ITranslationContext context, AbstractExpression expression,
				AbstractExpression otherExpression, double distance, bool negate) {

				// The distance is a plain double and contributes no flag. Only the two geometries
				// are analysed.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateSpatialRelates(
				ITranslationContext context, AbstractExpression expression,
				AbstractExpression otherExpression,
				Spatial_Mask.Struct mask, bool negate) {

				// The relation mask is a fixed value and contributes no flag.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedCondition TranslateIn(
				ITranslationContext context, AbstractExpression expression, 
				IEnumerable values, bool negate) {
				
				// Only the tested expression is visited. The items in the values list are not
				// inspected, so they add no flags.
				return (Result<Variability>) expression.Translate(this, context);
			}
			
			public ITranslatedCondition TranslateFromSql(
				ITranslationContext context, string sqlText, 
				Provider.DataParameter[] parameters, bool negate) {

				// Raw SQL text is always counted as database dependent because its content is not
				// analysed.
				Variability variability = Variability.DatabaseDependent;

				// Parametrized is added only when at least one parameter is supplied. Example: SQL
				// with two parameters gives 2 | 1 = All (3). SQL with a null or empty array gives
				// DatabaseDependent (2).
				if (parameters != null && parameters.Length > 0) {
					variability |= Variability.Parametrized;
				}

				return new Result<Variability>(variability);
			}

			#endregion

			#region IExpressionTranslator Members

			[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
			public ITranslatedExpression TranslateConstant(
				ITranslationContext context, object value, 
				ParameterType? parameterType) {

				// A literal is Constant whatever its value or type hint.
				return new Result<Variability>(Variability.Constant);
			}
			
			public ITranslatedExpression TranslateConstant(
				ITranslationContext context, object value,
				DbDataType? parameterType) {
				
				// A literal is Constant whatever its value or type hint.
				return new Result<Variability>(Variability.Constant);
			}
			

			/// <summary>
			/// Any field reference reads stored data, so it is database dependent.
			/// </summary>
			public ITranslatedExpression TranslateField(
				ITranslationContext context, AbstractField field) {
				
				return new Result<Variability>(
					Variability.DatabaseDependent);
			}

			/// <summary>
			/// Parameter values are supplied at execution time, which makes the node Parametrized.
			/// </summary>
			public ITranslatedExpression TranslateParameter(
				ITranslationContext context, Parameter parameter) {
				
				return new Result<Variability>(Variability.Parametrized);
			}

			public ITranslatedExpression TranslateWithClientSideTransformation(
				ITranslationContext context,
				AbstractExpression expression,
				CreateClientSideTransformation createTransformation) {

				// Starts from the inner expression's flags. The callback below then ORs in the
				// flags of every extra expression the transformation factory registers.
				var result = (Result<Variability>) expression.Translate(this, context);

				int otherExpressionsCount = 0;

				// The callback returns the running count before incrementing it, so registered
				// expressions receive 0, 1, 2 and so on. A Result<Variability> is OR-ed in. A
				// CommonTranslatedExpression whose finalized text is non-empty forces All, and any
				// other kind of translated expression forces All as well.
				var addExpression = new AddExpression((translatedExpression) => {
					Result<Variability> selfResult = translatedExpression as Result<Variability>;

					if (selfResult != null) {
						result.Value |= selfResult.Value;
						return otherExpressionsCount++;
					}

					var common = translatedExpression as CommonTranslatedExpression;

					if (common != null) {
						if (!String.IsNullOrEmpty(common.Finalize().Text)) {
							result.Value = Variability.All;
						}

						return otherExpressionsCount++;
					}

					result.Value = Variability.All;
					return otherExpressionsCount++;
				});

				ClientSideTransformation transformation = 
					createTransformation(addExpression);

				createTransformation(addExpression);

				// Returns the same object the callback mutated, so the merged flags reach the
				// caller.
				return result;
			}

			public ITranslatedExpression TranslateUpper(
				ITranslationContext context, AbstractExpression expression) {
				
				// Case conversion does not change what the value depends on, so the operand's
				// flags pass through.
				return expression.Translate(this, context);
			}

			public ITranslatedExpression TranslateLower(
				ITranslationContext context, AbstractExpression expression) {
				
				// Case conversion does not change what the value depends on, so the operand's
				// flags pass through.
				return expression.Translate(this, context);
			}

			public ITranslatedExpression TranslateTrim(
				ITranslationContext context, AbstractExpression expression) {
				
				// Trimming does not change what the value depends on, so the operand's flags pass
				// through.
				return expression.Translate(this, context);
			}

			public ITranslatedExpression TranslateConcatenate(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				// Merges the flags of both concatenated parts.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedExpression TranslateCount(
				ITranslationContext context) {

				// COUNT always reads rows, so it is database dependent.
				return new Result<Variability>(Variability.DatabaseDependent);
			}

			public ITranslatedExpression TranslateSumOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates are database dependent whatever their argument is. The argument is
				// not visited, so SUM over a parameter reports only DatabaseDependent (2).
				return new Result<Variability>(Variability.DatabaseDependent);
			}

			public ITranslatedExpression TranslateMinOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates are database dependent whatever their argument is. The argument is
				// not visited.
				return new Result<Variability>(Variability.DatabaseDependent);
			}

			public ITranslatedExpression TranslateMaxOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates are database dependent whatever their argument is. The argument is
				// not visited.
				return new Result<Variability>(Variability.DatabaseDependent);
			}

			public ITranslatedExpression TranslateAbs(
				ITranslationContext context, AbstractExpression expression) {
				
				// The unary operator passes its operand's flags through.
				return expression.Translate(this, context);
			}

			public ITranslatedExpression TranslateAdd(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				// Binary arithmetic merges the flags of both operands.
				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedExpression TranslateSubtract(
				ITranslationContext context, 
				AbstractExpression expression,
				AbstractExpression otherExpression) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedExpression TranslateNegate(
				ITranslationContext context, AbstractExpression expression) {
				
				// The unary operator passes its operand's flags through.
				return expression.Translate(this, context);
			}

			public ITranslatedExpression TranslateMultiply(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedExpression TranslateDivide(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				return Merge(
					(Result<Variability>) expression.Translate(this, context),
					(Result<Variability>) otherExpression.Translate(this, context));
			}

			public ITranslatedExpression TranslateCase(
				ITranslationContext context,
				KeyValuePair<Condition, AbstractExpression>[] caseWhenClauses,
				AbstractExpression elseClause) {

				// Collects every WHEN condition, every THEN expression and the optional ELSE, then
				// merges them all. With no clauses and no ELSE the merge is empty and yields
				// Constant.
				List<Result<Variability>> results = new List<Result<Variability>>();

				foreach (KeyValuePair<Condition, AbstractExpression> pair in caseWhenClauses) {
					// WHEN conditions are visited with negate false, because the analyzer ignores
					// negation anyway.
					results.Add((Result<Variability>) pair.Key.Translate(
						this, context, false));

					results.Add((Result<Variability>) pair.Value.Translate(
						this, context));
				}

				if (elseClause != null) {
					results.Add((Result<Variability>) elseClause.Translate(this, context));
				}

				return Merge(results.ToArray());
			}

			#endregion

			/// <summary>
			/// ORs the flags of all items, starting from Constant (0), and always returns a new
			/// Result, leaving its inputs untouched. An empty argument list yields Constant.
			/// </summary>
			private static Result<Variability> Merge(params Result<Variability>[] items) {
				var commonFlags = Variability.Constant;

				for (int i = 0; i < items.Length; i++) {
					commonFlags |= items[i].Value;
				}

				return new Result<Variability>(commonFlags);
			}
		}

		/// <summary>
		/// Computes expression values in memory. Returning null means "not constant", and every
		/// composite method passes that null straight up. A Result holding null is different: it
		/// stands for the constant NULL. CASE and all column or row dependent nodes return null.
		/// </summary>
		private class ConstantExpressionEvaluator : IExpressionTranslator {
			[Obsolete("ParameterType is obsolete, use DbDataType instead.")]
			public ITranslatedExpression TranslateConstant(ITranslationContext context, object value, ParameterType? parameterType) {
				// The literal is wrapped unchanged. The type hint is not used for evaluation.
				return new Result<object>(value);
			}
			
			/// <summary>
			/// The literal is wrapped unchanged. The type hint is not used for evaluation.
			/// </summary>
			public ITranslatedExpression TranslateConstant(ITranslationContext context, object value, DbDataType? parameterType) {
				return new Result<object>(value);
			}
			

			public ITranslatedExpression TranslateField(
				ITranslationContext context, AbstractField field) {

				// A field's value is unknown without a row, so it cannot be evaluated.
				return null;
			}

			public ITranslatedExpression TranslateParameter(
				ITranslationContext context, Parameter parameter) {

				// A parameter's value is not known here, so the expression is not constant.
				return null;
			}

			public ITranslatedExpression TranslateWithClientSideTransformation(
				ITranslationContext context,
				AbstractExpression expression, 
				CreateClientSideTransformation createTransformation) {
				
				// The inner expression must be constant before the transformation can be applied
				// to it.
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				// Counts the extra expressions the transformation factory registers through the
				// callback. Any such input has a value that cannot be known here.
				int otherExpressionsCount = 0;

				var addExpression = new AddExpression((translatedExpression) => {
					return otherExpressionsCount++;
				});

				ClientSideTransformation transformation =
					createTransformation(addExpression);

				// Gives up as soon as the transformation needs any input beyond the inner
				// expression.
				if (otherExpressionsCount > 0) {
					return null;
				}

				// Builds a one-column record holding the inner constant, so the transformation can
				// be run without querying anything.
				var record = new Record(
					new object[] {
						result.Value
					},
					new string[] {
						"DUMMY"
					});

				// The transformation's output becomes the constant value of the whole node.
				var output = transformation(record, 0);

				return new Result<object>(output);
			}

			public ITranslatedExpression TranslateUpper(
				ITranslationContext context, AbstractExpression expression) {
				
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				// The operand is converted to string first. A null from the converter stays null,
				// like SQL NULL.
				var converter = ConverterFactory.GetConverter(typeof(string));
				string value = (string) converter(result.Value);

				// The invariant culture keeps the result independent of the current culture.
				// Example: "abc" becomes "ABC".
				value = (value == null) ? value : value.ToUpperInvariant();

				return new Result<object>(value);
			}

			public ITranslatedExpression TranslateLower(
				ITranslationContext context, AbstractExpression expression) {
				
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(string));
				string value = (string) converter(result.Value);

				// The invariant culture keeps the result independent of the current culture.
				// Example: "ABC" becomes "abc".
				value = (value == null) ? value : value.ToLowerInvariant();

				return new Result<object>(value);
			}

			public ITranslatedExpression TranslateTrim(
				ITranslationContext context, AbstractExpression expression) {
				
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(string));
				string value = (string) converter(result.Value);

				// String.Trim removes leading and trailing whitespace. Example: "  a b " becomes
				// "a b".
				value = (value == null) ? value : value.Trim();

				return new Result<object>(value);
			}

			public ITranslatedExpression TranslateConcatenate(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				// The left side is evaluated first. If it is not constant, the right side is never
				// visited.
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				Result<object> otherResult = (Result<object>) otherExpression.Translate(this, context);

				if (otherResult == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(string));
				string value = (string) converter(result.Value);
				string otherValue = (string) converter(otherResult.Value);

				// Either part being null makes the result the constant NULL. Example: "ab" + "cd"
				// gives "abcd", while "ab" + NULL gives NULL.
				if (value == null || otherValue == null) {
					return new Result<object>(null);
				}

				return new Result<object>(value + otherValue);
			}

			public ITranslatedExpression TranslateCount(ITranslationContext context) {
				// COUNT depends on rows, so it cannot be computed here.
				return null;
			}

			public ITranslatedExpression TranslateSumOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates depend on rows, so they are never evaluated here.
				return null;
			}

			public ITranslatedExpression TranslateMinOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates depend on rows, so they are never evaluated here.
				return null;
			}

			public ITranslatedExpression TranslateMaxOf(
				ITranslationContext context, AbstractExpression expression) {
				
				// Aggregates depend on rows, so they are never evaluated here.
				return null;
			}

			public ITranslatedExpression TranslateAbs(
				ITranslationContext context, AbstractExpression expression) {
				
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				// Numeric operations work on double, so the result is a boxed double or null.
				// Example: -2.5 gives 2.5.
				var converter = ConverterFactory.GetConverter(typeof(double));
				double? value = (double?) converter(result.Value);

				value = (value == null) ? value : Math.Abs((double) value);

				return new Result<object>(value);
			}

			public ITranslatedExpression TranslateAdd(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				// The left operand is evaluated first. If it is not constant, the right one is
				// never visited.
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				Result<object> otherResult = (Result<object>) otherExpression.Translate(this, context);

				if (otherResult == null) {
					return null;
				}

				// Both operands are converted to double, so the sum is a double even for integer
				// inputs. Example: 3 and 4 give 7.0.
				var converter = ConverterFactory.GetConverter(typeof(double));
				double? value = (double?) converter(result.Value);
				double? otherValue = (double?) converter(otherResult.Value);

				// A null operand makes the result NULL rather than failing, following SQL null
				// propagation.
				if (value == null || otherValue == null) {
					return new Result<object>(null);
				}

				return new Result<object>(value.Value + otherValue.Value);
			}

			public ITranslatedExpression TranslateSubtract(
				ITranslationContext context, 
				AbstractExpression expression,
				AbstractExpression otherExpression) {

				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				Result<object> otherResult = (Result<object>) otherExpression.Translate(this, context);

				if (otherResult == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(double));
				// Example: 10 and 4 give 6.0, as a double.
				double? value = (double?) converter(result.Value);
				double? otherValue = (double?) converter(otherResult.Value);

				if (value == null || otherValue == null) {
					return new Result<object>(null);
				}

				return new Result<object>(value.Value - otherValue.Value);
			}

			public ITranslatedExpression TranslateNegate(
				ITranslationContext context, AbstractExpression expression) {
				
				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(double));
				double? value = (double?) converter(result.Value);

				// A null operand stays null. Otherwise the sign flips, so 5 gives -5.0.
				value = (value == null) ? value : -(double) value;

				return new Result<object>(value);
			}

			public ITranslatedExpression TranslateMultiply(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				Result<object> otherResult = (Result<object>) otherExpression.Translate(this, context);

				if (otherResult == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(double));
				double? value = (double?) converter(result.Value);
				double? otherValue = (double?) converter(otherResult.Value);

				if (value == null || otherValue == null) {
					return new Result<object>(null);
				}

				// Example: 2.5 and 4 give 10.0.
				return new Result<object>(value.Value * otherValue.Value);
			}

			public ITranslatedExpression TranslateDivide(
				ITranslationContext context,
				AbstractExpression expression, 
				AbstractExpression otherExpression) {

				Result<object> result = (Result<object>) expression.Translate(this, context);

				if (result == null) {
					return null;
				}

				Result<object> otherResult = (Result<object>) otherExpression.Translate(this, context);

				if (otherResult == null) {
					return null;
				}

				var converter = ConverterFactory.GetConverter(typeof(double));
				double? value = (double?) converter(result.Value);
				double? otherValue = (double?) converter(otherResult.Value);

				if (value == null || otherValue == null) {
					return new Result<object>(null);
				}

				// Double division does not throw: dividing a nonzero value by zero gives an
				// infinity, and 0 by 0 gives NaN.
				return new Result<object>(value.Value / otherValue.Value);
			}

			public ITranslatedExpression TranslateCase(
				ITranslationContext context,
				KeyValuePair<Condition, AbstractExpression>[] caseWhenClauses,
				AbstractExpression elseClause) {
				
				// CASE is never evaluated, so any expression containing it counts as not constant.
				return null;
			}
		}
	}
}
