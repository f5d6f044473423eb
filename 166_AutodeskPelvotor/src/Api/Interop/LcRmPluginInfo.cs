/*
 * Wraps a native LcRmPluginInfo pointer in a NativeHandle. It can be built only through the
 * protected constructor or InternalFactory, which triggers an ownership lookup before returning
 * the new wrapper. It reports IsReadOnly as false, and GetNativePtr casts the stored handle back
 * to the native type.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcRmPluginInfo : NativeHandle
	{
		#region Start of Methods
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcRmPluginInfo(ref NativeHandleInit init)
			: base(ref init)
		 { }
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
	    { 
	        var result = new LcRmPluginInfo(ref reserved);
	        // The returned ownership value is discarded because only the side effect of the call
	        // is needed.
	        NativeHandleImpl.GetOwnership( result ); // ensure creation
	        return result;
	    }
		#endregion

		#region Start of Properties
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		#endregion

		#region Start of Native Accessors
		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal unsafe global::LcRmPluginInfo *GetNativePtr()
		{
			// The stored handle is cast directly to the native type, and KeepAlive keeps this
			// wrapper reachable until the read is done.
			global::LcRmPluginInfo* nativeRet = (global::LcRmPluginInfo*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcRmPluginInfo*)nativeRet;
		}
		#endregion
	}
}
