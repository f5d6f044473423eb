using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.Map.IM.Forms.WpfControls.Validation.Rule
{
    /// <summary>
    /// Accepts a text that is empty or reads as a date and time in the given culture, as
    /// <see cref="Converters.DateTimeStringValueConverter"/> converts it back.
    /// </summary>
    public class StringIsDateTimeValidationRule : ValidationRule
    {
        private static readonly StringIsDateTimeValidationRule instance = new StringIsDateTimeValidationRule();

        public static StringIsDateTimeValidationRule Instance
        {
            get { return instance; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var text = value as string;
            DateTime dateTime;
            if (string.IsNullOrEmpty(text) || DateTime.TryParse(text, cultureInfo, DateTimeStyles.None, out dateTime))
            {
                return ValidationResult.ValidResult;
            }
            return new ValidationResult(false, text);
        }
    }
}
