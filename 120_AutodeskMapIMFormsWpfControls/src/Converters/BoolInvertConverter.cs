using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.Converters
{
    /// <summary>
    /// Inverts the boolean value
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BoolInvertConverter : IValueConverter
    {
        private static BoolInvertConverter instance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BoolInvertConverter()
        {
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static BoolInvertConverter Instance
        {
            get
            {
                // Created on first access; the public constructor still allows separate instances.
                if (instance == null)
                {
                    instance = new BoolInvertConverter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Convert a boolean value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter as an object.</param>
        /// <param name="culture">The culture of the converter.</param>
        /// <returns>
        /// A bool that is the negation of the value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or any non-bool value, such as an unset source;
            // there is no fallback.
            return !(bool)value;
        }

        /// <summary>
        /// Convert back
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter as an object.</param>
        /// <param name="culture">The culture of the converter.</param>
        /// <returns>
        /// A bool that is the negation of the value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same negation as Convert, so the two round-trip: true becomes false and back to
            // true.
            return !(bool)value;
        }
    }
}
