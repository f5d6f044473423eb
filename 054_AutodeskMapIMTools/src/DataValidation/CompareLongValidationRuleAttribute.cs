using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a long value by comparing it to a long value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareLongValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// Fixed when the attribute is applied. With AllowMultiple set, one property can take
		/// several limits, e.g. a minimum and a maximum.
		/// </summary>
		private readonly long valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareLongValidationRuleAttribute.
		/// </summary>
		public CompareLongValidationRuleAttribute(long valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public long ValueToCompare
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
			// propertyDescriptor is not used. Each call yields one new rule whose message is
			// localized through the given resource manager at that time.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<long> CreateRule(string errorMessage)
		{
			// Operator is inherited from the base attribute and sets the comparison between the
			// property value and valueToCompare.
			return new CompareValidationRule<long>(errorMessage, valueToCompare, Operator);
		}
	}
}
