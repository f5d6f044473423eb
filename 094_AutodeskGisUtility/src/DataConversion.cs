using System;
using System.Drawing;
using System.Globalization;

namespace Autodesk.Gis.Utility
{
    public static class DataConversion
    {
        // This method converts a systemcolor from string form
        public static Color StringToColor(string str)
        {
            Color retrievedcolorvalue;
            try
            {
                // Hex digits after any "0x" prefix is dropped; null or unparsable text lands in
                // the catch and yields Color.Empty.
                int retrievedargbvalue = Int32.Parse(str.ToUpper().Replace("0X",""), NumberStyles.HexNumber);
                // The long mask keeps alpha within 0..255 even when the top bit makes the int
                // negative, e.g. "FFFFFFFF" parses to -1 yet gives 255.
                int origAlphaValue = (int)((retrievedargbvalue & 0xFF000000L) >> 24);

                int retrievedRedValue = (retrievedargbvalue & 0x00FF0000) >> 16;
                int retrievedGreenValue = (retrievedargbvalue & 0x0000FF00) >> 8;
                int retrievedBlueValue = (retrievedargbvalue & 0x000000FF);

                Int32 alpha;
                // Length is measured on the hex digits without any prefix; "FF0000" gets alpha
                // 255, while "80FF0000" gets alpha 128.
                if (str.ToUpper().Replace("0X","").Length<8)
                {
                    //setting alpha to 255 as providing 
                    //255 as alpha was causing validation error
                    alpha=255;
                }
                else
                {
                    alpha = origAlphaValue;
                }
                //using transparent color when 
                //alpha and RGB values are as follows 
                if (alpha == 0 && retrievedRedValue == 255 && retrievedGreenValue == 255 && retrievedBlueValue == 255)
                {
                    //using transparent as the providing transparent color was causing
                    // validation error
                    retrievedcolorvalue = Color.Transparent;
                }
                else
                {
                    retrievedcolorvalue = Color.FromArgb(alpha, retrievedRedValue, retrievedGreenValue, retrievedBlueValue);
                }
            }
            catch (Exception)
            {
                retrievedcolorvalue = Color.Empty;
            }
            return retrievedcolorvalue;
        }

        //This method converts a system color to string form
        public static string ColorToString(Color c)
        {
            string res = "";
            if (c != Color.Empty)
            {
                // "X" drops leading zeros, so opaque red gives "FFFF0000" but ARGB 0x000000FF
                // gives just "FF".
                res = c.ToArgb().ToString("X");

                if (!res.StartsWith("0x",true,null))
                {
                    // Padding below inserts zeros after the prefix until ten characters, so "0xFF"
                    // becomes "0x000000FF".
                    res="0x"+res;
                }

                // even though we know the length of string to be 8 there are some occasions when its not this leading to wrong RGB colors
                while (res.Length < 10) res = res.Insert(2, "0");
            }
            return res;
        }

        public static bool StringToBool(string s)
        {
            // Only "true" in any letter case matches; " true" or "yes" gives false, and null
            // throws.
            return string.Compare(s.ToLower(CultureInfo.InvariantCulture), "true", StringComparison.InvariantCulture) == 0;
        }

        public static string BoolToString(bool s)
        {
            return s ? "true" : "false";
        }

        #region Locale specific methods

        // This method translates a double to a locale specific string.
        public static string DoubleToLocaleSpecificString(this double doubleVal)
        {
            // Convert a double to a locale specific string.
            return doubleVal.ToString(NumberFormatInfo.CurrentInfo);
        }

        // This method translates a locale specific string to a double.
        public static double LocaleSpecificStringToDouble(this string stringVal)
        {
            // Float allows sign, exponent and surrounding spaces but no group separators; under a
            // German culture "1,5" parses as 1.5.
            if (double.TryParse(
                        stringVal,
                        NumberStyles.Float,
                        NumberFormatInfo.CurrentInfo,
                        out var val))
            {
                return val;
            }
            // if we receive an un-parseable value, return NaN
            return double.NaN;
        }

        // This method translates an integer to a locale specific string.
        public static string IntegerToLocaleSpecificString(int intVal)
        {
            // Convert an integer to a locale specific string with thousands separator.
            return intVal.ToString("N0", NumberFormatInfo.CurrentInfo);
        }

        // This method translates a locale specific string to an integer.
        public static int LocaleSpecificStringToInteger(string stringVal)
        {
            if (int.TryParse(
                stringVal,
                NumberStyles.Integer | NumberStyles.AllowThousands,
                NumberFormatInfo.CurrentInfo,
                out var val))
            {
                return val;
            }
            // if we receive an un-parseable value, return int.MinValue
            return int.MinValue;
        }

        #endregion

        #region Locale independent methods

        // This method translates a double to a locale independent string.
        public static string DoubleToLocaleIndependentString(this double doubleVal)
        {
            // Convert a double to a locale independent string.
            return doubleVal.ToString(NumberFormatInfo.InvariantInfo);
        }

        // This method translates a locale independent string to a double.
        public static double LocaleIndependentStringToDouble(this string stringVal)
        {
            // Culture never matters here: "1.5" and "1e3" parse, while "1,5" gives NaN.
            if (double.TryParse(
                        stringVal,
                        NumberStyles.Float,
                        NumberFormatInfo.InvariantInfo,
                        out var val))
            {
                return val;
            }
            // if we receive an un-parseable value, return NaN
            return double.NaN;
        }

        // This method translates an integer to a locale independent string.
        public static string IntegerToLocaleIndependentString(int intVal)
        {
            // Convert an integer to a locale independent string.
            return intVal.ToString(NumberFormatInfo.InvariantInfo);
        }

        // This method translates a locale independent string to an integer.
        public static int LocaleIndependentStringToInteger(string stringVal)
        {
            if (int.TryParse(
                        stringVal,
                        NumberStyles.Integer,
                        NumberFormatInfo.InvariantInfo,
                        out var val))
            {
                return val;
            }
            // if we receive an un-parseable value, return int.MinValue
            return int.MinValue;
        }
        #endregion

        // Removes quotes from the first and last character of a string, if both characters are quotes
        public static string StripQuotes(this string input)
        {
            // Strings of two characters or fewer come back unchanged, so "''" is kept; null input
            // throws.
            if (input.Length > 2)  // there needs to be at least 2 character in the string to strip off both the quotes
            {
                // The second search from index 1 must hit the last character, so an inner quote of
                // the same kind blocks stripping: "'a'b'" is kept.
                if (input.IndexOf("\'", StringComparison.Ordinal) == 0 &&
                    input.IndexOf("\'", 1, StringComparison.Ordinal) == (input.Length - 1))
                {
                    input = input.Substring(1, input.Length - 2);
                }
                else if (input.IndexOf("\"", StringComparison.Ordinal) == 0 &&
                    input.IndexOf("\"", 1, StringComparison.Ordinal) == (input.Length - 1))
                {
                    input = input.Substring(1, input.Length - 2);
                }
            }
            return input;
        }
    }
}
