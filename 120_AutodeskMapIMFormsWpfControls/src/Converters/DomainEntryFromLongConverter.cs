using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.Converters
{
    /// <summary>
    /// Converts between a DomainEntry value and its long value.
    /// </summary>
    [ValueConversion(typeof(long), typeof(DomainEntry), ParameterType=typeof(Domain))]
    public class DomainEntryFromLongConverter:IValueConverter
    {
        private static readonly DomainEntryFromLongConverter instance = InitInstance();

        private static DomainEntryFromLongConverter InitInstance()
        {
            return new DomainEntryFromLongConverter();
        }

        public DomainEntryFromLongConverter()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static DomainEntryFromLongConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a long value to its corresponding DomainEntry.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The Autodesk.Map.IM.Data.Domain table serving as translation table from the long value
        /// to its corresponding Autodesk.Map.IM.Data.DomainEntry instance.</param>
        /// <param name="culture">The culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is checked before the value, so a missing domain throws even when the
            // value is null.
            if (parameter==null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Null and DBNull map to no entry, which lets an empty database field show as no
            // selection.
            if (value==null || Object.Equals(value, DBNull.Value))
            {
                return null;
            }

            // Only a boxed long passes. An int code such as 5 is rejected, not widened.
            if (!(value is long))
            {
                throw new ArgumentException("value is not of type long", "value");
            }

            // Any non-null parameter that is not a Domain, such as a string set in XAML, fails
            // here.
            var domain = parameter as Domain;
            if (domain==null)
            {
                throw new ArgumentException("No domain table as converter parameter provided.", "parameter");
            }

            long l = (long) value;

            return domain.Entries[l];
        }

        /// <summary>
        /// Converts a DomainEntry to its long value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes DBNull, the counterpart of Convert turning DBNull into null.
            if (value==null)
            {
                return DBNull.Value;
            }

            var domainEntry = value as DomainEntry;
            if (domainEntry==null)
            {
                throw new ArgumentException("value is not of type Autodesk.Map.IM.Data.DomainEntry", "value");
            }
            // The entry's ID is written back as the code, the counterpart of the lookup in
            // Convert.
            return domainEntry.ID;
        }
    }
}
