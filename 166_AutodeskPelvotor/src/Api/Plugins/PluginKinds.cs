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
        /// <summary>Whether the protocol copies whole files in and out (GetFile, PutFile).</summary>
        public virtual bool SupportsGetPut { get { return false; } }

        /// <summary>Whether the host may open the protocol's files directly (OpenFile).</summary>
        public virtual bool SupportsDirectOpen { get { return false; } }

        /// <summary>Whether the protocol keeps its own cache (GetFileToCache).</summary>
        public virtual bool SupportsOwnCache { get { return false; } }

        /// <summary>Whether the protocol's files are remote.</summary>
        public virtual bool IsRemote { get { return false; } }

        /// <summary>Fills in the metadata of the file at the uri; false when there is none.</summary>
        public abstract bool GetFileInfo(Uri uri, FileMetadata info);

        /// <summary>Copies the file at the uri to a local path; false when it could not.</summary>
        public virtual bool GetFile(Uri uri, string localPath, Progress progress) { return false; }

        /// <summary>Copies the file at the uri into the protocol's cache; false when it could not.</summary>
        public virtual bool GetFileToCache(Uri uri, Progress progress, out string cachePath)
        {
            cachePath = null;
            return false;
        }

        /// <summary>Copies a local file to the uri; false when it could not.</summary>
        public virtual bool PutFile(string localPath, Uri uri, Progress progress) { return false; }

        /// <summary>Opens the file at the uri; the handle is read or written, then closed.</summary>
        public abstract FileProtocolHandle OpenFile(Uri uri, FileProtocolOpenMode mode);

        /// <summary>Where a child, stored beside its parent, is once the parent has moved; false leaves it to the host.</summary>
        public virtual bool TryResolveAbsolute(string originalParent, string originalChild, string resolvedParent, out string resolvedChild)
        {
            resolvedChild = null;
            return false;
        }

        /// <summary>Where a child stored relative to its resolved parent is; false leaves it to the host.</summary>
        public virtual bool TryResolveRelative(string resolvedParent, string relativeChild, out string resolvedChild)
        {
            resolvedChild = null;
            return false;
        }

        /// <summary>The name shown for the uri; false leaves it to the host.</summary>
        public virtual bool TryGetDisplayName(Uri uri, out string displayName)
        {
            displayName = null;
            return false;
        }

        /// <summary>The full name shown for the uri; false shows the uri itself.</summary>
        public virtual bool TryGetVerboseDisplayName(Uri uri, out string displayName)
        {
            displayName = null;
            return false;
        }

        /// <summary>The physical path behind a logical uri; false keeps the uri.</summary>
        public virtual bool TryGetPhysicalPath(Uri logicalUri, out string physicalPath)
        {
            physicalPath = null;
            return false;
        }

        /// <summary>The path the recently-used list keeps for the uri; false keeps the uri.</summary>
        public virtual bool TryGetMRUPath(Uri logicalUri, out string mruPath)
        {
            mruPath = null;
            return false;
        }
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
