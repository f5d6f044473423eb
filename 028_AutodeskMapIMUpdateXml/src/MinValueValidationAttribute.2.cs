using System;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Validation attribute to check if a given value is below a given minimum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed partial class MinValueValidationAttribute : Attribute, IValidationAttribute
    {
        #region Implementation of IValidationAttribute

        /// <summary>
        /// Creates a new Attribute which validates if the value is under the minimum
        /// </summary>
        /// <param name="min">Initializes <see cref="Min"/></param>
        public MinValueValidationAttribute(int min)
        {
            Min = min;
        }

        /// <summary>
        /// Validates if <paramref name="value"/> is bigger then then given <see cref="Min"/>.
        /// If not an Error is returned
        /// </summary>
        /// <param name="propertyName">name of property the value belongs to</param>
        /// <param name="instance">instance of the class the value belongs to</param>
        /// <param name="value">Value to validate</param>
        /// <returns>The Validation result. Is allways empty if the found value ist <c>null</c></returns>
        public ValidationResult Validate(string propertyName, object instance, object value)
        {
            if (value == null)
            {
                return ValidationResult.Empty;
            }

            if (value is string)
            {
                // Strings are measured in UTF-8 bytes: with Min 2, "ä" is 2 bytes and passes
                // though it is one character.
                if (System.Text.Encoding.UTF8.GetByteCount((string) value) < Min)
                {
                    return new ValidationResult(ValidationError.StringTooSmall, Min, instance.GetType()
                                                                                           .Name, propertyName);
                }
            }
            else
            {
                // ResourceElement gets no special case here, so it goes through Convert.ToInt64
                // like any other non-string value.
                long longValue = Convert.ToInt64(value);
                if (longValue < Min)
                {
                    return new ValidationResult(ValidationError.NumberTooSmall, Min, instance.GetType()
                                                                                           .Name, propertyName);
                }
            }
            return ValidationResult.Empty;
        }

        #endregion
    }
}
