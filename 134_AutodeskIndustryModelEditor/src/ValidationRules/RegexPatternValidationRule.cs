/*
 * Checks that a string is a usable regular expression pattern, with EmptyAllowed deciding whether
 * blank text passes.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using JetBrains.Annotations;
using Autodesk.IndustryModelEditor.Properties;

namespace Autodesk.IndustryModelEditor.ValidationRules
{
    internal class RegexPatternValidationRule : ValidationRule
    {
        internal bool EmptyAllowed { get; set; }

        [NotNull]
        public override ValidationResult Validate([CanBeNull] object value, [NotNull] CultureInfo cultureInfo)
        {
            // Any non-string, including null, throws rather than returning a failed result.
            if (!(value is string))
                throw new ArgumentException("value must be of type string", "value");

            var text = (string) value;
            // Whitespace-only text counts as empty and is never compiled.
            if (string.IsNullOrWhiteSpace(text))
            {
                return EmptyAllowed
                           ? ValidationResult.ValidResult
                           : new ValidationResult(false, Resources.RegexPatternValidationRule_ValueCannotBeEmpty);
            }

            try
            {
                // Constructing the Regex parses the pattern; a syntax error raises
                // ArgumentException, whose message becomes the shown error.
                new Regex(text);
                return ValidationResult.ValidResult;
            }
            catch (ArgumentException exc)
            {
                return new ValidationResult(false, exc.Message);
            }
        }
    }
}
