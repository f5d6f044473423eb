using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Managed wrapper for the native model-data plugin; it adds only construction and access to
	/// the native pointer on top of LcOpPlugin.
	/// </summary>
	public class LcOpModelDataPlugin : LcOpPlugin
	{
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpModelDataPlugin(ref NativeHandleInit init) : base(ref init)
		{
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var ret = new LcOpModelDataPlugin(ref reserved);
			// The result is ignored, matching every other factory in these files.
			NativeHandleImpl.GetOwnership(ret);
			return ret;
		}
		/// <summary>
		/// For internal use. Not intended to be called directly from plug-ins.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return false; }
		}

		internal unsafe global::LcOpModelDataPlugin* GetNativePtr()
		{
		    // The handle may be null once the wrapper has been cleaned up, and callers receive it
		    // unchecked.
		    var p = NativeHandleImpl.GetHandle(this).ToPointer();
		    GC.KeepAlive(this);
		    return (global::LcOpModelDataPlugin*)p;
		}
	}
}
