using System;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Validation attribute to check if a given <see cref="string"/> is a valid database style
    /// (<see cref="Autodesk.Map.IM.Tools.Validation.ValidationTarget.DatabaseStyleString"/>) string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed partial class StringValidationAttribute : Attribute, IValidationAttribute
    {
        /// <summary>
        /// Creates a attribute to validate a Strings by the given validation target
        /// </summary>
        /// <param name="validationTarget">The <see cref="ValidationTarget"/> to test against</param>
        public StringValidationAttribute(ValidationTarget validationTarget)
        {
            ValidationTarget = validationTarget;
        }

        #region Implementation of IValidationAttribute

        /// <summary>
        /// Validates that <paramref name="value"/> is a valid string for database usage.
        /// E.g. it startWith a character and contains only : A-Za-z0-9$#_
        /// </summary>
        /// <param name="propertyName">name of property the value belongs to</param>
        /// <param name="instance">instance of the class the value belongs to</param>
        /// <param name="value">Value to validate</param>
        /// <returns>A validation result.</returns>
        public ValidationResult Validate(string propertyName, object instance, object value)
        {
            if ((value == null) || (value is string))
            {
                ValidationExceptions exceptions;
                // A null value is passed on as a null string, so the validation factory decides
                // whether null is allowed.
                bool valid = ValidationFactory.Instance.Validate((string) value, ValidationTarget, false, out exceptions);
                if (valid)
                {
                    return ValidationResult.Empty;
                }

                ValidationResult result = default(ValidationResult);
                // Keyword, invalid character and empty string errors return at once; a too-long
                // error is kept and returned only after the loop ends.
                foreach (ValidationException exception in exceptions.Exceptions)
                {
                    var exceptionAsKeyWordException = exception as KeyWordException;
                    if (exceptionAsKeyWordException != null)
                    {
                        return new ValidationResult(ValidationError.IsKeyWord, exceptionAsKeyWordException.KeyWord.Value, instance.GetType()
                                                                                               .Name, propertyName);
                    }

                    var exceptionAsInvalidCharactersException = exception as InvalidCharactersException;
                    if (exceptionAsInvalidCharactersException != null)
                    {
                        return new ValidationResult(ValidationError.InvalidCharacter, string.Join(", ", exceptionAsInvalidCharactersException.InvalidCharacters), instance.GetType()
                                                                                        .Name, propertyName);
                    }

                    if (exception is EmptyStringException)
                    {
                        if (AllowNull)
                        {
                            // With AllowNull set, an empty string error is skipped and the other
                            // exceptions are still checked.
                            continue;
                        }
                        return new ValidationResult(ValidationError.ValueIsNull);
                    }
                    if (exception is StringTooLongException)
                    {
                        result = new ValidationResult(ValidationError.StringTooLong,
                                                      ((StringTooLongException) exception).MaxSizeInBytes);
                    }
                    else
                    {
                        throw new NotImplementedException((string.Format("Exception {0} is unknown", exception.GetType())), exception);
                    }
                }
                return result;
            }
            // Reached only for values that are neither null nor strings.
            throw new NotSupportedException(string.Format("String validation of {0}", value.GetType()));
        }

        #endregion
    }
}
