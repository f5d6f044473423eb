/*
 * Formats numbers as readable file sizes: GetFormat returns itself when asked for
 * ICustomFormatter, so String.Format with this provider sends each argument to Format, which
 * converts it to decimal, divides by the largest binary unit it strictly exceeds, and prints two
 * decimals plus a unit suffix from Resource.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Internal.FormatProviders
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)] 
    public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter {
        
        /// <summary>
        /// Units are powers of 1024, kept as decimal so the division does not round the way
        /// floating point does.
        /// </summary>
        static decimal OneKiloByte = 1024M;
        static decimal OneMegaByte = 1024M * 1024;
        static decimal OneGigaByte = 1024M * 1024 * 1024;

        public object GetFormat(Type formatType) {
            if (formatType == typeof(ICustomFormatter)) {
                return this;
            }

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider) {
            if (arg == null) {
                return null;
            }

            decimal size;
            try {
                // Convert.ToDecimal can also throw FormatException for non-numeric strings or
                // OverflowException for huge doubles. InvalidCastException and FormatException
                // fall back to ToString.
                size = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException) {
                // Values that cannot be converted to a number are returned unformatted.
                return arg.ToString();
            }
            catch (FormatException) {
                return arg.ToString();
            }

            string extension = string.Empty;

            // Comparisons are strict, so exactly 1024 stays in bytes; 1536 exceeds 1024 but not
            // 1048576, giving 1.5, printed as 1.50 with the kilobyte suffix.
            if (size > OneGigaByte) {
                size /= OneGigaByte;
                extension = Resource.FileSizeGigaByte;
            }
            else if (size > OneMegaByte) {
                size /= OneMegaByte;
                extension = Resource.FileSizeMegaByte;

            }
            else if (size > OneKiloByte) {
                size /= OneKiloByte;
                extension = Resource.FileSizeKiloByte;

            }
            else
            {
                extension = Resource.FileSizeByte;
            }
            return String.Format("{0:N2} {1}", size, extension);
        }        
    }
}
