using iLogic;
using Autodesk.iLogic.Exec;
namespace Autodesk.iLogic.Core.VbParse
{
    /// <summary>
    /// Detects a load statement for the Quickstart library.
    /// </summary>
    internal class QuickstartiLogicLibraryDetector
    {
        /// <summary>
        /// Checks whether the load statement names the Quickstart library. The second flag is set
        /// when a "non-ADSK" comment follows on the same line.
        /// </summary>
        internal static (bool isiLogicVaultLibrary, bool XcomplilationFlagsIsSet) IsiLogicVaultLibrary(string dllLoadString, string execRule, int kc)
        {
            // The name comparison ignores case, so any casing of the library name matches.
            var isLib = string.Equals(dllLoadString, iLogicVaultNames.QuickstartiLogicLibrary, System.StringComparison.OrdinalIgnoreCase);
            if (isLib)
            {
                // The comment is looked up on the line at position kc, so kc must still lie on the
                // load statement's line.
                string comString = VbCommentState.GetCommentStringOnCurrentLine(execRule, kc);
                if (!string.IsNullOrEmpty(comString))
                {
                    if (comString.IndexOf("non-ADSK", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return (isLib, true);
                    }
                }
            }
            // The second flag is only ever true when the name matched and the comment holds
            // "non-ADSK" in any casing.
            return (isLib, false);
        }
    }
}
