using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// This class is used to control the loading and unloading of file system plugins.
    /// </summary>
    public sealed class FileProtocolPluginRecord : PluginRecord
    {
        
        /// <summary>
        /// Narrows the base result with "as", so a loaded plugin of any other type comes back as
        /// null rather than throwing.
        /// </summary>
        new public FileProtocolPlugin LoadPlugin()
        {
            FileProtocolPlugin plugin = base.LoadPlugin() as FileProtocolPlugin;
            return plugin;
        }
        
        /// <summary>
        /// Typed wrapper over the base try-load; null covers both a failed load and a type
        /// mismatch.
        /// </summary>
        new public FileProtocolPlugin TryLoadPlugin()
        {
            FileProtocolPlugin plugin = base.TryLoadPlugin() as FileProtocolPlugin;
            return plugin;
        }
        
        /// <summary>
        /// The currently loaded file system plugin instance, if any.
        /// </summary>
        public FileProtocolPlugin LoadedPlugin
        {
            get
            {
                FileProtocolPlugin result = base.LoadedPlugin as FileProtocolPlugin;
                return result;
            }
        }

        /// <summary>
        /// Sealed so no further type can change attribute handling; it only defers to the base.
        /// </summary>
        internal sealed override void ProcessCustomAttribute(Object attribute)
		{
			base.ProcessCustomAttribute(attribute);
		}

        internal FileProtocolPluginRecord(PluginAttribute att, string dir, Type type)
            : base(att, type, dir)
        {
        }
    }
}
