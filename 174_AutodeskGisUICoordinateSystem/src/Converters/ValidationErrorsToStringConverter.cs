/*
 * Joins the messages of a WPF validation error collection into one string, one message per line;
 * conversion back always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using C = System.Windows.Controls;
using System.Globalization;

namespace Autodesk.Gis.UI.CoordinateSystem.Converters
{
    [ValueConversion(typeof(ICollection<C.ValidationError>), typeof(string))]
    internal class ValidationErrorsToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            StringBuilder sb = new StringBuilder();
            var validationErrors = value as ICollection<C.ValidationError>;
            if (validationErrors != null)
            {
                // Errors with null ErrorContent are skipped, and ToString lets non-string content
                // still show.
                foreach (var error in validationErrors.Where(e => e.ErrorContent != null))
                {
                    sb.AppendLine(error.ErrorContent.ToString());
                }

            }
            // AppendLine leaves a trailing newline after the last message. Input that is not a
            // ValidationError collection, or that is empty, gives an empty string.
            return sb.ToString();
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
