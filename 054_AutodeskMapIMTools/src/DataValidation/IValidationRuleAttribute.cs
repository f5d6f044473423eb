namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Derive implementation of specialized validation rules from this interface.
	/// </summary>
	public interface IValidationRuleAttribute
	{
		/// <summary>
		/// Gets or sets the key of the localized error message.
		/// </summary>
		/// <value>The key of the localized error message.</value>
		string ErrorMessageKey { get; set; }

		string ErrorMessage { get; set; }

		/// <summary>
		/// When false, TypeDescriptor stores the attribute and creates its rules again for each
		/// target instead of caching them.
		/// </summary>
		bool CanValidationRulesBeCached { get; }
	}
}
