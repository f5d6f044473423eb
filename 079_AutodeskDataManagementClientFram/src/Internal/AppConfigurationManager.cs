using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// This class provides utility methods to read an application's config file 
    /// </summary>
    public class AppConfigurationManager
    {
        /// <summary>
        /// Retreives a string from the application configuration file
        /// </summary>
        /// <param name="key"> The key to the string </param>
        /// <returns> string </returns>
        /// <remarks> The configuration file should be placed in the project folder </remarks>
        public static string GetString(string key)
        {
            return GetString(key, null);
        }

        /// <summary>
        /// Retreives a string from the application configuration file
        /// if the string is not found return the default value
        /// </summary>
        /// <param name="key"> The key to the string </param>
        /// <returns> string </returns>
        /// <remarks> The configuration file should be placed in the project folder </remarks>
        public static string GetString(string key, string defaultValue)
        {
            try
            {
                // A missing key yields defaultValue. Errors reading the configuration also yield
                // defaultValue instead of throwing.
                return ConfigurationManager.AppSettings[key] ?? defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Retreives a bool from the application configuration file.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool GetBool(string key, bool defaultValue)
        {
            bool returnVal;
            // Accepts "true" or "false" in any case, with surrounding whitespace. Values like "1",
            // "yes", or a missing key give defaultValue.
            if (!bool.TryParse(GetString(key), out returnVal))
            {
                return defaultValue;
            }
            return returnVal;
        }

        /// <summary>
        /// Gets a color from the application configuration file.
        /// </summary>
        public static Color? GetColor(string key)
        {
            try
            {
                var str = GetString(key);
                // An unknown name gives a color whose ARGB value is zero.
                var color = Color.FromName(str);

                // A zero ARGB value means the text was not a known color name, so it is tried as
                // hex. Null or unparsable input ends in the catch and returns null.
                if (color.ToArgb() == 0)
                {
                    if (str.StartsWith("#"))
                    {
                        // The hex digits are the full ARGB value. "#FF0000FF" gives opaque blue,
                        // while six digits such as "#FF0000" leave alpha at 0.
                        return Color.FromArgb(Int32.Parse(str.Replace("#", ""), NumberStyles.HexNumber));
                    }

                    return null;
                }

                return color;
            }
            catch
            {
                return null;
            }
        }
    }
}
