using System;
using Autodesk.Map.IM.Profile.Properties;
using System.Windows.Controls;
using Autodesk.Map.IM.Tools.DataValidation;
using ValidationRule = Autodesk.Map.IM.Tools.DataValidation.ValidationRule;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// Validation rule that restricts input to a number.
    /// </summary>
    public class NumericStringValidationRule : ValidationRule
    {
        /// <summary>
        /// Limit on the absolute value after rounding; 1e10 itself is already rejected.
        /// </summary>
        internal const double ACCEPTED_MAX_VALUE = 10000000000;
        /// <summary>
        /// Longest text accepted, counted in characters including sign, separators and decimals.
        /// </summary>
        internal const int MAX_LENGTH_NUM = 20;

        /// <summary>
        /// Initializes a new instance of the NumericStringValidationRule class.
        /// </summary>
        public NumericStringValidationRule()
            : base(null, Resources.AdminNumericStringValidationMessage)
        {
        }

        /// <summary>
        /// All instances of NumericStringValidationRule with a particular ErrorMessage are equivalent.
        /// </summary>
        /// <param name="validationRule">The object to compare to this instance.</param>
        /// <returns>True if validationRule is a NumericStringValidationRule with the same ErrorMessage.</returns>
        public override bool IsEquivalent(ValidationRule validationRule)
        {
            if (!(validationRule is NumericStringValidationRule))
            {
                return false;
            }

            NumericStringValidationRule nsvr = validationRule as NumericStringValidationRule;
            if (!nsvr.ErrorMessage.Equals(ErrorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a string has only numerical values, length and the range limitation.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="cultureInfo">The CultureInfo that represents number dot or comma.</param> 
        /// <returns>A ValidationResult object.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);

            String strValue = (value ?? String.Empty).ToString();
            if (String.IsNullOrEmpty(strValue))
            {
                return result;
            }

            // The checks below do not return early, so a later check cannot turn a failure back
            // into success. Each one just sets the same error again.
            if (strValue.Length > MAX_LENGTH_NUM)
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            double tryDouble;
            if (!Double.TryParse(strValue, System.Globalization.NumberStyles.Number, cultureInfo, out tryDouble))
            {
                result = new ValidationResult(false, ErrorMessage);
            }

            // When parsing fails tryDouble is 0, so only the parse check above causes the
            // rejection. Rounding to 9 places means that, for example, 9999999999.9999999999
            // rounds to 1e10 and is rejected.
            double tryDoubleRound = System.Math.Round(tryDouble, 9);
            if (System.Math.Abs(tryDoubleRound) >= ACCEPTED_MAX_VALUE)
            {
                result = new ValidationResult(false, ErrorMessage);
            }          
            return result;
        }
    }
}
