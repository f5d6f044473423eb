using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;
using System.Globalization;
using Arg = System.ArgumentOutOfRangeException;


namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// This struct contains information about the validation of a value.<br/>
	/// The method <see cref="ValidationFailed"/> indicates if the value which is described by this instance was invalid.
	/// </summary>
    [DebuggerDisplay("Validation Result: {Error}")]
	public partial struct ValidationResult
	{
		private ValidationError error;
		private object additionalObject;
		private string identifier;
		private string propertyName;

		/// <summary>
		/// An instance which contains no validation result.
		/// </summary>
		public static readonly ValidationResult Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> class.
		/// </summary>
		public ValidationResult(ValidationError error)
			: this(error, null)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> class.
		/// </summary>
		public ValidationResult(ValidationError error, [CanBeNull] object additionalObject)
			: this(error, additionalObject, null, null)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> class.
		/// </summary>
		public ValidationResult(ValidationError error, [CanBeNull] object additionalObject, [CanBeNull] string identifier, [CanBeNull] string propertyName)
		{
			if (error == ValidationError.NoErrors)
			{
				// NoError is reserved for the default struct value, so any constructed result is
				// always a failure.
				throw new Arg("error", error, "Only error types can be passed. NoError is not valid for errors.");
			}

			this.error = error;
			this.additionalObject = additionalObject;
			this.identifier = identifier;
			this.propertyName = propertyName;
		}

		/// <summary>
		/// Determines whether the validation failed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the validation failed; otherwise, <c>false</c>.
		/// </value>
		public bool ValidationFailed
		{
			// default(ValidationResult) is the empty, non-failing result.
			get { return error != ValidationError.NoErrors; }
		}

		/// <summary>
		/// Gets the error type.
		/// </summary>
		/// <value>The error.</value>
		public ValidationError Error
		{
			get { return error; }
		}

		/// <summary>
		/// Gets an aditional object which belongs to the validation error.
		/// </summary>
		/// <value>The additional object.</value>
		[CanBeNull]
		public object AdditionalObject
		{
			get { return additionalObject; }
		}

		/// <summary>
		/// Gets the identifier of the object or it's instance or type.
		/// </summary>
		/// <value>The identifier.</value>
		[CanBeNull]
		public string Identifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// Gets the name of the property which caused the validation failure.
		/// </summary>
		/// <value>The name of the property.</value>
		[CanBeNull]
		public string PropertyName
		{
			get { return propertyName; }
		}

		/// <summary>
		/// Gets the text which can be used for a validation summary.
		/// </summary>
		/// <returns>A default validation string.</returns>
		[NotNull]
		public override string ToString()
		{
			string message = Error.GetEnumDescription();
			if (AdditionalObject != null)
			{
				// Fills {0} of the description with the additional object, for example the maximum
				// byte count.
				message = string.Format(CultureInfo.CurrentCulture, message, AdditionalObject);
			}

			if (!string.IsNullOrEmpty(Identifier))
			{
				// Wraps the message with the type identifier and property name only when an
				// identifier is present.
				message = string.Format(CultureInfo.CurrentCulture, Resources.ErrorTextTemplateValidationFailure, message, Identifier, PropertyName);
			}

			return message;
		}

		/// <summary>
		/// Tries to fix the reason for the error which is described in this instance and returns the value which does not create the validation error.
		/// </summary>
		/// <param name="value">The value which caused the <see cref="ValidationResult" />.</param>
		/// <param name="fixedValue">The fixed value.</param>
		/// <returns>
		/// 	<c>true</c> if the validation error of the value can be fixed; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="Arg">Supplied <paramref name="value"/> caused no error. Only values that caused an error can be fixed.<br/>
		/// Parameter name: value
		/// </exception>
		public bool TryFixError([CanBeNull]string value, [CanBeNull]out string fixedValue)
		{
			switch (Error)
			{
				case ValidationError.StringTooLong:
				{
					if (AdditionalObject == null)
					{
						fixedValue = null;
						return false;
					}

					int length;
					try
					{
						// AdditionalObject holds the byte limit set by the validators. A
						// non-numeric string makes Convert throw FormatException, which is not
						// caught here.
						length = Convert.ToInt32(AdditionalObject);
					}
					catch (InvalidCastException)
					{
						fixedValue = null;
						return false;
					}

					// Only a value that really exceeds the limit may be passed in.
					if (value == null || Encoding.UTF8.GetByteCount(value) <= length)
					{
						throw new Arg("value", value, "value is not the string which caused the validation error.");
					}

					// The first cut uses characters; the loop below then trims until the UTF-8
					// byte count fits. Example: limit 3 with "ÄÄÄ" cuts to "ÄÄÄ" (6 bytes), then
					// "Ä" (2 bytes).
					fixedValue = value.Substring(0, Math.Min(length, value.Length));
					while (Encoding.UTF8.GetByteCount(fixedValue) > length)
					{
						fixedValue = fixedValue.Substring(0, fixedValue.Length - 1);
					}
					return true;
				}
				case ValidationError.DomainNameMustEndWithTBD:
				{
					// An existing suffix is dropped before the suffix is appended, so
					// "ROAD_TBD" stays "ROAD_TBD" and "ROADS" becomes "ROADS_TBD".
					fixedValue = value == null ? string.Empty : (value.EndsWith("_TBD", StringComparison.OrdinalIgnoreCase) ? value.Substring(0, value.Length - "_TBD".Length) : value);

					fixedValue = fixedValue + "_TBD";
					return true;
				}
				case ValidationError.LabelFeatureClassNameMustEndWithTBL:
				{
					// Same rule with _TBL: an existing suffix is replaced by the suffix.
					fixedValue = value == null ? string.Empty : (value.EndsWith("_TBL", StringComparison.OrdinalIgnoreCase) ? value.Substring(0, value.Length - "_TBL".Length) : value);

					fixedValue = fixedValue + "_TBL";
					return true;
				}
				case ValidationError.IsKeyWord:
				case ValidationError.InvalidCharacter:
				{
					if (value == null)
					{
						throw new Arg("value", value, "value is not the string which caused the validation error.");
					}

					if (AdditionalObject == null)
					{
						fixedValue = null;
						return false;
					}

					fixedValue = value;

					// Remove all invalid characters which are listed in this object
					string[] additionalObject = ((string)AdditionalObject).Split(new[] { ", " }, StringSplitOptions.None);

					// Every occurrence of each listed item is removed ignoring case, so "a"
					// removes both "a" and "A".
					fixedValue = additionalObject.Aggregate(fixedValue, (current, invalidCharacter) =>
					                                                    	{
					                                                    		int startIndex = 0;

					                                                    		// Search restarts at the same index after removal,
					                                                    		// because the text has shifted left.
					                                                    		while (
					                                                    			(startIndex = current.IndexOf(invalidCharacter, startIndex, StringComparison.OrdinalIgnoreCase)) >= 0)
					                                                    		{
					                                                    			current = current.Remove(startIndex, invalidCharacter.Length);
					                                                    		}
					                                                    		return current;
					                                                    	});
					return true;
				}
				default:
					fixedValue = null;
					return false;
			}
		}
	}
}
