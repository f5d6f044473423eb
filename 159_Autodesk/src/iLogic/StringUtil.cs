using System;
using System.Globalization;
using System.Text;

namespace iLogic
{
    public static class StringUtil
    {
        /// <summary>
        /// Counts the number of lines that are separated by the line feed character (\n).
        /// </summary>
        public static int CountLines(string str)
        {
            int count = 0;
            var enumerator = str.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current == '\n')
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts the number of lines that are separated by the line feed character (\n).
        /// </summary>
        public static int CountLines(StringBuilder str)
        {
            int count = 0;
            int len = str.Length;
            for (int index = 0; index < len; index++)
            {
                if (str[index] == '\n')
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Determines if a character that will appear in a name of a Cad parameter.
        /// A parameter name here must be a valid Visual Basic name. See
        /// http://msdn.microsoft.com/en-us/library/vstudio/aa311262(v=vs.71).aspx
        /// An identifier can be up to 128K Unicode characters in length. It must begin
        /// with a letter (A to Z) or an underscore (_), and can contain only letters,
        /// digits, underscore characters, and certain Unicode character classes.
        /// Here we also allow letters with a code greater than 190, whether they be Asian or not.
        /// </summary>
        public static bool IsCharOfCadParam(char ch, bool allowDot)
        {
            if (char.IsLetterOrDigit(ch))
            {
                return true;
            }
            if ((ch == '_') || (ch == ':'))
            {
                return true;
            }
            if (allowDot && (ch == '.'))
            {
                return true;
            }
            // Codes above 190 pass even if they are symbols rather than letters.
            int val = Convert.ToInt32(ch);
            if (val > 190)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Quotes a string to be dumped to the text file.
        /// </summary>
        public static string QuotedString(string strV)
        {
            // Two quote marks are added around the escaped text, so "a"b" becomes "a""b" inside
            // quotes.
            StringBuilder sb = new StringBuilder(strV.Length + 3);
            sb.Append('"');
            sb.Append(EscapeQuotes(strV));
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Quotes any quotes in the string by doubling them.
        /// </summary>
        public static string EscapeQuotes(string strV)
        {
            // Returns the same instance when there is nothing to escape.
            if (strV.IndexOf('"') < 0)
            {
                return strV;
            }
            StringBuilder sb = new StringBuilder(strV.Length + 2);
            CharEnumerator enumerator = strV.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current == '"')
                {
                    sb.Append('"');
                }
                sb.Append(enumerator.Current);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Quotes any quotes in the string by doubling them.
        /// </summary>
        public static void EscapeQuotesInString(ref string strV)
        {
            if (strV.IndexOf('"') < 0)
            {
                return;
            }
            strV = EscapeQuotes(strV);
        }

        /// <summary>
        /// Strip off the quotes that may surround this string.
        /// </summary>
        public static string StripQuotes(string str)
        {
            int strLength = str.Length;
            if (strLength < 2)
            {
                return str;
            }
            // Strips only when both ends are quotes; a lone quote of length 1 is returned as is.
            if ((str[0] == '"') && (str[strLength - 1] == '"'))
            {
                return str.Substring(1, strLength - 2);
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Get the double value of this object. An attempt is
        /// made to strip off the measurement units which are a
        /// string process at the end of the string.
        /// </summary>
        /// <param name="obj">Number with or without units of measurement.</param>
        /// <returns>The double value of the number.</returns>
        public static double DoubleValOfObject(object obj)
        {
            //--------------------------
            // If it is already a double, return now.
            if (obj is double)
            {
                return (double)obj;
            }
            var strObj = obj as string;
            if (strObj != null)
            {
                if (string.IsNullOrEmpty(strObj))
                {
                    return 0.0d;
                }
                //-----------------
                // Strip away the units of measurement.
                string strObjNumber = string.Empty;
                var enumerator = strObj.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Scanning stops at the first letter, so "12.5 mm" reads "12.5 " and "1e3"
                    // reads "1".
                    if (char.IsLetter(enumerator.Current))
                    {
                        break;
                    }
                    strObjNumber += Convert.ToString(enumerator.Current, CultureInfo.CurrentCulture);
                }
                // A dot in a comma locale or a comma in a dot locale is parsed with the other
                // separator, so "2.5" parses as 2.5 in both.
                bool comma = ConvInvariant.InCommaLocale();
                if (comma && strObjNumber.Contains(Convert.ToString('.', CultureInfo.InvariantCulture)))
                {
                    return ConvInvariant.CDblDot(strObjNumber);
                }
                if (!comma && strObjNumber.Contains(Convert.ToString(',', CultureInfo.InvariantCulture)))
                {
                    return ConvInvariant.CDblComma(strObjNumber);
                }
                // Otherwise parses with the current culture and throws on text such as "" left
                // after the scan.
                return double.Parse(strObjNumber);
            }
            return Convert.ToDouble(obj, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Test for a match with the substring at the given index position and advance to 
        /// the next non-identifier char on successful test. The test cannot have a qualifying dot 
        /// nor continue with more alphanumeric chars.
        /// This version ignores character case if the input boolean so specifies.
        /// </summary>
        /// <param name="strA">The string being tested.</param>
        /// <param name="kc">The index to where this test begins and is changed to the next index for a passing test.</param>
        /// <param name="testString">The given substring to be tested for.</param>
        /// <param name="ignoreCase">Indicates whether we ignore case differences in the tests.</param>
        /// <returns>True if the test passes.</returns>
        public static bool SubStringIsEqual(string strA, ref int kc, string testString, bool ignoreCase)
        {
            int testLength = testString.Length;
            // A match that would run past the end fails without throwing.
            if (kc > strA.Length - testLength)
            {
                return false;
            }
            // For tests longer than two characters, the first character is checked before building
            // a substring.
            if (testLength > 2)
            {
                if (ignoreCase)
                {
                    if (char.ToLowerInvariant(strA[kc]) != char.ToLowerInvariant(testString[0]))
                    {
                        return false;
                    }
                }
                else
                {
                    if (strA[kc] != testString[0])
                    {
                        return false;
                    }
                }
            }
            if (!string.Equals(strA.Substring(kc, testLength), testString,
                               ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
            {
                return false;
            }
            else
            {
                // The index moves only on success.
                kc += testLength;
                return true;
            }
        }

        /// <summary>
        /// This test is like the one above, but it also continues to pass
        /// if the next character is a space.
        /// </summary>
        /// <param name="strA">The string being tested.</param>
        /// <param name="kc">The index to where this test begins and is changed to the next index for a passing test.</param>
        /// <param name="testString">The given substring to be tested for.</param>
        /// <param name="ignoreCase">Indicates whether we ignore case differences in the tests.</param>
        /// <returns>True if the test passes.</returns>
        public static bool SubStringIsEqualPlusSpace(string strA, ref int kc, string testString,
                                                     bool ignoreCase)
        {
            if (!SubStringIsEqual(strA, ref kc, testString, ignoreCase))
            {
                return false;
            }
            {
                //--------------------------------
                // We can allow a following space on the end, but we do not advance past that space.
                if (kc >= strA.Length)
                {
                    return true;
                }
                if (char.IsWhiteSpace(strA[kc]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same as the previous tests, but also allow a period after the match. We do not advance past that dot.
        /// </summary>
        /// <param name="strA">The string being tested.</param>
        /// <param name="kc">The index to where this test begins and is changed to the next index for a passing test.</param>
        /// <param name="testString">The given substring to be tested for.</param>
        /// <param name="ignoreCase">Indicates whether we ignore case differences in the tests.</param>
        /// <returns>True if the test passes.</returns>
        public static bool SubStringIsEqualPlusOptionalDot(string strA, ref int kc, string testString, 
                                                           bool ignoreCase)
        {
            if (!SubStringIsEqual(strA, ref kc, testString, ignoreCase))
            {
                return false;
            }
            //------------------------------------------
            // We can also allow a dot on the end.
            {
                // End of text, white space or a dot all end the word.
                if (kc >= strA.Length)
                {
                    return true;
                }
                char chN1 = strA[kc];
                if (char.IsWhiteSpace(chN1) || chN1 == '.')
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Scan to find the identifier from here until the first non-identifier character.
        /// This allows a dot in the name of the parameter.
        /// </summary>
        /// <param name="strA">The original string.</param>
        /// <param name="kc">Where to start. Is advanced to the first non-identifier character.</param>
        internal static string ParseIdentifier(string strA, ref int kc)
        {
            var sb = new StringBuilder();
            while (kc < strA.Length)
            {
                char ch = strA[kc];
                // Dots are kept, so "a.b" is read as one identifier.
                if (!char.IsLetterOrDigit(ch) && (ch != '_') && (ch != '.'))
                {
                    break;
                }
                sb.Append(ch);
                kc++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Skip the spaces and tabs, but not the end of line.
        /// </summary>
        public static void SkipWhiteSpaceOnLine(string strA, ref int kc)
        {
            string chSkip = " \t";
            // Stops at the last character, so kc never passes Length - 1 even if that character is
            // a space.
            while ((kc < (strA.Length - 1)) && (chSkip.IndexOf(strA[kc]) >= 0))
            {
                kc++;
            }
        }

        /// <summary>
        /// Skip any white space.
        /// </summary>
        public static void SkipWhiteSpaces(string strA, ref int kc)
        {
            while ((kc < (strA.Length - 1)) && char.IsWhiteSpace(strA[kc]))
            {
                kc++;
            }
        }

        /// <summary>
        /// Remove the double quotes that surround this string.
        /// This method assure a valid return value from a valid
        /// input. Note that the incoming string may not start
        /// with a double quote and may not start with one.
        /// </summary>
        public static string RemoveEndQuotes(string strA)
        {
            if (string.IsNullOrEmpty(strA))
            {
                return string.Empty;
            }
            int strLength = strA.Length;
            int trimStart = 0;
            // A single quote character on its own gives an empty string.
            if (strA[trimStart] == '"')
            {
                trimStart++;
            }
            // trimZ counts from trimStart to the end, so the last-index test below stays in range.
            int trimZ = strLength - trimStart;
            if (strA[trimStart + trimZ - 1] == '"')
            {
                trimZ--;
            }
            if (trimZ <= 0)
            {
                return string.Empty;
            }
            return strA.Substring(trimStart, trimZ);
        }
        public static string CStr6Digits(double rVal)
        {
            // Uses the current culture, so the decimal separator may be a comma.
            return string.Format("{0:F6}", rVal);
        }

        /// <summary>
        /// Get the length of the incoming string without the
        /// trailing spaces. Spaces at other points are not
        /// affected.
        /// </summary>
        public static int LengthWithoutEndSpaces(string strA)
        {
            int alterLength = strA.Length;
            for (; alterLength > 0; alterLength--)
            {
                if (strA[alterLength - 1] != ' ')
                {
                    break;
                }
            }
            return alterLength;
        }
        /// <summary>
        /// Positions past the end are reported as line feeds so callers can treat them as line
        /// ends.
        /// </summary>
        public static void StringGetNextTwo(string strA, int strALength, int kc, ref char ch1, ref char ch2)
        {
            if (kc < (strALength - 1))
            {
                ch1 = strA[kc + 1];
            }
            else
            {
                ch1 = '\n';
            }
            if (kc < (strALength - 2))
            {
                ch2 = strA[kc + 2];
            }
            else
            {
                ch2 = '\n';
            }
        }

        /// <summary>
        /// Compares the specified System.String object to the current System.String
        /// object for equality, using the specified comparison rules. This same
        /// comparison is performed regardless of whether the lines end in the
        /// standard CR LF pair or just an LF.
        /// </summary>
        /// <param name="strA">The first string.</param>
        /// <param name="strB">The second string.</param>
        /// <param name="comparison">
        /// One of the enumeration values that specifies the rules for the search.
        /// </param>
        public static bool StringEqualsIgnoreLineEndings(
            string strA, string strB, StringComparison comparison)
        {
            // Fast path for identical text; the loop below handles strings that differ only in
            // carriage returns.
            if (string.Equals(strA, strB, comparison))
            {
                return true;
            }

            char charFromA;
            char charFromB;
            bool eq;
            
            using (var enumA = new CharEnumeratorIgnoreLineEndings(strA))
            using (var enumB = new CharEnumeratorIgnoreLineEndings(strB))
            {
                CultureInfo cultureInfo = CultureInfo.InvariantCulture;
                do
                {
                    bool hasNextA = enumA.MoveNext();
                    bool hasNextB = enumB.MoveNext();
                    if (hasNextA != hasNextB)
                    {
                        return false;
                    }
                    if (!hasNextA && !hasNextB)
                    {
                        return true;
                    }
                    charFromA = enumA.Current;
                    charFromB = enumB.Current;
                    // Only OrdinalIgnoreCase is folded here; other comparison modes fall back to
                    // exact character equality.
                    if (comparison == StringComparison.OrdinalIgnoreCase)
                    {
                        eq = 
                            (char.ToLower(charFromA, cultureInfo) == 
                             char.ToLower(charFromB, cultureInfo));
                    }
                    else
                    {
                        eq = charFromA == charFromB;
                    }
                } while (eq);
            }
            return false;
        }
    }

    class CharEnumeratorIgnoreLineEndings : IDisposable
    {
        private readonly CharEnumerator m_strEnum;

        public CharEnumeratorIgnoreLineEndings(string str)
        {
            m_strEnum = str.GetEnumerator();
        }

        public bool MoveNext()
        {
            do
            {
                if (!m_strEnum.MoveNext())
                {
                    return false;
                }
            } while (m_strEnum.Current == '\r');

            return true;
        }

        public char Current
        {
            get { return m_strEnum.Current; }
        }

        public void Dispose()
        {
            m_strEnum.Dispose();
        }
    }
}
