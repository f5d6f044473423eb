using System;
using System.Windows.Data;
using System.Globalization;
using System.Threading;
using System.Resources;

namespace Autodesk.Gis.UI.CoordinateSystem.Converters
{
    /// <summary>
    /// Converts a resource key to its localized string, falling back to the key itself
    /// when no localized string is found.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    internal class NormalStringToLocalizedConverter : IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// Convert function returns the localized string from the string table for the given key,
        /// using the converter parameter as key when the value is empty
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The thread culture is used instead of the culture parameter, so the result follows
            // the culture of the application thread.
            CultureInfo localizingCulture = Thread.CurrentThread.CurrentCulture;
			var sourceStr = value as string; 
            string localizedStr;
			// A non-empty value is looked up first. An empty or non-string value falls back to the
			// converter parameter, which must be a string or null.
			if (!string.IsNullOrEmpty(sourceStr))
			{
				localizedStr = GetLocalizedString(sourceStr, localizingCulture);
				return string.IsNullOrEmpty(localizedStr) ? sourceStr : localizedStr;
			}
			else
			{
				localizedStr = GetLocalizedString((string)parameter, localizingCulture);
				return string.IsNullOrEmpty(localizedStr) ? (string)parameter : localizedStr;
			}
        }

        /// <summary>
        /// Not Supported for System Type converter
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string GetLocalizedString(string resourceKey, CultureInfo culture)
        {
            var localizedString = string.Empty;
            // A null or empty key returns an empty string without a lookup. A missing resource set
            // also gives an empty string, so the caller shows the key instead.
            if (!string.IsNullOrEmpty(resourceKey))
            {
                try
                {
                    localizedString = Properties.Resources.ResourceManager.GetString(resourceKey, culture);
                }
                catch (MissingManifestResourceException)
                {
                    localizedString = string.Empty;
                }
            }
            return localizedString;
        }
        #endregion
    }
}
