using System;

namespace Autodesk.iLogic.Exec
{
    /// <summary>
    /// Entries of a rule's reference list that name code rather than an assembly:
    /// "sourceFile://path" for a code file, "rule://name" for another rule.
    /// </summary>
    internal static class ExternalSources
    {
        internal const string SourceFilePrefix = "sourceFile://";
        internal const string RulePrefix = "rule://";

        /// <summary>
        /// True when the entry starts with the prefix; name is then the rest of the entry.
        /// </summary>
        internal static bool ExtractName(string entry, string prefix, ref string name)
        {
            if (entry == null || !entry.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return false;
            name = entry.Substring(prefix.Length);
            return true;
        }
    }
}
