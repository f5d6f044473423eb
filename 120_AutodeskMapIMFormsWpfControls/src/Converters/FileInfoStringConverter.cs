using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.Converters
{
    /// <summary>
    /// Converts between a FileInfo instance and its string representation.
    /// </summary>
    public class FileInfoStringConverter: IValueConverter
    {
        /// <summary>
        /// The class carries no ValueConversionAttribute, so adding it to a ConverterChain throws
        /// InvalidOperationException.
        /// </summary>
        private static readonly FileInfoStringConverter instance = InitInstance();

        private static FileInfoStringConverter InitInstance()
        {
            return new FileInfoStringConverter();
        }

        public FileInfoStringConverter()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static FileInfoStringConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a string value, that specifies a file path, to a FileInfo instance.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Extra parameter.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert goes from path text to FileInfo. A non-string value also yields null because
            // the as-cast gives null.
            var stringValue = value as String;
            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }
            // Empty text never reaches here, because the FileInfo constructor rejects an empty
            // path. The file need not exist.
            return new FileInfo(stringValue);
        }

        /// <summary>
        /// Extracts the full name from the given FileInfo instance.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Extra parameter.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value==null || Object.Equals(value, DBNull.Value))
            {
                return null;
            }
            if (!(value is FileInfo))
            {
                throw new ArgumentException("value is not of type FileInfo", "value");
            }
            var fileInfo = (FileInfo) value;
            // FullName is absolute, so a relative path such as data\a.txt comes back resolved
            // against the current directory.
            return fileInfo.FullName;
        }
    }
}
