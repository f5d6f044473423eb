using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// A plugin that offers only the interfaces named on it; it may also be registered at run time
    /// through PluginExtensions.AddCustomPlugin.
    /// </summary>
    public class CustomPlugin : Plugin
    {
    }

    /// <summary>
    /// A plugin that the host loads at start so that it can watch the application's events.
    /// </summary>
    public abstract class EventWatcherPlugin : Plugin
    {
    }

    /// <summary>
    /// A plugin that opens and saves files through a protocol of its own.
    /// </summary>
    public abstract class FileProtocolPlugin : Plugin
    {
    }

    /// <summary>
    /// A plugin that takes the input of the views once the first view opens.
    /// </summary>
    public abstract class InputPlugin : Plugin
    {
    }

    /// <summary>
    /// A plugin that draws into the views once the first view opens.
    /// </summary>
    public abstract class RenderPlugin : Plugin
    {
    }

    /// <summary>
    /// A plugin that serves as the document's custom tool.
    /// </summary>
    public abstract class ToolPlugin : Plugin
    {
    }

    /// <summary>
    /// Typed record for input plugins; null when the plugin loaded is of another type.
    /// </summary>
    public sealed class InputPluginRecord : PluginRecord
    {
        public new InputPlugin LoadPlugin() => base.LoadPlugin() as InputPlugin;

        public new InputPlugin TryLoadPlugin() => base.TryLoadPlugin() as InputPlugin;

        public new InputPlugin LoadedPlugin => base.LoadedPlugin as InputPlugin;

        internal InputPluginRecord(PluginAttribute att, string dir, Type type)
            : base(att, type, dir)
        {
        }
    }

    /// <summary>
    /// Typed record for render plugins; null when the plugin loaded is of another type.
    /// </summary>
    public sealed class RenderPluginRecord : PluginRecord
    {
        public new RenderPlugin LoadPlugin() => base.LoadPlugin() as RenderPlugin;

        public new RenderPlugin TryLoadPlugin() => base.TryLoadPlugin() as RenderPlugin;

        public new RenderPlugin LoadedPlugin => base.LoadedPlugin as RenderPlugin;

        internal RenderPluginRecord(PluginAttribute att, string dir, Type type)
            : base(att, type, dir)
        {
        }
    }

    /// <summary>
    /// Typed record for tool plugins; null when the plugin loaded is of another type.
    /// </summary>
    public sealed class ToolPluginRecord : PluginRecord
    {
        public new ToolPlugin LoadPlugin() => base.LoadPlugin() as ToolPlugin;

        public new ToolPlugin TryLoadPlugin() => base.TryLoadPlugin() as ToolPlugin;

        public new ToolPlugin LoadedPlugin => base.LoadedPlugin as ToolPlugin;

        internal ToolPluginRecord(PluginAttribute att, string dir, Type type)
            : base(att, type, dir)
        {
        }
    }
}
