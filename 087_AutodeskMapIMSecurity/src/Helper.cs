namespace Autodesk.Map.IM.Security
{
    /// <summary>
    /// Helper checks on the server version string.
    /// </summary>
    internal class Helper
    {
        /// <summary>Test if Oracle DB version is compatible with Oracle 10
        /// </summary>
        /// <param name="dbServerVersion"></param>
        /// <returns></returns>
        internal static bool IsOracle10(string dbServerVersion)
        {
            // This matches on the banner prefix, ignoring case, so any Oracle Database 10 release
            // counts.
            if (dbServerVersion.StartsWith("Oracle Database 10", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }
    }
}
