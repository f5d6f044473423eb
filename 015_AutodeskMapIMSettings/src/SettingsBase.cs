using System.Globalization;

using static System.Boolean;
using static System.Convert;
using static System.Double;
using static System.Int32;
using static System.Int64;
using static System.Globalization.CultureInfo;

namespace Autodesk.Map.IM.Settings
{
    /// <summary>
    /// Abstract settings base class implements <see cref="ISettings"/> interface with shortcuts for setting value types in place of string values 
    /// </summary>
    public abstract class SettingsBase : ISettings
    {
        /// <summary>
        /// Gets string setting value,if setting is not found by provided theme, key and dependency then defaultValue is returned
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        abstract public string ReadString(string theme, string key, Dependency dependency, string defaultValue);

        /// <summary>
        /// Gets string setting value
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <returns>Setting value</returns>
        public virtual string ReadString(string theme, string key, Dependency dependency)
        {
            // Passes an empty default, so a missing setting and a stored empty value both come
            // back as an empty string.
            return ReadString(theme, key, dependency, string.Empty);
        }


        /// <summary>
        /// Gets Int32 value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        public int ReadInt32(string theme, string key, Dependency dependency, int defaultValue)
        {
            var valueString=ReadString(theme,key,dependency,string.Empty);

            // Both null and empty text count as not set and yield the default; whitespace-only
            // text is not caught here.
            if (string.IsNullOrEmpty(valueString)) return defaultValue;

            // Non-numeric text throws FormatException, and a value outside Int32 range throws
            // OverflowException. Neither is caught, unlike ReadDouble, which falls back to the
            // default.
            return ToInt32(valueString, InvariantCulture);
        }

        /// <summary>
        /// Gets Int64 value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        public long ReadInt64(string theme, string key, Dependency dependency, long defaultValue)
        {
            var valueString = ReadString(theme, key, dependency, string.Empty);

            // Same rules as ReadInt32: empty gives the default, while bad or out-of-range text
            // throws.
            if (!string.IsNullOrEmpty(valueString)) return ToInt64(valueString, InvariantCulture);

            return defaultValue;
        }

        /// <summary>
        /// Gets Boolean value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        public bool ReadBoolean(string theme, string key, Dependency dependency, bool defaultValue)
        {
            var valueString = ReadString(theme, key, dependency, string.Empty);

            if (string.IsNullOrEmpty(valueString)) return defaultValue;
            
            // Integer text maps to zero for false and anything else for true. For example, "0"
            // gives false, and "1" or "-5" give true. This matches the "1"/"0" form that
            // Write(bool) stores.
            long tempValue = 0;

            if (long.TryParse(valueString, out tempValue))
            {
                return ToBoolean(tempValue);  
            }

            // Non-numeric text must be "True" or "False" in any case; any other text throws
            // FormatException.
            return ToBoolean(valueString); 
            
        }

        /// <summary>
        /// Gets Double value setting
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="defaultValue">value in case if the setting is not found by provided theme, key and dependency</param>
        /// <returns>Setting value</returns>
        public double ReadDouble(string theme, string key, Dependency dependency, double defaultValue)
        {
            // Trimming makes whitespace-only text count as not set.
            var valueString = ReadString(theme, key, dependency, string.Empty).Trim();

            if (string.IsNullOrEmpty(valueString)) return defaultValue;

            var tempValue = 0.0;

            // Comma and slash are both taken as the decimal point before invariant parsing. For
            // example, "3,5" and "3/5" both read as 3.5. A value with a thousands separator such
            // as "1,234.5" becomes "1.234.5", fails to parse and returns the default.
            if (valueString.Contains(","))
            {
                valueString = valueString.Replace(",", ".");               
            }

            if (valueString.Contains("/"))
            {
                valueString = valueString.Replace("/", ".");               
            }

            if (double.TryParse(valueString, (NumberStyles.Float), InvariantCulture, out tempValue))
            {
                return tempValue;
            }

            // Unparsable text returns the default instead of throwing.
            return defaultValue;
        }
        
        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        public void Write(string theme, string key, Dependency dependency, int value)
        {
            // The invariant "G" format writes plain digits with an optional leading minus and no
            // group separators, which ReadInt32 reads back exactly.
            Write(theme, key, dependency, value.ToString("G",InvariantCulture));
        }

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        public void Write(string theme, string key, Dependency dependency, long value)
        {
            Write(theme, key, dependency, value.ToString("G", InvariantCulture));
        }
        
        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        public void Write(string theme, string key, Dependency dependency, bool value)
        {
            // Stores true as "1" and false as "0", which ReadBoolean accepts through its integer
            // path.
            Write(theme, key, dependency, ToInt16(value).ToString(InvariantCulture));
        }

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        public void Write(string theme, string key, Dependency dependency, double value)
        {
            // The round-trip "R" format with invariant culture always uses '.' as the decimal
            // point, so ReadDouble gets back the same value.
            Write(theme, key, dependency, value.ToString("R", InvariantCulture));
        }

        /// <summary>
        /// Determines whether a setting with provided theme, key and dependency exists
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <returns></returns>
        public virtual bool Exists(string theme, string key, Dependency dependency)
        {

            //ReadString method returns string empty if reading failed.
            //And also much empty setting values are fine by default
            var value = ReadString(theme, key, dependency, null);

            // A null default marks absence, so a stored empty value still counts as existing.
            return value != null;
        }

        /// <summary>
        /// Stores/Writes the setting value in repository
        /// </summary>
        /// <param name="theme">The theme of the setting</param>
        /// <param name="key">The name of the setting</param>
        /// <param name="dependency">Authorization level</param>
        /// <param name="value">Value of the setting</param>
        public abstract void Write(string theme, string key, Dependency dependency, string value);
        
      
    }
}
