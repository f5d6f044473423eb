/*
 * Adapts a managed FileProtocolPlugin to the native file-protocol callback class, forwarding
 * capability queries, transfers, opens, path resolution and naming to the plugin. Uri strings
 * usually become System.Uri objects first. Open files cross to native code as GCHandle pointers
 * that OpenFile allocates and CloseFile frees. Name and path lookups that the plugin declines fall
 * back to a default.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using ApiUri = System.Uri;

    class FileProtocolPluginImpl : Api.Interop.LcOpSwigFileProtocol
    {
        /// <summary>
        /// Plugin that every override except CloseFile forwards to.
        /// </summary>
        private FileProtocolPlugin m_plugin;

        public FileProtocolPluginImpl(FileProtocolPlugin plugin)
        {
            this.m_plugin = plugin;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SupportsGetPut()
        {
            bool result = this.m_plugin.SupportsGetPut;
            // Keeps this wrapper reachable until the plugin call has returned, so the garbage
            // collector cannot reclaim it mid-call while native code still holds it; each override
            // below ends the same way.
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SupportsDirectOpen()
        {
            bool result = this.m_plugin.SupportsDirectOpen;
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SupportsOwnCache()
        {
            bool result = this.m_plugin.SupportsOwnCache;
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsRemote()
        {
            bool result = this.m_plugin.IsRemote;
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool GetFileInfo(string uri, FileMetadata info)
        {
            // System.Uri throws on a null or unparsable string, so such a uri fails here before
            // the plugin sees it.
            bool result = this.m_plugin.GetFileInfo(new ApiUri(uri), info);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SwigGetFile(string uri, string local_path, Progress progress)
        {
            bool result = this.m_plugin.GetFile(new ApiUri(uri), local_path, progress);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SwigGetFileToCache(string uri, Progress progress, out string cache_path)
        {
            // cache_path is whatever the plugin assigns, and it is returned to native code
            // alongside the success flag.
            bool result = this.m_plugin.GetFileToCache(new ApiUri(uri), progress, out cache_path);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SwigPutFile(string local_path, string uri, Progress progress)
        {
            bool result = this.m_plugin.PutFile(local_path, new ApiUri(uri), progress);
            GC.KeepAlive(this);
            return result;
        }

        public override IntPtr OpenFile(string uri, FileProtocolOpenMode mode)
        {
            // The handle the plugin returns is held by a GCHandle so it survives while native code
            // keeps only the IntPtr; it stays allocated until CloseFile frees it.
            IntPtr result = (IntPtr)GCHandle.Alloc(this.m_plugin.OpenFile(new ApiUri(uri), mode));
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CloseFile(IntPtr handle)
        {
            bool result;
            {
                // Recovers the handle from the pointer OpenFile returned; after Free below, that
                // pointer must not be passed in again.
                GCHandle nativeHandle = (GCHandle)handle;
                result = ((FileProtocolHandle)nativeHandle.Target).Close();
                nativeHandle.Free();
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ResolveAbsolute(string original_parent, string original_child, string resolved_parent, out string resolved_child)
        {
            // Unlike the other uri callbacks, these pass raw strings, so no System.Uri parsing
            // happens.
            bool result = this.m_plugin.TryResolveAbsolute(original_parent, original_child, resolved_parent, out resolved_child);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ResolveRelative(string resolved_parent, string relative_child, out string resolved_child)
        {
            bool result = this.m_plugin.TryResolveRelative(resolved_parent, relative_child, out resolved_child);
            GC.KeepAlive(this);
            return result;
        }

        public override void GetDisplayName(string uri, out string display_name)
        {
            if (!this.m_plugin.TryGetDisplayName(new ApiUri(uri), out display_name))
            {
                // A plugin that returns false gets the base class's default display name instead.
                GetDefaultDisplayName(uri, out display_name);
            }
            GC.KeepAlive(this);
        }

        public override void GetVerboseDisplayName(string uri, out string display_name)
        {
            if (!this.m_plugin.TryGetVerboseDisplayName(new ApiUri(uri), out display_name))
            {
                // Without a verbose name from the plugin, the raw uri string is shown.
                display_name = uri;
            }
            GC.KeepAlive(this);
        }

        public override void GetPhysicalPath(string logical_uri, out string phsyical_path)
        {
            if (!this.m_plugin.TryGetPhysicalPath(new ApiUri(logical_uri), out phsyical_path))
            {
                // When the plugin declines, the logical uri is used unchanged as the physical
                // path.
                phsyical_path = logical_uri;
            }
            GC.KeepAlive(this);
        }

        public override void GetMRUPath(string logical_url, out string mru_path)
        {
            if (!this.m_plugin.TryGetMRUPath(new ApiUri(logical_url), out mru_path))
            {
                // Likewise, the MRU entry falls back to the logical url string.
                mru_path = logical_url;
            }
            GC.KeepAlive(this);
        }
    }
}
