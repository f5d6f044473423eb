/*
 * Narrows the base plugin record to event-watcher plugins. Each load method and the loaded-plugin
 * property forward to the base record and cast its result with as, so a plugin of any other type
 * comes back as null.
 */
using System;

namespace Autodesk.Pelvotor.Api.Plugins
{

	/// <exclude/>
    public sealed class EventWatcherPluginRecord : PluginRecord
    {
        
        new public EventWatcherPlugin LoadPlugin()
        {
            EventWatcherPlugin plugin = base.LoadPlugin() as EventWatcherPlugin;
            return plugin;
        }
        
        new public EventWatcherPlugin TryLoadPlugin()
        {
            EventWatcherPlugin plugin = base.TryLoadPlugin() as EventWatcherPlugin;
            return plugin;
        }
        
        public EventWatcherPlugin LoadedPlugin
        {
            get
            {
                EventWatcherPlugin result = base.LoadedPlugin as EventWatcherPlugin;
                return result;
            }
        }

        internal sealed override void ProcessCustomAttribute(Object attribute)
		{
			base.ProcessCustomAttribute(attribute);
		}

        /// <summary>
        /// Passes the directory and type to the base constructor in the opposite order from its own
        /// parameters.
        /// </summary>
        internal EventWatcherPluginRecord(PluginAttribute att, string dir, Type type)
            : base(att, type, dir)
        {
        }
    }

}
