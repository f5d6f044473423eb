/*
 * Converts between doubles and strings independently of the current culture, and switches the
 * decimal separator inside parameter expressions between dot and comma.
 */
using System;
using System.Globalization;

namespace iLogic
{
    public static class ConvInvariant
    {
        public static string CStrDot(double dVal)
        {
            // The R format writes a value that parses back to the same double, for example 0.1
            // becomes "0.1".
            return dVal.ToString("R", CultureInfo.InvariantCulture.NumberFormat);
        }

        public static double CDblDot(string sVal)
        {
            return double.Parse(sVal, CultureInfo.InvariantCulture.NumberFormat);
        }

        public static double CDblComma(string sVal)
        {
            // Parses with the French culture, where a comma is the decimal separator, so "1,5"
            // becomes 1.5.
            return double.Parse(sVal, CultureInfo.GetCultureInfoByIetfLanguageTag("fr-FR"));
        }

        /// <summary>
        /// Formats 1.2 in the current culture and checks whether the result uses a comma.
        /// </summary>
        public static bool InCommaLocale()
        {
            return 1.2.ToString().Contains(",");
        }

        public static string ParamExpressionToDot(string expr)
        {
            if (expr.IndexOf(',') < 0) return expr; // we have no ", " to convert
            // Every comma is replaced, for example "2,5 mm" becomes "2.5 mm".
            return expr.Replace(',', '.');
        }

        public static string ParamExpressionToLocale(string expr)
        {
            if ((expr.IndexOf(',') < 0) && (expr.IndexOf('.') < 0))
            {
                return expr;            // we have no ", " to convert
            }
            if (!ConvInvariant.InCommaLocale()) return expr;
            // Every dot becomes a comma, but only in a comma locale. For example, "1.5 mm" becomes
            // "1,5 mm".
            return expr.Replace('.', ',');
        }
    }
}
