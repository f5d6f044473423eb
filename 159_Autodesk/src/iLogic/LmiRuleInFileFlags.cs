/*
 * Reads and writes rule option flags kept as VB comment lines of the form "' <Name>True</Name>".
 * CheckForFlags takes one line at a time, sets any of the three known options it finds on the
 * given RuleOptions, and reports whether the line carried a flag. EncodeFlags writes IsStraightVb
 * only when set, FireOthersImmediately only when cleared, and SilentOperation only when
 * NoisyOperation is set.
 */
using System;
using System.IO;

namespace iLogic
{
    public static class LmiRuleInFileFlags
    {
        private const string IsStraightVb = "IsStraightVb";
        private const string FireOthersImmediately = "FireOthersImmediately";
        private const string SilentOperation = "SilentOperation";

        public static bool CheckForFlags(string line, RuleOptions ruleFlags)
        {
            string trimmed = line.Trim();
            // Empty or whitespace-only lines return false; only lines whose first non-blank
            // character is an apostrophe are examined further.
            if (trimmed.Length < 1)
                return false;
            if (trimmed[0] != '\'')
                return false;
            int flagCount = 0;
            // All three names are searched on the same line, so one line can set several options
            // and counts each one found.
            bool? flagValue = LmiRuleInFileFlags.CheckForFlag(line, IsStraightVb);
            if (flagValue.HasValue)
            {
                ruleFlags.IsStraightVb = flagValue.Value;
                ++flagCount;
            }
            flagValue = LmiRuleInFileFlags.CheckForFlag(line, FireOthersImmediately);
            if (flagValue.HasValue)
            {
                ruleFlags.FireOthersImmediately = flagValue.Value;
                ++flagCount;
            }
            flagValue = LmiRuleInFileFlags.CheckForFlag(line, SilentOperation);
            if (flagValue.HasValue)
            {
                // SilentOperation is stored inverted: True in the file clears NoisyOperation,
                // False sets it.
                ruleFlags.NoisyOperation = flagValue.Value == false;
                ++flagCount;
            }
            return flagCount > 0;
        }

        private static bool? CheckForFlag(string line, string flagName)
        {
            string openTag = "<" + flagName + ">";
            int tagIndex = line.IndexOf(openTag, StringComparison.Ordinal);
            // Requires at least one character before the tag, which the leading apostrophe of a
            // flag line supplies.
            if (tagIndex > 0)
            {
                int valueIndex = tagIndex + openTag.Length;
                // Only the first character of the value is read, T or F in either case; a line too
                // short past the tag or any other letter yields null, leaving the option
                // untouched.
                if (valueIndex < line.Length - 4)
                {
                    char upperInvariant = char.ToUpperInvariant(line[valueIndex]);
                    if (upperInvariant == 'T')
                        return true;
                    if (upperInvariant == 'F')
                        return false;
                }
            }
            return null;
        }

        public static void EncodeFlags(RuleOptions ruleFlags, StreamWriter sw)
        {
            if (ruleFlags.IsStraightVb)
                LmiRuleInFileFlags.EncodeFlag(IsStraightVb, ruleFlags.IsStraightVb, sw);
            if (!ruleFlags.FireOthersImmediately)
                LmiRuleInFileFlags.EncodeFlag(FireOthersImmediately, ruleFlags.FireOthersImmediately, sw);
            if (ruleFlags.NoisyOperation)
                LmiRuleInFileFlags.EncodeFlag(SilentOperation, !ruleFlags.NoisyOperation, sw);
        }

        private static void EncodeFlag(string flagName, bool flagVal, StreamWriter sw)
        {
            // bool.ToString gives "True" or "False", whose first letter CheckForFlag reads back.
            string flagLine = "' <" + flagName + ">" + flagVal.ToString() + "</" + flagName + ">";
            sw.WriteLine(flagLine);
        }
    }
}
