using System.Resources;
using System.Windows.Controls;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	///   Validation rule attributes which is applied to properties.
	/// </summary>
	/// <seealso cref="Autodesk.Map.IM.Tools.DataValidation.IValidationRuleAttribute" />
	public interface IPropertyValidationRuleAttribute : IValidationRuleAttribute
	{

		/// <summary>
		///   Creates the property validation rule.
		/// </summary>
		/// <param name="propertyDescriptor">The property descriptor.</param>
		/// <param name="resourceManager">The resource manager.</param>
		ValidationRule[] CreatePropertyValidationRule([NotNull] PropertyDescriptor propertyDescriptor, [CanBeNull] ResourceManager resourceManager);
	}
}
