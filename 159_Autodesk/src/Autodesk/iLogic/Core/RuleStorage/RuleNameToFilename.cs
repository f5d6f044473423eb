/*
 * Turns a rule name into a usable file name by replacing each character that is invalid in a file
 * name with an underscore. The compiler variant also replaces parentheses.
 */
using System;
using System.IO;
using System.Linq;

namespace Autodesk.iLogic.Core.RuleStorage
{
    internal class RuleNameToFilename
    {
        private static readonly char[] AdditionalInvalidCharsForVbCompiler = new char[] { '(', ')' };

        internal static string ReplaceInvalidCharsForCompiler(string ruleName)
        {
            return ReplaceInvalidChars(ruleName, Path.GetInvalidFileNameChars().Concat(AdditionalInvalidCharsForVbCompiler).ToArray());
        }

        internal static string ReplaceInvalidChars(string filename)
        {
            return ReplaceInvalidChars(filename, Path.GetInvalidFileNameChars());
        }

        internal static string ReplaceInvalidChars(string filename, char[] invalidChars)
        {
            // Splitting on the invalid characters and joining with "_" turns each one into a
            // single underscore. For example, "a(b)" with the compiler set splits into "a", "b"
            // and "", which gives "a_b_".
            return String.Join("_", filename.Split(invalidChars));
        }
    }

}
