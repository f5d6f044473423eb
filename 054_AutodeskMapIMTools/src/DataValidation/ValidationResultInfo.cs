using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Class that holds informationen about one ValidationResult.
	/// </summary>
	public class ValidationResultInfo
	{
		private readonly ValidationRule validationRule;
		private readonly string errorMessage;


		/// <summary>
		/// Constructs a ValidationResultInfo instance
		/// </summary>
		/// <param name="validationRule">The ValidationRule</param>
		/// <param name="errorMessage">The error message</param>
		/// <exception cref="T:ArgumentNullException"><paramref name="validationRule" /> is <see langword="null" /></exception>
		public ValidationResultInfo(ValidationRule validationRule, string errorMessage)
		{
			if (validationRule == null) throw new ArgumentNullException("validationRule");
			this.validationRule = validationRule;
			// A null message is stored as empty, so ErrorMessage never returns null. Only the rule
			// is required.
			if (errorMessage != null)
			{
				this.errorMessage = errorMessage;
			}
			else
			{
				this.errorMessage = String.Empty;
			}
		}

		/// <summary>
		/// Gets the error message of an ValidationResult
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		/// <summary>
		/// Gets the validation rule of an ValidationResult
		/// </summary>
		public ValidationRule ValidationRule
		{
			get { return validationRule; }
		}
	}
}
