using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The file protocol written in managed code, members of LcOpSwigFileProtocol that no file holds:
	/// the host calls these for each file of the protocol. The members here are the host's own
	/// answers for a protocol that does not override them: it supports nothing and names a file
	/// by its uri.
	/// </summary>
	public partial class LcOpSwigFileProtocol
	{
		/// <summary>
		/// A protocol written in managed code: the host makes its native protocol, which calls back
		/// into this wrapper, and the wrapper owns it.
		/// </summary>
		protected unsafe LcOpSwigFileProtocol()
			: this(new NativeHandleInit(global::NativeMethods.FileProtocolNew(), NativeHandleOwnership.eWRAPPER, null))
		{
		}

		private LcOpSwigFileProtocol(NativeHandleInit init)
			: this(ref init)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SupportsGetPut() { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SupportsDirectOpen() { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SupportsOwnCache() { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsRemote() { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetFileInfo(string uri, FileMetadata info) { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SwigGetFile(string uri, string local_path, Progress progress) { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SwigGetFileToCache(string uri, Progress progress, out string cache_path)
		{
			cache_path = null;
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SwigPutFile(string local_path, string uri, Progress progress) { return false; }

		public virtual IntPtr OpenFile(string uri, FileProtocolOpenMode mode) { return IntPtr.Zero; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CloseFile(IntPtr handle) { return false; }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool ResolveAbsolute(string original_parent, string original_child, string resolved_parent, out string resolved_child)
		{
			resolved_child = null;
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool ResolveRelative(string resolved_parent, string relative_child, out string resolved_child)
		{
			resolved_child = null;
			return false;
		}

		public virtual void GetDisplayName(string uri, out string display_name) { GetDefaultDisplayName(uri, out display_name); }

		public virtual void GetVerboseDisplayName(string uri, out string display_name) { display_name = uri; }

		public virtual void GetPhysicalPath(string logical_uri, out string phsyical_path) { phsyical_path = logical_uri; }

		public virtual void GetMRUPath(string logical_url, out string mru_path) { mru_path = logical_url; }

		/// <summary>
		/// The host's name for a file of a protocol: the last part of the uri's path.
		/// </summary>
		public void GetDefaultDisplayName(string uri, out string display_name)
		{
			display_name = global::NativeMethods.FileProtocolDefaultDisplayName(uri);
			GC.KeepAlive(this);
		}
	}
}
