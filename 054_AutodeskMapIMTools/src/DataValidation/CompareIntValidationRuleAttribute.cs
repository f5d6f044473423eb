using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates an int value by comparing it to an int value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareIntValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// Fixed when the attribute is applied. Since AllowMultiple is set, two of these can bound
		/// one property from below and from above.
		/// </summary>
		private readonly int valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareIntValidationRuleAttribute.
		/// </summary>
		public CompareIntValidationRuleAttribute(int valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public int ValueToCompare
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
			// propertyDescriptor is not used. A new single rule is built on each call, with its
			// message resolved through the given resource manager.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<int> CreateRule(string errorMessage)
		{
			// Operator comes from the base attribute and determines how the property value is
			// compared with valueToCompare.
			return new CompareValidationRule<int>(errorMessage, valueToCompare, Operator);
		}
	}
}
