using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// Describes an instance of Pelvotor API plugin definition
    /// </summary>
    public sealed class CustomPluginRecord : PluginRecord
    {
        /// <summary>
        /// Retrieves an instance of the plugin definition for each usage within Autodesk Pelvotor
        /// </summary>
        /// <returns>Instance of custom plugin</returns>
        public CustomPlugin LoadPlugin()
        {
            // The as-cast yields null rather than throwing when the loaded plugin is not a
            // CustomPlugin.
            return base.LoadPlugin() as CustomPlugin;
        }

        /// <summary>
        /// Attempts to retrieve an instance of the plugin definition for each usage within Autodesk Pelvotor
        /// </summary>
        /// <returns>Instace of custom plugin or null when load failed</returns>
        public CustomPlugin TryLoadPlugin()
        {
            // Null comes back both when loading fails and when the loaded object is not a
            // CustomPlugin.
            return base.TryLoadPlugin() as CustomPlugin;
        }

        /// <summary>
        /// Gets loaded plugin description or null if the custom plugin has not been successfully loaded.
        /// </summary>
        public CustomPlugin LoadedPlugin
        { 
            get
            {
                return base.LoadedPlugin as CustomPlugin;
            }
        }

        /// <summary>
        /// The override only forwards to the base, but sealing it stops any further override, so
        /// AddCustomPlugin always gets the base handling.
        /// </summary>
        internal override  sealed void ProcessCustomAttribute(object attribute)
        {
            base.ProcessCustomAttribute(attribute);
        }

        internal CustomPluginRecord(string name, string developerId, string displayName, string toolTip, PluginOptions options, CustomPlugin plugin)
            : base(name, developerId, displayName, toolTip, options, plugin)
        {
        }

        internal CustomPluginRecord(PluginAttribute att, string dir, Type type) 
            : base(att, type, dir)
        {
        }
    }
}
