using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Equality comparer for string based CS codes.
    /// </summary>
    /// <seealso cref="ICoordinateSystems.CreateFromCode"/>
    public class CodeEqualityComparer : IEqualityComparer<string>
    {
        private static readonly CodeEqualityComparer singleton = new CodeEqualityComparer();

        private CodeEqualityComparer()
        {
        }

        /// <summary>
        /// Gets a singleton instance, so that the comparer object can be reused.
        /// </summary>
        public static CodeEqualityComparer Instance
        {
            get
            {
                return singleton;
            }
        }

        #region IEqualityComparer<string> members

        /// <summary>
        /// Determines whether the specified strings are equal.
        /// </summary>
        /// <param name="csCodeA">The first string to compare.</param>
        /// <param name="csCodeB">The second string to compare.</param>
        /// <returns><b>true</b> if the specified strings are equal; otherwise, <b>false</b>.</returns>
        public bool Equals(string csCodeA, string csCodeB)
        {
            // Null and empty codes count as the same "no code" value, so comparing null with an
            // empty string gives true.
            bool indicatorA = String.IsNullOrEmpty(csCodeA);
            bool indicatorB = String.IsNullOrEmpty(csCodeB);

            if (indicatorA && indicatorB)
            {
                return true;
            }

            // A non-empty code never equals a missing one; otherwise codes must match exactly,
            // case included.
            return !indicatorA && !indicatorB && String.Equals(csCodeA, csCodeB, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns a hash code for the specified string.
        /// </summary>
        /// <param name="csCode">The string for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified string.</returns>
        public int GetHashCode(string csCode)
        {
            // This is stricter than Equals, which accepts null, so a dictionary lookup with a null
            // key throws here.
            if (csCode == null)
            {
                throw new ArgumentNullException("csCode");
            }

            // Empty strings hash alike and null throws, so codes that Equals treats as equal never
            // reach different hashes.
            return csCode.GetHashCode();
        }

        #endregion
    }
}
