using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Base class of the validation rules that the validation rule attributes create.
	/// </summary>
	public abstract class ValidationRule : System.Windows.Controls.ValidationRule
	{
		private readonly string propertyName;
		private readonly string errorMessage;

		/// <summary>
		/// Creates a rule for the named property (<see langword="null" /> for a class rule) with the message shown when it fails.
		/// </summary>
		protected ValidationRule(string propertyName, string errorMessage)
		{
			this.propertyName = propertyName;
			this.errorMessage = errorMessage ?? String.Empty;
		}

		/// <summary>
		/// The name of the validated property, or <see langword="null" />.
		/// </summary>
		public string PropertyName
		{
			get { return propertyName; }
		}

		/// <summary>
		/// The message of a failed validation.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		/// <summary>
		/// Tells whether the rule checks the same as this one; a <see cref="Reflection.RuleCollection"/> holds no two equivalent rules.
		/// </summary>
		public abstract bool IsEquivalent(ValidationRule validationRule);
	}
}
