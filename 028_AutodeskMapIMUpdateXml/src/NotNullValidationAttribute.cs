using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This attribute describes a not null value.
    /// Can be applied to any object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class NotNullValidationAttribute : Attribute
    {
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
            if (value == null)
            {
                return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name, propertyName);
            }

            if (value is string)
            {
                // The empty string is treated the same as null.
                if (((string) value).Length == 0)
                {
                    return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name,
                                                propertyName);
                }
            }
            else if (value is ResourceElement)
            {
                string s = ((ResourceElement) value).Text;
                // A resource element with null or empty text counts as missing.
                if (string.IsNullOrEmpty(s))
                {
                    return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name,
                                                propertyName);
                }
            }

            return ValidationResult.Empty;
        }
    }
}
