using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Contains a method to determine if an assembly is backward compatible.
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// Determines whether a version is compatible with another version.
        /// </summary>
        /// <param name="expected">The version that is expected by the requesting party</param>
        /// <param name="actual">The version that is actually available</param>
        /// <returns>true if the versions are compatible, otherwise false</returns>
        public static bool IsCompatibleWith(this Version expected, Version actual)
        {
            // A null expectation accepts anything, even a null actual version.
            if (expected == null) return true;
            if (actual == null) return false;

            int[] versions = new int[] { expected.Major, expected.Minor, expected.Build, expected.Revision };
            int[] actuals = new int[] { actual.Major, actual.Minor, actual.Build, actual.Revision };
            // Components are compared from Major to Revision and the first difference decides.
            // Expected 2.1 accepts 2.1.5 and 3.0, but expected 2.1.3 rejects 2.1, whose Build is
            // undefined (-1).
            for (int i = 0; i < versions.Length; i++)
            {
                if (versions[i] < 0) return true;
                if (actuals[i] < 0) return false;
                if (versions[i] > actuals[i]) return false;
                if (versions[i] < actuals[i]) return true;
            }

            return true;
        }
    }
}
