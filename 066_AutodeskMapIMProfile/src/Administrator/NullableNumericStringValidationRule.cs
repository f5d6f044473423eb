using System;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// Validation rule that restricts input to a number.
    /// Based on NumericStringValidationRule but allows empty values.
    /// </summary>
    public class NullableNumericStringValidationRule : NumericStringValidationRule
    {
        /// <summary>
        /// All instances of NullableNumericStringValidationRule with a particular ErrorMessage are equivalent.
        /// </summary>
        /// <param name="validationRule">The object to compare to this instance.</param>
        /// <returns>True if validationRule is a NullableNumericStringValidationRule with the same ErrorMessage.</returns>
        public override bool IsEquivalent(Autodesk.Map.IM.Tools.DataValidation.ValidationRule validationRule)
        {
            // An instance of a subclass also passes this test, since the check uses "is".
            if (!(validationRule is NullableNumericStringValidationRule))
            {
                return false;
            }

            NullableNumericStringValidationRule nsvr = validationRule as NullableNumericStringValidationRule;
            if(!nsvr.ErrorMessage.Equals(ErrorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a specified value, with empty values considered to be valid.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>A ValidationResult object.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Null and empty strings are accepted here, before the base rule is called. The base
            // rule accepts them as well, so the difference lies in how IsEquivalent matches.
            String strValue = (value ?? String.Empty).ToString();

            if (String.IsNullOrEmpty(strValue))
            {
                return new ValidationResult(true, null);
            }

            return base.Validate(value, cultureInfo);
        }
    }
}
