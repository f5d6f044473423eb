/*
 * Serves the provider's text by key from the embedded resource set. The resource manager is
 * created on first use, and each lookup uses the Culture override.
 */
namespace Autodesk.Map.IM.Data.Provider.FDO.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The assembly's string resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Set by the first read of ResourceManager; that assignment is not locked.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("Autodesk.Map.IM.Data.Provider.FDO.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// While null, lookups use the current UI culture; setting it changes every later lookup.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each of these returns null when the key is missing from the resources.
        /// </summary>
        internal static string ConnectionTypeFdoSqlServer => ResourceManager.GetString("ConnectionTypeFdoSqlServer", Culture);

        internal static string ConnectionTypeFdoSqlite => ResourceManager.GetString("ConnectionTypeFdoSqlite", Culture);

        internal static string ConnectionTypeFdoTopobase => ResourceManager.GetString("ConnectionTypeFdoTopobase", Culture);

        internal static string ExceptionTextInvalidCommandType => ResourceManager.GetString("ExceptionTextInvalidCommandType", Culture);

        internal static string ExceptionTextInvalidConnectionType => ResourceManager.GetString("ExceptionTextInvalidConnectionType", Culture);

        internal static string ExceptionTextInvalidDataAdapterType => ResourceManager.GetString("ExceptionTextInvalidDataAdapterType", Culture);

        internal static string ExceptionTextNoDatabaseSpecified => ResourceManager.GetString("ExceptionTextNoDatabaseSpecified", Culture);
    }
}
