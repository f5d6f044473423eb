using System.Collections.Generic;
using System.Resources;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Tools.DataValidation.BusinessClassBase
{
	/// <summary>
	/// Provides <see cref="ValidationRule"/>s.
	/// </summary>
	public interface IValidationRuleProvider
	{
		/// <summary>
		/// Gets the validation rules.
		/// </summary>
		/// <param name="methodName">Name of the method.</param>
		ICollection<System.Windows.Controls.ValidationRule> GetValidationRules(string methodName);

		/// <summary>
		/// Errors from validation. When AllValidationErrors is false, this holds at most the first
		/// error.
		/// </summary>
		ICollection<System.Windows.Controls.ValidationError> ValidationErrors { get; }

		/// <summary>
		/// Gets or sets a value indicating whether all validation errors should be added to the validation errors collection, or just the fisrt.
		/// </summary>
		/// <value><c>true</c> if [all validation errors]; otherwise, <c>false</c>.</value>
		bool AllValidationErrors { get; set; }

		/// <summary>
		/// Gets a value indicating whether a business class object is in a valid state.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		bool IsValid { get; }
	}
}
