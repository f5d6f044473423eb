using System;
using System.Globalization;
using System.Linq;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    /// <summary>
    /// Class DoubleExtension which converts double values to normalized strings and
    /// evaluates if the string is a normalized double string or not. Internal use
    /// below single assembly.
    /// </summary>
    internal static class DoubleExtension
    {
        /// <summary>
        /// Method GetNormalizedDoubleString which returns the normalized string
        /// based on double value, culture and max significant digits.
        /// </summary>
        /// <param name="value">The double value.</param>
        /// <param name="culture">The culture info.</param>
        /// <param name="maxSignificantDigits">The max significant digits. All
        /// normalized string has a base digits count is equal to
        /// <see cref="maxSignificantDigits">maxSignificantDigits</see> +
        /// <see cref="CultureInfo.NumberFormat.NumberDecimalSeparator">CultureInfo.NumberFormat.NumberDecimalSeparator</see>.
        /// for example: The normalized string of double value 1234567890123456
        /// is "123456789012345.", in this case, the maxSignificantDigits is 15.
        /// The normalized string of double value 0.123456789012E-2 is
        /// "0.00123456789012", in this case, the maxPrecision is 25.
        /// The greatest base digits count of normalized string equals
        /// <see cref="maxSignificantDigits">maxSignificantDigits</see> +
        /// <see cref="maxPrecision">maxPrecision</see> +
        /// <see cref="CultureInfo.NumberFormat.NumberDecimalSeparator">CultureInfo.NumberFormat.NumberDecimalSeparator</see>.
        /// </param>
        /// <param name="maxPrecision">The max precision. There are many double values that can't convert to decimals
        /// without maxPrecision to control the fractional limitation. For example: 0.00000000000000000000000123123E-20
        /// can't convert to a decimal and without maxPrecision to control the fractional value, its normalized
        /// string would be very long as "0.00000000000000000000000123123" but not "0" and roundup is needed for this
        /// condition. So, a maxPrecision is needed. the maximum decimal digit after the decimal point can be kept
        /// by <see cref="maxPrecision">maxPrecision</see>.</param>
        /// The normalized string may look like: 12345678901.2341234, if maxSignificantDigits is 17 and maxPrecision
        /// is 7.
        /// <returns>The normalized string.</returns>
        public static string GetNormalizedDoubleString(this double value, CultureInfo culture, int maxSignificantDigits, int maxPrecision)
        {
            // Consider the ways to convert a double to a decimal, there are 2 ways to consider.
            // 1. without exponent, 2. with exponent. Both normal and minus absolute double
            // values should be discussed.
            bool isNegative = false;
            // The sign is removed here and added back at the end with the culture's NegativeSign,
            // so the expansion and truncation only ever see digits and the separator.
            if (value < 0.0)
            {
                value = -value;
                isNegative = true;
            }

            // There is a difference between "D" and "R", when maxSignificantDigits is 15, the "D" will convert
            // 0.123456789012345432 to 0.123456789012345 but "R" will keep it as 0.123456789012345432, 
            // normalizing will round up this.
            // When maxSignificantDigits is 15, "D" will convert 0.99999999999999977 to 0.99999999999999977 but 
            // "R" will convert it to 1 *Special point*, so we use "R" rather than "D" inner this function.
            string result = value.ToString("R", culture);

            // there is a corner case, 1E-10 will be treated as 0.00000001, so we need treat this case as
            // Exponent first.
            string exponentStr = string.Empty;
            // The "R" format switches to scientific notation for very large or very small
            // magnitudes, for example "1.5E-07". This branch rewrites such output as plain
            // positional digits.
            if (result.Contains("E"))
            {
                // Get exponent expression.
                int expIndex = result.IndexOf("E", System.StringComparison.Ordinal);
                string mantissa = result.Substring(0, expIndex);
                string exponent = result.Substring(expIndex + 1);

                // Get exponent value.
                int.TryParse(exponent, NumberStyles.Integer, culture, out int exponentValue);

                // The index of decimalSeparator.
                int separatorIndex = mantissa.IndexOf(culture.NumberFormat.NumberDecimalSeparator, System.StringComparison.Ordinal);

                // normalize result.
                // The corner case described as above(1E-10 to 0.00000001) has a minus exponent.
                if (exponentValue < 0)
                {
                    // For a negative exponent, "0" plus the separator is padded with zeros to
                    // length -exponent+1, and the mantissa digits are appended without their
                    // separator. For 1.5E-07: "0." is padded to "0.000000", then "15" is added,
                    // giving "0.00000015".
                    exponentStr = exponentStr + "0" + culture.NumberFormat.NumberDecimalSeparator;
                    exponentStr = exponentStr.PadRight(-(exponentValue) + 1, '0');
                    if (separatorIndex != -1)
                    {
                        mantissa = mantissa.Remove(separatorIndex, culture.NumberFormat.NumberDecimalSeparator.Length);
                    }

                    exponentStr += mantissa;
                }
                else
                {
                    // The normal case of 1E+15 to 1000000000000000.
                    if (separatorIndex != -1)
                    {
                        // For a positive exponent, the separator moves exponent places to the
                        // right. For "1.2345E+16": index is 1+16=17, which is past the mantissa's
                        // digits, so "12345" is padded with zeros to 17 digits.
                        int index = separatorIndex + exponentValue;
                        if (index >= mantissa.Length - culture.NumberFormat.NumberDecimalSeparator.Length)
                        {
                            exponentStr = mantissa.Remove(separatorIndex, culture.NumberFormat.NumberDecimalSeparator.Length);
                            exponentStr = exponentStr.PadRight(index, '0');
                        }
                        else
                        {
                            exponentStr = mantissa.Remove(separatorIndex, culture.NumberFormat.NumberDecimalSeparator.Length);
                            // When the shifted position still falls inside the mantissa, the
                            // separator is re-inserted there. For "1.23456789E+3", that gives
                            // "1234.56789".
                            exponentStr = exponentStr.Insert(index, culture.NumberFormat.NumberDecimalSeparator);
                        }
                    }
                    else
                    {
                        // 1E+16 case.
                        exponentStr = mantissa.PadRight((exponentValue) + 1, '0');
                    }
                }
            }
            else
            {
                // normalized result.
                exponentStr = result;
            }

            // adding minus sign.
            if (isNegative)
            {
                // The sign goes back on before truncation. Truncate skips a leading sign when
                // counting, but rounds on the signed string.
                exponentStr = culture.NumberFormat.NegativeSign + exponentStr;
            }

            // Truncate.
            return Truncate(exponentStr, culture, maxSignificantDigits, maxPrecision);
        }

        /// <summary>
        /// Method GetNormalizedDoubleValue which returns the double value
        /// based on <see cref="DoubleExtension.GetNormalizedDoubleString">
        /// GetNormalizedDoubleString</see> function, the culture is default
        /// culture and the max significant digits is set to 15 by default.
        /// for example: The normalized string of double value 1234567890123456
        /// is "123456789012345.", in this case, the maxSignificantDigits is 15.
        /// The normalized string of double value 0.123456789012E-2 is
        /// "0.00123456789012", in this case, the maxPrecision is 25.
        /// The greatest base digits count of normalized string equals
        /// <see cref="maxSignificantDigits">maxSignificantDigits</see> +
        /// <see cref="maxPrecision">maxPrecision</see> +
        /// <see cref="CultureInfo.NumberFormat.NumberDecimalSeparator">CultureInfo.NumberFormat.NumberDecimalSeparator</see>.
        /// </summary>
        /// <param name="value">The double value.</param>
        /// <returns>The normalized double value.</returns>
        public static double GetNormalizedDoubleValue(this double value)
        {
            // Fixed limits of 15 significant digits and 25 decimal places, both in the current
            // culture. The result is NaN only if the normalized text fails to parse.
            string normalizedStr = value.GetNormalizedDoubleString(CultureInfo.CurrentCulture, 15, 25);
            // NumberStyles.Number does not accept exponents, which is why the normalized string
            // must be in expanded form.
            if (double.TryParse(normalizedStr,
                NumberStyles.Number,
                CultureInfo.CurrentCulture,
                out double result))
            {
                return result;
            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Method IsNormalizedDoubleString which evaluates whether or not the double string 
        /// is a normalized double string.
        /// </summary>
        /// <param name="value">The double string.</param>
        /// <param name="culture">The culture info.</param>
        /// <param name="maxDisplayDigits">Max display digits, normally it's the number of
        /// characters can display in a edit box.</param>
        /// <param name="maxSignificantDigits">The max significant digits. All
        /// normalized string has a base digits count is equal to
        /// <see cref="maxSignificantDigits">maxSignificantDigits</see> +
        /// <see cref="CultureInfo.NumberFormat.NumberDecimalSeparator">CultureInfo.NumberFormat.NumberDecimalSeparator</see>.
        /// for example: The normalized string of double value 1234567890123456
        /// is "123456789012345.", in this case, the maxSignificantDigits is 15.
        /// The normalized string of double value 0.123456789012E-2 is
        /// "0.00123456789012", in this case, the maxPrecision is 25.
        /// The greatest base digits count of normalized string equals
        /// <see cref="maxSignificantDigits">maxSignificantDigits</see> +
        /// <see cref="maxPrecision">maxPrecision</see> +
        /// <see cref="CultureInfo.NumberFormat.NumberDecimalSeparator">CultureInfo.NumberFormat.NumberDecimalSeparator</see>.
        /// </param>
        /// <param name="maxPrecision">The max precision. There are many double values that can't convert to decimals
        /// without maxPrecision to control the fractional limitation. For example: 0.00000000000000000000000123123E-20
        /// can't convert to a decimal and without maxPrecision to control the fractional value, its normalized
        /// string would be very long as "0.00000000000000000000000123123" but not "0" and roundup is needed for this
        /// condition. So, a maxPrecision is needed. the maximum decimal digit after the decimal point can be kept
        /// by maxPrecision. The normalized string may look like: 12345678901.2341234, if maxSignificantDigits is 17 and maxPrecision
        /// is 7.</param>
        /// <returns>Whether or not the specified string could be recognized as a normalized double.</returns>
        public static bool IsNormalizedDoubleString(this string value, CultureInfo culture, int maxDisplayDigits, int maxSignificantDigits, int maxPrecision)
        {
            // If the value is empty or is a "-" only,
            // simply return true to allow inputting
            // empty string in edit box.
            if (string.IsNullOrEmpty(value) ||
                value.Equals(culture.NumberFormat.NegativeSign) ||
                value.Equals(culture.NumberFormat.NumberDecimalSeparator) ||
                value.Equals(culture.NumberFormat.NegativeSign + culture.NumberFormat.NumberDecimalSeparator))
            {
                // Partial entries such as "-", the separator alone, or "-" followed by the
                // separator are accepted, so the user can keep typing in an edit box.
                return true;
            }

            // If the double string length is greater
            // than maxDisplayDigits, simply
            // return false.
            if (value.Length > maxDisplayDigits)
            {
                // This length limit counts every character, including the sign and the separator.
                return false;
            }

            double result = double.NaN;
            bool isValid = true;

            // Try to convert it to a double value, if the conversion failed, return false.
            isValid = double.TryParse(value, out result);
            if (!isValid)
            {
                return false;
            }

            // Consider an appropriate strings, there are 4 regulations
            // to limit it. 1. Number of characters in value could not be
            // greater than maxDisplayDigits. 2. Decimal accuracy, the number of digits after the
            // comma should not be greater than maxSignificantDigits. 3. Total digits, the number
            // of digits in value could not be greater than maxDisplayDigits. 4. No exponent character,
            // with exponent, for example, "1E+1", is not allowed.
            // 1E+1 -> 10
            // 2E-1 -> 0.2
            // 3.123E+1 -> 31.23
            // 4.321E-1 -> 0.4321

            // Strip off the negative sign if found any.
            int minusSignIndex = value.IndexOf(culture.NumberFormat.NegativeSign, System.StringComparison.Ordinal);
            // Only the first negative sign is removed before the digit checks below.
            if (minusSignIndex != -1)
            {
                value = value.Remove(minusSignIndex, culture.NumberFormat.NegativeSign.Length);
            }

            // With exponent, return false.
            if (value.Contains("E"))
            {
                // Exponent notation written with "E" is rejected here, even though the parse above
                // accepted it.
                return false;
            }

            int dotIndex = value.IndexOf(culture.NumberFormat.NumberDecimalSeparator, System.StringComparison.Ordinal);

            // With decimal separator case.
            if (dotIndex != -1)
            {
                string intPart = value.Substring(0, dotIndex);
                string fractionalPart;
                // A trailing separator, as in "12.", gives an empty fraction so the entry stays
                // valid while typing.
                if (dotIndex == value.Length - 1)
                {
                    fractionalPart = string.Empty;
                }
                else
                {
                    fractionalPart = value.Substring(dotIndex + 1);
                }

                // On the above cases, intPart and fractionalPart have no negative sign.
                int significantLength = 0;

                // Check whether the integer part starts with '0' or has a 
                // redundant '0' at heading.
                if (!intPart.Equals("0") && intPart.StartsWith("0", System.StringComparison.Ordinal))
                {
                    // A redundant leading zero, as in "012.5", is rejected.
                    return false;
                }
                else if (intPart.Equals("0") || string.IsNullOrEmpty(intPart))
                {
                    // 0.00123456789012345E-2 => "0.0000000000000000123456789012345". Since fractional part
                    // is null, simply return true.
                    if (string.IsNullOrEmpty(fractionalPart))
                    {
                        return true;
                    }

                    // Deal with 0.000000000000000100000, to get 1.
                    int index = fractionalPart.ToCharArray().ToList().FindIndex(c => c != '0');
                    if (index != -1)
                    {
                        // Significant digits are counted from the first non-zero fraction digit.
                        // For "0.000120", the index is 3 and the length is 6, giving 3 significant
                        // digits.
                        significantLength = fractionalPart.Length - index;
                    }
                    else
                    {
                        // A fraction made only of zeros counts every zero as significant.
                        significantLength = fractionalPart.Length;
                    }

                    // Both limits apply: significant digits, and total decimal places.
                    return significantLength <= maxSignificantDigits &&
                           fractionalPart.Length <= maxPrecision;
                }
                else
                {
                    // With integer part case, deal with, for example: "000123456789012.0012345678901234567890".
                    // Since 0.00000000000000059 can't be represent as "0.00000000000000059", in such case,
                    // rounding is needed.
                    if (!string.IsNullOrEmpty(fractionalPart) && fractionalPart.Length > maxPrecision)
                    {
                        return false;
                    }

                    // Constrain the whole digits to be equal or less than maxSignificantDigits.
                    return value.Length - 1 <= maxSignificantDigits;
                }
            }

            // With integer value case.
            if (!value.Equals("0") && value.StartsWith("0", System.StringComparison.Ordinal))
            {
                // Whole numbers with leading zeros such as "007" are rejected; "0" itself is
                // allowed.
                return false;
            }

            // With integer value case deal with, for example: "123456789012.
            // 0012345678901234567890".
            return value.Length <= maxSignificantDigits;
        }

        /// <summary>
        /// Truncate the value to make its significant count to be equal or
        /// less than specified maxSignificantDigits and precision to be
        /// equal or less than specified maxPrecision.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="culture">Input culture.</param>
        /// <param name="maxSignificantDigits">Input maxSignificantDigits.</param>
        /// <param name="maxPrecision">Input maxPrecision.</param>
        /// <returns>The truncated string.</returns>
        private static string Truncate(string value, CultureInfo culture, int maxSignificantDigits, int maxPrecision)
        {
            // result to be returned.
            string result = value;

            // Strip off the negative sign if found any.
            if (value.StartsWith(culture.NumberFormat.NegativeSign, StringComparison.Ordinal))
            {
                // `value` loses the sign but `result` keeps it. The index arithmetic below offsets
                // by their length difference.
                value = value.Substring(culture.NumberFormat.NegativeSign.Length);
            }

            int dotIndex = value.IndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);

            // with integer value case.
            if (dotIndex == -1 || dotIndex == value.Length - 1)
            {
                // Whole numbers, and numbers ending in the separator, are only shortened to
                // maxSignificantDigits characters here; no rounding is done.
                if (value.Length > maxSignificantDigits)
                {
                    result = result.Substring(0, result.Length - (value.Length - maxSignificantDigits));
                }
            }
            else if (value.StartsWith("0", StringComparison.Ordinal) || dotIndex == 0)
            {
                // "0" normal case: 0.00123456789012345E-2 => "0.0000000000000000123456789012345".
                // ".0" normal case: .00123456789012345E-2 => ".0000000000000000123456789012345".

                // The part after the comma, if the significant count in this part equals 
                // constraint.maxSignificantDigits, no more fractional part is needed.
                string fractionalPart = value.Substring(dotIndex + 1);
                // index is the position of the first non-zero fraction digit. A negative
                // fractionalLength is the number of digits to drop. For "0.00123456789012345678"
                // with limits 15 and 25: min(2+15, 25) - 20 = -3.
                int index = fractionalPart.ToCharArray().ToList().FindIndex(c => c != '0');

                // fractionLengh == 0, simply pass; otherwise, do round up.
                int fractionalLength = Math.Min(index + maxSignificantDigits, maxPrecision) - fractionalPart.Length;

                // roundup.
                if (fractionalLength < 0)
                {
                    // This is the position of the first digit that gets dropped. In the example
                    // above it is 22-3=19, which holds '6', so the result rounds up to
                    // "0.00123456789012346".
                    int resultLengh = result.Length + fractionalLength;
                    int decimalSeparatorIndex = result.IndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);

                    result = Round(result, culture, decimalSeparatorIndex, resultLengh);
                }
            }
            else
            {
                // normal case: 123456.0012345678901234567890 => "123456.00123456789012345".
                int fractionalLength = Math.Min(maxSignificantDigits, maxPrecision + dotIndex) +
                    culture.NumberFormat.NumberDecimalSeparator.Length - value.Length;

                // roundup.
                if (fractionalLength < 0)
                {
                    // The round position is placed just after the 15th digit. In the example above
                    // it is 16 ('8'), so the result becomes "123456.001234568".
                    int index = result.Length - value.Length + maxSignificantDigits + culture.NumberFormat.NumberDecimalSeparator.Length;
                    int decimalIndex = result.IndexOf(culture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);

                    result = Round(result, culture, decimalIndex, index);
                }
            }

            // Handle redundant '0'. For example, 123456.0012345600000000000.
            if (dotIndex != -1)
            {
                // Trailing zeros are stripped only when a separator exists. "12.500" becomes
                // "12.5", and "12.000" becomes "12." because the scan stops at the separator.
                int resultIndex = result.Length - 1;
                for (int i = result.Length - 1; i >= 0; i--)
                {
                    if (result[i] != '0')
                    {
                        resultIndex = i;
                        break;
                    }
                }

                result = result.Substring(0, resultIndex + 1);
            }

            return result;
        }

        /// <summary>
        /// Round up.
        /// </summary>
        /// <param name="result"> String to round.</param>
        /// <param name="culture">The culture by which to obtain the NumberDecimalSeparator.</param>
        /// <param name="decimalIndex"> The index of decimal point in the string.</param>
        /// <param name="roundIndex"> The index to start the round up.</param>
        /// <returns>The rounded string.</returns>
        private static string Round(string result, CultureInfo culture, int decimalIndex, int roundIndex)
        {
            // The digit at roundIndex decides whether to round up; it and everything after it are
            // dropped.
            bool needRoundUp = result[roundIndex] >= '5' ? true : false;
            roundIndex--;

            System.Collections.Generic.List<char> charList = new System.Collections.Generic.List<char>();

            // The carry moves left and skips over the separator characters. A '9' becomes '0' and
            // passes the carry on; the first other digit absorbs it.
            while (roundIndex >= 0 & needRoundUp)
            {
                if (roundIndex >= decimalIndex && roundIndex <= decimalIndex + culture.NumberFormat.NumberDecimalSeparator.Length - 1)
                {
                    charList.Insert(0, result[roundIndex]);
                    roundIndex--;
                }
                else
                {
                    char c = result[roundIndex];
                    if (char.IsDigit(c))
                    {
                        c = c == '9' ? '0' : (char)(result[roundIndex] + 1);
                    }

                    charList.Insert(0, c);

                    if (char.IsDigit(c) && (c != '0'))
                    {
                        needRoundUp = false;
                    }

                    roundIndex--;
                }
            }

            // roundup.
            if (needRoundUp)
            {
                // If the carry runs past the leftmost digit, a '1' is inserted after any leading
                // sign. "9.96" rounded at the '6' gives "10.0", and Truncate then trims it to "10.".
                charList.Insert(result.StartsWith(culture.NumberFormat.NegativeSign, StringComparison.Ordinal) ? culture.NumberFormat.NegativeSign.Length : 0, '1');
                return new string(charList.ToArray());
            }

            // Simply insert the char to string.
            result = result.Substring(0, roundIndex + 1);
            // The unchanged prefix is kept and the rewritten tail is appended after it.
            result += new string(charList.ToArray());
            return result;
        }        
    }
}
