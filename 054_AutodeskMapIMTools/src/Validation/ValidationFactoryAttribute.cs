/*
 * Connects ValidationFactory to the validation rule attributes. The delegate built here validates
 * a property's value against the chosen target, and on failure it reports every collected
 * rejection message, joined one to a line.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// Validates a property through <see cref="ValidationFactory"/> as the given target.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class ValidationFactoryAttribute : DelegateCreatorValidationRuleAttribute
	{
		public ValidationFactoryAttribute(ValidationTarget validationTarget)
		{
			ValidationTarget = validationTarget;
		}

		public ValidationTarget ValidationTarget { get; private set; }

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			// The delegate captures this local, not the attribute instance.
			ValidationTarget target = ValidationTarget;
			return (s, e) =>
			{
				ValidationExceptions exceptions;
				e.IsValid = ValidationFactory.Instance.Validate(e.TargetValue, target, out exceptions);
				// ErrorMessage is set only on failure; for a valid value it is left unchanged.
				if (!e.IsValid)
					e.ErrorMessage = exceptions.GetExceptionsMessage();
			};
		}
	}
}
