using System;
using System.Globalization;


namespace Autodesk.Takeoff.Utilities.Common{
    /// <summary>
    /// DateTime Utilities
    /// </summary>
    public class DateTimeUtility{
        private DateTimeUtility() { }
        /// <summary>
        /// Translate a date represented as a string to the local representation
        /// based on the current culture.
        /// </summary>
        public static string TranslateDateToLocal(string dateString) {
            // This throws if dateString is null. Strings with no "T" separator are read as local
            // time. ISO strings with "T" keep any zone they carry. Input that cannot be parsed
            // returns an empty string.
            DateTime date = DateTime.MinValue;
            DateTimeStyles style = DateTimeStyles.None;
            if (!dateString.Contains("T")) {
                style = DateTimeStyles.AssumeLocal;
            }
            if (DateTime.TryParse(dateString, CultureInfo.CurrentCulture, style, out date)) {
                return TranslateDateToLocal(date);
            } else {
                return String.Empty;
            }
        }

        /// <summary>
        /// Translate a date to the local representation
        /// based on the current culture.
        /// Tried using DateTime.ToLocalTime using TimeZoneInfo.Local as the timezone,
        /// but the results differed.
        /// </summary>
        public static string TranslateDateToLocal(DateTime dt) {
            DateTime now = DateTime.Now;
            // DateTime.Now is overwritten immediately. The result is dt converted using
            // TimeZone.CurrentTimeZone, where a Local-kind value is left as it is, then formatted
            // with the general date and long time pattern.
            now = TimeZone.CurrentTimeZone.ToLocalTime(dt);
            return now.ToString("G",CultureInfo.CurrentCulture);
        }
    }
}
