using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// The value must be a double other than <see cref="InitialValue"/>, the value that stands for
	/// "nothing entered yet" (as <see cref="RequiredLongValidationRuleAttribute"/> does for longs).
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredDoubleValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		public double InitialValue { get; set; }

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return (s, e) => e.IsValid = e.TargetValue is double value && value != InitialValue;
		}
	}

	/// <summary>
	/// The value must be an int other than <see cref="InitialValue"/>, the value that stands for
	/// "nothing entered yet".
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredIntValidationRuleAttribute : DelegateCreatorValidationRuleAttribute
	{
		public int InitialValue { get; set; }

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return (s, e) => e.IsValid = e.TargetValue is int value && value != InitialValue;
		}
	}
}
