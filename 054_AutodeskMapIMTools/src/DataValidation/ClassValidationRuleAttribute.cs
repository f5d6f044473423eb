using System;
using System.Resources;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Base class for attributes that create class-based validation.
	/// </summary>
	[Serializable]
	public abstract class ClassValidationRuleAttribute : ValidationRuleAttribute, IClassValidationRuleAttribute
	{
		/// <summary>
		/// Creates the class validation rules.
		/// </summary>
		/// <param name="resourceManager">Resource manager for localization, or <see langword="null" /> for no localization.</param>
		/// <returns>The new validation rules.</returns>
		public abstract ValidationRule[] CreateClassValidationRule(ResourceManager resourceManager);
	}
}
