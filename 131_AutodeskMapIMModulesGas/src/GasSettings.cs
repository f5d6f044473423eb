namespace Autodesk.Map.IM.Modules.Gas
{
    /// <summary>
    /// GasSettings defines the setting names. 
    /// </summary>
    internal static class GasSettings
    {
        /// <summary>
        /// CreateNetworkPoint settings.
        /// </summary>
        internal const string cLastFClassCreateNetPoint = "LastFClassCreateNetPoint";
        /// <summary>
        /// The stored string is the lookup key for this setting, so renaming it drops any value
        /// saved under the old name.
        /// </summary>
        internal const string clSiteCreateNetworkPoint = "LastSiteCreateNetworkPoint";
        internal const string clSiteTypeCreateNetworkPoint = "LastSiteTypeCreateNetworkPoint";
    }
}
