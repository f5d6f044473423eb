using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a value by comparing it to a fixed value with a <see cref="CompareOperator"/>.
	/// </summary>
	/// <typeparam name="T">The type of the compared values.</typeparam>
	public class CompareValidationRule<T> : ValidationRule where T : IComparable<T>
	{
		private readonly T valueToCompare;
		private readonly CompareOperator @operator;

		/// <summary>
		/// Creates the rule; the value is valid when "value operator valueToCompare" holds.
		/// </summary>
		public CompareValidationRule(string errorMessage, T valueToCompare, CompareOperator @operator)
			: base(null, errorMessage)
		{
			this.valueToCompare = valueToCompare;
			this.@operator = @operator;
		}

		/// <summary>The value that is compared against.</summary>
		public T ValueToCompare
		{
			get { return valueToCompare; }
		}

		/// <summary>The comparison that must hold.</summary>
		public CompareOperator Operator
		{
			get { return @operator; }
		}

		/// <inheritdoc />
		public override bool IsEquivalent(ValidationRule validationRule)
		{
			var other = validationRule as CompareValidationRule<T>;
			return other != null && other.@operator == @operator && other.valueToCompare.CompareTo(valueToCompare) == 0 && other.ErrorMessage == ErrorMessage;
		}

		/// <inheritdoc />
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			// A value of another type (or null) cannot be compared and fails.
			bool isValid = value is T && Holds(((T)value).CompareTo(valueToCompare));
			return isValid ? ValidationResult.ValidResult : new ValidationResult(false, ErrorMessage);
		}

		private bool Holds(int comparison)
		{
			switch (@operator)
			{
				case CompareOperator.Equal: return comparison == 0;
				case CompareOperator.GreaterThan: return comparison > 0;
				case CompareOperator.GreaterThanEqual: return comparison >= 0;
				case CompareOperator.LessThan: return comparison < 0;
				case CompareOperator.LessThanEqual: return comparison <= 0;
				case CompareOperator.NotEqual: return comparison != 0;
				default: throw new InvalidOperationException(@operator.ToString());
			}
		}
	}
}
