using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a float value by comparing it to a float value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareFloatValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// Fixed when the attribute is applied. AllowMultiple lets a property carry several of
		/// these, e.g. one limit from below and one from above.
		/// </summary>
		private readonly float valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareFloatValidationRuleAttribute.
		/// </summary>
		public CompareFloatValidationRuleAttribute(float valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public float ValueToCompare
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
			// propertyDescriptor is not used. Every call makes one fresh rule whose message is
			// localized through the given resource manager.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<float> CreateRule(string errorMessage)
		{
			// Operator, taken from the base attribute, chooses the comparison made between the
			// property value and valueToCompare.
			return new CompareValidationRule<float>(errorMessage, valueToCompare, Operator);
		}
	}
}
