/*
 * Internal string helpers: a case-insensitive split at a marker, which ScriptCompiler uses to find
 * reference comments, an encoder to numeric HTML entities, and a lenient number parser.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    internal class ToolsEx
    {
        public ToolsEx()
        {
        }

        public static void StrSplit(ref string part1, ref string part2, string key)
        {
            // Zerlegt part1 an der Stelle von key
            // part2 ist der Rest von part1 ab key
            int iPos = Strings.InStr(part1.ToUpper(), key.ToUpper(), CompareMethod.Binary);
            // InStr is 1-based and returns 0 when the key is absent; then part1 stays as is and
            // part2 is empty. Only the search ignores case, and the parts keep their casing: part1
            // abKEYcd with key key gives iPos 3, part2 cd and part1 ab.
            if (iPos == 0)
            {
                part2 = "";
                return;
            }
            part2 = Strings.Mid(part1, checked(iPos + key.Length));
            part1 = Strings.Left(part1, checked(iPos - 1));
        }

        public static string ToHtml(string vlst_Value)
        {
            var ret = "";
            {
                var _vst_EntryList = vlst_Value;
                int i;
                int endIndex = Strings.Len(_vst_EntryList);
                // Every character other than an ASCII letter, digit or underscore becomes a
                // numeric entity. For example, a space becomes `&#32;`.
                for (i = 1; i <= endIndex; i = checked(i + 1))
                {
                    var character = Strings.Mid(_vst_EntryList, i, 1);
                    if (Strings.InStr("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_", character, CompareMethod.Binary) == 0)
                    {
                        character = "&#" + Conversions.ToString(Strings.AscW(character)) + ";";
                    }

                    ret += character;
                }
            }
            return ret;
        }

        public static double ToNumber(string value)
        {
            // Null or blank input gives 0. Commas become dots before Val, which reads the leading
            // number and stops at the first character it cannot use: "1,5" gives 1.5 and "12abc"
            // gives 12.
            value = (value ?? "");
            value = value.Trim();
            double ret;
            if (Operators.CompareString(value, "", false) == 0)
            {
                ret = 0;
            }
            else
            {
                value = value.Replace(",", ".");
                ret = Conversion.Val(value);
            }

            return ret;
        }
    }
}
