/*
 * Turns a failed ValidationResult into an exception whose message is the error's enum description,
 * used as a format string when the result carries an additional object. The result is kept and
 * exposed through ValidationResult. The nested formatter renders a ValidationResult as its error
 * name, optionally followed by the result's own text.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

using Autodesk.Map.IM.Exception.FormatProviders;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The exception thrown if a <see cref="ValidationResult"/> has occurred.
	/// </summary>
	public partial class ValidationException : IndustryModelException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationException"/> class.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <exception cref="System.ArgumentException">The result doesn't contain an error.</exception>
		public ValidationException(ValidationResult result)
			: base(GetMessage(result))
		{
			// GetMessage has already run in the base call; this check then rejects results without
			// an error, such as ValidationResult.Empty.
			if (!result.ValidationFailed)
			{
				throw new ArgumentException("The result doesn't contain an error.", "result");
			}
			this.result = result;
		}

		[NotNull]
		private static string GetMessage(ValidationResult result)
		{
			var message = result.Error.GetEnumDescription();
			// Example: a description containing "{0}" with AdditionalObject 50 becomes that text
			// with 50 inserted; without an object, braces stay literal.
			var retVal = result.AdditionalObject == null
				? message
				: string.Format(CultureInfo.CurrentCulture, message, result.AdditionalObject);
			return retVal;
		}

		/// <summary>
		/// Gets the validation result.
		/// </summary>
		/// <value>The validation result.</value>
		public ValidationResult ValidationResult
		{
			get { return result; }
		}

		private class ValidationResultFormatter : IFormatProvider, ICustomFormatter
		{
			[CanBeNull]
			public object GetFormat([CanBeNull] Type formatType)
			{
				// Answering only for ICustomFormatter makes string.Format route every argument
				// through Format.
				return typeof(ICustomFormatter).Equals(formatType)
					? this
					: null;
			}

			[NotNull]
			public string Format(
				[NotNull] string format,
				[CanBeNull] object arg,
				[CanBeNull] IFormatProvider formatProvider)
			{
				if (ReferenceEquals(null, arg))
				{
					return string.Empty;
				}

				var validationResult = arg as ValidationResult?;
				if (ReferenceEquals(null, validationResult))
				{
					// Arguments that are not ValidationResult fall back to DefaultFormatProvider.
					return
						new DefaultFormatProvider().Format(format, arg, formatProvider);
				}

				var retVal = new System.Text.StringBuilder();
				retVal.Append(validationResult.Value.Error.ToString());
				if (!ReferenceEquals(null, validationResult.Value.AdditionalObject))
				{
					// This appends the whole result's ToString, not just the additional object.
					var additionalObject = validationResult.Value.ToString();
					if (!string.IsNullOrEmpty(additionalObject))
					{
						retVal.Append(' ');
						retVal.Append(additionalObject);
					}
				}
				return retVal.ToString();
			}
		}
	}
}
