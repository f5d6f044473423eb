using System;
using System.Text;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Base64 of a string's UTF-8 bytes in a form that can stand in a name: '+' and '/' become
    /// '-' and '_', and the '=' padding is left out.
    /// </summary>
    public static class Base64String
    {
        public static string ToBase64Safe(string text)
        {
            string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return base64.TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Throws FormatException when the text is no such encoding.
        /// </summary>
        public static string FromBase64Safe(string safeText)
        {
            string base64 = safeText.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
