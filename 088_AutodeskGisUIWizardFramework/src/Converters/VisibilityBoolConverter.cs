/*
 * Maps a bool to a WPF Visibility for bindings. true always gives Visible, and false gives the
 * visibility named by the converter parameter, which defaults to Collapsed. ConvertBack turns
 * Visible into true and Hidden or Collapsed into false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Gis.UI.WizardFramework.Converters
{
    [ValueConversion( typeof( Boolean ), typeof( Visibility ), ParameterType = typeof( Visibility ) )]
    public class VisibilityBoolConverter : IValueConverter 
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Unboxing with (bool) throws if value is null or not a bool, so the binding source
            // must supply a real bool.
            if( (bool) value )
            {
                return Visibility.Visible;
            }

            if( parameter == null )
            {
                return Visibility.Collapsed;
            }
            if( parameter is Visibility )
            {
                return (Visibility) parameter;
            }

            // A string parameter lets XAML write ConverterParameter=Hidden. With value false,
            // "Hidden" parses to Visibility.Hidden.
            if( parameter is string )
            {
                try
                {
                    return (Visibility) Enum.Parse( targetType, parameter as string );
                }
                catch( ArgumentException )
                {
                    // An unparsable name yields UnsetValue, so the binding falls back as if no
                    // value were produced.
                    return DependencyProperty.UnsetValue;
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            switch( (Visibility) value )
            {
                case Visibility.Visible:
                    return true;
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    return false;
            }
            // Any Visibility value outside the three enum members reaches this throw.
            throw new ArgumentOutOfRangeException( nameof( value ) );
        }
    }
}
