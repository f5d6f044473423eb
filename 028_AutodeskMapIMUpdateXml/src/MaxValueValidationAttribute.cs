using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This attribute describes a maximum value of a number or a string size.
    /// Can only be applied to value types and strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public partial class MaxValueValidationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxValueValidationAttribute"/> class.
        /// </summary>
        /// <param name="max">The max value.</param>
        public MaxValueValidationAttribute(int max)
        {
            this.Max = max;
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
            if (value == null)
            {
                // Null is not checked here; absence is left to NotNullValidationAttribute.
                return ValidationResult.Empty;
            }

            if (value is string)
            {
                // The limit counts UTF-8 bytes, not characters: "Ä" is 1 character but 2 bytes.
                if (System.Text.Encoding.UTF8.GetByteCount((string) value) > Max)
                {
                    return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType().Name,
                                                propertyName);
                }
            }
            else if (value is ResourceElement)
            {
                // Only the resource text is measured; null text passes.
                string s = ((ResourceElement) value).Text;
                if (s != null)
                {
                    if (System.Text.Encoding.UTF8.GetByteCount(s) > Max)
                    {
                        return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType().Name,
                                                    propertyName);
                    }
                }
            }
            else
            {
                // Numbers are widened to Int64 before comparing. A non-convertible value makes
                // Convert throw.
                if (System.Convert.ToInt64(value) > (Int64) Max)
                {
                    return new ValidationResult(ValidationError.NumberTooBig, Max, instance.GetType().Name,
                                                propertyName);
                }
            }

            return ValidationResult.Empty;
        }
	}
}
