using System;
using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Tolerance-based double helpers shared by the utilities.
    /// </summary>
    public static class MathUtilities
    {
        /// <summary>
        /// Shared value for minimum precision
        /// </summary>
        public const double Precision = 1.0E-05;

        /// <summary>
        /// Shared value for round off to nearest 3 digit position
        /// </summary>
        public const int DigitNumber = 3;

        /// <summary>
        /// To judge whether two double number are equal
        /// </summary>
        /// <param name="num1">A double number</param>
        /// <param name="num2">A double number</param>
        /// <returns></returns>
        public static int CompareDoubleWithPrecision(double num1, double num2)
        {
            return CompareDoubleWithPrecision(num1, num2, MathUtilities.Precision);
        }

        /// <summary>
        /// To judge whether two double number are equal
        /// </summary>
        /// <param name="num1">A double number</param>
        /// <param name="num2">A double number</param>
        /// <param name="precision">Precision</param>
        /// <returns></returns>
        public static int CompareDoubleWithPrecision(double num1, double num2, double precision)
        {
            // Values strictly inside the band of plus or minus precision count as equal; for
            // example with 1e-5, 1.000005 equals 1.0 but 1.00001 does not.
            if (num2 - Math.Abs(precision) < num1 && num1 < num2 + Math.Abs(precision))
            {
                return 0;
            }

            // Outside the band the plain CompareTo sign is returned, so the result is -1, 0 or 1.
            return num1.CompareTo(num2);
        }

        /// <summary>
        /// Round a number off to the given position
        /// </summary>
        /// <param name="value">The given value</param>
        /// <param name="precision">The position of precision</param>
        /// <returns></returns>
        public static double Round(double value, int precision)
        {
            // Value 2.34567 with precision 3 is scaled by 1000, rounded to 2346, then divided back
            // to 2.346. Math.Round uses banker's rounding, so midpoints go to the even digit.
            double factor = Math.Pow(10.0, precision);
            return Math.Round(value * factor) / factor;
        }

        public static double Remainder(double number, double range)
        {
            if (range <= 0.0)
            {
                throw new ArgumentException(Resources.STR_MSG_RANGE_NOT_NEGATIVE, "range");
            }

            // Shifts results from non-positive numbers into [0, range); for example -1 with range
            // 5 gives -1 + 5 = 4.
            double result = number % range + (number > 0.0 ? 0.0 : range);
            // Zero or an exact negative multiple gives range itself, such as -5 with range 5, so
            // it is folded back to 0.
            if (result == range)
            {
                result = 0.0;
            }

            return result;
        }
    }
}
