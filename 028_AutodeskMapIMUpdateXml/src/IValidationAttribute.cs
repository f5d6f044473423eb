using System;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Attribute to get Information about how to validate the value
    /// Validation works for primitives numbers and String
    /// For null <see cref="Nullable{T}"/> in contact with Number validation can be big problems.
    /// Each validation which finds an invalid value returns a <see cref="ValidationResult"/> with an error
    /// such as <see cref="ValidationError.NumberTooBig"/> or <see cref="ValidationError.NumberTooSmall"/>
    /// </summary>
    public interface IValidationAttribute
    {
        /// <summary>
        /// Validates <paramref name="value"/>
        /// </summary>
        /// <param name="propertyName">name of property the value belongs to</param>
        /// <param name="instance">instance of the class the value belongs to</param>
        /// <param name="value">Value to validate</param>
        /// <returns>The Validation result. Is allways empty if the found value ist <c>null</c></returns>
        ValidationResult Validate(string propertyName, object instance, object value);
    }
}
