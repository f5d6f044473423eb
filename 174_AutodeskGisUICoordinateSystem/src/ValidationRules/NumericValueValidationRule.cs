using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Properties;

namespace Autodesk.Gis.UI.CoordinateSystem.ValidationRules
{
    /// <summary>
    /// Range check for a numeric field, active only when IsEnabled is set; bounds are inclusive.
    /// </summary>
    class NumericValueValidationRule : ValidationRule
    {
        #region Implements
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!isEnabled)
            {
                return ValidationResult.ValidResult;
            }

            // Assumes the bound value is already a double; any other type throws on the unboxing
            // cast.
            double output = (double)value;
            // NaN is used for an empty field; Equals is needed here because NaN == NaN is false.
            if (output.Equals(double.NaN))
            {
                return new ValidationResult(false, string.Format("{0} {1}", PropertyName, Resources.FiledEmptyNotAllowed));
            }

            // Despite the names, belowMax is true when the value is above the maximum and aboveMin
            // when below the minimum.
            bool belowMax = output > MaxValue;
            bool aboveMin = output < MinValue;

            if (aboveMin || belowMax)
            {
                // Both ends inclusive: with min 0 and max 90, 90 passes and 90.5 fails.
                return new ValidationResult(false, string.Format(Resources.ValueOutOfRange, this.minValue, this.maxValue));
            }
            return ValidationResult.ValidResult;
        }
        #endregion

        #region identified properties

        /// <summary>
        /// Defines whether this judgement is necessary
        /// </summary>
        bool isEnabled = false;
        /// <summary>
        /// Gets/Sets whether this validation rule is enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set { this.isEnabled = value; }
        }

        /// <summary>
        /// The maximum allowed value
        /// </summary>
        double maxValue = double.MaxValue;

        /// <summary>
        /// Sets the maximum value that can be entered
        /// </summary>
        public double MaxValue
        {
            // Getters are private so bounds can be set from XAML but not read back outside this
            // rule.
            private get
            {
                return this.maxValue;
            }
            set { this.maxValue = value; }
        }

        /// <summary>
        /// The minimum allowed value
        /// </summary>
        double minValue = double.MinValue;

        /// <summary>
        /// Sets the minimum value that can be entered
        /// </summary>
        public double MinValue
        {
            private get
            {
                return this.minValue;
            }
            set { this.minValue = value; }
        }

        /// <summary>
        /// Name of text box for validation which will be used to display error message
        /// </summary>
        string propertyName = string.Empty;
        /// <summary>
        /// Gets/Sets the property name
        /// </summary>
        public string PropertyName
        {
            get
            {
                return this.propertyName;
            }
            set { this.propertyName = value; }
        }
        #endregion
    }
}
