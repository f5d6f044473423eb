using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.Converters
{
    /// <summary>
    /// Converts between a DateTime value and its string representation.
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string), ParameterType=typeof(string))]
    public class DateTimeStringValueConverter:IValueConverter
    {
        private static readonly DateTimeStringValueConverter instance = InitInstance();

        private static DateTimeStringValueConverter InitInstance()
        {
            return new DateTimeStringValueConverter();
        }

        public DateTimeStringValueConverter()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static DateTimeStringValueConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a DateTime value to its string representation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">A string that represents a valid format specifier for DateTime. Can be null as well.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and DBNull both become no text, so an empty database field binds without error.
            if (value==null || Object.Equals(value, DBNull.Value))
            {
                return null;
            }

            if (!(value is DateTime))
            {
                throw new ArgumentException("value is not of type DateTime", "value");
            }

            // A null format falls back to the general date and time pattern of the culture. The
            // cast throws if the parameter is not a string.
            return ((DateTime)value).ToString((string)parameter, culture);
        }

        /// <summary>
        /// Converts a DateTime string representation to a DateTime value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueAsString = value as String;
            // Empty text maps to DBNull rather than null, matching what Convert accepts for a
            // missing date.
            if (String.IsNullOrEmpty(valueAsString))
            {
                return DBNull.Value;
            }
            // Throws FormatException for text that cannot be parsed. The culture decides field
            // order, so 03/04 can read as March or April.
            return DateTime.Parse(valueAsString, culture);
        }


    }
}
