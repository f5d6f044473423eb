/*
 * Managed wrapper for a native file protocol object, built on the LcUFileProtocol wrapper. As
 * shown, it adds only construction through InternalFactory, a fixed false IsReadOnly, and typed
 * access to the raw native pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings

	public partial class LcOpSwigFileProtocol : LcUFileProtocol
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSwigFileProtocol(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		/// <summary>
		/// Entry point for the handle machinery: the init block already holds the pointer,
		/// ownership and source, and the wrapper is returned typed as NativeHandle.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpSwigFileProtocol t = new LcOpSwigFileProtocol(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
			return t;
		}

		/// Self-describing IsReadOnly
		public override bool IsReadOnly
		{
			 // NB: no setter generated because we are READ_WRITE
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return false; }
		}

		internal unsafe global::LcOpSwigFileProtocol* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// The handle is read before KeepAlive, so the wrapper cannot be finalized, and its
			// handle zeroed, between the lookup and the cast. Past this call, though, the caller
			// must keep the wrapper reachable itself.
			global::System.GC.KeepAlive(this);
			return (global::LcOpSwigFileProtocol*)__npValue;
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
