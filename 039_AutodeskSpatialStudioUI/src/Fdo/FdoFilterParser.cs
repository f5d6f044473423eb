using System;
using System.Collections;
using Autodesk.MisaLor.Studio.Fdo;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using FdoExpression = OSGeo.FDO.Expression.Expression;
using FdoFilter = OSGeo.FDO.Filter.Filter;

namespace Autodesk.Spatial.Studio.Fdo
{
	/// <summary>
	/// Reads an FDO filter into the filter editor's builder conditions, and checks a filter's text.
	/// The filter is read by FDO; its tree is laid out as the builder's flat list of FilterConditions,
	/// with brackets only where AND and OR need them. Problems holds what the last call found.
	/// </summary>
	public class FdoFilterParser
	{
		public enum ParsingResult
		{
			/// <summary>The filter was read (an empty filter too).</summary>
			SUCCESS,
			/// <summary>FDO cannot read the filter.</summary>
			SYNTAX_ERROR,
			/// <summary>The filter holds what the builder cannot show (Problems names it).</summary>
			UNSUPPORTED_ELEMENTS,
			/// <summary>The filter names properties the feature class does not have (Problems names them).</summary>
			PROBLEMS_FOUND
		}

		/// <summary>
		/// The value the editor offers, when it allows a user variable, for a value given when the
		/// filter is used. It reads as an identifier and is not taken for a property.
		/// </summary>
		public const string USER_VARIABLE_NAME = "USER_VARIABLE";

		static public ArrayList Problems = new ArrayList();

		/// <summary>
		/// Refills conditions from the filter. An unknown property gives PROBLEMS_FOUND with the
		/// conditions filled all the same; functions, IN, spatial conditions, a NOT over a group or
		/// a literal on the left give UNSUPPORTED_ELEMENTS and no conditions.
		/// </summary>
		public static ParsingResult ParseFilter(string filter, ArrayList conditions, ArrayList propertyNames)
		{
			conditions.Clear();
			Problems = new ArrayList();
			FdoFilter tree;
			if (!TryRead(filter, out tree))
				return ParsingResult.SYNTAX_ERROR;
			if (tree == null)
				return ParsingResult.SUCCESS;

			ArrayList unsupported = new ArrayList();
			AddConditions(tree, "", conditions, unsupported);
			if (unsupported.Count > 0)
			{
				conditions.Clear();
				Problems = unsupported;
				return ParsingResult.UNSUPPORTED_ELEMENTS;
			}
			CheckProperties(tree, propertyNames, Problems);
			return Problems.Count > 0 ? ParsingResult.PROBLEMS_FOUND : ParsingResult.SUCCESS;
		}

		/// <summary>
		/// Checks the filter as the advanced editor keeps it: FDO must read it and every property it
		/// names must be one of propertyNames (a MissingProperty problem each).
		/// </summary>
		public static ParsingResult ValidateFilter(string filter, ArrayList propertyNames)
		{
			Problems = new ArrayList();
			FdoFilter tree;
			if (!TryRead(filter, out tree))
				return ParsingResult.SYNTAX_ERROR;
			if (tree != null)
				CheckProperties(tree, propertyNames, Problems);
			return Problems.Count > 0 ? ParsingResult.PROBLEMS_FOUND : ParsingResult.SUCCESS;
		}

		private static bool TryRead(string filter, out FdoFilter tree)
		{
			tree = null;
			if (filter == null || filter.Trim().Length == 0)
				return true;
			try
			{
				tree = FdoFilter.Parse(filter);
				return true;
			}
			catch (OSGeo.FDO.Common.Exception)
			{
				return false;
			}
		}

		private static void AddConditions(FdoFilter f, string andOr, ArrayList conditions, ArrayList unsupported)
		{
			BinaryLogicalOperator binary = f as BinaryLogicalOperator;
			if (binary != null)
			{
				string op = binary.Operation == BinaryLogicalOperations.BinaryLogicalOperations_And ? "AND" : "OR";
				AddGroup(binary.LeftOperand, andOr, NeedsBrackets(binary.LeftOperand, binary.Operation, false), conditions, unsupported);
				AddGroup(binary.RightOperand, op, NeedsBrackets(binary.RightOperand, binary.Operation, true), conditions, unsupported);
				return;
			}

			FilterCondition condition = new FilterCondition();
			condition.AndOr = andOr;
			UnaryLogicalOperator not = f as UnaryLogicalOperator;
			if (not != null)
			{
				// The builder's NOT stands in front of one condition only.
				if (!(not.Operand is ComparisonCondition || not.Operand is NullCondition))
				{
					unsupported.Add(new FdoProblem(FdoProblem.ProblemCode.NoGroupedNot, FilterText(f)));
					return;
				}
				condition.Not = true;
				f = not.Operand;
			}

			if (f is ComparisonCondition)
			{
				ComparisonCondition comparison = (ComparisonCondition)f;
				if (!SetProperty(condition, comparison.LeftExpression, FilterText(f), unsupported)
					|| !SetValue(condition, comparison.RightExpression, FilterText(f), unsupported))
					return;
				condition.Operator = ComparisonString(comparison.Operation);
			}
			else if (f is NullCondition)
			{
				if (!SetProperty(condition, ((NullCondition)f).PropertyName, FilterText(f), unsupported))
					return;
				condition.Operator = "NULL";
				condition.Value = "";
			}
			else
			{
				unsupported.Add(new FdoProblem(f is InCondition ? FdoProblem.ProblemCode.NoCollections
					: FdoProblem.ProblemCode.NoGeometricConditions, FilterText(f)));
				return;
			}
			conditions.Add(condition);
		}

		private static void AddGroup(FdoFilter f, string andOr, bool bracketed, ArrayList conditions, ArrayList unsupported)
		{
			int first = conditions.Count;
			AddConditions(f, andOr, conditions, unsupported);
			if (bracketed && conditions.Count > first)
			{
				((FilterCondition)conditions[first]).OpenBrackets += 1;
				((FilterCondition)conditions[conditions.Count - 1]).CloseBrackets += 1;
			}
		}

		/// <summary>AND binds more than OR; a group of the same operator is bracketed on the right only.</summary>
		private static bool NeedsBrackets(FdoFilter child, BinaryLogicalOperations parent, bool right)
		{
			BinaryLogicalOperator binary = child as BinaryLogicalOperator;
			if (binary == null)
				return false;
			if (binary.Operation == parent)
				return right;
			return binary.Operation == BinaryLogicalOperations.BinaryLogicalOperations_Or;
		}

		private static bool SetProperty(FilterCondition condition, FdoExpression left, string fragment, ArrayList unsupported)
		{
			if (left is Identifier)
				condition.Property = FdoExpressionParserExtensions.NameText(((Identifier)left).Text);
			else if (left is Function)
				unsupported.Add(new FdoProblem(FdoProblem.ProblemCode.NoFunctionOnLeft, fragment));
			else if (left is ValueExpression)
				unsupported.Add(new FdoProblem(FdoProblem.ProblemCode.DataOnRight, fragment));
			else
			{
				// arithmetic, edited in the number expression editor
				condition.IsExpression = true;
				condition.Property = FdoExpressionParserExtensions.ExpressionText(left);
				condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
			}
			return condition.Property != null;
		}

		private static bool SetValue(FilterCondition condition, FdoExpression right, string fragment, ArrayList unsupported)
		{
			UnaryExpression minus = right as UnaryExpression;
			if (right is StringValue && ((StringValue)right).String != null)
				condition.PropertyType = FilterCondition.ConditionPropertyType.STRING;
			else if (right is Int32Value || right is DoubleValue
				|| (minus != null && (minus.Expressions is Int32Value || minus.Expressions is DoubleValue)))
				condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
			else if (right is BooleanValue)
				condition.PropertyType = FilterCondition.ConditionPropertyType.BOOLEAN;
			else if (!(right is Identifier && ((Identifier)right).Text == USER_VARIABLE_NAME))
			{
				unsupported.Add(new FdoProblem(right is Function ? FdoProblem.ProblemCode.NoFunctions
					: FdoProblem.ProblemCode.DataOnRight, fragment));
				return false;
			}
			condition.Value = right is Identifier ? USER_VARIABLE_NAME : FdoExpressionParserExtensions.ExpressionText(right);
			return true;
		}

		private static void CheckProperties(FdoFilter f, ArrayList propertyNames, ArrayList problems)
		{
			if (f is BinaryLogicalOperator)
			{
				CheckProperties(((BinaryLogicalOperator)f).LeftOperand, propertyNames, problems);
				CheckProperties(((BinaryLogicalOperator)f).RightOperand, propertyNames, problems);
			}
			else if (f is UnaryLogicalOperator)
				CheckProperties(((UnaryLogicalOperator)f).Operand, propertyNames, problems);
			else if (f is ComparisonCondition)
			{
				CheckProperties(((ComparisonCondition)f).LeftExpression, propertyNames, problems);
				CheckProperties(((ComparisonCondition)f).RightExpression, propertyNames, problems);
			}
			else if (f is NullCondition)
				CheckProperties(((NullCondition)f).PropertyName, propertyNames, problems);
			else if (f is InCondition)
				CheckProperties(((InCondition)f).PropertyName, propertyNames, problems);
			else if (f is SpatialCondition)
				CheckProperties(((SpatialCondition)f).PropertyName, propertyNames, problems);
			else if (f is DistanceCondition)
				CheckProperties(((DistanceCondition)f).PropertyName, propertyNames, problems);
		}

		private static void CheckProperties(FdoExpression e, ArrayList propertyNames, ArrayList problems)
		{
			if (e is Identifier)
			{
				string name = ((Identifier)e).Text;
				if (name != USER_VARIABLE_NAME && !propertyNames.Contains(name))
					problems.Add(new FdoProblem(FdoProblem.ProblemCode.MissingProperty, name));
			}
			else if (e is Function)
			{
				foreach (FdoExpression argument in ((Function)e).Arguments)
					CheckProperties(argument, propertyNames, problems);
			}
			else if (e is BinaryExpression)
			{
				CheckProperties(((BinaryExpression)e).LeftExpression, propertyNames, problems);
				CheckProperties(((BinaryExpression)e).RightExpression, propertyNames, problems);
			}
			else if (e is UnaryExpression)
				CheckProperties(((UnaryExpression)e).Expressions, propertyNames, problems);
		}

		private static string ComparisonString(ComparisonOperations operation)
		{
			switch (operation)
			{
				case ComparisonOperations.ComparisonOperations_EqualTo: return "=";
				case ComparisonOperations.ComparisonOperations_NotEqualTo: return "!=";
				case ComparisonOperations.ComparisonOperations_GreaterThan: return ">";
				case ComparisonOperations.ComparisonOperations_GreaterThanOrEqualTo: return ">=";
				case ComparisonOperations.ComparisonOperations_LessThan: return "<";
				case ComparisonOperations.ComparisonOperations_LessThanOrEqualTo: return "<=";
				default: return "LIKE";
			}
		}

		/// <summary>The text of a piece of the filter, as a problem shows it.</summary>
		private static string FilterText(FdoFilter f)
		{
			if (f is BinaryLogicalOperator)
			{
				BinaryLogicalOperator binary = (BinaryLogicalOperator)f;
				return "(" + FilterText(binary.LeftOperand)
					+ (binary.Operation == BinaryLogicalOperations.BinaryLogicalOperations_And ? " AND " : " OR ")
					+ FilterText(binary.RightOperand) + ")";
			}
			if (f is UnaryLogicalOperator)
				return "NOT (" + FilterText(((UnaryLogicalOperator)f).Operand) + ")";
			if (f is ComparisonCondition)
			{
				ComparisonCondition comparison = (ComparisonCondition)f;
				return FdoExpressionParserExtensions.ExpressionText(comparison.LeftExpression) + " "
					+ ComparisonString(comparison.Operation) + " " + FdoExpressionParserExtensions.ExpressionText(comparison.RightExpression);
			}
			if (f is NullCondition)
				return FdoExpressionParserExtensions.ExpressionText(((NullCondition)f).PropertyName) + " NULL";
			if (f is InCondition)
			{
				InCondition inCondition = (InCondition)f;
				string[] values = new string[inCondition.Values.Length];
				for (int i = 0; i < values.Length; i++)
					values[i] = FdoExpressionParserExtensions.ExpressionText(inCondition.Values[i]);
				return FdoExpressionParserExtensions.ExpressionText(inCondition.PropertyName) + " IN (" + String.Join(", ", values) + ")";
			}
			if (f is SpatialCondition)
				return FdoExpressionParserExtensions.ExpressionText(((SpatialCondition)f).PropertyName) + " "
					+ ((SpatialCondition)f).Operation.ToString().Substring("SpatialOperations_".Length).ToUpperInvariant() + " ...";
			DistanceCondition distance = (DistanceCondition)f;
			return FdoExpressionParserExtensions.ExpressionText(distance.PropertyName)
				+ (distance.Operation == DistanceOperations.DistanceOperations_Beyond ? " BEYOND ..." : " WITHINDISTANCE ...");
		}
	}
}
