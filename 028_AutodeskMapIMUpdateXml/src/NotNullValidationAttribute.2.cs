using System;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Validation attribute to check if a given reference is <c>null</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullValidationAttribute : Attribute, IValidationAttribute
    {
        #region Implementation of IValidationAttribute

        /// <summary>
        /// Validates if <paramref name="value"/> is <c>null</c> or empty.
        /// If so an Error is returned
        /// </summary>
        /// <param name="propertyName">name of property the value belongs to</param>
        /// <param name="instance">instance of the class the value belongs to</param>
        /// <param name="value">Value to validate</param>
        /// <returns>A validation result. Is never <c>null</c></returns>
        public ValidationResult Validate(string propertyName, object instance, object value)
        {
            // Unlike the min and max checks, null is an error here, not an empty result.
            if (ReferenceEquals(null, value))
            {
                return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType()
                                                                                       .Name, propertyName);
            }

            // Only strings and resource elements are checked for emptiness; any other non-null
            // value passes.
            if (value is string)
            {
                if (((string)value).Length == 0)
                {
                    return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType()
                                                                               .Name, propertyName);
                }
            }
            else if (value is ResourceElement)
            {
                string text = ((ResourceElement) value).Text;
                if (string.IsNullOrEmpty(text))
                {
                    return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType()
                                                                               .Name, propertyName);
                }
            }
            return ValidationResult.Empty;
        }

        #endregion
    }
}
