using System;
using System.Drawing;
using System.Globalization;

namespace Autodesk.Spatial.Studio.UI
{
    /// <summary>
    /// Converts between colours and the eight-digit ARGB hex strings that style definitions and
    /// preferences store.
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Color.Empty gives an empty string; any other colour its ARGB value as eight hex digits
        /// (opaque red gives "FFFF0000").
        /// </summary>
        public static string ColorToString(Color c)
        {
            if (c == Color.Empty)
                return string.Empty;
            return c.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads an ARGB hex string, with or without a leading "0x"; six digits are taken as
        /// opaque RGB. A null or empty string gives Color.Empty.
        /// </summary>
        public static Color StringToColor(string s)
        {
            if (string.IsNullOrEmpty(s))
                return Color.Empty;
            string hex = s.Trim();
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                hex = hex.Substring(2);
            int argb = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
                argb = unchecked((int)0xFF000000) | argb;
            return Color.FromArgb(argb);
        }

        /// <summary>
        /// Reads an integer written in the current culture (group separators allowed).
        /// </summary>
        public static int LocaleSpecificStringToInteger(string s)
        {
            return int.Parse(s, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
        }
    }
}
