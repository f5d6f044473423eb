using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// A class <see cref="IPropertyValidationRuleAttribute"/> that want to know what target it is applied to.
	/// </summary>
	public interface IPropertyValidationRuleWithTargetAttribute : IPropertyValidationRuleAttribute
	{
		/// <summary>
		/// Gets the target instance.
		/// </summary>
		/// <value>The target instance.</value>
		WeakReference TargetInstance { get; set; }
	}
}
