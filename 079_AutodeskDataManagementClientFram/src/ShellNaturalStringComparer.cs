using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework
{
    /// <summary>
    /// Provides access to Shell comparison functions
    /// </summary>
    public sealed class ShellNaturalStringComparer : IComparer<String>
    {
        /// <summary>
        /// Compare two strings using logical compare
        /// </summary>
        /// <param name="a">first string value</param>
        /// <param name="b">second string value</param>
        /// <returns>positive integer if the first string is greater, negative if less, and 0 if equal</returns>
        public Int32 Compare(String a, String b)
        {
        	// Natural ordering: runs of digits compare by numeric value, so "file2" sorts before
        	// "file10".
        	return SafeNativeMethods.StrCmpLogicalW(a,b);
        }

        /// <summary>
        /// Compare two strings containing dates
        /// </summary>
        /// <param name="a">first string value</param>
        /// <param name="b">second string value</param>
        /// <returns>positive integer if the first string is greater, negative if less, and 0 if equal</returns>
        public Int32 DateCompare(String a, String b)
        {
            DateTime d_a;
            DateTime d_b;

            // Both strings must parse as dates, using the current culture. If either fails, the
            // pair is compared as text, so a mix of dates and plain text is ordered by the logical
            // string compare.
            if((DateTime.TryParse(a, out d_a)) && (DateTime.TryParse(b, out d_b)))
            {
                // Compares the parsed points in time, not the text, so two spellings of the same
                // moment compare equal.
                return(DateTime.Compare(d_a, d_b));
            }

            return (SafeNativeMethods.StrCmpLogicalW(a, b));
        }

        /// <summary>
        /// Same as StaticDateCompare(DateTime, DateTime), for callers that hold a comparer
        /// instance.
        /// </summary>
        public Int32 DateCompare(DateTime a, DateTime b)
        {
            return(DateTime.Compare(a, b));
        }

        /// <summary>
        /// Static comparison of two strings using logical compare
        /// </summary>
        /// <param name="a">first string value</param>
        /// <param name="b">second string value</param>
        /// <returns>positive integer if the first string is greater, negative if less, and 0 if equal</returns>
        public static Int32 StaticCompare(String a, String b)
        {
            return SafeNativeMethods.StrCmpLogicalW(a, b);
        }

        /// <summary>
        /// Static comparison of two strings containing dates
        /// </summary>
        /// <param name="a">first string value</param>
        /// <param name="b">second string value</param>
        /// <returns>positive integer if the first string is greater, negative if less, and 0 if equal</returns>
        public static Int32 StaticDateCompare(String a, String b)
        {
            DateTime d_a;
            DateTime d_b;

            // Same rules as the instance DateCompare: dates only when both parse, otherwise a
            // natural string compare.
            if ((DateTime.TryParse(a, out d_a)) && (DateTime.TryParse(b, out d_b)))
            {
                return (DateTime.Compare(d_a, d_b));
            }

            return (SafeNativeMethods.StrCmpLogicalW(a, b));
        }

        /// <summary>
        /// Comparison of two DateTime items
        /// </summary>
        /// <param name="a">The first date</param>
        /// <param name="b">The second date</param>
        /// <returns>Returns a signed number indicating the relative values of a and b</returns>
        /// <remarks>This method simply wraps the built-in DateTime compare function</remarks>
        public static Int32 StaticDateCompare(DateTime a, DateTime b)
        {
            return (DateTime.Compare(a, b));
        }
    }
}
