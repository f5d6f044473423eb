namespace Autodesk.Map.IM.Modules.Water
{
    /// <summary>
    /// Holds the keys of the module level settings of the Water Module.
    /// A setting contains a key value pair, where these constants are the keys.
    /// </summary>
    internal static class WaterSettings
    {
        /// <summary>
        /// Key of the site last used when creating a network point.
        /// </summary>
        internal const string clSiteCreateNetworkPoint = "LastSiteCreateNetworkPoint";

        /// <summary>
        /// Key of the feature class last used when creating a network point.
        /// </summary>
        internal const string cLastFClassCreateNetPoint = "LastFClassCreateNetPoint";

        /// <summary>
        /// Key of the site type last used when creating a network point.
        /// </summary>
        internal const string clSiteTypeCreateNetworkPoint = "LastSiteTypeCreateNetworkPoint";
    }
}
