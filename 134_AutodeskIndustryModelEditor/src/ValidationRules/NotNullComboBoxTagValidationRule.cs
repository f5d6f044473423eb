/*
 * Validates a bound combo box selection: a value that is not a ComboBoxItem, or one whose Tag is
 * null, fails with ErrorText as the message; anything else is valid.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ValidationRules
{
    internal class NotNullComboBoxTagValidationRule : ValidationRule
    {
        [Localizability(LocalizationCategory.Text)]
        internal string ErrorText { get; set; }

        [NotNull]
        public override ValidationResult Validate([CanBeNull] object value, [NotNull] CultureInfo cultureInfo)
        {
            var comboBoxItem = value as ComboBoxItem;

            // A null value also fails here, since the cast yields null.
            if (comboBoxItem == null || comboBoxItem.Tag == null)
                return new ValidationResult(false, ErrorText);

            return ValidationResult.ValidResult;
        }
    }
}
