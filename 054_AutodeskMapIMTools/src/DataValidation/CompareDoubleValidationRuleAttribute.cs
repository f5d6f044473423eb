using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a double value by comparing it to a double value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareDoubleValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// Fixed when the attribute is applied. AllowMultiple lets several limits stack on one
		/// property, e.g. a lower and an upper bound.
		/// </summary>
		private readonly double valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareDoubleValidationRuleAttribute.
		/// </summary>
		public CompareDoubleValidationRuleAttribute(double valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public double ValueToCompare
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
			// propertyDescriptor is not used. Each call returns one new rule, with the message
			// resolved through the given resource manager at call time.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<double> CreateRule(string errorMessage)
		{
			// Operator is inherited from the base attribute and sets how the property value is
			// compared with valueToCompare.
			return new CompareValidationRule<double>(errorMessage, valueToCompare, Operator);
		}
	}
}
