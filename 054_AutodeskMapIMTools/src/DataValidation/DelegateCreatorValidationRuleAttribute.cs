/*
 * Wraps a subclass's delegate in a single CustomValidationRule that is named after the property
 * and carries the attribute's localized error message.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// A property rule attribute that makes its check as a delegate.
	/// </summary>
	[Serializable]
	public abstract class DelegateCreatorValidationRuleAttribute : ValidationRuleAttribute, IPropertyValidationRuleAttribute
	{
		/// <summary>
		/// Called once on each CreatePropertyValidationRule call, with the same descriptor and
		/// resources.
		/// </summary>
		protected abstract Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager);

		public virtual ValidationRule[] CreatePropertyValidationRule(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
		{
			return new ValidationRule[]
			{
				new CustomValidationRule(propertyDescriptor.Name, GetLocalizedErrorMessage(resourceManager), CreateValidationDelegate(propertyDescriptor, resourceManager))
			};
		}
	}
}
