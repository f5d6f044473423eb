using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Properties;

namespace Autodesk.Gis.UI.CoordinateSystem.ValidationRules
{
    /// <summary>
    /// Rejects null, empty or whitespace-only text unless AllowEmpty is set.
    /// </summary>
    class EmptyFieldValidationRule : ValidationRule
    {
        #region Members
        /// <summary>
        /// Name of text box for validation which will be used to display error message
        /// </summary>
        string propertyName = string.Empty;

        /// <summary>
        /// Indicate if empty field is allowed
        /// </summary>
        bool allowEmpty = false;
        #endregion


        #region Implements
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            //The trimmed values should be validated for empty.
            if (string.IsNullOrEmpty((string)value) || string.IsNullOrEmpty(((string)value).Trim()))
            {
                if (!allowEmpty)
                {
                    // PropertyName fills the placeholder in the localized message, so it should be
                    // the field's display name.
                    return new ValidationResult(false, string.Format(Resources.RequiredFieldEmpty, PropertyName));
                }
            }

            return ValidationResult.ValidResult;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the display name for this field
        /// </summary>
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }


        /// <summary>
        /// Gets or sets flag whether empty field is allowed to set to true or false
        /// </summary>
        public bool AllowEmpty
        {
            get { return allowEmpty; }
            set { allowEmpty = value; }
        }

        #endregion
    }
}
