using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Autodesk.MisaLor.Studio.Fdo;
using OSGeo.FDO.Expression;
using FdoExpression = OSGeo.FDO.Expression.Expression;

namespace Autodesk.Spatial.Studio.Fdo
{
	/// <summary>
	/// The builder's reading of FDO expressions, which the expression editors call on 082's
	/// FdoExpressionParser (ParseExpression, ValidateExpression): the expression is read by FDO and
	/// its tree is laid out as the builder's flat list of ExpressionComponents (operator, brackets,
	/// minus, operand), with brackets only where the operators' precedence needs them.
	/// </summary>
	public static class FdoExpressionParserExtensions
	{
		extension(FdoExpressionParser)
		{
			/// <summary>
			/// Strict reading for the builder. components is refilled. SyntaxError when FDO cannot
			/// read the text or it holds a literal that is no number; AdvancedSyntax when it holds
			/// functions or a minus the builder cannot show (Problems names them); InvalidProperties
			/// when an identifier is not in propertyNames (the components are filled all the same);
			/// else Success. An empty expression is a Success with no components.
			/// </summary>
			public static FdoExpressionParser.ParsingResult ParseExpression(string expression, ArrayList components, ArrayList propertyNames)
			{
				components.Clear();
				return Read(expression, components, propertyNames, false);
			}

			/// <summary>
			/// Checks the text as the advanced editor keeps it: functions and any minus are allowed,
			/// but every identifier must be one of propertyNames (InvalidProperties, with a
			/// MissingProperty problem each).
			/// </summary>
			public static FdoExpressionParser.ParsingResult ValidateExpression(string expression, ArrayList propertyNames)
			{
				return Read(expression, new ArrayList(), propertyNames, true);
			}
		}

		private class Reading
		{
			public ArrayList PropertyNames;
			public bool AllowAdvanced;
			public bool BadLiteral;
			public ArrayList Advanced = new ArrayList();
			public ArrayList Missing = new ArrayList();
		}

		private static FdoExpressionParser.ParsingResult Read(string expression, ArrayList components, ArrayList propertyNames, bool allowAdvanced)
		{
			FdoExpressionParser.Problems = new ArrayList();
			if (expression == null || expression.Trim().Length == 0)
				return FdoExpressionParser.ParsingResult.Success;

			FdoExpression tree;
			try
			{
				tree = FdoExpression.Parse(expression);
			}
			catch (FormatException)
			{
				return FdoExpressionParser.ParsingResult.SyntaxError;
			}

			Reading reading = new Reading();
			reading.PropertyNames = propertyNames;
			reading.AllowAdvanced = allowAdvanced;
			AddComponents(tree, "", components, reading);

			if (reading.BadLiteral)
			{
				components.Clear();
				return FdoExpressionParser.ParsingResult.SyntaxError;
			}
			if (reading.Advanced.Count > 0)
			{
				components.Clear();
				FdoExpressionParser.Problems = reading.Advanced;
				return FdoExpressionParser.ParsingResult.AdvancedSyntax;
			}
			if (reading.Missing.Count > 0)
			{
				FdoExpressionParser.Problems = reading.Missing;
				return FdoExpressionParser.ParsingResult.InvalidProperties;
			}
			return FdoExpressionParser.ParsingResult.Success;
		}

		private static void AddComponents(FdoExpression e, string op, ArrayList components, Reading reading)
		{
			BinaryExpression binary = e as BinaryExpression;
			if (binary != null)
			{
				int precedence = Precedence(binary);
				AddGroup(binary.LeftExpression, op, Precedence(binary.LeftExpression) < precedence, components, reading);
				AddGroup(binary.RightExpression, OperationString(binary.Operation), Precedence(binary.RightExpression) <= precedence, components, reading);
				return;
			}

			ExpressionComponent component = new ExpressionComponent();
			component.Operator = op;
			UnaryExpression unary = e as UnaryExpression;
			if (unary != null)
			{
				// The builder shows a minus in front of one operand only.
				e = unary.Expressions;
				component.Negative = true;
				if (!(e is Identifier || e is DataValue))
				{
					if (reading.AllowAdvanced)
						CheckIdentifiers(e, reading);
					else
						reading.Advanced.Add(new FdoProblem(FdoProblem.ProblemCode.BadUnaryMinus, ExpressionText(unary)));
					return;
				}
			}

			if (e is Identifier)
			{
				string name = ((Identifier)e).Text;
				CheckIdentifiers(e, reading);
				component.Operand = NameText(name);
			}
			else if (e is Function)
			{
				if (reading.AllowAdvanced)
					CheckIdentifiers(e, reading);
				else
					reading.Advanced.Add(new FdoProblem(FdoProblem.ProblemCode.NoFunctions, ExpressionText(e)));
				return;
			}
			else if (e is Int32Value || e is DoubleValue)
			{
				component.Operand = ExpressionText(e);
				component.IsConstant = true;
			}
			else
			{
				// text, booleans and NULL have no place in arithmetic
				reading.BadLiteral = true;
				return;
			}
			components.Add(component);
		}

		private static void AddGroup(FdoExpression e, string op, bool bracketed, ArrayList components, Reading reading)
		{
			int first = components.Count;
			AddComponents(e, op, components, reading);
			if (bracketed && components.Count > first)
			{
				((ExpressionComponent)components[first]).OpenBrackets += 1;
				((ExpressionComponent)components[components.Count - 1]).CloseBrackets += 1;
			}
		}

		private static void CheckIdentifiers(FdoExpression e, Reading reading)
		{
			if (e is Identifier)
			{
				string name = ((Identifier)e).Text;
				if (!reading.PropertyNames.Contains(name))
					reading.Missing.Add(new FdoProblem(FdoProblem.ProblemCode.MissingProperty, name));
			}
			else if (e is Function)
			{
				foreach (FdoExpression argument in ((Function)e).Arguments)
					CheckIdentifiers(argument, reading);
			}
			else if (e is BinaryExpression)
			{
				CheckIdentifiers(((BinaryExpression)e).LeftExpression, reading);
				CheckIdentifiers(((BinaryExpression)e).RightExpression, reading);
			}
			else if (e is UnaryExpression)
				CheckIdentifiers(((UnaryExpression)e).Expressions, reading);
		}

		/// <summary>+ and - bind less than * and /; anything that is no binary operation binds most.</summary>
		private static int Precedence(FdoExpression e)
		{
			BinaryExpression binary = e as BinaryExpression;
			if (binary == null)
				return 3;
			return binary.Operation == BinaryOperations.BinaryOperations_Add
				|| binary.Operation == BinaryOperations.BinaryOperations_Subtract ? 1 : 2;
		}

		private static string OperationString(BinaryOperations operation)
		{
			switch (operation)
			{
				case BinaryOperations.BinaryOperations_Add: return "+";
				case BinaryOperations.BinaryOperations_Subtract: return "-";
				case BinaryOperations.BinaryOperations_Multiply: return "*";
				default: return "/";
			}
		}

		/// <summary>A property name as FDO reads it back: plain, or in double quotes when it is no plain identifier.</summary>
		internal static string NameText(string name)
		{
			bool plain = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_');
			foreach (char c in name)
				plain &= char.IsLetterOrDigit(c) || c == '_';
			return plain ? name : "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>Writes an expression tree back as FDO text (numbers in invariant format).</summary>
		internal static string ExpressionText(FdoExpression e)
		{
			if (e is Identifier)
				return NameText(((Identifier)e).Text);
			if (e is Int32Value)
				return ((Int32Value)e).Int32.ToString(CultureInfo.InvariantCulture);
			if (e is DoubleValue)
				return ((DoubleValue)e).Double.ToString("R", CultureInfo.InvariantCulture);
			if (e is BooleanValue)
				return ((BooleanValue)e).Boolean ? "TRUE" : "FALSE";
			if (e is StringValue)
			{
				string s = ((StringValue)e).String;
				return s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";
			}
			if (e is UnaryExpression)
			{
				FdoExpression inner = ((UnaryExpression)e).Expressions;
				return "-" + (inner is BinaryExpression ? "(" + ExpressionText(inner) + ")" : ExpressionText(inner));
			}
			if (e is Function)
			{
				Function function = (Function)e;
				StringBuilder text = new StringBuilder(function.Name + "(");
				for (int i = 0; i < function.Arguments.Length; i++)
					text.Append((i > 0 ? ", " : "") + ExpressionText(function.Arguments[i]));
				return text.Append(")").ToString();
			}
			BinaryExpression binary = e as BinaryExpression;
			if (binary == null)
				return e.ToString();
			int precedence = Precedence(binary);
			string left = ExpressionText(binary.LeftExpression);
			string right = ExpressionText(binary.RightExpression);
			if (Precedence(binary.LeftExpression) < precedence)
				left = "(" + left + ")";
			if (Precedence(binary.RightExpression) <= precedence)
				right = "(" + right + ")";
			return left + " " + OperationString(binary.Operation) + " " + right;
		}
	}
}
