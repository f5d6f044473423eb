using Autodesk.Map.IM.Exception;

using System;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Validation attribute to check if a given value is over a given maximum
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public partial class MaxValueValidationAttribute:Attribute,IValidationAttribute
    {
        #region Implementation of IValidationAttribute

        /// <summary>
        /// Creates a new Attribute which validates if the value is over the maximum
        /// </summary>
        /// <param name="max">Initializes <see cref="Max"/></param>
        public MaxValueValidationAttribute(int max)
        {
            Max = max;
        }

        /// <summary>
        ///  Validates if <paramref name="value"/> is less then then given <see cref="Max"/>.
        ///  If not an Error is returned
        ///  <remarks>
        ///  If <paramref name="value"/> is <c>null</c>  <see cref="ValidationResult.Empty"/> is returned)
        ///  </remarks>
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

            string valueAsString = value as string;
            if (valueAsString != null)
            {
                // Length is counted in UTF-8 bytes, not characters: with Max 3, "äb" is 3 bytes
                // and passes, but "äää" is 6 bytes and fails.
                if (System.Text.Encoding.UTF8.GetByteCount(valueAsString) > Max)
                {
                    return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType()
                                                                                            .Name, propertyName);
                }
            }
            else if (value is ResourceElement)
            {
                string text = ((ResourceElement)value).Text;
                // A resource element with null text passes; only the bytes of its text are
                // measured.
                if ((text!=null) && (System.Text.Encoding.UTF8.GetByteCount(text) > Max))
                {
                    return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType()
                                                                                            .Name, propertyName);
                }
            }
            else
            {
                // Any other value must be convertible to Int64; Convert.ToInt64 throws if it is
                // not, and rounds doubles before the compare.
                long longValue = Convert.ToInt64(value);
                if (longValue > Max)
                {
                    return new ValidationResult(ValidationError.NumberTooBig, Max, instance.GetType()
                                                                                           .Name, propertyName);
                }
            }
            return ValidationResult.Empty;
        }

        #endregion
    }
}
