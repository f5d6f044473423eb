using System;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using System.Text;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Validates that the value has a maximal value or length
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public partial class MaxValueValidationAttribute : Attribute, IValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxValueValidationAttribute" /> class.
        /// </summary>
        /// <param name="max">The max.</param>
        public MaxValueValidationAttribute(int max)
        {
            Max = max;
        }

        /// <summary>
        /// Gets the maximal value or length.
        /// </summary>
        public int Max { get; private set; }

        /// <summary>
        /// Validates the specified value with respect to the current validation attribute.
        /// </summary>
        /// <param name="propertyName">The name the validated property.</param>
        /// <param name="instance">The instance which owns the validated property.</param>
        /// <param name="value">The value to validate.</param>
        /// <returns>The result which indicates whether the value was correct or not.</returns>
        public ValidationResult Validate(string propertyName, [NotNull] object instance, [CanBeNull] object value)
        {
            if (value == null)
            {
                // A null value passes; combine with NotNullValidationAttribute to require a value.
                return ValidationResult.Empty;
            }

            if (value is string)
            {
                // Length is measured in UTF-8 bytes, not characters: "ÄÖ" is 2 characters but 4
                // bytes.
                if (Encoding.UTF8.GetByteCount((string)value) > Max)
                {
                    return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType().Name, propertyName);
                }
            }
            else if (value is ResourceElement)
            {
                // A resource element with null text passes this check.
                string text = ((ResourceElement)value).Text;

                if (text != null && Encoding.UTF8.GetByteCount(text) > Max)
                {
                    return new ValidationResult(ValidationError.StringTooLong, Max, instance.GetType().Name, propertyName);
                }
            }
            else
            {
                // Non-string values go through Convert.ToInt64, which throws for types that are
                // not numeric or convertible, and rounds fractional doubles before comparing.
                if (Convert.ToInt64(value) > Max)
                {
                    return new ValidationResult(ValidationError.NumberTooBig, Max, instance.GetType().Name, propertyName);
                }
            }

            return ValidationResult.Empty;
        }
    }

    /// <summary>
    /// Attribute for minimal value or length of a property value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed partial class MinValueValidationAttribute : Attribute, IValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MinValueValidationAttribute" /> class.
        /// </summary>
        /// <param name="min">The minimal value or length.</param>
        public MinValueValidationAttribute(int min)
        {
            Min = min;
        }

        /// <summary>
        /// Gets the minimal value or length.
        /// </summary>
        public int Min { get; private set; }

        /// <summary>
        /// Validates the specified value with respect to the current validation attribute.
        /// </summary>
        /// <param name="propertyName">The name the validated property.</param>
        /// <param name="instance">The instance which owns the validated property.</param>
        /// <param name="value">The value to validate.</param>
        /// <returns>The result which indicates whether the value was correct or not.</returns>
        public ValidationResult Validate(string propertyName, [NotNull] object instance, [CanBeNull] object value)
        {
            // Null carries no value to test, so it passes.
            if (value is string)
            {
                // Minimum length is also counted in UTF-8 bytes.
                if (Encoding.UTF8.GetByteCount((string)value) < Min)
                {
                    return new ValidationResult(ValidationError.StringTooSmall, Min, instance.GetType().Name, propertyName);
                }
            }
            else if (value != null)
            {
                if (Convert.ToInt64(value) < Min)
                {
                    return new ValidationResult(ValidationError.NumberTooSmall, Min, instance.GetType().Name, propertyName);
                }
            }

            return ValidationResult.Empty;
        }
    }

    /// <summary>
    /// Attribute for checking not null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullValidationAttribute : Attribute, IValidationAttribute
    {
        /// <summary>
        /// Validates the specified value with respect to the current validation attribute.
        /// </summary>
        /// <param name="propertyName">The name the validated property.</param>
        /// <param name="instance">The instance which owns the validated property.</param>
        /// <param name="value">The value to validate.</param>
        /// <returns>The result which indicates whether the value was correct or not.</returns>
        public ValidationResult Validate(string propertyName, [NotNull] object instance, [CanBeNull] object value)
        {
            if (object.ReferenceEquals(null, value))
            {
                return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name, propertyName);
            }
            else
            {
                if (value is string)
                {
                    // An empty string is reported the same way as null.
                    if (((string)value).Length == 0)
                    {
                        return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name, propertyName);
                    }
                }
                else if (value is ResourceElement)
                {
                    string text = ((ResourceElement)value).Text;
                    // A resource element counts as empty when its text is null or empty.
                    if (string.IsNullOrEmpty(text))
                    {
                        return new ValidationResult(ValidationError.ValueIsNull, null, instance.GetType().Name, propertyName);
                    }
                }
            }

            return ValidationResult.Empty;
        }
    }

    /// <summary>
    /// Attribute to tell the ValidationExtension that it should test a string property for empty string, keyword, and oversized foreign string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed partial class StringValidationAttribute : Attribute, IValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringValidationAttribute" /> class.
        /// </summary>
        /// <param name="validationTarget">The validation target.</param>
        public StringValidationAttribute(ValidationTarget validationTarget)
        {
            ValidationTarget = validationTarget;
        }

        /// <summary>
        /// Gets the target the string is validated for.
        /// </summary>
        public ValidationTarget ValidationTarget { get; private set; }

        /// <summary>
        /// Gets or sets whether an empty or null string is valid.
        /// </summary>
        public bool AllowNull { get; set; }

        /// <summary>
        /// Validates the specified value with respect to the current validation attribute.
        /// </summary>
        /// <param name="propertyName">The name the validated property.</param>
        /// <param name="instance">The instance which owns the validated property.</param>
        /// <param name="value">The value to validate.</param>
        /// <returns>The result which indicates whether the value was correct or not.</returns>
        public ValidationResult Validate(string propertyName, [NotNull] object instance, [CanBeNull] object value)
        {
            // Null is passed on to the validation factory so that empty input is reported as an
            // EmptyStringException and handled by AllowNull below.
            if (value == null || value is string)
            {
                ValidationExceptions validationExceptions;
                bool valid = ValidationFactory.Instance.Validate((string)value, ValidationTarget, false, out validationExceptions);

                if (valid)
                {
                    return ValidationResult.Empty;
                }

                // Starts empty so that, when every exception is skipped, the result is valid.
                ValidationResult result = new ValidationResult();

                foreach (Autodesk.Map.IM.Tools.Validation.ValidationException feature in validationExceptions.Exceptions)
                {
                    if (feature is Autodesk.Map.IM.Tools.Validation.KeyWordException)
                    {
                        // Keyword and invalid-character errors return at once and take priority
                        // over errors listed after them.
                        return new ValidationResult(ValidationError.IsKeyWord, ((KeyWordException)feature).KeyWord.Value, instance.GetType().Name, propertyName);
                    }

                    if (feature is Autodesk.Map.IM.Tools.Validation.InvalidCharactersException)
                    {
                        return new ValidationResult(ValidationError.InvalidCharacter, string.Join(", ", ((InvalidCharactersException)feature).InvalidCharacters), instance.GetType().Name, propertyName);
                    }

                    if (feature is Autodesk.Map.IM.Tools.Validation.EmptyStringException)
                    {
                        if (AllowNull)
                        {
                            continue;
                        }

                        // This result carries no type or property name, unlike the other errors.
                        return new ValidationResult(ValidationError.ValueIsNull);
                    }

                    if (feature is StringTooLongException)
                    {
                        // A too-long string is remembered but the loop continues, so a later
                        // keyword or character error still takes precedence.
                        result = new ValidationResult(ValidationError.StringTooLong, ((StringTooLongException)feature).MaxSizeInBytes);
                    }
                    else
                    {
                        // Any exception type not handled above aborts validation rather than being
                        // silently ignored.
                        throw new NotImplementedException(string.Format("Exception {0} is unknown", feature.GetType()), feature);
                    }
                }

                return result;
            }

            // Only strings and null are accepted; other property types throw.
            throw new NotSupportedException(string.Format("String validation of {0}", value.GetType()));
        }
    }
}
