using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// The value must lie between two doubles, each included unless its Equals...IsValid is false.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RangeDoubleValidationRuleAttribute : ValidationRuleAttribute, IPropertyValidationRuleAttribute
	{
		public RangeDoubleValidationRuleAttribute(double minimum, double maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		public double Minimum { get; private set; }

		public double Maximum { get; private set; }

		/// <summary>Whether the minimum itself is a valid value (default true).</summary>
		public bool EqualsMinimumIsValid { get; set; } = true;

		/// <summary>Whether the maximum itself is a valid value (default true).</summary>
		public bool EqualsMaximumIsValid { get; set; } = true;

		public ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			string message = GetLocalizedErrorMessage(resourceManager);
			return new ValidationRule[]
			{
				new CompareValidationRule<double>(message, Minimum, EqualsMinimumIsValid ? CompareOperator.GreaterThanEqual : CompareOperator.GreaterThan),
				new CompareValidationRule<double>(message, Maximum, EqualsMaximumIsValid ? CompareOperator.LessThanEqual : CompareOperator.LessThan)
			};
		}
	}

	/// <summary>
	/// The value must lie between two integers, both included.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RangeIntValidationRuleAttribute : ValidationRuleAttribute, IPropertyValidationRuleAttribute
	{
		public RangeIntValidationRuleAttribute(int minimum, int maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		public int Minimum { get; private set; }

		public int Maximum { get; private set; }

		public ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			string message = GetLocalizedErrorMessage(resourceManager);
			return new ValidationRule[]
			{
				new CompareValidationRule<int>(message, Minimum, CompareOperator.GreaterThanEqual),
				new CompareValidationRule<int>(message, Maximum, CompareOperator.LessThanEqual)
			};
		}
	}

	/// <summary>
	/// The value must be a string that is not empty.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredStringValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return (s, e) => e.IsValid = !String.IsNullOrEmpty(e.TargetValue as string);
		}
	}

	/// <summary>
	/// The value must be set (not <see langword="null" />).
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredObjectValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return (s, e) => e.IsValid = e.TargetValue != null;
		}
	}

	/// <summary>
	/// The value must be a long other than <see cref="InitialValue"/>, the value that stands for
	/// "nothing chosen yet".
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredLongValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		public long InitialValue { get; set; }

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return (s, e) => e.IsValid = e.TargetValue is long value && value != InitialValue;
		}
	}

	/// <summary>
	/// The value is checked with the rules of a property of another type (the layer underneath)
	/// that stores the same value.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class UnderlyingLayerValidationRuleAttribute : ValidationRuleAttribute, IPropertyValidationRuleAttribute
	{
		public UnderlyingLayerValidationRuleAttribute(Type underlyingType, string propertyName)
		{
			UnderlyingType = underlyingType;
			PropertyName = propertyName;
		}

		public Type UnderlyingType { get; private set; }

		public string PropertyName { get; private set; }

		public ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			var property = UnderlyingType.GetProperty(PropertyName);
			if (property == null)
				return new ValidationRule[0];
			var rules = new System.Collections.Generic.List<ValidationRule>();
			foreach (IPropertyValidationRuleAttribute attribute in property.GetCustomAttributes(typeof(IPropertyValidationRuleAttribute), true))
				rules.AddRange(attribute.CreatePropertyValidationRule(new PropertyDescriptor(property, resourceManager, null), resourceManager));
			return rules.ToArray();
		}
	}
}
