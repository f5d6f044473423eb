/*
 * Turns relation split and merge modes into one-character strings, or into null for None, which
 * matches how Relation stores None as a null field.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public static class RelationModeExtensions
    {

        public static string GetAsString(this RelationSplitMode splitMode)
        {
            if (splitMode == RelationSplitMode.None)
                return null;

            // Each mode's underlying value is its character code.
            return ((char)splitMode).ToString();
        }

        public static string GetAsString(this RelationMergeMode mergeMode)
        {
            if (mergeMode == RelationMergeMode.None)
                return null;

            return ((char)mergeMode).ToString();
        }
    }
}
