using System;
using System.Globalization;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a decimal value by comparing it to a decimal value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareDecimalValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// decimal is not a valid attribute argument type in C#, so this value can only come from
		/// code that calls the constructor directly.
		/// </summary>
		private readonly decimal valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareDecimalValidationRuleAttribute.
		/// </summary>
		public CompareDecimalValidationRuleAttribute(decimal valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// Creates a new instance of CompareDecimalValidationRuleAttribute.
		/// </summary>
		[Obsolete("Don't use this constructor. It is done only to be CLS compliant.", true)]
		public CompareDecimalValidationRuleAttribute(string valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			// The invariant culture means "1.5" always reads as one and a half, whatever the
			// machine's decimal separator. Bad text throws FormatException, and null gives zero.
			this.valueToCompare = Convert.ToDecimal(valueToCompare, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public decimal ValueToCompare
		{
			get { return valueToCompare; }
		}

		/// <summary>
		/// Creates the validation rule.
		/// </summary>
		/// <param name="propertyDescriptor">Information about the property being validated.</param>
		/// <param name="resourceManager">Resource manager for localization, or <see langword="null" /> for no localization.</param>
		/// <returns>A new validation rule.</returns>
		public override ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			// propertyDescriptor is not used. Each call builds a single new rule whose message is
			// looked up through the given resource manager.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<Decimal> CreateRule(string errorMessage)
		{
			return new CompareValidationRule<Decimal>(errorMessage, valueToCompare, Operator);
		}
	}
}
