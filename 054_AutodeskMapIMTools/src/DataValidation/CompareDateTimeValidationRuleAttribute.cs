using System;
using System.Globalization;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a DateTime value by comparing it to a DateTime value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareDateTimeValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// DateTime is not a valid attribute argument type in C#, so this value can only come from
		/// code that calls the constructor directly.
		/// </summary>
		private readonly DateTime valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareDateTimeValidationRuleAttribute.
		/// </summary>
		public CompareDateTimeValidationRuleAttribute(DateTime valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// Creates a new instance of CompareDateTimeValidationRuleAttribute.
		/// </summary>
		[Obsolete("Don't use this constructor. It is done only to be CLS compliant.", true)]
		public CompareDateTimeValidationRuleAttribute(string valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			// The string is parsed with the invariant culture, so the result does not depend on
			// the user's regional settings. Unparsable text throws FormatException, and null gives
			// DateTime.MinValue.
			this.valueToCompare = Convert.ToDateTime(valueToCompare, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public DateTime ValueToCompare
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
			// propertyDescriptor is not used. Each call creates one new rule, with the message
			// localized through the given resource manager at that moment.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<DateTime> CreateRule(string errorMessage)
		{
			return new CompareValidationRule<DateTime>(errorMessage, valueToCompare, Operator);
		}
	}
}
