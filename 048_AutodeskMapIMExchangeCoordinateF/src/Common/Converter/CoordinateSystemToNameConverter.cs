using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Converter;

/// <summary>
/// Converter that gets the Name of the input CoordinateSystem or CsDescription (in that order).
/// or <see cref="Resources.MessageUndefinedCoordinateSystem"/> when they are not set.
/// </summary>
[ValueConversion(typeof(ICoordinateSystem), typeof(string))]
[Obfuscation(Exclude = true)]
internal class CoordinateSystemToNameConverter : IValueConverter
{
    #region IValueConverter Members

    /// <summary>
    /// Conversion from ICoordinateSystem to string
    /// </summary>
    /// <param name="value">ICoordinateSystem</param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns>ICoordinateSystem.Name</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // ICoordinateSystem is tested first, so an object implementing both interfaces shows its
        // ICoordinateSystem name.
        var cs = value as ICoordinateSystem;
        if (cs != null)
            return cs.Name;

        var csDescription = value as ICsDescription;
        if (csDescription != null)
            return csDescription.Name;

        // Null and any other type show the undefined coordinate system message.
        return Resources.MessageUndefinedCoordinateSystem;
    }

    /// <summary>
    /// ConvertBack is not allows, this will always throw a <see cref="InvalidOperationException"/>
    /// </summary>
    /// <param name="value">Not used</param>
    /// <param name="targetType">Not used</param>
    /// <param name="parameter">Not used</param>
    /// <param name="culture">Not used</param>
    /// <returns>Not used</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // This always throws, so bindings using this converter must be OneWay. A TwoWay binding
        // fails when the target pushes a value back.
        throw new InvalidOperationException("CoordinateSystemToNameConverter can only be used OneWay.");
    }

    #endregion
}
