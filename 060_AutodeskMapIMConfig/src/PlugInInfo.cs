using Autodesk.Map.IM.Config.Properties;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Provides access to the plugin information.
    /// </summary>
    public class PlugInInfo
    {
        /// <summary>
        /// Gets the name of the DB maintenance plug-in.
        /// </summary>
        /// <value>The name.</value>
        public static string DBMaintenanceName { get { return Resources.DBMaintenanceName; } }
    }
}
