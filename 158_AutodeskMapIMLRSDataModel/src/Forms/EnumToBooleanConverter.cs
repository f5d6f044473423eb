using System;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    // This converter compares a radio button's bound value
    // against the radio button's converter parameter.
    // Bind the Checked property of radio button controls to this converter
    //   so that the bound source updates when the user changes the radio button.
    public class EnumToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// True only when the bound enum value equals this radio button's parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value.Equals(parameter));
        }

        // Only change bound value if radio button is actually checked (target value is true)
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value.Equals(true) ? Binding.DoNothing : parameter;
        }

        #endregion
    }
}
