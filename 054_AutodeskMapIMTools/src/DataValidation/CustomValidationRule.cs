/*
 * Runs a check held in a delegate as a validation rule, passing the value in event args and
 * reading the verdict back from them.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// A validation rule whose check is a delegate.
	/// </summary>
	public class CustomValidationRule : ValidationRule
	{
		private readonly Action<object, CustomValidationEventArgs> validate;

		public CustomValidationRule(string propertyName, string errorMessage, Action<object, CustomValidationEventArgs> validate)
			: base(propertyName, errorMessage)
		{
			if (validate == null) throw new ArgumentNullException("validate");
			this.validate = validate;
		}

		public override bool IsEquivalent(ValidationRule validationRule)
		{
			var other = validationRule as CustomValidationRule;
			// Rules are equivalent when their delegates compare equal and they name the same
			// property; error messages are not compared.
			return other != null && other.validate == validate && other.PropertyName == PropertyName;
		}

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			var args = new CustomValidationEventArgs(value);
			// The args start valid, so a delegate that never sets IsValid passes the value.
			validate(this, args);
			if (args.IsValid)
				return ValidationResult.ValidResult;
			// The delegate's message wins; when it is null or empty, the rule's own message is
			// used.
			return new ValidationResult(false, String.IsNullOrEmpty(args.ErrorMessage) ? ErrorMessage : args.ErrorMessage);
		}
	}
}
