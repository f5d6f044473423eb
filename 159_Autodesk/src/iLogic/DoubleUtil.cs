using System;
using System.Globalization;

namespace iLogic
{
    internal static class DoubleUtil
    {
        /// <summary>
        /// The text of a value as the .NET 4 framework wrote it: 15 significant digits, invariant
        /// culture, so stored expressions do not change with the runtime.
        /// </summary>
        internal static string ToStringNET4(double value)
        {
            return value.ToString("G15", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Equal up to rounding noise: a relative difference below 1e-12.
        /// </summary>
        internal static bool DoublesAreEqualTight(double a, double b)
        {
            if (a == b)
                return true;
            double scale = Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
            return Math.Abs(a - b) <= 1e-12 * scale;
        }
    }
}
