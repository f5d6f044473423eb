using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Map.IM.Forms.WpfControls.Containers
{
    /// <summary>
    /// GroupBox for separating two controls from each other.
    /// </summary>
    public class GroupSeparator : System.Windows.Controls.GroupBox
    {
        static GroupSeparator()
        {
            // Points the default style lookup at this type, so a theme style keyed by
            // GroupSeparator is used instead of the GroupBox style. Without a matching style the
            // control gets no template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupSeparator), new FrameworkPropertyMetadata(typeof(GroupSeparator)));
        }

        public GroupSeparator()
        {
        }
    }

    /// <exclude/>
    /// <summary>
    /// Custom value converter from type Thickness to a single double.
    /// </summary>
    [ValueConversion(typeof(Thickness), typeof(double), ParameterType=typeof(double))]
    [Obfuscation(Exclude = true)]
    class ThicknessToSingleTopValueConverter : IValueConverter
    {
        public ThicknessToSingleTopValueConverter()
        {
        }

        #region Implementation of IValueConverter

        object IValueConverter.Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // null => NaN (undefined)
            // Value is not of type Thickness => NaN (undefined)
            if (value == null || !(value is Thickness))
            {
                // NaN rather than 0, so a bound length such as Height falls back to automatic
                // sizing.
                return Double.NaN;
            }

            // Just return "Top"
            double value1 = ((Thickness)value).Top;

            // If the parameter (possible cap value) is not null and...
            if (parameter != null)
            {
                // ...and if it is bigger than zero...
                double hardMax = Convert.ToDouble(parameter, CultureInfo.InvariantCulture.NumberFormat);
                // The parameter is parsed with the invariant culture, so "12.5" reads the same in
                // every locale. A zero or negative cap turns capping off. For example, a Top of 20
                // with a cap of 12 yields 12.
                if (hardMax > 0)
                {
                    // ...cap it off (quasi "MaxHeight" for one particular control)
                    if (value1 > hardMax)
                        return hardMax;
                }
            }
            return value1;
        }

        // This converter can only be used OneWay!!! So no ConvertBack is required
        object IValueConverter.ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new InvalidOperationException("IsNullConverter can only be used OneWay.");
        }

        #endregion
    }
}
