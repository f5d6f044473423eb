/*
 * Wraps a native LcOpClicUI object in a managed NativeHandle so it can be passed through the API.
 * The wrapper adds no operations of its own: it can only be built from an init record and hand
 * back its native pointer typed as LcOpClicUI.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// No public user level API functions are available for this class.
	/// </summary>
	public class LcOpClicUI : NativeHandle
	{
		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpClicUI(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpClicUI result = new LcOpClicUI(ref reserved);
			NativeHandleImpl.GetOwnership(result); 
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpClicUI* GetNativePtr()
		{
			// The stored handle is converted to a raw pointer, and GC.KeepAlive keeps the wrapper
			// reachable until that read is done, so it cannot be finalized in between.
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpClicUI*)p;
		}
	}
}
