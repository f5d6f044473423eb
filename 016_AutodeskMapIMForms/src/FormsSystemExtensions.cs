using System;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Provides various helpers for the <see cref="DefaultValueAdornerAttribute"/> class.
    /// </summary>
    public static class FormsSystemExtensions
    {
        /// <summary>
        /// Extracts values from complete strings using the <see cref="DefaultValueAdornerAttribute"/>'s
        /// key value.
        /// </summary>
        /// <param name="adornerAttribute">
        /// A valid instance of a <see cref="DefaultValueAdornerAttribute"/>
        /// </param>
        /// <param name="completeValueString">
        /// A valid, non empty string which contains a user specified default value
        /// for the <see cref="DefaultValueAdornerAttribute"/>'s key
        /// </param>
        /// <param name="userValueString">
        /// If this method returns <CODE>True</CODE> this will be a valid non empty string.
        /// If this method returns <CODE>False</CODE> this will be null.
        /// </param>
        /// <returns>
        /// <list type="bullet">
        /// <item>
        /// <description><code>True</code> if the string can be split successfully</description></item>
        /// <item>
        /// <description><code>False</code> if the user value pattern couldn't be found or is empty
        /// or if the user value pattern appears multiple times
        /// or if the complete string
        /// does not match the key before and after the value pattern</description>
        /// </item></list>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when either no valid attribute was passed or the string to extract
        /// was null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when the string to extract was empty.
        /// </exception>
        public static bool TryExtractUserValue([NotNull] DefaultValueAdornerAttribute adornerAttribute, [NotNull] string completeValueString, [CanBeNull] ref string userValueString)
        {
            if (adornerAttribute == null)
            {
                throw new ArgumentNullException("adornerAttribute");
            }
            if (completeValueString == null)
            {
                throw new ArgumentNullException("completeValueString");
            }
            // Only the empty case reaches here, because null was rejected above.
            if (string.IsNullOrEmpty(completeValueString))
            {
                throw new ArgumentException("Parameter must not be an empty string", "completeValueString");
            }
            // The output is reset first so that every false return leaves it null.
            userValueString = null;

            string startString = null;
            string endString = null;
            string userValuePattern = null;

            // For example, key "Prefix{V}Suffix" with pattern "{V}" gives start "Prefix" and end
            // "Suffix".
            if (!TrySplitKey(adornerAttribute, ref startString, ref endString, ref userValuePattern))
            {
                return false;
            }

            // Ordinal matching is case-sensitive and independent of culture.
            if (!completeValueString.StartsWith(startString, StringComparison.Ordinal) || !completeValueString.EndsWith(endString, StringComparison.Ordinal))
            {
                return false;
            }

            // For example, "Prefix42Suffix" gives 14 - 6 - 6 = 2, so the value is "42"; zero or
            // less means nothing lies between the start and end, or they overlap.
            int valueLength = completeValueString.Length - startString.Length - endString.Length;

            if (valueLength <= 0)
            {
                return false;
            }

            userValueString = completeValueString.Substring(startString.Length, valueLength);
            return true;
        }

        /// <summary>
        /// Splits the <see cref="DefaultValueAdornerAttribute.Key"/> of the instance into its prefix, suffix and the user value pattern.
        /// </summary>
        /// <param name="adornerAttribute">
        /// A valid instance of a <see cref="DefaultValueAdornerAttribute"/>
        /// </param>
        /// <param name="startString">
        /// The part of the key before the user value pattern, or null if this method returns <CODE>False</CODE>.
        /// </param>
        /// <param name="endString">
        /// The part of the key after the user value pattern, or null if this method returns <CODE>False</CODE>.
        /// </param>
        /// <param name="userValuePattern">
        /// The user value pattern of the attribute.
        /// </param>
        /// <returns>
        /// <list type="bullet">
        /// <item>
        /// <description><code>True</code> if the string can be split successfully</description></item>
        /// <item>
        /// <description><code>False</code> if the user value pattern couldn't be found or is empty
        /// or if the user value pattern appears multiple times or is followed by
        /// only the last character of the key</description>
        /// </item></list>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when no valid attribute was passed.
        /// </exception>
        public static bool TrySplitKey([NotNull] DefaultValueAdornerAttribute adornerAttribute, ref string startString, ref string endString, ref string userValuePattern)
        {
            if (adornerAttribute == null)
            {
                throw new ArgumentNullException("adornerAttribute");
            }
            startString = null;
            endString = null;
            // The pattern is returned even when the split fails.
            userValuePattern = adornerAttribute.UserDefinedValuePattern;

            if (string.IsNullOrEmpty(userValuePattern))
            {
                return false;
            }

            string key = adornerAttribute.Key;

            // Only the first occurrence is used; a further occurrence is caught in endString
            // below.
            int patternIndex = key.IndexOf(userValuePattern, StringComparison.Ordinal);

            if (patternIndex < 0)
            {
                return false;
            }
            // For example, key "Prefix{V}Suffix" gives patternIndex 6 and secondPartIndex 9.
            int secondPartIndex = patternIndex + userValuePattern.Length;

            // This rejects a key in which exactly one character follows the pattern, as "A{V}B"
            // with secondPartIndex 4 and length 5; a pattern at the very end is accepted with an
            // empty endString.
            if (secondPartIndex == key.Length - 1)
            {
                return false;
            }

            startString = key.Substring(0, patternIndex);
            endString = key.Substring(secondPartIndex, key.Length - secondPartIndex);

            // A second occurrence of the pattern would make the split ambiguous.
            if (endString.IndexOf(userValuePattern, StringComparison.Ordinal) >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts a user value into a full value string based on the <see cref="DefaultValueAdornerAttribute"/>'s specification.
        /// </summary>
        /// <param name="adornerAttribute">
        /// A valid instance of a <see cref="DefaultValueAdornerAttribute"/>
        /// </param>
        /// <param name="userValueString">
        /// A valid, non empty string which contains a user specified default value
        /// for the <see cref="DefaultValueAdornerAttribute"/>'s key
        /// </param>
        /// <param name="finalString">
        /// If this method returns <CODE>True</CODE> this will be the combined string.
        /// If this method returns <CODE>False</CODE> this will be null.
        /// </param>
        /// <returns>
        /// <list type="bullet">
        /// <item>
        /// <description><code>True</code> if the string can be overlaid successfully</description></item>
        /// <item>
        /// <description><code>False</code> if the key cannot be split</description>
        /// </item></list>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when either no valid attribute was passed or the string to overlay was null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when the string to overlay was empty.
        /// </exception>
        public static bool TryOverlay([NotNull] DefaultValueAdornerAttribute adornerAttribute, [NotNull] string userValueString, ref string finalString)
        {
            if (adornerAttribute == null)
            {
                throw new ArgumentNullException("adornerAttribute");
            }
            if (userValueString == null)
            {
                throw new ArgumentNullException("userValueString");
            }
            if (string.IsNullOrEmpty(userValueString))
            {
                throw new ArgumentException("Parameter must not be an empty string", "userValueString");
            }
            // The output is reset first so that a failed split leaves it null.
            finalString = null;

            string startString = null;
            string endString = null;
            string userValuePattern = null;

            if (!TrySplitKey(adornerAttribute, ref startString, ref endString, ref userValuePattern))
            {
                return false;
            }

            // This is the reverse of TryExtractUserValue: "Prefix" + "42" + "Suffix" gives
            // "Prefix42Suffix"; the user value is not checked for the pattern.
            finalString = startString + userValueString + endString;
            return true;
        }
    }
}
