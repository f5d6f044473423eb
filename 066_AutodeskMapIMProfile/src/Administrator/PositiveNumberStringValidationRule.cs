/*
 * Validation rule for a required positive number. The input must be non-empty and at most
 * MAX_LENGTH_NUM characters long. It must also parse with NumberStyles.Number in the given culture
 * to a value above zero and, rounded to 9 decimals, below ACCEPTED_MAX_VALUE. Both limits are
 * shared with NumericStringValidationRule. Empty input fails here.
 */
using System;
using Autodesk.Map.IM.Profile.Properties;
using System.Windows.Controls;
using Autodesk.Map.IM.Tools.DataValidation;
using ValidationRule = Autodesk.Map.IM.Tools.DataValidation.ValidationRule;

namespace Autodesk.Map.IM.Profile.Administrator
{
    public class PositiveNumberStringValidationRule : ValidationRule
    {
        public PositiveNumberStringValidationRule()
            : base(null, Resources.AdminNumericStringValidationMessage)
        {
        }

        public override bool IsEquivalent(ValidationRule validationRule)
        {
            if (!(validationRule is PositiveNumberStringValidationRule))
            {
                return false;
            }

            PositiveNumberStringValidationRule nsvr = validationRule as PositiveNumberStringValidationRule;
            if (!nsvr.ErrorMessage.Equals(ErrorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The checks do not stop at the first failure, but each one can only set a failing result,
        /// so the value passes only if every check passes.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);

            String strValue = (value ?? String.Empty).ToString();
            if (String.IsNullOrEmpty(strValue))
            {
                return new ValidationResult(false, ErrorMessage);
            }

            if (strValue.Length > NumericStringValidationRule.MAX_LENGTH_NUM)
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            double tryDouble;
            if (!Double.TryParse(strValue, System.Globalization.NumberStyles.Number, cultureInfo, out tryDouble))
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            // A failed parse leaves tryDouble at 0, so text like "abc" also fails here. "0" parses
            // but is rejected.
            if (tryDouble <= 0)
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            // Only the upper bound needs checking after rounding, since negatives were already
            // rejected.
            double tryDoubleRound = System.Math.Round(tryDouble, 9);
            if (tryDoubleRound >= NumericStringValidationRule.ACCEPTED_MAX_VALUE)
            {
                result = new ValidationResult(false, ErrorMessage);
            }
            return result;
        }
    }
}
