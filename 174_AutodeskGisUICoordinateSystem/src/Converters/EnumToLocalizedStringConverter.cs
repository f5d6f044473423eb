/*
 * Turns an enum value into display text for WPF bindings by reading the description attribute on
 * the value's field. Conversion back always throws.
 */
using System;
using System.Reflection;
using FieldAccessDescription = Autodesk.Gis.UI.CoordinateSystem.Tools.LocalizableEnumDescriptionAttribute;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Gis.UI.CoordinateSystem.Converters
{
    /// <summary>
    /// Converts an enum value to the localized description attached to its field,
    /// falling back to the name of the value when no description is present.
    /// </summary>
   
    [ValueConversion(typeof(object), typeof(string))]
    internal class EnumToLocalizedStringConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value != null) {
                // The field is looked up by the value's ToString name. A value with no single
                // named member, such as combined flags or an undefined number, finds no field and
                // ends up as an empty string.
                FieldInfo field = value.GetType().GetField(value.ToString());
                if (field != null) {
                    FieldAccessDescription[] attribs = (FieldAccessDescription[])field.GetCustomAttributes(typeof(FieldAccessDescription), false);
                    // Only the first attribute is read. A missing or empty description falls back
                    // to the member name.
                    if (attribs.Length == 0 || string.IsNullOrEmpty(attribs[0].Description)) {
                        return value.ToString();
                    }
                    else {
                        return attribs[0].Description;
                    }
                }
            }
            // Null input, or a value with no matching field, gives an empty string rather than
            // null.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
