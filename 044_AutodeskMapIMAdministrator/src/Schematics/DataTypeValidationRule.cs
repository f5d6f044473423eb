/*
 * WPF validation rule that accepts empty input or text that parses as a number in the current
 * culture, and fails otherwise with ErrorMessage.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace Autodesk.Map.IM.Administrator.Schematics
{   
    public class DataTypeValidationRule : ValidationRule
    {
        private string errorMessage;
        /// <summary>
        /// Becomes the error content of a failed result; it stays null if never set.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Use the binded column string property value
            ValidationResult result = new ValidationResult(true, null);
            // Null becomes empty text, so null and empty input both pass as valid.
            string checkValue = (value ?? string.Empty).ToString();
            if (!string.IsNullOrEmpty(checkValue))
            {
                checkValue = checkValue.Trim();

                double doubleValue;
                // Parses with CurrentCulture rather than the cultureInfo argument;
                // NumberStyles.Number allows a sign and group separators, so "1,234.5" passes
                // under en-US but "1e3" fails.
                bool isValid = double.TryParse(checkValue, System.Globalization.NumberStyles.Number, CultureInfo.CurrentCulture, out doubleValue);
                if (!isValid)
                {
                    result = new ValidationResult(false, ErrorMessage);
                }
            }
            return result;
        }
    }
}
