using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This attribute describes a minimum value of a number or a string size.
    /// Can only be applied to value types and strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed partial class MinValueValidationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MinValueValidationAttribute"/> class.
        /// </summary>
        /// <param name="min">The min.</param>
        public MinValueValidationAttribute(int min)
        {
            this.Min = min;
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
        public ValidationResult Validate(string propertyName, object instance, object value)
        {
            // Null carries no value to test, so it passes.
            if (value is string)
            {
                // The minimum is in UTF-8 bytes, so one non-ASCII character can meet a minimum of
                // 2.
                if (System.Text.Encoding.UTF8.GetByteCount((string) value) < Min)
                {
                    return new ValidationResult(ValidationError.StringTooSmall, Min, instance.GetType().Name,
                                                propertyName);
                }
            }
            else if (value != null)
            {
                if (System.Convert.ToInt64(value) < (Int64) Min)
                {
                    return new ValidationResult(ValidationError.NumberTooSmall, Min, instance.GetType().Name,
                                                propertyName);
                }
            }

            return ValidationResult.Empty;
        }
    }
}
