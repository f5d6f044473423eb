using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This attribute describes validation of strings or string elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed partial class StringValidationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringValidationAttribute"/> class.
        /// </summary>
        /// <param name="validationTarget">The validation target.</param>
        public StringValidationAttribute(ValidationTarget validationTarget)
        {
            ValidationTarget = validationTarget;
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="value">The value which should be tested.</param>
        /// <returns>
        /// The validation result
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// String validation of {0}<br/>
        /// The value is neither <c>null</c> nor a string.
        /// </exception>
        /// <exception cref="NotImplementedException">
        /// The exception from the validation framework is unknown to the attribute.<br/>
        /// Exception {0} is unknown
        /// </exception>
        public ValidationResult Validate(string propertyName, object instance, object value)
        {
            // Only null or a string may be validated; null is passed on to the validation
            // framework.
            if (value != null && (!(value is string)))
            {
                throw new NotSupportedException(string.Format("String validation of {0}", value.GetType()));
            }

            ValidationExceptions exceptions;
            // The false argument is passed through unchanged to the framework; the result is read
            // from the returned flag and the exceptions list.
            bool result = ValidationFactory.Instance.Validate((string) value, ValidationTarget, false, out exceptions);

            if (result)
            {
                return ValidationResult.Empty;
            }

            var projectedResult = new ValidationResult();
            foreach (Autodesk.Map.IM.Tools.Validation.ValidationException exception in exceptions.Exceptions)
            {
                // Keyword and invalid character errors return at once, so the first one found wins
                // over any later exception.
                if (exception is KeyWordException)
                {
                    return
                        new ValidationResult(ValidationError.IsKeyWord, ((KeyWordException) exception).KeyWord.Value,
                                             instance.GetType().Name, propertyName);
                }
                if (exception is InvalidCharactersException)
                {
                    return new ValidationResult(ValidationError.InvalidCharacter,
                                                string.Join(", ", ((InvalidCharactersException) exception).InvalidCharacters),
                                                instance.GetType().Name,
                                                propertyName);
                }
                if (exception is EmptyStringException)
                {
                    // With AllowNull set, an empty string is skipped and does not fail validation.
                    if (AllowNull)
                    {
                        continue;
                    }
                    // This result carries no identifier or property name, unlike the other
                    // results.
                    return new ValidationResult(ValidationError.ValueIsNull);
                }
                if (exception is StringTooLongException)
                {
                    // A length error is kept and not returned immediately, so later keyword or
                    // character errors still take priority.
                    projectedResult = new ValidationResult(ValidationError.StringTooLong,
                                                           ((StringTooLongException) exception).
                                                               MaxSizeInBytes);
                }
                else
                {
                    // Any exception type not mapped here stops validation instead of being
                    // ignored.
                    throw new NotImplementedException(string.Format("Exception {0} is unknown", exception.GetType()),
                                                      exception);
                }
            }
            // Empty when the only exceptions were allowed empty strings.
            return projectedResult;
        }
    }
}
