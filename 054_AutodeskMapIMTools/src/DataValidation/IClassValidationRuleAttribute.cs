using System.Resources;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	///   Validation rule attributes which is applied to classes.
	/// </summary>
	/// <seealso cref="Autodesk.Map.IM.Tools.DataValidation.IValidationRuleAttribute" />
	public interface IClassValidationRuleAttribute : IValidationRuleAttribute
	{

		/// <summary>
		///   Creates the class validation rule.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		ValidationRule[] CreateClassValidationRule([CanBeNull] ResourceManager resourceManager);
	}
}
