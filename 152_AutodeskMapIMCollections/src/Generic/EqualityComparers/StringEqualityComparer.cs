/*
 * Shares one lazily created comparer in which equality and hashing both follow ordinal rules, so
 * strings that differ only in case are unequal.
 */
namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Compares strings ordinally (case sensitive, culture independent).
    /// </summary>
    public sealed class StringEqualityComparer : IEqualityComparer<string>
    {
        private static StringEqualityComparer instance;

        public static StringEqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref instance, new StringEqualityComparer(), null);
                }
                return instance;
            }
        }

        private StringEqualityComparer()
        {
        }

        public bool Equals(string x, string y)
        {
            // The comparison goes char by char. Two nulls are equal, and null never equals a
            // non-null string.
            return string.Equals(x, y, StringComparison.Ordinal);
        }

        public int GetHashCode(string value)
        {
            // Null is checked first because StringComparer.Ordinal.GetHashCode throws on null;
            // returning 0 keeps null hashable and consistent with Equals.
            return value == null ? 0 : StringComparer.Ordinal.GetHashCode(value);
        }
    }
}
