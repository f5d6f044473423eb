using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Update.Xml.Properties;
using System.Globalization;
using System.Linq;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The result of a data validation.
	/// </summary>
	[DebuggerDisplay("Validation Result: {Error}")]
	public partial struct ValidationResult
	{
		/// <summary>
		/// An instance which contains no validation result.
		/// </summary>
		public static readonly ValidationResult Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> struct.
		/// </summary>
		/// <param name="error">The error.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Only error types can be passed.
		/// NoError is not valid for errors.
		/// </exception>
		public ValidationResult(ValidationError error)
			: this(error, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> struct.
		/// </summary>
		/// <param name="error">The error.</param>
		/// <param name="additionalObject">The additional object.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Only error types can be passed.
		/// NoError is not valid for errors.
		/// </exception>
		public ValidationResult(ValidationError error, [CanBeNull] object additionalObject)
			: this(error, additionalObject, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationResult"/> struct.
		/// </summary>
		/// <param name="error">The error.</param>
		/// <param name="additionalObject">The additional object.</param>
		/// <param name="identifier">The identifier of the element which causes the validation error.</param>
		/// <param name="propertyName">Name of the property which causes the validation error.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Only error types can be passed.
		/// NoError is not valid for errors.
		/// </exception>
		public ValidationResult(
			ValidationError error,
			[CanBeNull] object additionalObject,
			[CanBeNull] string identifier,
			[CanBeNull] string propertyName)
		{
			// A result is always an error; the no-error state exists only through the default
			// value, Empty.
			if (error == ValidationError.NoErrors)
			{
				throw new ArgumentOutOfRangeException("error", error, "Only error types can be passed. NoError is not valid for errors.");
			}
			this.error = error;
			this.additionalObject = additionalObject;
			this.identifier = identifier;
			this.propertyName = propertyName;
		}

		/// <summary>
		/// Gets a value indicating whether the validation was successful.
		/// </summary>
		/// <value>
		/// <c>true</c> if the validation failed; otherwise, <c>false</c>.
		/// </value>
		public bool ValidationFailed
		{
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
		/// Gets an additional object which can be shown.
		/// </summary>
		/// <value>The additional object.</value>
		[CanBeNull]
		public object AdditionalObject
		{
			get { return additionalObject; }
		}

		/// <summary>
		/// Gets the identifier of the element which causes the validation error.
		/// </summary>
		/// <value>The identifier.</value>
		[CanBeNull]
		public string Identifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// Gets the name of the property which causes the validation error.
		/// </summary>
		/// <value>The name of the property.</value>
		[CanBeNull]
		public string PropertyName
		{
			get { return propertyName; }
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this instance.</returns>
		[NotNull]
		public override string ToString()
		{
			var retVal = Error.GetEnumDescription();
			retVal = AdditionalObject == null
				? retVal
				: string.Format(CultureInfo.CurrentCulture, retVal, AdditionalObject);

			if (!string.IsNullOrEmpty(Identifier))
			{
				retVal = string.Format(
					CultureInfo.CurrentCulture,
					Resources.ErrorTextTemplateValidationFailure,
					retVal,
					Identifier,
					PropertyName);
			}

			return retVal;
		}

		/// <summary>
		/// Tries to fix an error.
		/// </summary>
		/// <param name="value">The value which caused the error.</param>
		/// <param name="fixedValue">The value which fixes the error.</param>
		/// <returns><c>true</c> if the error could be fixed; otherwise, <c>false</c></returns>
		public bool TryFixError([CanBeNull] string value, [CanBeNull] out string fixedValue)
		{
			switch (error)
			{
				case ValidationError.StringTooLong:
					{
						if (AdditionalObject == null)
						{
							fixedValue = null;
							return false;
						}

						int maxLength;
						try
						{
							// The length limit is carried in the additional object; a value that
							// cannot be converted means no fix is possible. Other conversion
							// failures, such as a format error, are not caught here.
							maxLength = Convert.ToInt32(AdditionalObject);
						}
						catch (InvalidCastException)
						{
							fixedValue = null;
							return false;
						}

						// The limit is counted in UTF-8 bytes, so the value must really exceed it;
						// a null or fitting value means the caller passed a string other than the
						// one that failed.
						if (ReferenceEquals(null, value) ||
							System.Text.Encoding.UTF8.GetByteCount(value) <= maxLength)
						{
							throw new ArgumentOutOfRangeException("value", value, "value is not the string which caused the validation error.");
						}

						fixedValue = value.Substring(0, Math.Min(maxLength, value.Length));
						// Substring limits characters, but multi-byte UTF-8 characters can still
						// exceed the byte limit, so characters are dropped one at a time. Example:
						// maxLength 5 and "ääääää" gives "äää" after cutting to 5 characters (10
						// bytes), then trimming to 2 characters (4 bytes).
						while (System.Text.Encoding.UTF8.GetByteCount(fixedValue) > maxLength)
						{
							fixedValue = fixedValue.Substring(0, fixedValue.Length - 1);
						}
						return true;
					}
				case ValidationError.DomainNameMustEndWithTBD:
					{
						if (value == null)
						{
							fixedValue = string.Empty;
						}
						else if (value.Length < "_TBD".Length ||
							!value.EndsWith("_TBD", StringComparison.OrdinalIgnoreCase))
						{
							fixedValue = value;
						}
						else
						{
							// Stripping an existing suffix in any casing and appending "_TBD"
							// gives a single upper-case suffix, e.g. "road_tbd" becomes
							// "road_TBD". A null name becomes "_TBD".
							fixedValue = value.Substring(0, value.Length - "_TBD".Length); // Remove any _TBD the domain name already ends with
						}
						fixedValue = fixedValue + "_TBD";
						return true;
					}
				case ValidationError.LabelFeatureClassNameMustEndWithTBL:
					{
						if (value == null)
						{
							fixedValue = string.Empty;
						}
						else if (value.Length < "_TBL".Length ||
							!value.EndsWith("_TBL", StringComparison.OrdinalIgnoreCase))
						{
							fixedValue = value;
						}
						else
						{
							// Same rule as the domain suffix: "x_tbl" becomes "x_TBL", a null name
							// becomes "_TBL".
							fixedValue = value.Substring(0, value.Length - "_TBL".Length); // Remove any _TBL the name already ends with
						}
						fixedValue = fixedValue + "_TBL";
						return true;
					}
				case ValidationError.IsKeyWord:
				case ValidationError.InvalidCharacter:
					{
						if (value == null)
						{
							throw new ArgumentOutOfRangeException("value", value, "value is not the string which caused the validation error.");
						}

						if (AdditionalObject == null)
						{
							fixedValue = null;
							return false;
						}

						fixedValue = value;
						// The additional object must be a string listing the forbidden items
						// separated by ", "; any other type makes the cast throw.
						var invalidCharacterList = ((string)AdditionalObject).Split(
							new string[] { ", " },
							StringSplitOptions.None);

						// not using string.Remove because it is both case sensitive and works with indexes instead of strings
						fixedValue = invalidCharacterList.Aggregate(
							fixedValue,
							(current, invalidCharacter) => Remove(current, invalidCharacter));
						return true;
					}
				default:
					fixedValue = null;
					return false;
			} // switch
		}

		private static string Remove(string current, string invalidCharacter)
		{
			int pos = 0;
			// The search restarts at the same position after each removal, because removing an
			// item can create a new match there, e.g. removing "ab" from "aabb" leaves "ab", which
			// is found again.
			while ((pos = current.IndexOf(invalidCharacter, pos, StringComparison.OrdinalIgnoreCase)) >= 0)
			{
				current = current.Remove(pos, invalidCharacter.Length);
			}
			return current;
		}
	} // End of ValidationResult class
}
