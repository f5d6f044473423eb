using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Validates a byte value by comparing it to another byte.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class CompareByteValidationRuleAttribute : CompareValidationRuleAttribute
	{
		/// <summary>
		/// Fixed when the attribute is applied. Because AllowMultiple is set, one property can
		/// carry two of these, e.g. a lower and an upper limit.
		/// </summary>
		private readonly byte valueToCompare;

		/// <summary>
		/// Creates a new instance of CompareByteValidationRuleAttribute.
		/// </summary>
		public CompareByteValidationRuleAttribute(byte valueToCompare, CompareOperator @operator)
			: base(@operator)
		{
			this.valueToCompare = valueToCompare;
		}

		/// <summary>
		/// The value that is compared against.
		/// </summary>
		public byte ValueToCompare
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
			// propertyDescriptor is not used. Each call builds one new rule whose message is
			// resolved through the given resource manager at that moment.
			return new ValidationRule[] { CreateRule(GetLocalizedErrorMessage(resourceManager)) };
		}

		private CompareValidationRule<byte> CreateRule(string errorMessage)
		{
			// Operator comes from the base attribute and decides how the property value is
			// compared with valueToCompare.
			return new CompareValidationRule<byte>(errorMessage, valueToCompare, Operator);
		}
	}
}
