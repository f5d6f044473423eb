/*
 * WPF validation rule that checks the length of a value's string form against optional bounds,
 * treating null as an empty string.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Administrator.Schematics
{
    public class StringRangeValidationRule : ValidationRule
    {
        /// <summary>
        /// A value of -1 leaves a bound unset: a negative minimum never fails, and the maximum is
        /// checked only when it is above zero.
        /// </summary>
        private int minimumLength = -1;
        private int maximumLength = -1;
        private string errorMessage;

        public int MinimumLength
        {
            get { return minimumLength; }
            set { minimumLength = value; }
        }

        public int MaximumLength
        {
            get { return maximumLength; }
            set { maximumLength = value; }
        }        

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);

            string valueAsString = (value ?? string.Empty).ToString();

            // Example: with MinimumLength 3 and MaximumLength 0, "ab" fails while a 100-character
            // string passes. A failure carries ErrorMessage, which may be null.
            if (valueAsString.Length < MinimumLength || (MaximumLength > 0 && valueAsString.Length > MaximumLength))
            {
                result = new ValidationResult(false, this.ErrorMessage);
            }
            return result;
        }
    }
}
