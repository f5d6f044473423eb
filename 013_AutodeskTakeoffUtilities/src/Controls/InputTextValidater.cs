using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>   
    /// Check if text can be used in any Estimating tool.   
    /// </summary>   
    public sealed class InputTextValidater
    {
        /// <summary>
        /// This class has only static members, so no instance is ever created.
        /// </summary>
        private InputTextValidater()
        {
        }

        /// <summary>   
        /// Check if text can be used in any Estimating tool.   
        /// </summary>   
        /// <param name="text">text to be validated.</param>   
        /// <param name="otherNamesEnumerator">other existing names list to check for duplicates.</param>
        /// <param name="nameType">the input name type.</param>
        /// <returns>The InputValidateResult.</returns>   
        public static InputTextValidateResult ValidateInputName(string text, IEnumerable<string> otherNamesEnumerator, NameType nameType)
        {
            // nothing is input   
            if (string.IsNullOrEmpty(text))
            {
                return InputTextValidateResult.IsEmpty;
            }

            // check the trimmed string   
            string trimedName = text.Trim();
            // Text made only of white space counts as empty, not as needing a trim.
            if (string.IsNullOrEmpty(trimedName))
            {
                return InputTextValidateResult.IsEmpty;
            }

            // The limit is checked on the trimmed length, so surrounding spaces do not count
            // toward the 128 characters.
            if (trimedName.Length > 128)
            {
                return InputTextValidateResult.IsTooLong;
            }

            switch(nameType)
            {
                case NameType.IsGroupName:
                    if (trimedName.Contains(@"\"))
                    {
                        return InputTextValidateResult.IsContainsInvalidChar;
                    }
                    else if(trimedName == Resources.STR_SUMMARY)
                    {
                        return InputTextValidateResult.IsTheSameWithSummary;
                    }

                    break;
                case NameType.IsObjectName:
                case NameType.IsInstanceName:
                    if (trimedName.Contains(@"\"))
                    {
                        return InputTextValidateResult.IsContainsInvalidChar;
                    }
                    break;
                case NameType.IsNone:
                default:
                    break;
            }
           
            // check if there's other names conflict with it   
            if (otherNamesEnumerator != null)
            {
                foreach (string name in otherNamesEnumerator)
                {
                    // The comparison is ordinal and case-sensitive, so "Wall" and "wall" do not
                    // conflict. A null entry in the list never matches.
                    if (trimedName == name)
                    {
                        return InputTextValidateResult.IsNameConflict;
                    }
                }
            }
 
            // check if this string is just need to format   
            if (trimedName != text)
            {
                return InputTextValidateResult.IsJustNeedTrimed;
            }

            return InputTextValidateResult.IsValid;
        }

        /// <summary>   
        /// Check if the char is neither a digit nor a control char.
        /// </summary>   
        public static bool IsInvalidCharForNumber(char charToTest)
        {
            // Control characters count as valid so that keys such as Backspace pass a key-press
            // filter.
            return (!char.IsDigit(charToTest) && !char.IsControl(charToTest));
        }

        /// <summary>   
        /// Check if the char is neither a digit nor a control char and not in an array of allowed chars to test.
        /// </summary>   
        /// <param name="ignoreChars">the array of allowed chars to test.</param>
        public static bool IsInvalidCharForNumber(char charToTest, char[] ignoreChars)
        {
            if (ignoreChars == null)
            {
                throw new System.ArgumentNullException("ignoreChars");
            }

            bool isInvalid = false;

            isInvalid = IsInvalidCharForNumber(charToTest);

            if (ignoreChars == null || ignoreChars.Length == 0)
            {
                return isInvalid;
            }

            for (int i = 0; i < ignoreChars.Length; i++)
            {
                // The result stays true only if the character matches none of the allowed
                // characters. One match makes it false.
                isInvalid &= (!(charToTest == ignoreChars[i]));
            }

            return isInvalid;
        }

        /// <summary>   
        /// Convert text to a decimal, e.g. remove the trailing decimal separator in "1."
        /// Suppose the min value is double.MinValue and the max value is double.MaxValue.
        /// </summary>   
        /// <param name="text">text to be converted.</param>   
        /// <param name="decimalFactionLength"> the length of the decimal faction part.</param>
        /// <param name="onlyPositive">Set true if only non-negative value is allowed, false otherwise.</param>
		/// <param name="handledText">the handled text.</param>
        /// <returns>The ParseStringResult.</returns>   
        public static ParseStringToDecimalResult TryParseStringToDecimal(string text, byte decimalFactionLength, bool onlyPositive, out string handledText)
        {
            return TryParseStringToDecimal(text, decimalFactionLength, onlyPositive, double.MinValue, double.MaxValue, out handledText);
        }


        /// <summary>   
        /// Convert text to a decimal, e.g. remove the trailing decimal separator in "1."
        /// </summary>   
        /// <param name="text">text to be converted.</param>   
        /// <param name="decimalFactionLength"> the length of the decimal faction part.</param>
        /// <param name="onlyPositive">Set true if only non-negative value is allowed, false otherwise.</param>
        /// <param name="min">the minimum value.</param>
        /// <param name="max">the maximum value.</param>
		/// <param name="handledText">the handled text.</param>
        /// <returns>The ParseStringResult.</returns>   
        public static ParseStringToDecimalResult TryParseStringToDecimal(string text, byte decimalFactionLength, bool onlyPositive, double min, double max, out string handledText)
        {            
            if (text == null)
            {
                handledText = null;
                return ParseStringToDecimalResult.IsNullOrEmpty;
            }

            // Leading and trailing white space is trimmed before any check. A text of only spaces
            // becomes empty and returns IsNullOrEmpty.
            text = text.Trim();
            handledText = text;

            char[] charArray = text.ToCharArray();
            int subCount = 0;
            for (int i = 0; i < charArray.Length; i++)
            {
                // Only the first character of the current culture's decimal separator is counted,
                // so a separator of several characters is treated by its first character alone.
                // More than one separator leaves the text unchanged here, and double.Parse then
                // decides.
                if (charArray[i] == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0])
                {
                    subCount++;
                }
            }

            if (subCount == 1)
            {
                // Everything after the single separator. An empty tail means the text ends with
                // the separator, e.g. "1.".
                string dotBackStr = text.Substring(text.LastIndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0]) + 1);

                if (dotBackStr.Length == 0)
                {
                    // Cuts the trailing separator, so "12." becomes "12" both in the parsed text
                    // and in handledText, which the caller gets back even if parsing later fails.
                    text = text.Substring(0, text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0]));
                    handledText = text;
                }
            }

            if (text.Length > 0)
            {
                double valueParsed = 0;
                try
                {
                    // Parsing uses the current culture, so both the group and decimal separators
                    // follow the user's regional settings.
                    valueParsed = double.Parse(text, CultureInfo.CurrentCulture);
                }
                catch (ArgumentException)
                {
                    return ParseStringToDecimalResult.IsArgumentError;
                }
                catch (FormatException)
                {
                    return ParseStringToDecimalResult.IsFormatError;
                }
                catch (OverflowException)
                {
                    return ParseStringToDecimalResult.IsOverflow;
                }

                // The sign check runs before the range check, so a negative value is reported as
                // IsNegative even when it also lies outside [min, max].
                if (valueParsed < 0 && onlyPositive == true)
                {
                    return ParseStringToDecimalResult.IsNegative;
                }

                // Both bounds are inclusive. The short overload passes double.MinValue and
                // double.MaxValue, so only the sign rule narrows it.
                if (valueParsed > max || valueParsed < min)
                {
                    return ParseStringToDecimalResult.IsNotInRange;
                }

                // Round to the decimal faction length   
                string formatDecimalValue = valueParsed.ToString("F" + decimalFactionLength.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
                valueParsed = double.Parse(formatDecimalValue, CultureInfo.CurrentCulture);

                // handledText is the general string form of the rounded value, so trailing zeros
                // are dropped: "3.10" comes back as "3.1".
                handledText = valueParsed.ToString(CultureInfo.CurrentCulture);

                return ParseStringToDecimalResult.IsOK;
            }

            if (text.Length == 0)
            {
                return ParseStringToDecimalResult.IsNullOrEmpty;
            }

            return ParseStringToDecimalResult.IsArgumentError;
        }

        /// <summary>   
        /// Convert text to a number.
        /// Suppose the min value is int.MinValue and the max value is int.MaxValue.
        /// </summary>   
        /// <param name="text">text to be converted.</param>   
        /// <param name="onlyPositive">Set true if only non-negative value is allowed, false otherwise.</param>
		/// <param name="handledText">the handled text.</param>
        /// <returns>The ParseStringResult.</returns>   
        public static ParseStringToIntResult TryParseStringToInt(string text, bool onlyPositive, out string handledText)
        {
            return TryParseStringToInt(text, onlyPositive, int.MinValue, int.MaxValue, out handledText);
        }

        /// <summary>   
        /// Convert text to a number.
        /// </summary>   
        /// <param name="text">text to be converted.</param>   
        /// <param name="onlyPositive">Set true if only non-negative value is allowed, false otherwise.</param>
        /// <param name="min">the minimum value.</param>
        /// <param name="max">the maximum value.</param>
		/// <param name="handledText">the handled text.</param>
        /// <returns>The ParseStringResult.</returns>   
        public static ParseStringToIntResult TryParseStringToInt(string text, bool onlyPositive, int min, int max, out string handledText)
        {
            if (text == null)
            {
                handledText = null;
                return ParseStringToIntResult.IsNullOrEmpty;
            }

            text = text.Trim();
            handledText = text;
            
            if (text.Length > 0)
            {
                int valueParsed = 0;
                try
                {
                    // Overflow outside the int range is reported as IsOverflow, not IsNotInRange.
                    valueParsed = int.Parse(text, CultureInfo.CurrentCulture);
                }
                catch (ArgumentException)
                {
                    return ParseStringToIntResult.IsArgumentError;
                }
                catch (FormatException)
                {
                    return ParseStringToIntResult.IsFormatError;
                }
                catch (OverflowException)
                {
                    return ParseStringToIntResult.IsOverflow;
                }

                // As in the decimal case, a negative value is reported as IsNegative before the
                // range is checked, and min and max are inclusive.
                if (valueParsed < 0 && onlyPositive == true)
                {
                    return ParseStringToIntResult.IsNegative;
                }

                if (valueParsed > max || valueParsed < min)
                {
                    return ParseStringToIntResult.IsNotInRange;
                }

                // Normalize the format   
                string formatDecimalValue = valueParsed.ToString("D", CultureInfo.CurrentCulture);
                valueParsed = int.Parse(formatDecimalValue, CultureInfo.CurrentCulture);

                handledText = valueParsed.ToString(CultureInfo.CurrentCulture);

                return ParseStringToIntResult.IsOK;
            }

            if (text.Length == 0)
            {
                return ParseStringToIntResult.IsNullOrEmpty;
            }

            return ParseStringToIntResult.IsArgumentError;
        }
    }
}
