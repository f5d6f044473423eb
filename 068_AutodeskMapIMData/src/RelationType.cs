/*
 * Holds the single-letter codes allowed as a relation type, which Relation stores in its
 * DELETE_CHILD field, and checks a string against them.
 */
using System;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// This class cannot be inherited.
    /// </summary>
    public sealed class RelationType
    {
        /// <summary>
        /// The private constructor blocks instances outside the class.
        /// </summary>
        private RelationType()
        {
        }

        public const string SetChildNull = "N";
        public const string DeleteChild = "D";
        public const string DontAlterChild = "L";
        public const string LeaveChildIfChildrenExists = "P";
        public const string DontDeleteChildIfParentExists = "C";


        public static bool IsValidRelationType(string value, bool ignoreCase)
        {
            // Null or empty input never matches any code.
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            // With ignoreCase false, as Relation passes after uppercasing, "n" fails but "N"
            // passes; with true, both pass.
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return value.Equals(SetChildNull, comparison) ||
                   value.Equals(DeleteChild, comparison) ||
                   value.Equals(DontAlterChild, comparison) ||
                   value.Equals(LeaveChildIfChildrenExists, comparison) ||
                   value.Equals(DontDeleteChildIfParentExists, comparison);
        }
    }
}
